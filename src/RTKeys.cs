/// <summary>
/// Actions that RTInputManager maps to keys.
/// </summary>
public enum RTKeys
{
	SpeedUp,
	SpeedDown,
	LandingGear,
	FireMissile,
	SelectTarget,
	ChangeCamera,
	FireBullet,
	ShowMap,
	ChangeAmmo,
	Boost
}
