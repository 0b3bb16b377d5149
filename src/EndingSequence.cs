using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The ending played once after the final mission is won: marks the game as finished, shows the
/// ending object (a camera rig with its animation, if any) and the ending text, then calls back.
/// </summary>
public class EndingSequence : MonoBehaviour
{
	private static EndingSequence instance;
	public static EndingSequence Instance
	{
		get { return instance; }
	}
	
	// Shown during the ending; its Animation, if it has one, plays.
	public GameObject sequence;
	public float duration = 6f;
	public string textTag = "ING_GAME_COMP";
	// Text height as a fraction of the screen height.
	public float textProp = 0.002f;
	
	void Awake()
	{
		instance = this;
		
		if (sequence)
			sequence.SetActive(false);
	}
	
	public void Begin(Action callback)
	{
		// Saved with the mission results (Player.SaveStatus), so the ending plays only once.
		Player.Instance.FinishedTheGame = true;
		
		StartCoroutine(Playing(callback));
	}
	
	private IEnumerator Playing(Action callback)
	{
		float length = duration;
		
		if (sequence)
		{
			sequence.SetActive(true);
			if (sequence.animation && sequence.animation.clip)
			{
				sequence.animation.Play();
				length = Mathf.Max(length, sequence.animation.clip.length);
			}
		}
		
		UIText uiText = new UIText(UIManager.Instance.uiText, "Arimo", "Arimo_0.png");
		uiText.alignMode = UITextAlignMode.Center;
		UITextInstance text = uiText.addTextInstance(Localization.GlobalStr(textTag), 0, 0);
		text.textScale = textProp * Screen.height;
		text.positionCenter();
		
		yield return new WaitForSeconds(length);
		
		text.hidden = true;
		if (sequence)
			sequence.SetActive(false);
		
		if (callback != null)
			callback();
	}
}
