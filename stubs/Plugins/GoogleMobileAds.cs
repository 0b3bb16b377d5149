// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): banner and interstitial ads that ask an ad network this program cannot reach, so every load fails and no ad is shown.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight }

	public enum Gender { Unknown, Male, Female }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);

		public readonly int Width, Height;
		public AdSize (int width, int height) { Width = width; Height = height; }
	}

	public class AdRequest
	{
		public readonly List<string> TestDevices = new List<string>();
		public readonly List<string> Keywords = new List<string>();
		public readonly Dictionary<string, string> Extras = new Dictionary<string, string>();
		public Gender? Gender { get; private set; }
		public DateTime? Birthday { get; private set; }
		public bool? TagForChildDirectedTreatment { get; private set; }

		AdRequest () {}

		public class Builder
		{
			readonly AdRequest request = new AdRequest();

			public Builder AddTestDevice (string deviceId) { request.TestDevices.Add(deviceId); return this; }
			public Builder AddKeyword (string keyword) { request.Keywords.Add(keyword); return this; }
			public Builder SetGender (Gender gender) { request.Gender = gender; return this; }
			public Builder SetBirthday (DateTime birthday) { request.Birthday = birthday; return this; }
			public Builder TagForChildDirectedTreatment (bool tag) { request.TagForChildDirectedTreatment = tag; return this; }
			public Builder AddExtra (string key, string value) { request.Extras[key] = value; return this; }
			public AdRequest Build () { return request; }
		}
	}

	/// <summary>
	/// The AdFailedToLoad event. Its arguments class, AdFailedToLoadEventArgs, is declared in the game's
	/// sources (which this plug-in cannot see), so the handlers are kept as delegates and each is called
	/// with a new instance of its own second parameter's type, its Message set to the failure reason.
	/// </summary>
	public sealed class AdFailedToLoadEvent
	{
		/// <summary>The reason the SDK gives when the ad network cannot be reached.</summary>
		internal const string NetworkError = "Network Error";

		readonly List<Delegate> handlers = new List<Delegate>();

		public static AdFailedToLoadEvent operator + (AdFailedToLoadEvent e, Delegate handler) {
			AdFailedToLoadEvent res = new AdFailedToLoadEvent();
			if (e != null) res.handlers.AddRange(e.handlers);
			if (handler != null) res.handlers.Add(handler);
			return res;
		}

		public static AdFailedToLoadEvent operator - (AdFailedToLoadEvent e, Delegate handler) {
			AdFailedToLoadEvent res = new AdFailedToLoadEvent();
			if (e != null) res.handlers.AddRange(e.handlers);
			int i = res.handlers.FindLastIndex(h => h.Equals(handler));
			if (i >= 0) res.handlers.RemoveAt(i);
			return res;
		}

		internal void Raise (object sender, string message) {
			foreach (Delegate h in handlers) {
				ParameterInfo[] ps = h.Method.GetParameters();
				if (ps.Length != 2) continue;
				EventArgs args = Activator.CreateInstance(ps[1].ParameterType) as EventArgs;
				PropertyInfo text = ps[1].ParameterType.GetProperty("Message");
				if (text != null) text.SetValue(args, message);
				try { h.DynamicInvoke(sender, args); }
				catch (TargetInvocationException e) { UnityEngine.Engine.ReportException(e.InnerException ?? e); }
			}
		}
	}

	public class BannerView
	{
		public readonly string adUnitId;
		public readonly AdSize size;
		public readonly AdPosition position;

#pragma warning disable CS0067 // no ad arrives here
		public event EventHandler<EventArgs> AdLoaded;
#pragma warning restore CS0067
		public AdFailedToLoadEvent AdFailedToLoad;

		public BannerView (string adUnitId, AdSize size, AdPosition position) {
			this.adUnitId = adUnitId;
			this.size = size;
			this.position = position;
		}

		/// <summary>Asks the ad network for a banner; the answer (a failure) comes the next frame.</summary>
		public void LoadAd (AdRequest request) {
			PluginClock.Later(() => { if (AdFailedToLoad != null) AdFailedToLoad.Raise(this, AdFailedToLoadEvent.NetworkError); });
		}

		/// <summary>Shows the loaded banner; none is ever loaded here.</summary>
		public void Show () {}
		public void Hide () {}
	}

	public class InterstitialAd
	{
		public readonly string adUnitId;

#pragma warning disable CS0067 // no ad arrives here
		public event EventHandler<EventArgs> AdLoaded;
#pragma warning restore CS0067
		public AdFailedToLoadEvent AdFailedToLoad;

		public InterstitialAd (string adUnitId) { this.adUnitId = adUnitId; }

		/// <summary>Asks the ad network for an ad; the answer (a failure) comes the next frame.</summary>
		public void LoadAd (AdRequest request) {
			PluginClock.Later(() => { if (AdFailedToLoad != null) AdFailedToLoad.Raise(this, AdFailedToLoadEvent.NetworkError); });
		}

		/// <summary>No load succeeds here, so no ad is ever ready.</summary>
		public bool IsLoaded () { return false; }
		/// <summary>Shows the loaded ad; none is ever loaded here.</summary>
		public void Show () {}
	}
}
