/*
 * Draws a square button in the top-right corner, 16% of the screen height, labelled with the
 * current language code; pressing it moves to the next code and wraps to the first, saves the code
 * in StateKeeper, reloads Localization and reloads the scene.
 */
using UnityEngine;

public class ChangeLangTest : MonoBehaviour {

    Rect botPos;
    int idx;
    string[] langs = { "pt-BR", "en-US" };

    void Start() {
        float size = Screen.height * 0.16f;
        botPos = new Rect(Screen.width - size, 0, size, size);

        idx = StateKeeper.Instance.langIdx;
    }

    void ChangeLang() {
        idx++;
        if (idx >= langs.Length) idx = 0;

        StateKeeper.Instance.langIdx = idx;
        StateKeeper.Instance.lang = langs[idx];
        Localization.Instance.Reload();
        Application.LoadLevel(Application.loadedLevel);
    }

    void OnGUI() {
        if (GUI.Button(botPos, langs[idx])) ChangeLang();
    }

    
}
