/// <summary>
/// Stored as an int under "ControlScheme"; the values follow the options dropdown's label order.
/// </summary>
public enum ControlScheme {
	Tappable = 0,
	AbsoluteJoystick = 1,
	RelativeJoystick = 2
}
