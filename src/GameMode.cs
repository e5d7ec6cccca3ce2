/// <summary>
/// Board sets Trixball for "Trixball 0" and Levels for every other board.
/// </summary>
public enum GameMode
{
	Levels,
	Trixball
}
