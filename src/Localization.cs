using System;
using System.Collections.Generic;
using UnityEngine;

public static class Localization {
    private static string current = string.Empty;
    public static string[] texts;

    public static Dictionary<string, int> indexes;

    public static int currentLang = -1;
    public const int langCount = 2;

    private static List<LocalizedText> waitingInitialization;

    public static bool initialized = false;

    public static bool rtl { get { return currentLang == 3; } }

    public static bool Initialize() {
        bool success = false;

        int lang = Options.language.content;

        string fname = FileName (lang);

        TextAsset txt = Resources.Load ("Localization/" + fname) as TextAsset;
		string fileText = txt.text;
        if (fileText != current) {
            current = fileText;
            texts = fileText.Split('\n');
            Filter();
            success = true;
        }

        currentLang = lang;

        initialized = true;

        if (waitingInitialization != null) {
            for (int i = 0; i < waitingInitialization.Count; i++) {
                if (waitingInitialization[i] != null) {
                    waitingInitialization[i].Refresh();
                }
            }
            waitingInitialization.Clear();
        }


        return success;
    }

	public static int GetLang() {
	    int idioma;
	#if UNITY_ANDROID
	    idioma = (Application.systemLanguage == SystemLanguage.Spanish)? 1:0;
	#else
        idioma = 1;
	#endif
        return idioma;
	}

    public static string FileName(int _lang) {
        string s = "L_EN";
        switch (_lang) {
        case 0 : s = "L_EN"; break;
        case 1 : s = "L_ES"; break;
        }
        return s;
    }

    static void Filter() {
        indexes = new Dictionary<string, int>();
        for (int i = 0; i < texts.Length; i++) {
            string rawLine = texts[i];
            texts[i] = rawLine.Replace("\\n", "\n").TrimEnd();
            if (rawLine.StartsWith("##")) {
                indexes.Add(texts[i].Substring(3).TrimEnd(), i + 2);
            }
        }
    }

    public static string GetText(string _section, int _id, bool _plural = false) {
        if (texts == null) { Initialize(); }
        if (string.IsNullOrEmpty(_section)) {
            return GetText(_id, _plural);
        }
        int index = indexes[_section];
        return GetText(index + _id, _plural);
    }

    public static string GetText(int _id, bool _plural = false) {
        if (_id == 0) {
            Debug.LogError("!!!"); 
            return "ERR";
        }

        if (texts == null) {
            Initialize();
        }

        string result = "NOT FOUND";
        if (texts.Length > _id - 1) {
            result = texts[_id - 1];
            result = FilterPlural(result, _plural);
        }
        return result;
    }

    public static string GetCapitalized(int _id, int _size, bool _special, string _section = "") {
        List<char> capitals = new List<char>();
        List<char> extras = new List<char>();
        capitals.AddRange(new char[] { 'A', 'B', 'C', 'D', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'X', 'Y', 'Z', 'Ñ', 'Ç', '¡', '!', 'É'});
        extras.AddRange(new char[] { '\n', ' '});
        string baseStr = GetText(_section, _id);
        string result = string.Empty;

        float size = _special ? (_size * (Screen.height / 747f)) : _size;
        string tag = "<size=" + Mathf.RoundToInt(size).ToString() + ">";

        for (int j = 0; j < baseStr.Length; j++) {
            string piece = string.Empty;
            if ((char.IsUpper(baseStr[j]) || capitals.Contains(baseStr[j])) && !extras.Contains(baseStr[j])) {
                piece = tag + baseStr[j].ToString() +"</size>";
            } else {
                piece = baseStr[j].ToString();
            }
            result += piece;
        }
        return result;
    }

    private static string FilterPlural(string _s, bool _plural) {
        if (!_s.Contains("#")) { return _s; }
        List<string> morces = new List<string>();
        List<string> plurals = new List<string>();
        int index = -1;
        bool hasIndex = false;
        for (int i = 0; i < _s.Length ; i++) {
            if (_s[i] == '#') {
                if (!hasIndex) { index = i; hasIndex = true; } else {
                    string morce = _s.Substring(index, (i+1) - index);
                    morces.Add(morce);
                    plurals.Add(PickPlural(morce, _plural));
                    hasIndex = false;
                }
            }
        }
        for (int i = 0; i < morces.Count; i++) {
            _s = _s.Replace(morces[i], plurals[i]);
        }
        return _s;
    }

    private static string PickPlural(string _morce, bool _plural) {
        // #1|two#
        int pipe = -1;
        for (int i = 1; i < _morce.Length; i++) {
            if (_morce[i] == '|') { pipe = i; }
        }
        if (pipe < 0) { return _morce; }
        string result = string.Empty;
        if (_plural) {
            result = _morce.Substring(pipe + 1, (_morce.Length - 2) - pipe);
        } else {
            result = _morce.Substring(1, pipe - 1);
        }
        return result;
    }

    public static void SubscribeInitialization(LocalizedText _text) {
        if (waitingInitialization == null) { waitingInitialization = new List<LocalizedText>(100); }
        if (!waitingInitialization.Contains(_text)) {
            waitingInitialization.Add(_text);
        }
    }
}
