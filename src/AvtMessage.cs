/*
 * Holds one serializable message entry (tag, text, icon, audio clip, duration and flags) and
 * builds its hidden on-screen text inside a given rect.
 */
using UnityEngine;

[System.Serializable]
public class AvtMessage {
		public string tag;
		public string msg;

		public enum Icon {
				AWACS,
				PILOT,
				BOEING,
				SOLDIER,
				CAPTAIN,
				CIVIL
		}

		public Icon icon;
		public AudioClip audio;
		public float duration;
		private bool played;
		public UITextInstance text;
		public bool priorityMsg;
		public bool warningMsg;

		public bool Played {
				get {
						return played;
				}
				set {
						played = value;
				}
		}

		/// <summary>
		/// Places the text 8% of x right of the rect's x and 15% of y below its y, so x 100, y 200
		/// gives (108, 230). Scale is 0.5% of the rect height.
		/// </summary>
		public void CreateText(UIText uiText, Rect textRct) {
				text = uiText.addTextInstance(msg, (int)(textRct.x + textRct.x * .08f), (int)(textRct.y + textRct.y * .15f), textRct.height * 0.005f, -1, Color.white, UITextAlignMode.Left, UITextVerticalAlignMode.Middle);
				text.hidden = true;
		}
}
