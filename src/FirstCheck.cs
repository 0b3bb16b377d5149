/*
 * Logs in to analytics, waits half a second, then loads the title scene.
 */
using UnityEngine;
using System.Collections;

public class FirstCheck : MonoBehaviour
{	
	private IEnumerator Start ()
	{
        Analytics.Instance.Login();

		yield return new WaitForSeconds(0.5f);
		
		Application.LoadLevel(StateKeeper.Instance.TitleScreenName);
	}
}
