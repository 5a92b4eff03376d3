/*
 * Gesture handler contract with begin, update and end callbacks for pinches, which take
 * PinchEventData, and for drags, which take Unity PointerEventData.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface IPinchAndDragHandler
{
	void OnBeginPinch(PinchEventData pinchEventData);
	void OnPinch(PinchEventData pinchEventData);
	void OnEndPinch(PinchEventData pinchEventData);
	void OnBeginDrag(PointerEventData pointerEventData);
	void OnDrag(PointerEventData pointerEventData);
	void OnEndDrag(PointerEventData pointerEventData);
}
