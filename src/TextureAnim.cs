/*
 * Cycles the renderer's main texture offset through offsets without end, holding each one for
 * 1/fps seconds. For example, fps 10 gives 0.1 s per frame.
 */
using UnityEngine;
using System.Collections;

public class TextureAnim : MonoBehaviour
{
	public float fps;
	public MeshRenderer rend;
	public Vector2[] offsets;
	public Vector2[] tilings;
	
	float interval;
	WaitForSeconds seconds;
	
	void Start ()
	{
		// With fps 0, interval stays 0 instead of dividing by zero.
		if (fps != 0)
			interval = 1/fps;
		seconds = new WaitForSeconds(interval);

		Play ();
	}
	
	void Update ()
	{
		
	}
	
	public void Play ()
	{
		StartCoroutine("CPlay");
	}
	
	public IEnumerator CPlay ()
	{
		if (offsets.Length == 0)
			yield break;
		while (true)
		{
			for (int i=0; i<offsets.Length; i++)
			{
				rend.material.SetTextureOffset("_MainTex", offsets[i]);
				yield return new WaitForSeconds(interval);
			}
		}
	}
}
