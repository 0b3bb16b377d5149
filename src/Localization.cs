/*
 * Lazily created singleton holding two string tables read through CSVReader.ReadAndParse, each
 * mapping a key to its per-language values. The global table loads on the first Instance access
 * and the airplane table on the first AirpStr call. Lookups use the language that Setup picks,
 * which falls back to en-US when the MENU_THIS_LANGUAGE row has no column for it.
 */
using UnityEngine;
using System.Collections.Generic;


public class Localization {

    static Localization instance;

    Dictionary<string, Dictionary<string, string>> globalStrings;
    Dictionary<string, Dictionary<string, string>> airpStrings;

    string lang = "pt-BR";

    public static Localization Instance {
        get {
            if (instance == null) {
                instance = new Localization();
                // Setup runs before the instance is returned, so globalStrings is filled on first
                // access.
                instance.Setup();
            }
            return instance;
        }
    }

    public static string GlobalStr(string key) {
        if (Instance.globalStrings == null) {
            Instance.Setup();
        }
        var dict = Instance.globalStrings;
        // A key whose row lacks the current language column throws KeyNotFoundException.
        if (dict.ContainsKey(key)) return dict[key][instance.lang];
        else return "[!]String Key not found[!]";
    }

    public static string AirpStr(string key) {
        if (Instance.airpStrings == null) {
            Instance.SetupAirp();
        }
        var dict = Instance.airpStrings;
        if (dict.ContainsKey(key)) return dict[key][instance.lang];
        else return "[!]String Key not found[!]";
    }



    void Setup() {
        // The language is read from StateKeeper only here; SetupAirp reuses the value that Setup
        // left.
        lang = StateKeeper.Instance.lang;
        var dict = CSVReader.ReadAndParse("FO-GStrings");

        // A table without a MENU_THIS_LANGUAGE row throws KeyNotFoundException here.
        if (!dict["MENU_THIS_LANGUAGE"].ContainsKey(lang)) {
            lang = "en-US";
            Debug.Log(lang + " not found in db. Using en-US");
            string keyList = string.Empty;

            foreach (string k in dict.Keys) {
                keyList += k + " ";
            }
            Debug.Log(keyList);
        }

        globalStrings = dict;
    }

    void SetupAirp() {
        var dict = CSVReader.ReadAndParse("AirpDescrStr");

        if (!dict["MENU_THIS_LANGUAGE"].ContainsKey(lang)) {
            lang = "en-US";
            Debug.Log(lang + " not found in db. Using en-US");
            var keyList = "Language Available: ";

            foreach (string k in dict.Keys) {
                keyList += k + " ";
            }
            Debug.Log(keyList);
        }
        airpStrings = dict;
    }

    public void Reload() {
        Setup();
        // Setup goes first so that SetupAirp checks the freshly read language.
        SetupAirp();
    }

    /// <summary>
    /// Returns the current-language value of every row in dictionary order; a row lacking that
    /// column throws.
    /// </summary>
    public List<string> GetAllFromCurrLang(TextAsset data) {
        var ret = new List<string>();
        var dict = CSVReader.ReadAndParse(data);
        var lang = Instance.lang;

        foreach (var values in dict.Values) {
            ret.Add(values[lang]);
        }

        return ret;
    }
}
