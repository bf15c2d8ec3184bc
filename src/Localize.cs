using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;

/// <summary>
/// Gives the text of a key from the language file in Resources/Localization, one "key=text" a line.
/// </summary>
public class Localize : MonoBehaviour {

    const string LANGUAGE_FILE = "Localization/English";

    public static Localize Instance;

    Dictionary<string, string> texts = new Dictionary<string, string>();

    void Awake() {
        if (Instance == null) {
            Instance = this;
        }

        foreach (string line in Resources.Load<TextAsset>(LANGUAGE_FILE).text.Split('\n')) {
            int separator = line.IndexOf('=');
            if (separator > 0) {
                texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
        }
    }

    /// <summary>
    /// A key with no text gives the key itself.
    /// </summary>
    public string GetTextValue(string key) {
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }

    public static string GetMemberName<T>(Expression<Func<T>> member) {
        return ((MemberExpression) member.Body).Member.Name;
    }
}
