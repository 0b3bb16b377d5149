/*
 * Holds a campaign's missions and returns the localized lines of tipsText without the first line,
 * or null when no asset is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class Campaign : MonoBehaviour {
	
	public List<Mission> missions;
	public TextAsset tipsText;
	
	public string[] GetTips()
	{
		if(tipsText == null) {
			Debug.LogError("Tips Text not Found");
			return null;
		}
		
		List<string> tips = Localization.Instance.GetAllFromCurrLang(tipsText);
		tips.RemoveAt(0);
		return tips.ToArray();
		
		
	}
	 
}
