/// <summary>
/// Mission kind with two values; DESTROY, the first member, is 0 and the enum's default.
/// </summary>
public enum MissionType
{
	DESTROY,
	DEFEND
}
