/*
 * Loads the text table for the saved language from a JSON resource into a static dictionary and
 * serves lookups by key. Calling Synchronize again after the language preference changes reloads
 * the table.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

using SimpleJSON;


public class Localization : Singleton<Localization> {
    /// <summary>
    /// Static, so every caller shares one table until Synchronize replaces it.
    /// </summary>
    private static Dictionary<string, string> _gameTexts;
    
    void Awake() {
        Synchronize();
    }
    
    public static void Synchronize() {
        if (_gameTexts != null) {
            _gameTexts.Clear();
            _gameTexts = null;
        }
        
        // get user saved locale
        string locale           = PlayerPrefs.GetString("ppKeyLanguage", SystemLanguage.English.ToString());
        // The locale name picks the file, so "English" loads the resource "localize/English".
        string localizeContent  = Resources.Load<TextAsset>("localize/" + locale).text;
        
        // parse the JSON
        JSONNode localize       = JSON.Parse(localizeContent);
        
        // convert JSON to dictionnary
        _gameTexts              = new Dictionary<string, string>(localize.Count);
        foreach (KeyValuePair<string, JSONNode> json in localize.AsObject) {
            _gameTexts.Add(json.Key, json.Value);
        }
    }
    
    // access
    public static string GetText(string key) {
        return Instance.GetTextByKey(key);
    }
    
    /// <summary>
    /// Placeholders such as {0} in the looked-up text are filled from values in order.
    /// </summary>
    public static string GetTextWithValues(string key, params object[] values) {
        return string.Format(Instance.GetTextByKey(key), values);
    }
    
    // getter
    public string GetTextByKey(string key) {
        if (_gameTexts != null && _gameTexts.ContainsKey(key)) {
            return _gameTexts[key];
        }

        // A missing key comes back wrapped in '#', so "ui.x" shows as "#ui.x#" on screen.
        return '#' + key + '#';
    }
}
