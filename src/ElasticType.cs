/// <summary>
/// The order matters: GameManager indexes a level's band stock by it.
/// </summary>
public enum ElasticType
{
	Regular,
	MetalBeam,
	Superbounce
}
