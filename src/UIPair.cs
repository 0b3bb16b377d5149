using UnityEngine;
using System;

// convinient class, which allows to easily handle
// a text and a sprite at the same position as a single one

public class UIPair
{
	public UITextInstance text;
	public UISprite sprite;
	
	public UIPair( UITextInstance text, UISprite spt)
	{
		this.text = text;
		this.sprite = spt;	
	}
	
	public void Hide()
	{
		sprite.hidden = true;
		text.hidden = true;
	}
	
	public void Show()
	{
		sprite.hidden = false;
		text.hidden = false;
	}
	
	// animate alpha
	public void alphaFromTo( float duration, float start, float target, Func<float, float> ease)
	{
		// Sprite and text get identical fade parameters so they stay in step.
		sprite.alphaFromTo( duration,  start, target, ease);
		text.alphaFromTo( duration,  start, target, ease);
	}
}
