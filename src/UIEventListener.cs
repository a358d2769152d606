/*
 * Turns the EventSystem's pointer callbacks on this object into plain delegates for the caller, as
 * buttonEvent uses for click, enter and exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Relays the pointer events of the object it is added to: each handler gets this gameObject.
/// </summary>
public class UIEventListener : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler,
	IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
	public delegate void UIEventProxy(GameObject gb);

	/// <summary>
	/// These are public fields, not events, so += chains several handlers, each run in order, while
	/// any code can also replace or call them.
	/// </summary>
	public UIEventProxy OnClick;
	public UIEventProxy OnMouseEnter;
	public UIEventProxy OnMouseExit;
	public UIEventProxy OnMouseDown;
	public UIEventProxy OnMouseUp;

	/// <summary>
	/// Unity sends a click only when press and release land on the same object; the null check
	/// covers an unset handler.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		if (OnClick != null) OnClick(gameObject);
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		if (OnMouseEnter != null) OnMouseEnter(gameObject);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (OnMouseExit != null) OnMouseExit(gameObject);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (OnMouseDown != null) OnMouseDown(gameObject);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (OnMouseUp != null) OnMouseUp(gameObject);
	}
}
