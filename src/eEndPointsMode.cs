/// <summary>
/// Three end point modes, with AUTO first as the default value.
/// </summary>
public enum eEndPointsMode {
	AUTO,
	AUTOCLOSED,
	EXPLICIT
}
