/*
 * Wraps LocalizeLanguage: Localize returns the text for a key, and IsPuzzqueDisplayCondition
 * compares the language file path with one fixed value.
 */
using UnityEngine;
using Localization;

namespace Wire
{
    // ローカライズ系の処理
    public static class Util
    {
        public static string Localize( string key )
        {
            return LocalizeLanguage.Get( key );
        }

        public static bool IsPuzzqueDisplayCondition()
        {
            return LocalizeLanguage.GetLanguageFilePath() == "ja-Jpan-JP";
        }
    }
}
