/// <summary>
/// Surface a hit lands on.
/// </summary>
public enum HitNames
{
	METAL,
	GROUND,
	WATER
}
