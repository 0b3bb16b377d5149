/*
 * Once, at Start, sets the sibling Text component to the global localized string for strTag, or
 * logs and stops if there is no Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class L8nTextUI : MonoBehaviour {

    public string strTag;

    // Use this for initialization
    void Start()
    {
        Text text = GetComponent<Text>();
        if (text == null)
        {
            Debug.Log("Component not Found.");
            return;
        }

        text.text = Localization.GlobalStr(strTag);

    }
}
