/// <summary>
/// Who fired a bullet.
/// </summary>
public enum BulletType
{
	Enemy,
	Player
}
