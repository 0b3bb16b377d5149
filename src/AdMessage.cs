using UnityEngine;
using System;
using UnityEngine.UI;

public class AdMessage : MonoBehaviour {
	
	public string siteURL;
	public string playstoreURL;
	public string amazonURL;
	public string itunesURL;
	
	public bool isAmazonBuild;
	
	public GameObject[] messages;
	
	public GameObject canvas;
	public Text titleTxt;
	/// <summary>
	/// Static, so the rotation through messages carries across instances and scene loads.
	/// </summary>
	static int picIndex = 0;
	
	//Callback when closes
	Action callback;

	private static AdMessage instance = null;
	public static AdMessage Instance {
		get {
			return instance;
		}
	}
	
	void Awake () {
		// Only the first instance is kept; later copies destroy themselves.
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;
	}
	
	void Start () {

		for (int i = 0; i < messages.Length; i++) 
		{
			messages[i].SetActive(false);
		}
		canvas.SetActive(false);
	}

	public void Show(Action callback, string title){
		titleTxt.text = title;
		this.callback = callback;
		// messages must not be empty; picIndex picks the message for this showing.
		messages[picIndex].SetActive(true);
		canvas.SetActive(true);
	}
	
	/// <summary>
	/// Go Back method
	/// </summary>
	public void Back () {
		
		messages[picIndex].SetActive(false);
		//Update Index
		picIndex = (picIndex + 1) >= messages.Length ? 0 : (picIndex + 1);		
		
		canvas.SetActive(false);
		
		if (callback != null) callback();
	}
	
	/// <summary>
	/// Centers Button Act
	/// </summary>
	public void CenterBtnAct () {
		
		OpenStoreURL();
		// The store page opens first, then the screen closes and the callback runs.
		Back ();
	}

	void OpenStoreURL(){
		string url = siteURL;
		if(isAmazonBuild){
			url = amazonURL;
		}else{
	#if UNITY_IPHONE
			url = itunesURL;
	#else
			url = playstoreURL;
	#endif
		}
		Application.OpenURL (url);
	}
}
