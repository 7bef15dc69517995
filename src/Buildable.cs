using UnityEngine;

/// <summary>
/// Placement of a defence or a special weapon: while PLACING_IN it follows the touch of its finger
/// across the ship's plane; ACTIVATED puts it on the shield surface and sets it working.
/// </summary>
public class Buildable : MonoBehaviour {

	public enum STATE { PLACING_IN, ACTIVATED }

	private int fingerID = -1;
	private Transform _cachedTransform;
	private GameObject _cachedGameObject;

	public STATE CurrentState { get; private set; }

	public Transform CachedTransform { get { if (_cachedTransform == null) _cachedTransform = transform; return _cachedTransform; } }
	public GameObject CachedGameObject { get { if (_cachedGameObject == null) _cachedGameObject = gameObject; return _cachedGameObject; } }

	public void SetFingerID(int id){
		fingerID = id;
	}

	public void SetState(STATE s){
		CurrentState = s;

		if(s == STATE.ACTIVATED)
			OnActivated();
	}

	/// <summary>
	/// Applies the values of the UpgradeInfo's current level: "Health" to the defence's stats.
	/// </summary>
	public void UpdateStats(){
		UpgradeInfo upgradeInfo = GetComponent<UpgradeInfo>();
		Stats stats = GetComponent<Stats>();

		if(upgradeInfo == null || stats == null)
			return;

		UpgradeInfo.Upgrade upgrade = upgradeInfo.GetCurrentUpgrade();
		if(upgrade == null)
			return;

		foreach(UpgradeInfo.Upgrade.UpgradeValue value in upgrade.values){
			if(value.valueName.CompareTo("Health") == 0){
				stats.maxHealth = value.upgradeValue;
				stats.health = value.upgradeValue;
			}
		}
	}

	/// <summary>
	/// While placing, the touch with this finger id moves it across the plane at the ship's distance
	/// from the camera.
	/// </summary>
	void Update(){
		if(CurrentState != STATE.PLACING_IN || UICamera.currentTouch == null || UICamera.currentTouchID != fingerID)
			return;

		SessionManager session = SessionManager.Instance;
		if(session == null || session.MainCamera == null || session.PlayerShip == null)
			return;

		Camera mainCamera = session.MainCamera;
		float distance = Vector3.Distance(session.PlayerShip.CachedTransform.position, mainCamera.transform.position);
		Vector2 pos = UICamera.currentTouch.pos;

		CachedTransform.position = mainCamera.ScreenToWorldPoint(new Vector3(pos.x, pos.y, distance));
	}

	/// <summary>
	/// Puts it upright on the shield surface under where it was let go; a defence joins the
	/// session's defences and spoils the NO_TOWERS medal.
	/// </summary>
	protected virtual void OnActivated(){
		SessionManager session = SessionManager.Instance;
		if(session == null)
			return;

		Planet planet = session.CurrentPlanet;
		if(planet != null){
			CachedTransform.position = planet.CalculatePosition(CachedTransform.position);
			CachedTransform.rotation = Quaternion.FromToRotation(CachedTransform.up, planet.GetDirectionFromCenter(CachedTransform.position)) * CachedTransform.rotation;
		}

		BuildableWeapon defence = GetComponent<BuildableWeapon>();
		if(defence != null){
			session.AddBuildable(defence);
			session.AddPlayerDefence(defence);
			session.DidUseDefendable(true);
		}
	}
}
