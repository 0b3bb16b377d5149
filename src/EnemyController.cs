/*
 * Runs the small camera view of one enemy, with its frame, name text and life bar. Start works out
 * the camera rect, frame, life bar and name text from the screen size, then hides them all through
 * DeactivateCamera. Activating and AnimateCameraOff run opposing coroutines that grow or shrink
 * the frame's vertical scale in 0.1 steps. The camera renders only after the frame is fully open.
 * While active, FixedUpdate turns this object toward the player's airplane. DetachCamera releases
 * the lock target, tints the view, shakes the camera and destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EnemyController : MonoBehaviour
{
    private bool isCamActive = false; 
	private Rect labelPos = new Rect();
	private float shakeDelta = 1.0f;
	
	public GameObject	camObj; 
	
	// UI
	private UISprite camFrame;     // Frame
	private UITextInstance enemyname; // Enemy name
	private UIProgressBar lifeBar; // Life bar

	[HideInInspector]
	public string enemyName;
	 
	// position and scale of the target cam
    private Vector3 position;   // local translation to the parent
    private Vector3 scale;
	
	// ref to health
	private DamageReceiver damageReceiver;

	private void Start() 
	{
		// resize cam mockup
		Rect camRct = camObj.camera.pixelRect;
		// The pixelRect origin is at the bottom left, so this moves the view down by 5% of the
		// screen height. The next step grows it by 15% and keeps that corner, so 200x150 becomes
		// 230x172.5.
		camRct.y -= Screen.height *0.05f;
		camObj.camera.pixelRect = camRct;
		
		camRct.width += camRct.width *0.15f;
		camRct.height += camRct.height *0.15f;
		camObj.camera.pixelRect = camRct;
		
		// Converts to a top-left origin for the UI frame. With a 720 screen, y 100 and height
		// 172.5, y becomes 447.5. It is then raised by 5% of that (22.375), and the height grows
		// by the same amount, so the bottom edge stays put.
		camRct.y = Screen.height - camRct.y - camRct.height;
		float offsetY = camRct.y *0.05f;
		camRct.y -= offsetY;
		camRct.height += offsetY;
		
		// The frame is anchored at x 0 and is 6% wider and 10% taller than the camera rect, so it
		// surrounds the view.
		camFrame = UIManager.Instance.GetEnemyCameraFrame
		(   0, 
			(int)camRct.y, 
			camRct.width + camRct.width *0.06f,
			camRct.height + camRct.height *0.1f
        );
	    camFrame.autoRefreshPositionOnScaling = true;
		
		// create lifebar
		Rect lifeRct = new Rect( 0, 0, 4, 1.2f);
		// The bar's size comes from proportions 4 by 1.2, then its width is replaced by 6% of the
		// screen height. It stays hidden until ActivateCamera.
		lifeRct = RectUtility.PropToRect(lifeRct);
		lifeRct.width = Screen.height *0.06f;
		lifeBar = UIProgressBar.create( UIManager.Instance.uiGameplay, "simplelifebar.png", (int)lifeRct.x, (int)lifeRct.y, false, -5);
		lifeBar.setSize(lifeRct.width, lifeRct.height);
		lifeBar.UpdateWidth();
		lifeBar.color = UIManager.Instance.enemyLifeNormColor;
		lifeBar.zIndex = -15;	
		lifeBar.hidden = true;
		
		// enemy text
		lifeRct.width = camRct.width;
		// lifeRct is reused to place the name text relative to the camera rect. The text is then
		// nudged right by 2% of the screen width and made 1.5 times as tall.
		lifeRct.y = camRct.y - lifeRct.y;
		lifeRct.x += camRct.x;
		
		Rect textRct = lifeRct;
		textRct.x += 0.02f *Screen.width;
		enemyname = UIManager.Instance.GetEnemyText((int)textRct.x, (int)textRct.y, textRct.width, textRct.height *1.5f);
		
		// These are the fully open frame values. The show and hide coroutines restore the position
		// after every scale step.
		position = camFrame.position;
        scale = new Vector3(camFrame.scale.x, camFrame.scale.y, camFrame.scale.z);
		
		// enemy cam
		camObj.camera.depth = 100;
		// Depth 100 draws this view over the main camera. DeactivateCamera below switches it off
		// right away.
		camObj.camera.clearFlags = CameraClearFlags.Skybox;
		camObj.camera.useOcclusionCulling = false;
		camObj.camera.renderingPath = RenderingPath.VertexLit;
		DeactivateCamera();
	}
	
	private void FixedUpdate()
	{
		if(isCamActive && camObj != null)
			transform.LookAt( AirplaneMotion.Instance.transform);
	}
	
	public void SetLifebarValue( float val)
	{
		lifeBar.value = val;
		// The colour runs from the danger colour at 0 to the normal colour at 1. The name hides
		// only at exactly 0.
		lifeBar.color = Color.Lerp( UIManager.Instance.enemyLifeDangerColor, UIManager.Instance.enemyLifeNormColor, val);
		if( val == 0.0f)
			enemyname.hidden = true;
	}
	
	// refPos: target's position on the screen, 
	// iconHalf: 1/2 of the target's icon with
	public void lifeBarPosition( Vector3 refPos, float iconHalf)
	{
		// set lifebar position
		lifeBar.pixelsFromBottomLeft( (int)(refPos.y -2.0f *iconHalf), (int)(refPos.x -iconHalf));
	}
	
	public void HideLifeBar( bool hide)
	{
		lifeBar.hidden = hide;
	}
    
	public void ActivateCamera()
	{
		lifeBar.hidden = false;
		// Fades the bar in from 0 to 1 over 1.5 seconds.
		lifeBar.alphaFromTo( 1.5f, 0.0f, 1.0f, Easing.Linear.easeIn);
		EnemyCameraControl.Instance.Show( this);
	}
	
	// activate and play log on screen
	public void Activating()
	{
        // The camera stays off until ShowingIn has fully opened the frame.
        isCamActive = true;
        camObj.camera.enabled = false;
        camFrame.hidden = false;
		
		ShowIn();
	}
	
	private void ShowIn()
	{
		// Both coroutines are started by name so they can be stopped by name, which keeps the two
		// scale animations from running together.
		StopCoroutine("ShowingOff");
		StartCoroutine("ShowingIn");
	}
	
	private IEnumerator ShowingIn()
	{
		float scaleY = scale.y;
		// The frame collapses to 0 and grows 0.1 every 0.015 seconds, so a full scale of 1 takes
		// ten steps.
		camFrame.localScale = new Vector3(camFrame.localScale.x, 0.0f, camFrame.localScale.z);
		
		while (camFrame.localScale.y < scaleY)
  		{
			camFrame.localScale = new Vector3(camFrame.localScale.x, camFrame.localScale.y +0.1f, camFrame.localScale.z);
			camFrame.position = position;
			yield return new WaitForSeconds(0.015f);
  		}
		
		enemyname.text = enemyName;
		enemyname.hidden = false;
        camObj.camera.enabled = true;
	}
	
	private IEnumerator ShowingOff()
	{
        // Shrinking stops once the scale is 0.1 or less. DeactivateCamera then hides the frame,
        // name and camera.
        while (camFrame.localScale.y > 0.1f)
  		{
			camFrame.localScale = new Vector3(camFrame.localScale.x, camFrame.localScale.y -0.1f, camFrame.localScale.z);
			camFrame.position = position;
			yield return new WaitForSeconds(0.015f);
  		}
        DeactivateCamera();
	}
	
	// camera off
	public void CameraOff()
	{
		lifeBar.hidden = true;
		// Hide is requested only while the camera is active.
		if( isCamActive)
		{
			EnemyCameraControl.Instance.Hide( this);
		}
	}
	
	// call if the enemy is dead
	public void AnimateCameraOff()
	{
		// The camera, name and bar go off at once, and only the frame animates closed.
		camObj.camera.enabled = false;
		enemyname.hidden = true;
		lifeBar.hidden = true;
		StopCoroutine("ShowingIn");
		
		StartCoroutine("ShowingOff");
	}
	
	// hide me and everything else
	public void DeactivateCamera()
	{
        camObj.camera.enabled = false;
		isCamActive = false;
		camFrame.hidden = true;
        enemyname.hidden = true;
	}
	
	public void DetachCamera()
	{
		// LockTarget has it's own camera, so release the reference here
		LockTarget.Instance.RemoveTarget( transform.parent.gameObject);

		// color it red
		camObj.camera.backgroundColor = Color.red;
		
		// Started from an enumerator, so the StopCoroutine calls by name do not cancel it.
		StartCoroutine(AfterDeathLock());
	}
	
	// shake the cam for a while and destroy
	private IEnumerator AfterDeathLock()
	{
		Vector3 pos = camObj.transform.localPosition;
		
		float shake = 0.0f;
		
		// Over 25 physics steps, the camera is offset on all three axes by one random value in
		// [-shakeDelta, shakeDelta]. It is put back after each step, so it never drifts. It then
		// turns off, waits a second and destroys the object.
		for( int i = 0; i < 25; ++i)
		{
			shake = UnityEngine.Random.Range( -shakeDelta, shakeDelta);       	
			camObj.transform.localPosition = new Vector3(pos.x + shake, pos.y + shake, pos.z + shake);

           	yield return new WaitForFixedUpdate();
			
			camObj.transform.localPosition = pos;
		}
		
		CameraOff();
		
		yield return new WaitForSeconds(1.0f);
		Destroy(gameObject);
	}
}
