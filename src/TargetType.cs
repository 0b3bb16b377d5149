/// <summary>
/// Kind of enemy a weapon may lock; ANY (0) locks every kind.
/// </summary>
public enum TargetType
{
	ANY = 0,
	GROUND,
	AIR,
	NAVAL
}
