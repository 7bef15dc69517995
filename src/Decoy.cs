/*
 * A timed decoy ship that borrows the player ship's meshes, glides over the planet's shield sphere
 * and draws enemy AI to itself. Start creates a hidden destruction particle and subscribes to the
 * closest-targets collector, so each AI that enters gets this decoy. It also picks particle meshes
 * from the player's hull and turret mount. While enabled, the decoy is SessionManager's decoyShip,
 * and disabling clears it. FixedUpdate works only once any Buildable is ACTIVATED. It counts
 * timeToShow down from TTL, destroys the object at zero, and keeps the decoy upright on the shield
 * surface while it drifts along the hull holder's heading.
 */
using UnityEngine;

public class Decoy : Ship 
{
    public Mesh defaultMeshForBottom;
    public Mesh defaultMeshForTop;
	public ParticleSystemRenderer topParticleSystem;
	public ParticleSystemRenderer bottomParticleSystem;

	public float TTL = 15.0f;

    public GameObject particleOnDestory;
   
    private Ship originalPlayerShip;
    private float timeToShow;
    private Buildable buildableComponent;
    private GameObject particleOnDestroyInstance;
	// Use this for initialization
	void Start ()
	{	
        if (particleOnDestory)
        {
            // The particle is parented and hidden so it follows the decoy until OnDestroy reveals
            // it.
            particleOnDestroyInstance = GameObject.Instantiate(particleOnDestory) as GameObject;
            particleOnDestroyInstance.transform.parent = transform;
            particleOnDestroyInstance.transform.localPosition = Vector3.zero;

            particleOnDestroyInstance.SetActive(false);
        }

        base.OnStart();

        if (SessionManager.Instance == null){
            return;
        }

        closestTargetsCollector.TargetAddEvent += PushDecoyToTarget;

        buildableComponent = GetComponent<Buildable>();

        PlayerShip playerShip = SessionManager.Instance.PlayerShip;

        // The meshes come from the player's hull and, further down, from the object two parents
        // above mainWeapon. A mesh with more than one submesh is replaced by the matching default
        // mesh.
        MeshFilter meshFilter = playerShip.shipHull.GetComponent<MeshFilter>();

    
        //mesh for bottom part
        if (meshFilter.mesh.subMeshCount > 1)
        {
            //set default right decoy mesh
            bottomParticleSystem.mesh = defaultMeshForBottom;
        }else{
            //found right mesh
            bottomParticleSystem.mesh = meshFilter.mesh;
        }

        //mesh for top part
        meshFilter = playerShip.mainWeapon.transform.parent.parent.GetComponent<MeshFilter>();

        if (meshFilter.mesh.subMeshCount > 1)
        {
            topParticleSystem.mesh = defaultMeshForTop;
        }
        else
        {
            //found right mesh
            topParticleSystem.mesh = meshFilter.mesh;
        }

        // The countdown starts at TTL unless ShowTime later overrides it.
        timeToShow = TTL;
	}

	void OnDisable()
	{
		if (SessionManager.Instance == null)
			return;

		SessionManager.Instance.decoyShip = null;
	}

	
	void OnEnable()
	{
		if (SessionManager.Instance == null)
			return;

		SessionManager.Instance.decoyShip = this;
	}


    void OnDestroy()
    {
        if (particleOnDestroyInstance)
        {
            particleOnDestroyInstance.SetActive(true);
        }
    }

    protected override void FixedUpdate()
	{
		if (SessionManager.Instance == null)
		{
			return;
		}

		Planet currentPlanet = SessionManager.Instance.CurrentPlanet;

        if (currentPlanet == null)
        {
            return;
        }

        if (buildableComponent != null && buildableComponent.CurrentState != Buildable.STATE.ACTIVATED)
        {
            return;
        }

        // The decoy is registered on every active step as well as in OnEnable, so the registration
        // holds while it runs.
        SessionManager.Instance.decoyShip = this;

		timeToShow -= Time.deltaTime;
		
		// Destroy takes effect at the end of the frame, so the rest of this step still runs. The
		// destruction particle is let go first so it outlives the decoy.
		if (timeToShow <= 0)
		{
			if (particleOnDestroyInstance)
				particleOnDestroyInstance.transform.parent = null;
			GameObject.Destroy( gameObject );

		}

		Vector3 newDir = currentPlanet.GetDirectionFromCenter(transform.position);

		// Only the x scale is used to turn the shield's local radius into world units.
		float shieldRadius = currentPlanet.GetCurrentShield().radius * currentPlanet.transform.localScale.x;	

		transform.rotation = Quaternion.FromToRotation(transform.up, newDir) * transform.rotation;

		//Pitch and roll
		Vector3 moveDirTransform = Vector3.zero;

		// The hull holder's forward, projected onto this transform's forward and right, gives a
		// step of length at most 1. For example, a holder turned 90° right gives x = 1 and y = 0.
		moveDirTransform.y = Vector3.Dot(shipHullHolder.transform.forward, transform.forward);
		moveDirTransform.x = Vector3.Dot(shipHullHolder.transform.forward, transform.right);

		Vector3 newPoint = transform.position + transform.forward * moveDirTransform.y + transform.right * moveDirTransform.x;

		// The step point is pushed back onto the shield sphere and then approached with a Lerp
		// factor of deltaTime × speed.
		newPoint = currentPlanet.GetDirectionFromCenter(newPoint) * shieldRadius;

		transform.position = Vector3.Lerp(transform.position, newPoint, Time.deltaTime * m_stats.speed);
	}

	public void ShowTime(float _timeToShow)
	{
        timeToShow = _timeToShow;
	}

    private void PushDecoyToTarget(DestroyableObject target)
    {
            System.Type t = target.GetType();

            // Only AI and its subclasses receive the decoy; other targets are ignored.
            if (t.IsSubclassOf(typeof(AI)) || t == typeof(AI))
            {
                AI ai = target as AI;
                ai.Decoy = this;
            }
    }
}
