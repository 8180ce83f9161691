/// <summary>
/// Curve shapes for interpolation: four inverse variants, then linear, square and fast increase.
/// </summary>
public enum InterpollationCurve
{
	InverseLinear,
	InverseSine,
	InverseSquare,
	SharpInverseSquare,
	Linear,
	Square,
	FastIncrease
}
