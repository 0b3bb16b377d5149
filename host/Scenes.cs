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
		public static readonly string[] Names = { Boot, Title, "MissionScreen", "HangarScreen", "LoadingScreen", "CreditsScreen", "InputScreen", "GameOver" };

		/// <summary>Builds the scene with the method named Build + the scene's name (one a scene, in the Scenes*.cs files).</summary>
		public static bool Build (string name) {
			MethodInfo build = typeof(Scenes).GetMethod("Build" + name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, Type.EmptyTypes);
			if (build == null) return false;
			build.Invoke(null, null);
			return true;
		}

		// ---- helpers ----

		static GameObject Obj (string name, Transform parent = null) {
			GameObject go = new GameObject(name);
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
			go.tag = "MainCamera";
			Add<AudioListener>(go);
			return Add<Camera>(go);
		}

		/// <summary>A uGUI label whose text comes from the string table (L8nTextUI).</summary>
		static Text Label (string name, Transform parent, string strTag) {
			GameObject go = Obj(name, parent);
			Text text = Add<Text>(go);
			if (strTag != null) Add<L8nTextUI>(go).strTag = strTag;
			return text;
		}

		static Button Btn (string name, Transform parent, string strTag, UnityAction onClick) {
			GameObject go = Obj(name, parent);
			Button b = Add<Button>(go);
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

		static Slider Sld (string name, Transform parent, string strTag, UnityAction<float> onChange) {
			GameObject go = Obj(name, parent);
			Slider s = Add<Slider>(go);
			s.minValue = 0f;
			s.maxValue = 1f;
			Label("Label", go.transform, strTag);
			s.onValueChanged.AddListener(onChange);
			return s;
		}

		/// <summary>The UI sounds, kept across loads by AudioHolder itself.</summary>
		static void UISounds () {
			GameObject go = Obj("AudioHolder");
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
			container.inGameMusics = new[] { Clip(pack + "-1", 120f), Clip(pack + "-2", 120f) };
			container.completedMusic = Clip("completed", 20f);
			container.failedMusic = Clip("failed", 20f);
			MusicPackSelector selector = Add<MusicPackSelector>(go);
			selector.pack = container;
			selector.music = music;
			return music;
		}

		static FadeInOut Fade (float speed) {
			FadeInOut fade = Add<FadeInOut>(Obj("Fade"));
			fade.fadeOutTexture = Tex("black");
			fade.fadeSpeed = speed;
			return fade;
		}

		// ---- scenes ----

		static void BuildFirstCheck () {
			MainCamera();
			Add<FirstCheck>(Obj("FirstCheck"));
		}

		static void BuildTitleScreen () {
			MainCamera();
			UISounds();
			Music("menu");
			FadeInOut fade = Fade(0.8f);

			Transform canvas = Obj("Canvas").transform;
			GameObject menu = Obj("Menu", canvas);
			TitleScreen title = Add<TitleScreen>(Obj("TitleScreen"));
			title.menu = menu;
			Btn("Play", menu.transform, "MENU_PLAY", title.PlayBtn);
			Btn("Options", menu.transform, "MENU_OPTIONS", title.OptionsBtn);
			Btn("About", menu.transform, "MENU_ABOUT", title.AboutBtn);

			LogoScreen logo = Add<LogoScreen>(Obj("Logo"));
			logo.hProp = 0.5f;
			logo.duration = 2.5f;
			logo.logo = Tex("logo");
			logo.bg = Tex("logo-bg");
			logo.fade = fade;
			logo.title = title;
		}
	}
}
