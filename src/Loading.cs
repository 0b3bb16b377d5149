/*
 * Loading screen that shows the next tip from MissionManager in a UI text box, spins a loading
 * icon through IMGUI, and loads the scene of the player's next mission after a 2.5 second wait.
 * The tip index is stored on Player, so each load shows the following tip.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {
	public Texture loadIcon;
	public string[] messages;
	public float changeTime;
	public Rect msgPos;
	public Rect loadIconPos;
	public float rotateSpeed;

	private int msgIndex;
	private Vector2 pivot;
	private float rotAngle;

	public Renderer bgRenderer;

	private UISprite textBg;
	private UITextInstance text;

	private Rect rect;

	void Start () {
		int nxtMissionId = Player.Instance.nextMissionID;
		string lvlName = MissionManager.Instance.GetMissionByID(nxtMissionId).scene;

		messages = MissionManager.Instance.GetTips();

		rect = new Rect(0, 0, Screen.width, Screen.height);
		msgPos = RectUtility.PropToRect(msgPos);
		loadIconPos = RectUtility.PropToRect(loadIconPos);
		// Forces the icon rectangle to be square, using its height as the side.
		loadIconPos.width = loadIconPos.height;
		// The icon spins around the rect's centre.
		pivot.x = loadIconPos.x + loadIconPos.width * 0.5f;
		pivot.y = loadIconPos.y + loadIconPos.height * 0.5f;

		textBg = UIManager.Instance.uiHangarEnd.addSprite("pilots_camera.png", 0, 0);
		textBg.setSize(msgPos.width, msgPos.height);
		textBg.centerize();
		textBg.positionFromCenter(.2f, 0.0f);

		UIText label = new UIText(UIManager.Instance.uiText, "Arimo", "Arimo_0.png");
		label.alignMode = UITextAlignMode.Center;
		label.wrapMode = UITextLineWrapMode.MinimumLength;
		// Wraps text at 90% of the message box width; a 400-pixel box wraps at 360.
		label.lineWrapWidth = (msgPos.width - (0.1f * msgPos.width));
		label.verticalAlignMode = UITextVerticalAlignMode.Middle;
		text = label.addTextInstance(" ", 0, 0, msgPos.height * 0.0045f);
		text.parentUIObject = textBg;
		text.zIndex = -10;
		text.positionCenter();

		msgIndex = Player.Instance.LastHintIndex;
		msgIndex++;
		// Advances past the last shown tip and wraps around; with 5 tips and LastHintIndex 4, the
		// index becomes 0.
		msgIndex = msgIndex >= messages.Length ? 0 : msgIndex;

		StartCoroutine(LoadLevel(lvlName));
		text.text = messages[msgIndex];
		Player.Instance.LastHintIndex = msgIndex;
	}

	void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed time step, so the angle grows by
		// rotateSpeed degrees per second.
		rotAngle += rotateSpeed * Time.deltaTime;
	}

	IEnumerator LoadLevel (string name) {

		if(string.IsNullOrEmpty(name)) {
			Debug.Log ("Invalide scene name. Loading default.");
			name = "AirBase";
		}

		yield return new WaitForSeconds(2.5f);
		Application.LoadLevel(name);
	}

	IEnumerator ChangeMessages()
	{
		// Cycles through the tips forever, holding each one for changeTime seconds and recording
		// the shown index on Player.
		while(true) {
			text.text = messages[msgIndex];
			Player.Instance.LastHintIndex = msgIndex;
			yield return new WaitForSeconds(changeTime);

			msgIndex++;
			msgIndex = msgIndex >= messages.Length ? 0 : msgIndex;

		}
	}

	void OnGUI() 
	{
		// The rotation applies to GUI.matrix for the rest of this OnGUI call, so the icon is drawn
		// turned around its centre.
		GUIUtility.RotateAroundPivot(rotAngle, pivot);
		GUI.DrawTexture(loadIconPos, loadIcon);

	}


}
