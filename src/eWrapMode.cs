/// <summary>
/// Two wrap modes, ONCE and LOOP, with ONCE as the default.
/// </summary>
public enum eWrapMode {
	ONCE,
	LOOP
}
