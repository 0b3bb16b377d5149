/*
 * Draws a vertical column with one button per name in levelNames and loads the level whose button
 * is clicked.
 */
using UnityEngine;

public class SceneSelect : MonoBehaviour
{
	public string[] levelNames;
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
	
	void OnGUI ()
	{
		GUILayout.BeginVertical();
		
		for (int i=0; i<levelNames.Length; i++)
		{
			if (GUILayout.Button(levelNames[i]))
				Application.LoadLevel(levelNames[i]);
		}
		
		GUILayout.EndVertical();
	}
}
