/*
 * Chooses between two quality levels, either from a saved preference or from a frame-rate sample.
 * StartSample runs only when no choice is saved. It averages the FPS over 128 frames and saves LOW
 * below 25 FPS and HIGH otherwise, then applies that level.
 */
using UnityEngine;
using System.Collections;

public class DetectQuality : MonoBehaviour
{	
	enum QualityNum
	{
		HIGH,
		LOW,
		UNKNWOUN
	}

	const int MAX_SAMPLES = 128;
	const int HIGH_Q_INDX = 8;
	const int LOW_Q_INDX = 7;
	
	Rect rct;
	string label = string.Empty;
	float[] sampledFrames;
	
	QualityNum qual;
	float lowFPSlimit = 25;
	
	void Start ()
	{
		rct = new Rect(10, 100, 100, 50);
		
		// A missing key yields -1, which means unknown. Stored values other than 0 and 1 leave
		// qual at its default of HIGH.
		int q = PlayerPrefs.GetInt("Quality", -1);
		
		switch (q) 
		{
		case -1:
			qual = QualityNum.UNKNWOUN;
			break;
		case 0:
			qual = QualityNum.LOW;
			break;
		case 1:
			qual = QualityNum.HIGH;
			break;
		}
		
		CheckRightQuality();
	}
	
	/// <summary>
	/// UNKNWOUN leaves the level untouched. HIGH and LOW map to indices 8 and 7, and the level is
	/// set only when it differs.
	/// </summary>
	void CheckRightQuality ()
	{
		switch (qual) 
		{
		case QualityNum.HIGH:
			if (QualitySettings.GetQualityLevel() != HIGH_Q_INDX)
				QualitySettings.SetQualityLevel(HIGH_Q_INDX);
			break;
		case QualityNum.LOW:
			if (QualitySettings.GetQualityLevel() != LOW_Q_INDX)
				QualitySettings.SetQualityLevel(LOW_Q_INDX);
			break;
		}
	}
	
	public void StartSample ()
	{
		if (qual != QualityNum.UNKNWOUN)
			return;
		
		StartCoroutine("CalcFPS");
	}
	
	IEnumerator CalcFPS ()
	{		
		sampledFrames = new float[MAX_SAMPLES];
		
		float fps = 0;
		
		for (int i=0; i<MAX_SAMPLES; i++)
		{
			yield return 0;
		
			// The frame time is read after yielding. For example, 0.04 s gives 25 FPS.
			fps = 1/Time.deltaTime;
			
			sampledFrames[i] = fps;
			
			label = "FPS: " + fps;
		}
		
		SetQuality(CalcMediumFPS());
	}
	
	void SetQuality (float currentFPS)
	{
		if (currentFPS < lowFPSlimit)
		{
			qual = QualityNum.LOW;
			PlayerPrefs.SetInt("Quality", 0);
		}
		else
		{
			qual = QualityNum.HIGH;
			PlayerPrefs.SetInt("Quality", 1);
		}
		
		CheckRightQuality();
	}
	
	float CalcMediumFPS ()
	{
		float med = 0;
		for (int i=0; i<sampledFrames.Length; i++)
		{
			med+= sampledFrames[i];
		}
		
		// Returns the plain mean. For example, samples of 20 and 40 average 30, which counts as
		// HIGH.
		return med/sampledFrames.Length;
	}
}
