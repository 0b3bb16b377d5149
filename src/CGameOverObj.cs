/*
 * Pairs the image and sound used for one game over outcome, set in the inspector.
 */
using UnityEngine;
using System;

[Serializable]
public class CGameOverObj
{
	public Texture2D gameOverTex;
	public AudioClip gameOverSound;
}
