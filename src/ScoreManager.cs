/*
 * Shows a floating combo counter as scores arrive and keeps the mission total. Scored adds every
 * value to the total, but it queues values for display only while the component is enabled. The
 * first queued value starts Animating, which fades the text in and then folds each queued score
 * into a running sum with a rising multiplier. Once the queue empties, it waits comboInterval for
 * more. If nothing more arrives, it fades the text out, records the highest multiplier and clears
 * the sum. Disable stops the animation and hides the text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
	private static ScoreManager instance;

	public Color textColor;

	public float comboInterval;

	public float textScale;

	public float animDuration;

	public float appearDuration;

	public float messageDuration;

	public Rect positionPerc;

	public Vector3 startAnimScale;

	public Vector3 targetScale;

	private Queue<int> waitingToAdd;

	private bool showing;

	private float lastHit;

	private UIText uiText;

	private UITextInstance text;

	private Vector3 startScale;

	private int multiplier;

	private int totalScored;

	private int totalMissionScored;

	private int maxMultiplier;

	public static ScoreManager Instance
	{
		get
		{
			return ScoreManager.instance;
		}
	}

	public int TotalMissionScore
	{
		get
		{
			return this.totalMissionScored;
		}
	}

	public int MaxMultiplier
	{
		get
		{
			return this.maxMultiplier;
		}
	}

	private void Awake()
	{
		if (ScoreManager.instance != null)
		{
			// A second manager destroys its own GameObject, so the first one stays the instance.
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		ScoreManager.instance = this;
	}

	private void Start()
	{
		this.uiText = new UIText(UIManager.Instance.uiText, "Arimo", "Arimo_0.png");
		// The text size follows screen height. For example, textScale 0.5 on a 720-pixel screen
		// gives 36.
		this.text = this.uiText.addTextInstance(" ", 0f, 0f, this.textScale * (float)Screen.height * 0.1f, -10);
		this.text.positionFromCenter(this.positionPerc.x, this.positionPerc.y);
		this.text.color = this.textColor;
		this.startScale = this.text.scale;
		this.waitingToAdd = new Queue<int>();
		this.multiplier = 0;
	}

	private void FixedUpdate()
	{
		// Re-applied every physics step so the text follows resolution changes.
		this.text.textScale = this.textScale * (float)Screen.height * 0.1f;
		this.text.positionFromCenter(this.positionPerc.x, this.positionPerc.y);
	}

	public void Scored(int score)
	{
		this.totalMissionScored += score;
		if (!base.enabled)
		{
			return;
		}
		this.waitingToAdd.Enqueue(score);
		// While an animation is running, the loop in Animating picks up the new value itself.
		if (!this.showing)
		{
			this.multiplier = 0;
			base.StartCoroutine("Animating");
		}
	}

	private IEnumerator Animating()
	{
		if (!this.showing)
		{
			this.text.text = string.Empty;
			this.showing = true;
			this.AppearAnim();
			yield return new WaitForSeconds(this.appearDuration);
		}
		while (this.waitingToAdd.Count > 0)
		{
			this.DequeueScoreText();
			this.text.scaleFromTo(this.animDuration, this.startScale, this.targetScale, new Func<float, float>(Easing.Elastic.easeIn));
			this.multiplier++;
			yield return new WaitForSeconds(this.animDuration);
			if (this.waitingToAdd.Count == 0)
			{
				yield return new WaitForSeconds(this.comboInterval);
			}
		}
		this.text.alphaFromTo(this.appearDuration, 1f, 0f, new Func<float, float>(Easing.Circular.easeIn));
		// Keeps the largest combo count seen across all animations.
		this.maxMultiplier = ((this.multiplier <= this.maxMultiplier) ? this.maxMultiplier : this.multiplier);
		this.multiplier = 0;
		this.totalScored = 0;
		this.showing = false;
		yield break;
	}

	private void AppearAnim()
	{
		this.text.hidden = false;
		this.text.alphaFromTo(this.appearDuration, 0f, 1f, new Func<float, float>(Easing.Circular.easeIn));
	}

	private void DequeueScoreText()
	{
		this.totalScored += this.waitingToAdd.Dequeue();
		// Formats the sum as currency for the current culture.
		string text = "+ " + this.totalScored.ToString("C");
		if (this.multiplier > 0)
		{
			// The shown combo is multiplier + 1, so the second score in a row shows "2X".
			text = text + " " + (this.multiplier + 1) + "X";
		}
		this.text.text = text;
	}

	private void ResetValues()
	{
	}

	public void Disable()
	{
		base.enabled = false;
		base.StopCoroutine("Animating");
		this.text.hidden = true;
	}
}
