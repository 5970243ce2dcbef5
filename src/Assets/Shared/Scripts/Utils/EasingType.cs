/// <summary>
/// Linear comes first, then one In, Out and InOut triple per curve family. Easing decodes each
/// value by its position, so the order matters.
/// </summary>
public enum EasingType
{
	Linear,
	QuadraticIn, QuadraticOut, QuadraticInOut,
	CubicIn, CubicOut, CubicInOut,
	QuarticIn, QuarticOut, QuarticInOut,
	QuinticIn, QuinticOut, QuinticInOut,
	SineIn, SineOut, SineInOut,
	ExponentialIn, ExponentialOut, ExponentialInOut,
	CircularIn, CircularOut, CircularInOut,
	ElasticIn, ElasticOut, ElasticInOut
}
