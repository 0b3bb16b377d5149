// The start: prints the screen as text for the `show` command.
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class ScreenText
	{
		public static string Show () {
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("== screen: " + Engine.CurrentScene + " at " + Time.time.ToString("0.00") + " s ==");
			foreach (GUIEntry e in GUIRecord.Entries) sb.AppendLine("gui " + e);
			foreach (UIElementInfo e in UIToolkit.VisibleElements()) sb.AppendLine("sprite-ui " + e);
			foreach (UIEntry e in UIRecord.List()) sb.AppendLine("ui " + e);
			sb.AppendLine("==");
			return sb.ToString();
		}
	}
}
