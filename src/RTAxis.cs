/// <summary>
/// Input axis with one member, Speed, which is 0 and the enum's default.
/// </summary>
public enum RTAxis
{
	Speed
}
