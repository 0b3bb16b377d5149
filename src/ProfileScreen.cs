using UnityEngine;

/// <summary>
/// Profile screen of the older menu (MenuCursor): loads the profile as the title menu's Play does,
/// asking the controls of a new profile with the OnGUI ChooseController.
/// </summary>
public class ProfileScreen : MonoBehaviour
{
	public enum screenStatus
	{
		LOAD
	}

	public ChooseController chooseController;

	public void Show(screenStatus status) {
		TitleScreen.LoadProfile(call => chooseController.Show(new ChooseController.Callback(call)));
	}
}
