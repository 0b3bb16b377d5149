using UnityEngine;

public class FadeInOut : MonoBehaviour
{
	private static FadeInOut instance;
	public static FadeInOut Instance {
		get {
			return instance;
		}
	}

    public Texture2D fadeOutTexture;
    public float fadeSpeed = 0.3f;	// lower value, slower fade - 0.8f is a pretty quick fade
    public int drawDepth = -1000;	// low means it is drawn on top of everything

    private float alpha = 1.0f;
    private float fadeDir = -1.0f;
	public bool fadeOnStart = true;

	private bool fade;

	private ChooseController.Callback callback;

	void Awake ()
	{
		// Later copies stay alive but never replace Instance.
		if (instance != null) {
			return;
		}
		instance = this;
	}

    void Start ()
    {
        alpha = 1.0f;
		if (fadeOnStart) {
			fadeIn();
		}
    }

    void OnGUI ()
    {
        // With fadeSpeed 0.3, a full fade takes about 3.3 s; it advances once a frame, on Repaint.
        if (Event.current.type == EventType.Repaint)
            alpha += fadeDir * fadeSpeed * Time.deltaTime;

        alpha = Mathf.Clamp01(alpha);

        Color color = GUI.color;

        color.a = alpha;
        GUI.color = color;

        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
		
        // Stops at either end and fires the callback once. It is cleared before it runs, so it
        // cannot fire again and a callback it sets for a chained fade is kept.
        if (alpha <= 0 || alpha >= 1) {
            enabled = false;

            if (callback != null) {
                ChooseController.Callback call = callback;
                callback = null;
                call();
            }
        }
    }
    
    public void fadeIn ()
    {
        enabled = true;
        alpha = 1.0f;
        fadeDir = -1.0f;
    }

    public void fadeOut ()
    {
        enabled = true;
        alpha = 0.0f;
        fadeDir = 1.0f;
    }
	
	 /// <summary>
	 /// Replaces any callback that is still pending.
	 /// </summary>
	 public void fadeIn (ChooseController.Callback call)
    {
		callback = call;
        fadeIn();
    }

    public void fadeOut (ChooseController.Callback call)
    {
		callback = call;
        fadeOut();
    }
}
