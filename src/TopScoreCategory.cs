/// <summary>
/// ByScore is 0, so an unset field ranks by score.
/// </summary>
public enum TopScoreCategory {
	ByScore,
	ByTime
}
