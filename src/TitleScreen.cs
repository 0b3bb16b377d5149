using UnityEngine;

/// <summary>
/// The title menu: uGUI buttons in the title scene. Show brings it up after the logo, StartGame
/// on the way back from the mission select; a reload (language change) shows it at once, as the
/// logo shows once a run. Play, Options and About open their screens.
/// </summary>
public class TitleScreen : MonoBehaviour
{
	private static TitleScreen instance;
	public static TitleScreen Instance {
		get { return instance; }
	}

	public GameObject menu;
	public OptionScreen options;
	public About about;
	public ChooseControllerUI chooseController;

	void Awake() {
		instance = this;
		menu.SetActive(!LogoScreen.firstShow);
	}

	void OnDestroy() {
		if(instance == this)
			instance = null;
	}

	public void Show() {
		menu.SetActive(true);
	}

	public void StartGame() {
		Show();
	}

	public void PlayBtn() {
		menu.SetActive(false);
		AudioHolder.Instance.Confirm();
		LoadProfile(chooseController.Show);
	}

	public void OptionsBtn() {
		menu.SetActive(false);
		AudioHolder.Instance.Click();
		options.Show();
	}

	public void AboutBtn() {
		menu.SetActive(false);
		AudioHolder.Instance.Click();
		about.Show(new ChooseController.Callback(Show));
	}

	/// <summary>
	/// Loads the saved profile and goes to the mission select; a new profile first asks the
	/// controls through askControls, which calls back when they are chosen; the choice is saved.
	/// </summary>
	public static void LoadProfile(System.Action<System.Action> askControls) {
		Player player = Player.Instance;
		if(player.ExistID(player.Id)) {
			player.LoadStatus();
			ToMissions();
		} else {
			// NewPlayer replaces Player.Instance with a blank profile of the same id.
			player.NewPlayer();
			Player.Instance.LoadStatus();
			askControls(delegate {
				StateKeeper.Instance.Save();
				ToMissions();
			});
		}
	}

	static void ToMissions() {
		Application.LoadLevel("MissionScreen");
	}
}
