/// <summary>
/// Grenade kinds, with None first as the default value.
/// </summary>
public enum GrenadeType {
	None,
	Frag,
	Molotov,
	Landmine
}
