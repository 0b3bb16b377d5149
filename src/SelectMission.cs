/*
 * Drives the mission-select screen. It scales its GUI rectangles and camera field of view to the
 * screen and sends every touch to each MissionInfo. Choosing a mission stores its id on Player and
 * loads HangarScreen after one second; Back returns to the title screen. The loading and showingAd
 * flags gate input and OnGUI. DeactivateOnLoad hides the mission items and the listed objects
 * before either load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectMission : MonoBehaviour {

	private static SelectMission instance;
	
	public MInfoSelector mInfoSelector;
	public RotateDragSphere earth;
	private MissionInfo[] mInfos;
	
	public List<int> freeVersionMissisons;
	public List<GameObject> toDeactivate;
	public GameObject canvas;
	
	public Rect backBtnProp;
	public GUIStyle backStyle;
	public Rect textProp;
	public float textSizeProp;
	public GUIStyle textStyle;
	
	private Rect backBtnRct;
	private Rect textRct;
	
	private bool loading;
	private bool showingAd;
	
	public Camera[] cameras;
	public float fovConstant;
	
	public static SelectMission Instance
	{
		get{ return instance; }	
	}
	
	private string loadingStr;
	 
	void Awake()
	{
		if(instance != null)
			Destroy(gameObject);
		
		instance = this;
		
		mInfos = mInfoSelector.getMInfos();
	}
	
	void Start()
	{
		
		CreateButtons();
		SetCamerasFov();
		
	}
	
	private void CreateButtons()
	{
		backBtnRct = RectUtility.PropToRect(backBtnProp);
		// Makes the back button square by using its proportional height as the width.
		backBtnRct.width = backBtnRct.height;
		
		textRct = RectUtility.PropToRect(textProp);
		// Font size follows screen width: 0.05 × 1280 gives 64.
		textStyle.fontSize = (int)(textSizeProp * Screen.width);
		
		loadingStr = Localization.GlobalStr("ING_LOADING");
	}
	private void SetCamerasFov()
	{
		//For some reason in android the fov is affected by the aspect of the screen
		float fov = fovConstant / ((float) Screen.width / (float) Screen.height) ;
		
		// Each camera gets fovConstant divided by the aspect ratio: 96 at 1920×1080 gives about
		// 54.
		for(int i = 0; i < cameras.Length; i++)
		{
			cameras[i].fov = fov;
		}
		
	}
	
	void Update () 
	{
		if(loading || showingAd)
			return;
		
		if(Input.touchCount > 0)
		{
			foreach(Touch touch in Input.touches)
			{
				foreach(MissionInfo mInfo in mInfos)
				{
					mInfo.CheckTouch(touch);
				}	
			}
			
		}
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			 Back();
		}
		
	}
	
	public void ChooseLevel(int missionID)
	{
		DeactivateOnLoad();
		Player.Instance.nextMissionID = missionID;
		StartCoroutine("WaitToChoose");
	}
	
	IEnumerator WaitToChoose(){
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("HangarScreen");
	}
	
	public void DeactivateOnLoad()
	{
		// Once set, Update ignores input, Back returns early, and OnGUI shows only the loading
		// label.
		loading = true;
		
		for(int i = 0; i < mInfos.Length; i++)
		{
			mInfos[i].gameObject.SetActive(false);
		}
		foreach(GameObject go in toDeactivate)
		{
			go.SetActive(false);
		}
	}
	
	public void HideAll()
	{
		for(int i = 0; i < mInfos.Length; i++)
		{
			if(mInfos[i].ShowingDialog)
				mInfos[i].HideDialog();
		}
	}
	
	public void BackFromAd()
	{	
		showingAd = false;
		for(int i = 0; i < mInfos.Length; i++)
		{
			mInfos[i].ActivateButtons();
		}
		canvas.SetActive(true);
	}
	
	private void OnGUI()
	{
		if(showingAd)
			return;
		
		if(loading)
		{
			GUI.Label(textRct, loadingStr, textStyle);
			return;
		}
	}
	
	
	public void Back()
	{
		// Ignored once a load is under way.
		if(loading)
			return;
		
		DeactivateOnLoad();
		AudioHolder.Instance.Cancel();
		
		StartCoroutine("LoadingTitle");
	}
	
	IEnumerator LoadingTitle()
	{
		DontDestroyOnLoad(gameObject);
		Application.LoadLevel(StateKeeper.Instance.TitleScreenName);
		// This object survives the load, waits frame by frame until the title screen exists,
		// starts its game, and then destroys itself.
		while(!TitleScreen.Instance)
		{
			yield return 0;
		}
		TitleScreen.Instance.StartGame();
		Destroy(gameObject);
	}
}
