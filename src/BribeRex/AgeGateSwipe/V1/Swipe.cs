/*
 * The direction of a swipe SwipeManager detected.
 */
namespace BribeRex.AgeGateSwipe.V1
{
	public enum Swipe
	{
		Left,
		Right,
		Up,
		Down
	}
}
