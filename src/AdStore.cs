using UnityEngine;
using System;

public class AdStore : MonoBehaviour {
	
	public string siteURL;
	public string playstoreURL;
	public string amazonURL;
	public string itunesURL;
	public string windowsPhoneURL;

	public bool isAmazonBuild;

	public GameObject canvas;

	Action callback;

	static AdStore instance;

	public static AdStore Instance {
		get {
			return instance;
		}
	}

	void Awake () {
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;
	}
	
	void Start () {
		
		canvas.SetActive(false);
	}

	public void Show(Action callback){
		this.callback = callback;

		if (AD.Singleton.instance != null) {			
			AD.Singleton.instance.HideBanner();
		}
		canvas.SetActive(true);
	}
	
	/// <summary>
	/// Go Back method
	/// </summary>
	public void Back () {

		if (AD.Singleton.instance != null) {			
			AD.Singleton.instance.ShowBanner();
		}				
		canvas.SetActive(false);
		
		if (callback != null) callback();
	}
	
	/// <summary>
	/// Show/Open URL
	/// </summary>
	public void ShowStore () {
		
		OpenStoreURL();
		Back ();
	}

	void OpenStoreURL(){
		string url = siteURL;
		if(isAmazonBuild){
			url = amazonURL;
		}else{
	#if UNITY_IPHONE
			url = itunesURL;
	#elif UNITY_WP8
			url = windowsPhoneURL;
	#else
			url = playstoreURL;
	#endif
		}
		Application.OpenURL (url);
	}
}
