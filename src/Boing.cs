/// <summary>
/// Path follower type that adds nothing to PathFollower.
/// </summary>
public class Boing : PathFollower
{
}
