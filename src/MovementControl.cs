/// <summary>
/// How the player steers; Accelerometer is the enum's default value (InputMenu and OptionScreen
/// compare against default).
/// </summary>
public enum MovementControl
{
	Accelerometer = 0,
	TouchPad,
	GamePad
}
