/*
 * Sends a named message to the object hit by a raycast from the main camera, limited to
 * selectLayer: for each new touch on Android and iPhone, and on left mouse release elsewhere.
 */
using UnityEngine;

public class TouchMesseageSender : MonoBehaviour
{
	public string message;
	public LayerMask selectLayer;
	private Ray ray;
	private RaycastHit hit;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
 		if(Application.platform == RuntimePlatform.Android 
			|| Application.platform == RuntimePlatform.IPhonePlayer)
		{
			TapSelect();
			return;
		}
		MouseScreenCast();		
	}
	
	private void MouseScreenCast()
	{
		if(Input.GetMouseButtonUp(0))
		{	
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// The mouse path accepts a hit object with no receiver, while the touch path uses the
			// default option, which logs an error when nothing handles the message.
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, selectLayer))
			{
				// Mensagens entre scripts
				hit.transform.SendMessage(message,SendMessageOptions.DontRequireReceiver);
			}	
		}
		
	}

	private void TapSelect()
	{
		// Each touch that began this frame is cast separately, so several taps in one frame can
		// each send a message.
		foreach(Touch t in Input.touches)
		{
			if(t.phase == TouchPhase.Began)
			{
				ray = Camera.main.ScreenPointToRay(t.position);
				if(Physics.Raycast(ray, out hit, Mathf.Infinity, selectLayer))
				{
					// Mensagens entre scripts
					hit.transform.SendMessage(message);
				}	
			}
		}

	}

}
