/*
 * Scene singleton holding the UIToolkit layers and the enemy display colours. uiCamera is read
 * from the UI component on the same GameObject on first use and then cached.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {
	public UIToolkit uiText;

	public UIToolkit uiGameplay;

	public UIToolkit uiHangarEnd;

	public UIToolkit screenInput;

	public Color enemyNameColor; 

	public Color enemyLifeNormColor; 

	public Color enemyLifeDangerColor; 

	private Camera _uiCamera;
	
	#region Enemy Camera Variables
	UISprite enemyCamFrame;

	UIText enemyText;

	UITextInstance enemyTextInstance;
	#endregion
	
	private static UIManager instance;

	/// <summary>
	/// Null until an instance has run Awake.
	/// </summary>
	public static UIManager Instance {
		get { return instance; }
	}

	public Camera uiCamera {
		get {
			if (_uiCamera == null) {
				_uiCamera = GetComponent<UI>().uiCamera;
			}
			
			return _uiCamera;
		}
	}

    #region Unity Methods
	// Use this for initialization
	void Awake() {
		// A duplicate's GameObject is destroyed and the first instance is kept.
		if (instance != null) {
			Destroy(gameObject);
			return;
		}

		instance = this;
	}
	
	void Start() {

	}
    #endregion
	
	#region Enemy Camera
	/// <summary>
	/// Adds a new sprite to uiHangarEnd on each call.
	/// </summary>
	public UISprite GetEnemyCameraFrame(int x, int y, float w, float h) {
		UISprite sprite = uiHangarEnd.addSprite("pilots_camera.png", x, y); 
		sprite.setSize(w, h);
		
		return sprite;
	}

    /// <summary>
    /// Only the first call builds the text and its instance, hidden; later calls ignore their
    /// arguments and return that same instance. With w 500 and h 800, the wrap width is 470 and the
    /// size 28.
    /// </summary>
    public UITextInstance GetEnemyText(int x, int y, float w, float h) {
		if (enemyText == null) {
			enemyText = new UIText(uiText, "Arimo", "Arimo_0.png");
			enemyText.wrapMode = UITextLineWrapMode.MinimumLength;
			enemyText.lineWrapWidth = w - w * 0.06f;
			enemyTextInstance = enemyText.addTextInstance("00", (float)x, (float) y, h * 0.035f, -1, enemyNameColor, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);

			enemyTextInstance.hidden = true;
		}

		return enemyTextInstance;
	}
	#endregion

	/// <summary>
	/// Both DisableAll and EnableAll leave uiHangarEnd as it is.
	/// </summary>
	public void DisableAll() {
		uiText.gameObject.SetActive(false);
		uiGameplay.gameObject.SetActive(false);
		screenInput.gameObject.SetActive(false);
	}

	public void EnableAll() {
		uiText.gameObject.SetActive(true);
		uiGameplay.gameObject.SetActive(true);
		screenInput.gameObject.SetActive(true);
	}
}
