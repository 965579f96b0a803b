/// <summary>
/// Three button states, with normal first so it is the default value.
/// </summary>
public enum ButtonState {
	normal,
	hover,
	armed
}
