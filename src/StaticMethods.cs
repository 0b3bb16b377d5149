using UnityEngine;
using System.Collections;

/// <summary>
/// Helpers shared by scripts that have no common base.
/// </summary>
public static class StaticMethods
{
	// The GameController whose stage has already been ended, so a second Die in the same mission
	// does nothing.
	private static GameController endedStage;
	
	/// <summary>
	/// Coroutine: waits the given seconds, records the mission result and ends the stage.
	/// </summary>
	public static IEnumerator Die(float seconds, bool success)
	{
		yield return new WaitForSeconds(seconds);
		
		GameController controller = GameController.Instance;
		if (controller == null || controller == endedStage)
			yield break;
		
		endedStage = controller;
		Player.Instance.currentMission.success = success;
		controller.EndStage();
	}
}
