using UnityEngine;
using System.Collections;

/// <summary>
/// Helpers shared by scripts that have no common base.
/// </summary>
public static class StaticMethods
{
	/// <summary>
	/// Coroutine: waits the given seconds, records whether the mission succeeded and ends the stage,
	/// which opens the results.
	/// </summary>
	public static IEnumerator Die(float seconds, bool success)
	{
		yield return new WaitForSeconds(seconds);
		Player.Instance.currentMission.success = success;
		GameController.Instance.EndStage();
	}
}
