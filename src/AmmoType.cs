/// <summary>
/// How a weapon finds its target. The first value (0) locks on as a guided missile does.
/// </summary>
public enum AmmoType
{
	BOMB = 0,
	GUIDED_MISSILE,
	UNGUIDED_MISSILE
}
