/*
 * Wraps a source-language string that converts to its translation from Internationalizator's
 * table, cached per language name.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace Prilevan.I18n.Unity {
    [System.Serializable]
    public class I18nString {
        public string commonLangText;
        public bool isInternal = false;
        string cachedTranslation;
        string cachedTranslationLang;

        /// <summary>
        /// Private, so code creates instances through the implicit conversion from string.
        /// </summary>
        I18nString(string pUrtext) {
            commonLangText = pUrtext;
        }

        public static implicit operator string (I18nString i18nS) {
            // Refreshed only when the current language name differs from the cached one; a missing
            // key falls back to the source text and logs once per refresh.
            if (i18nS.cachedTranslationLang == null || i18nS.cachedTranslationLang != Internationalizator.getCurrentLang()) {
                string res;
                bool gotIt = Internationalizator.mCurrentTraduction.TryGetValue(i18nS.commonLangText, out res);
                if (!gotIt) {
                    res = i18nS.commonLangText;
                    Debug.Log("Translation not found for I18nString: " +  i18nS.commonLangText);
                }
                i18nS.cachedTranslation = res;
                i18nS.cachedTranslationLang = Internationalizator.getCurrentLang();
            }
            return i18nS.cachedTranslation;
        }

        public static implicit operator I18nString (string s) {
            return new I18nString(s);
        }
    }
}
