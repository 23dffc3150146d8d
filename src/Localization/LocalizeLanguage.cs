/*
 * Loads localized strings into one static key-to-text dictionary and serves them by key. The
 * static constructor picks a language file from a debug override or the system language, falls
 * back to en-Latn-US, and parses it with RegistDictionary. SetEnableGamePad later layers the
 * AndroidTV file over the same dictionary or reloads the default one. Every load writes entries by
 * key, so a later file overrides matching keys from an earlier one.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace Localization
{
    public class LocalizeLanguage : MonoBehaviour {
      	/// <summary>
      	/// Stays empty if no language asset is found, and every Get then returns an empty string.
      	/// </summary>
      	static Dictionary<string,string> LanguageSource = new Dictionary<string, string>();
        static bool EnableGamePad = false;


        /// <summary>
        /// Runs once, on first use of the class; if neither the chosen asset nor the English one
        /// exists, it returns with the dictionary empty.
        /// </summary>
        static LocalizeLanguage() {
            string langDir = GetLanguageFilePath();
            TextAsset textAsset = Resources.Load ("Language/Default/" + langDir) as TextAsset;

            if(textAsset == null) {
                textAsset = Resources.Load ("Language/Default/" + "en-Latn-US") as TextAsset;
                if(textAsset == null) {
                    return;
                }
            }
            
            var reader = new StringReader (textAsset.text);
            RegistDictionary (reader);

            if (EnableGamePad) {
                LoadGamePadResource ();
            }
        }

        public static string GetLanguageFilePath() {
            string langDir = "en-Latn-US";
            string debugLang = PlayerPrefs.GetString ("DEBUGLANG");
            // A non-empty DEBUGLANG preference takes priority over the system language, e.g.
            // "ru-Cyrl-RU" selects the Russian file on any device.
            if (debugLang != null && debugLang != string.Empty) {
                langDir = debugLang;
                return langDir;
            }
            // English and any language not listed here map to en-Latn-US.
            switch (Application.systemLanguage) {
                case SystemLanguage.Japanese:
                    langDir = "ja-Jpan-JP";
                    break;
                case SystemLanguage.English:
                    langDir = "en-Latn-US";
                    break;
                case SystemLanguage.Russian:
                    langDir = "ru-Cyrl-RU";
                    break;
                case SystemLanguage.Spanish:
                    langDir = "es-Latn-ES";
                    break;
                case SystemLanguage.Chinese:
                    langDir = "zh-Hans-CN";
                    break;
                default:
                    langDir = "en-Latn-US";
                    break;
            }

            return langDir;
        }
      
        static void LoadGamePadResource() {
            string langDir = GetLanguageFilePath();
            TextAsset textAsset = Resources.Load ("Language/AndroidTV/" + langDir) as TextAsset;
            if (textAsset == null) {
                textAsset = Resources.Load ("Language/AndroidTV/" + "en-Latn-US") as TextAsset;
                if (textAsset == null) {
                    return;
                }
            }
            
            var reader = new StringReader (textAsset.text);
            RegistDictionary (reader);
        }

        /// <summary>
        /// Parses key,value lines. The first comma splits off the key and the rest are joined back,
        /// so commas inside values survive. Doubled quotes stand for one quote. A value that opens
        /// with a quote but does not close on its line continues over the next lines, joined with
        /// "\n", until a line ends in a quote. E.g. greet,"Hi, ""Bob""" stores greet as Hi, "Bob".
        /// </summary>
        static void RegistDictionary(StringReader reader) {
            string DQUOTE = "__DQUOTE__";
            while (reader.Peek () > -1) {
                string line = reader.ReadLine ();
                // The placeholder hides escaped quotes so the opening and closing quote checks
                // below only see real delimiters.
                line = line.Replace("\"\"", DQUOTE);
                string [] keyAndValue = line.Split (',');
                string reqVal = string.Empty;


                // A line with no comma is still stored, with an empty value.
                if (keyAndValue.Length > 1) {
                    for (int i = 2; i < keyAndValue.Length; i++) {
                        keyAndValue [1] += "," + keyAndValue [i];
                    }

                    if (keyAndValue [1].Length > 0 && keyAndValue [1].Substring (0, 1) == "\"") {
                        keyAndValue [1] = keyAndValue [1].Remove (0, 1);
                        if (keyAndValue [1].EndsWith ("\"")) {
                            keyAndValue [1] = keyAndValue [1].Remove (keyAndValue [1].Length - 1, 1);
                        } else {
                            while (true) {
                                string lineSub = reader.ReadLine ();
                                lineSub = lineSub.Replace ("\"\"", DQUOTE);
                                keyAndValue [1] += "\n" + lineSub;
                                if (lineSub.EndsWith ("\"")) {
                                    keyAndValue [1] = keyAndValue [1].Remove (keyAndValue [1].Length - 1, 1);
                                    break;
                                }
                            }
                        } 
                    }
                    keyAndValue [1] = keyAndValue [1].Replace (DQUOTE, "\"");
                    // The two characters backslash and n mark line breaks: a\nb splits into a and
                    // b and is rebuilt as a, Environment.NewLine, b, with no newline after the
                    // last piece.
                    string[] split = keyAndValue [1].Split (new string[] { "\\n" }, StringSplitOptions.None);
                    int n = 0;
                    foreach (var reqValStr in split) {
                        if (n < split.Length - 1) {
                            reqVal += reqValStr + Environment.NewLine;
                        } else {
                            reqVal += reqValStr;
                        }
                        n++;
                    }
                }
                // Indexer assignment, so a repeated key replaces the earlier value instead of
                // throwing.
                LanguageSource [keyAndValue [0]] = reqVal;
            }
        }

        public static string Get(string key) {
            // Unknown keys give an empty string, never null.
            return LanguageSource.ContainsKey(key) ? LanguageSource[key] : String.Empty;
        }

        public static void SetEnableGamePad(bool flag) {
            // Switching on loads the TV text; switching off loads the default text back over it.
            if (flag != EnableGamePad) {
                EnableGamePad = flag;
                if (flag) {
                    LoadGamePadResource ();
                } else {
                    TextAsset textAsset = Resources.Load ("Language/Default/" + GetLanguageFilePath ()) as TextAsset ?? Resources.Load ("Language/Default/" + "en-Latn-US") as TextAsset;
                    // The dictionary is not cleared first, so keys that exist only in the
                    // AndroidTV file keep their TV text.
                    if (textAsset != null) RegistDictionary (new StringReader (textAsset.text));
                }
            }
        }
    }
}
