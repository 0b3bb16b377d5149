/*
 * Shows a language picker canvas. Each public action passes a culture code to LangChanged, which
 * stores it through StateKeeper, reloads Localization and then calls the Show callback.
 */
using UnityEngine;

public class ChooseLanguage : MonoBehaviour
{
    public GameObject canvas;

    System.Action callback;

	void Start ()
	{
        canvas.SetActive(false);
	}

	public void Show (System.Action callback)
	{
		this.callback = callback;
        canvas.SetActive(true);
	}

	public void EngAct ()
	{
		LangChanged("en-US");
	}

	public void PtAct ()
	{
		LangChanged("pt-BR");
	}

	public void EsAct ()
	{
		LangChanged("es");
	}

	void LangChanged (string lang)
	{
		StateKeeper.Instance.ChangeLanguage(lang);
		// Reloading after the change means strings fetched afterwards use the new language.
		Localization.Instance.Reload();
        callback();
	}
}
