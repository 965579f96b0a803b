/// <summary>
/// Six weapon kinds whose int values differ from DropItemType's for the same names.
/// </summary>
public enum WeaponType {
	Handgun,
	Revolver,
	PumpShotgun,
	MP5SubmachineGun,
	Ak47AssaultRifle,
	M4AssaultRifle
}
