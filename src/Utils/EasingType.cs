/*
 * Lists easing curve kinds, ordered from Step and Linear up to Quintic.
 */
namespace Utils
{
	public enum EasingType
	{
		Step,
		Linear,
		Sine,
		Quadratic,
		Cubic,
		Quartic,
		Quintic
	}
}
