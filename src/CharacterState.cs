/// <summary>
/// Five character states, with Null first so an unset field holds it.
/// </summary>
public enum CharacterState {
	Null,
	Idle,
	Moving,
	Attacking,
	Dead
}
