/*
 * On click, moves elementToShow through its TweenActivator, or else its WindowBehaviour, or else
 * activates it when its active state differs from show. A disabled component does nothing, which
 * other scripts use to block it.
 */
using UnityEngine;

public class ShowWindow : MonoBehaviour {

	public GameObject elementToShow;
	public bool show;
	
	WindowBehaviour windowBehaviour;
	TweenActivator tweenActivator;
	
	// Use this for initialization
	void Start () 
	{
        
		if( elementToShow )
		{
            windowBehaviour = elementToShow.GetComponent<WindowBehaviour>();
			tweenActivator  = elementToShow.GetComponent<TweenActivator>();
		}
	}
	
	public void OnClick()
	{       
        if (!this.enabled)
            return;
        
        if( tweenActivator )
		{
            tweenActivator.StartTween(gameObject, false);
        }
		else if( windowBehaviour )
		{
            windowBehaviour.Show(show);       
        }
		else if( elementToShow && elementToShow.activeSelf != show)
		{     
            NGUITools.SetActive(elementToShow, show);
        }
    }
}
