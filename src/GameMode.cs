/// <summary>
/// Game modes, with None first so an unset field defaults to it.
/// </summary>
public enum GameMode {
	None,
	Assault,
	Survival,
	Story
}
