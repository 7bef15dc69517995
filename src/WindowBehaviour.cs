using UnityEngine;

public class WindowBehaviour : MonoBehaviour
{

	private UIBehaviour[] elements;

	void Awake()
	{
		//Grab all child UIBehaviours.  find them with the "true" param so inactive ones will show up
		elements = gameObject.GetComponentsInChildren<UIBehaviour>(true);
	}

	//Note: Do not use this.  it doesn't trigger if this object is inactive at load
	//Override this if necessary instead
	protected virtual void OnStart()
	{
		//Nothing by default
	}

	public void Show(bool b)
	{
		//Don't do anything if the state is already what we want it to be
		if (gameObject.activeSelf == b)
			return;

		//NGUI's activeSelf that toggles components on and off without terribly disrupting pivots and parent settings
		NGUITools.SetActive(gameObject, b);
	}

	protected UIBehaviour FindElement(string name)
	{
		// elements stays null until Awake has run; then this returns null, just as when no name
		// matches.
		if (elements != null)
		{
			foreach (var e in elements)
			{
				// With duplicate names, the first element found wins.
				if (e.name.CompareTo(name) == 0)
					return e;
			}
		}

		return null;
	}

	void OnEnable()
	{
		// The pool is updated before the subclass hook runs, both here and in OnDisable.
		NGUIManager.singleton.AddToActivePool(this);
		OnShow();
	}

	void OnDisable()
	{
		NGUIManager.singleton.RemoveFromActivePool(this);
		OnHide();
	}

	//Override these in subclasses to get custom behavior when an NGUI object shows/hides
	public virtual void OnHide() { }
	public virtual void OnShow() { }

}
