/// <summary>
/// Nine droppable item kinds; Frag, Molotov and Landmine also name GrenadeType values.
/// </summary>
public enum DropItemType {
	Revolver,
	PumpShotgun,
	MP5SubmachineGun,
	M4AssaultRifle,
	Ak47AssaultRifle,
	Frag,
	Molotov,
	Landmine,
	Medikit
}
