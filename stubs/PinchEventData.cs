// Stand-in for the touch-gesture asset's pinch event data, which IPinchAndDragHandler names; no gesture is recognised here.
public class PinchEventData
{
}
