/// <summary>
/// Two orientation modes, NODE and TANGENT, with NODE as the default.
/// </summary>
public enum eOrientationMode {
	NODE,
	TANGENT
}
