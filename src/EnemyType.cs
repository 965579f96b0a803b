/// <summary>
/// Nine enemy kinds, with Normal first so it is the default value.
/// </summary>
public enum EnemyType {
	Normal,
	Lunger,
	Spewer,
	RapidSpewer,
	CloudSpewer,
	Bloater,
	FastBloater,
	CloudBloater,
	Brute
}
