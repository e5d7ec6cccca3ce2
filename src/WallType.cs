/// <summary>
/// Each level scene places three Steel walls, one Superbounce and one Ghost.
/// </summary>
public enum WallType
{
	Steel,
	Superbounce,
	Ghost
}
