// The start: builds each scene in code, as the editor's scene files would: the GameObjects, the
// project's components with the inspector values they read, and the uGUI events they wire.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		public const string Boot = "FirstCheck";
		public const string Title = "TitleScreen";

		/// <summary>The build settings' scene list, in order (Application.loadedLevel indexes it).</summary>
		public static readonly string[] Names = { Boot, Title, "MissionScreen", "HangarScreen", "LoadingScreen", "CreditsScreen", "InputScreen", "GameOver", "Mission1", "Mission2", "Mission3" };

		/// <summary>Builds the scene with the method named Build + the scene's name (one a scene, in the Scenes*.cs files).</summary>
		public static bool Build (string name) {
			// The lookup matches a static, parameterless method named "Build" plus the scene name,
			// public or private. For example, "TitleScreen" resolves to BuildTitleScreen. A name
			// with no such method returns false and builds nothing.
			MethodInfo build = typeof(Scenes).GetMethod("Build" + name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, Type.EmptyTypes);
			if (build == null) return false;
			// Because the method is run through reflection, an exception thrown inside a builder
			// comes out wrapped in a TargetInvocationException.
			build.Invoke(null, null);
			return true;
		}

		// ---- helpers ----

		static GameObject Obj (string name, Transform parent = null) {
			GameObject go = new GameObject(name);
			// Passing false to SetParent keeps the local values, so the new object sits at its
			// parent's origin.
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		static T Add<T> (GameObject go) where T : Component { return go.AddComponent<T>(); }

		/// <summary>Missing art: a blank placeholder texture.</summary>
		static Texture2D Tex (string name) { return new Texture2D(1, 1) { name = name }; }

		/// <summary>A silent clip of the given length.</summary>
		static AudioClip Clip (string name, float length = 1f) { return new AudioClip(name, length); }

		static Camera MainCamera () {
			GameObject go = Obj("Main Camera");
			// The "MainCamera" tag lets Camera.main find this camera. The AudioListener is the
			// scene's listener for every AudioSource.
			go.tag = "MainCamera";
			Add<AudioListener>(go);
			return Add<Camera>(go);
		}

		/// <summary>A uGUI label whose text comes from the string table (L8nTextUI).</summary>
		static Text Label (string name, Transform parent, string strTag) {
			GameObject go = Obj(name, parent);
			Text text = Add<Text>(go);
			// With a null tag, no localizer is added and the caller sets the text itself, as the
			// language buttons do.
			if (strTag != null) Add<L8nTextUI>(go).strTag = strTag;
			return text;
		}

		static Button Btn (string name, Transform parent, string strTag, UnityAction onClick) {
			GameObject go = Obj(name, parent);
			Button b = Add<Button>(go);
			// The label is a child named "Text", so GetComponentInChildren<Text> on the button
			// returns it.
			Label("Text", go.transform, strTag);
			b.onClick.AddListener(onClick);
			return b;
		}

		static Toggle Tgl (string name, Transform parent, string strTag, UnityAction<bool> onChange) {
			GameObject go = Obj(name, parent);
			Toggle t = Add<Toggle>(go);
			Label("Label", go.transform, strTag);
			t.onValueChanged.AddListener(onChange);
			return t;
		}

		/// <summary>Puts the toggles in one ToggleGroup (on their parent), as the scene would.</summary>
		static void Group (params Toggle[] toggles) {
			// The group goes on the first toggle's parent, so every toggle passed in should share
			// that parent. An empty call throws on toggles[0].
			ToggleGroup group = Add<ToggleGroup>(toggles[0].transform.parent.gameObject);
			foreach (Toggle t in toggles) t.group = group;
		}

		static Slider Sld (string name, Transform parent, string strTag, UnityAction<float> onChange) {
			GameObject go = Obj(name, parent);
			Slider s = Add<Slider>(go);
			// The range is fixed to 0 through 1 before the listener is attached.
			s.minValue = 0f;
			s.maxValue = 1f;
			Label("Label", go.transform, strTag);
			s.onValueChanged.AddListener(onChange);
			return s;
		}

		/// <summary>The UI sounds, kept across loads by AudioHolder itself.</summary>
		static void UISounds () {
			GameObject go = Obj("AudioHolder");
			// Turning off playOnAwake keeps the source silent until a sound is played through it.
			Add<AudioSource>(go).playOnAwake = false;
			AudioHolder holder = Add<AudioHolder>(go);
			holder.click = Clip("click", 0.2f);
			holder.confirm = Clip("confirm", 0.4f);
			holder.cancel = Clip("cancel", 0.3f);
			holder.denied = Clip("denied", 0.3f);
			holder.cash = Clip("cash", 0.6f);
		}

		/// <summary>The scene's background music from a music pack.</summary>
		static MusicController Music (string pack) {
			GameObject go = Obj("Music");
			Add<AudioSource>(go).playOnAwake = false;
			MusicController music = Add<MusicController>(go);
			MusicContainer container = Add<MusicContainer>(go);
			// Two 120-second tracks are named after the pack. For example, "menu" gives "menu-1"
			// and "menu-2".
			container.inGameMusics = new[] { Clip(pack + "-1", 120f), Clip(pack + "-2", 120f) };
			container.completedMusic = Clip("completed", 20f);
			container.failedMusic = Clip("failed", 20f);
			MusicPackSelector selector = Add<MusicPackSelector>(go);
			// The selector is the only link between the music pack and the controller that plays
			// it.
			selector.pack = container;
			selector.music = music;
			return music;
		}

		/// <summary>The yes/no dialog.</summary>
		static ConfirmDialog Dialog () {
			ConfirmDialog dialog = Add<ConfirmDialog>(Obj("ConfirmDialog"));
			dialog.textPropSize = 0.04f;
			dialog.backGround = Tex("dialog-bg");
			dialog.bgProp = new Rect(20, 30, 60, 40);
			dialog.msgProp = new Rect(25, 35, 50, 15);
			dialog.yesProp = new Rect(25, 55, 20, 10);
			dialog.noProp = new Rect(55, 55, 20, 10);
			return dialog;
		}

		/// <summary>The tilt calibration screen.</summary>
		static AdjustAccelerometer Calibration () {
			AdjustAccelerometer adjust = Add<AdjustAccelerometer>(Obj("AdjustAccelerometer"));
			adjust.areaTexture = Tex("calib-area");
			adjust.textPropSize = 0.04f;
			adjust.areaProp = new Rect(10, 10, 80, 80);
			adjust.txtProp = new Rect(15, 15, 70, 20);
			adjust.btnProp = new Rect(0, 45, 0, 25);
			// The button is created with an empty rect, and the calibration screen sizes it later
			// from btnProp.
			adjust.centerBtn = new TouchButton(new Rect(), Tex("calib-btn"), Tex("calib-btn-pressed")) { onActive = Tex("calib-btn-active") };
			return adjust;
		}

		static FadeInOut Fade (float speed) {
			FadeInOut fade = Add<FadeInOut>(Obj("Fade"));
			fade.fadeOutTexture = Tex("black");
			fade.fadeSpeed = speed;
			return fade;
		}

		// ---- scenes ----

		static void BuildFirstCheck () {
			// The boot scene holds only a camera and FirstCheck.
			MainCamera();
			Add<FirstCheck>(Obj("FirstCheck"));
		}

		static void BuildTitleScreen () {
			MainCamera();
			UISounds();
			Music("menu");
			// This one fade is shared by the logo screen and the options screen.
			FadeInOut fade = Fade(0.8f);
			Add<GameInput>(Obj("GameInput"));

			Transform canvas = Obj("Canvas").transform;
			GameObject menu = Obj("Menu", canvas);
			// TitleScreen is created before the buttons because their listeners are bound to its
			// methods.
			TitleScreen title = Add<TitleScreen>(Obj("TitleScreen"));
			title.menu = menu;
			Btn("Play", menu.transform, "MENU_PLAY", title.PlayBtn);
			Btn("Options", menu.transform, "MENU_OPTIONS", title.OptionsBtn);
			Btn("About", menu.transform, "MENU_ABOUT", title.AboutBtn);

			// Each panel hangs under the canvas, and its component is handed to the title screen
			// to show and hide.
			title.chooseController = ChooseControls(canvas);
			title.options = Options(canvas, title, fade);
			title.about = AboutPage(canvas);

			LogoScreen logo = Add<LogoScreen>(Obj("Logo"));
			logo.hProp = 0.5f;
			logo.duration = 2.5f;
			logo.logo = Tex("logo");
			logo.bg = Tex("logo-bg");
			logo.fade = fade;
			// The logo screen holds both the fade and the title screen.
			logo.title = title;
		}

		/// <summary>Touch or tilt for a new profile: a panel with its two buttons.</summary>
		static ChooseControllerUI ChooseControls (Transform canvas) {
			GameObject panel = Obj("ChooseController", canvas);
			ChooseControllerUI choose = Add<ChooseControllerUI>(panel);
			Label("Message", panel.transform, "PROF_CHOOSE_CTRL");
			Btn("Touch", panel.transform, "OPT_TOUCH", choose.ChoosedTouch);
			Btn("Tilt", panel.transform, "OPT_ACCEL", choose.ChoosedAccel);
			return choose;
		}

		/// <summary>The options panel (btnGroup) with the language choice, the reset dialog and the tilt calibration.</summary>
		static OptionScreen Options (Transform canvas, TitleScreen title, FadeInOut fade) {
			OptionScreen opt = Add<OptionScreen>(Obj("OptionScreen"));
			opt.titleScreen = title;
			opt.fade = fade;
			GameObject group = Obj("Options", canvas);
			opt.btnGroup = group;
			Transform g = group.transform;
			opt.sndTgl = Tgl("Sound", g, "OPT_SOUND", opt.SoundToggle);
			opt.mscTgl = Tgl("Music", g, "OPT_MUSIC", opt.MusicTottle);
			opt.atmTgl = Tgl("Clouds", g, "OPT_CLOUDS", opt.AtmToggle);
			opt.touchTgl = Tgl("Touch", g, "OPT_TOUCH", opt.TouchScreenTgl);
			opt.accelTgl = Tgl("Tilt", g, "OPT_ACCEL", opt.AccelTgl);
			// Grouping Touch and Tilt lets only one of the two be on at a time.
			Group(opt.touchTgl, opt.accelTgl);
			opt.invtTgl = Tgl("Invert", g, "OPT_INVERT", opt.InvertControl);
			opt.expCtrlTgl = Tgl("Advanced", g, "OPT_ADVANCED", opt.ToggleAdvControl);
			opt.slider = Sld("Sensitivity", g, "OPT_SENSITIVITY", opt.SensibilityChanged);
			Btn("Language", g, "OPT_LANGUAGE", opt.ChooseLang);
			Btn("Reset", g, "OPT_RESET", opt.ConfirmReset);
			Btn("Back", g, "MENU_BACK", opt.Back);

			ChooseLanguage lang = Add<ChooseLanguage>(Obj("ChooseLanguage"));
			lang.canvas = Obj("Languages", canvas);
			// The language names take no string tag, so each name stays in its own language
			// whatever language is selected.
			Btn("English", lang.canvas.transform, null, lang.EngAct).GetComponentInChildren<Text>().text = "English";
			Btn("Portugues", lang.canvas.transform, null, lang.PtAct).GetComponentInChildren<Text>().text = "Português";
			Btn("Espanol", lang.canvas.transform, null, lang.EsAct).GetComponentInChildren<Text>().text = "Español";
			opt.chooseLang = lang;

			// The dialog and the calibration screen are root objects, not children of the canvas.
			opt.confirmDiag = Dialog();

			opt.adjustAccel = Calibration();
			return opt;
		}

		/// <summary>The about page (IMGUI) with a uGUI Back button that shows and hides with it.</summary>
		static About AboutPage (Transform canvas) {
			GameObject go = Obj("About", canvas);
			About about = Add<About>(go);
			about.URLsite = "https://www.airgame.example/";
			about.URLfacebook = "https://www.facebook.com/airgame.example";
			about.URLtwitter = "https://twitter.com/airgame_example";
			about.URLyoutybe = "https://www.youtube.com/airgame_example";
			about.bgArea = Tex("about-bg");
			about.webIcon = Tex("icon-web");
			about.facebook = Tex("icon-facebook");
			about.twitter = Tex("icon-twitter");
			about.youtube = Tex("icon-youtube");
			about.logo = Tex("logo");
			about.bgAreaProp = new Rect(5, 5, 90, 90);
			about.logoProp = new Rect(0, 6, 0, 18);
			about.textAreaProp = new Rect(10, 27, 80, 45);
			about.linkBtnProp = new Rect(30, 88, 40, 6);
			about.backProp = new Rect(2, 88, 15, 8);
			about.btnProp = 0.1f;
			about.spacing = 0.03f;
			about.btnLinksH = 0.75f;
			about.textFntProp = 0.06f;
			// The Back button is a child of the About object and calls about.Back when clicked.
			Btn("Back", go.transform, "MENU_BACK", about.Back);
			return about;
		}
	}
}
