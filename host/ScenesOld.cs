// The start: the older version's screens that live in their own scenes (opened with --scene NAME).
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildCreditsScreen () {
			MainCamera();
			Add<Credits>(Obj("Credits"));
		}

		static void BuildInputScreen () {
			MainCamera();
			// InputMenu's music buttons message the scene's first AudioSource.
			Music("menu");
			InputMenu menu = Add<InputMenu>(Obj("InputMenu"));
			menu.background = Tex("input-bg");
			menu.cursor = Tex("cursor");
			menu.customSkin = new GUISkin { name = "InputSkin", customStyles = new[] {
				new GUIStyle { name = "OnButton", normal = { background = Tex("btn-on") } },
				new GUIStyle { name = "OffButton", normal = { background = Tex("btn-off") } },
			} };
		}
	}
}
