/*
 * Relays NGUI's OnClick and OnPress messages on this object as C# events, passing the element
 * itself and, for presses, the pressed state.
 */
using UnityEngine;

public class UIBehaviour : MonoBehaviour
{
	void OnClick()
	{
		if (this.OnClickEvent != null)
		{
			this.OnClickEvent (this);
		}	
	}
	void OnPress(bool b)
	{
		if (this.OnPressEvent != null)
		{
			this.OnPressEvent (this,b);
		}	
	}

	public delegate void ClickHandler (UIBehaviour element);

	public delegate void OnPressHandler (UIBehaviour element, bool b);

	public event ClickHandler OnClickEvent;

	public event OnPressHandler OnPressEvent;
}
