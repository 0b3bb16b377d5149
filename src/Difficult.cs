/// <summary>
/// Three levels, EASY (0), MEDIUM (1) and HARD (2), in declared order.
/// </summary>
public enum Difficult
{
	EASY,
	MEDIUM,
	HARD
}
