using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Prilevan.I18n {

    /// <summary>
    /// This is the class that you use for the UI, it's central, it works with only 
    /// Strings because we don't want to pollute the client code. Each label is represented
    /// by a string. It's actually a key straing in the po file associated with a non-international
    /// String in the po file.
    /// </summary>
    public class Internationalizator {

        public static IDictionary<string, string> mCurrentTraduction = new Dictionary<string, string>();

        static string currentLang = string.Empty;

        public static readonly string mDirLangs = "Assets/Resources/I18n";
        public static readonly string langFileExtension = ".po";
        public static readonly string progLangFileExtensionPreffix = ".prog";
        public static readonly string langTemplateFileExtension = langFileExtension + "t";

        public static string getCurrentLang() {
            return currentLang;
        }

        /// <summary>
        /// A language is listed only if both "&lt;lang&gt;.po" and "&lt;lang&gt;.prog.po" resources
        /// exist.
        /// </summary>
        public static List<string> getListLanguages() {
            List<string> langs = new List<string>();
            List<string> progLangs = new List<string>();
            foreach (Object objectToTest in Resources.LoadAll("I18n", typeof(TextAsset))) {
                if (objectToTest.name.EndsWith(langFileExtension)) {
                    // Trim the file extension
                    string file = Path.GetFileNameWithoutExtension(objectToTest.name);
                    if (file.EndsWith(progLangFileExtensionPreffix)) {
                        progLangs.Add(file.Substring(0, file.Length - progLangFileExtensionPreffix.Length));
                    } else {
                        langs.Add(file);
                    }
                }
            }

            List<string> res = new List<string>();
            foreach(string currentLang in langs) {
                if(progLangs.Contains(currentLang)) {
                    res.Add(currentLang);
                }
            }
            return res;
        }

        /// <summary>
        /// Both files share the dictionary, so a msgid found twice, such as the header entry of
        /// each, keeps the last msgstr read.
        /// </summary>
        public static bool readLanguageFile(string pLangFileName) {
            TextAsset po = (TextAsset)Resources.Load("I18n/" + pLangFileName + langFileExtension);
            TextAsset prog = (TextAsset)Resources.Load("I18n/" + pLangFileName + progLangFileExtensionPreffix + langFileExtension);
            if (po == null || prog == null) return false;
            POParser pop = new POParser(po.text, mCurrentTraduction);
            POParser progpop = new POParser(prog.text, mCurrentTraduction);
            // Cleared before parsing, so a failed parse leaves a partial or empty table.
            mCurrentTraduction.Clear();

            try {
                pop.Parse();
                progpop.Parse();
            } catch (FileNotFoundException) {
                return false;
            }
            return true;
        }

        public static bool selectLanguage(string pLangFileName) {
            if (currentLang != pLangFileName) {
                if (!readLanguageFile(pLangFileName)) {
                    return false;
                }
                // Set only after a successful load, so a failed switch keeps the old name (a failed
                // parse still leaves the translations cleared).
                currentLang = pLangFileName;
            }
            return true;
        }
    }

    public class POParser {
        string currentmsgid;
        string currentmsgstr;
        string text;
        IDictionary<string, string> dict;

        public POParser(string poContent, IDictionary<string, string> dictionary) {
            text = poContent;
            dict = dictionary;
        }

        public void Parse() {
            string[] lines = text.Split(new string[]
            {
                "\n",
                "\r\n"
            }, System.StringSplitOptions.None);
            foreach (string line in lines) {
                parseLine(line);
            }
            // Just to ensure the last one is added 
            parseLine(string.Empty);
        }

        void parseLine(string line) {
            // Need to use fixed length to ignore \n
            if (line.StartsWith("msgid")) {
                // Skips 'msgid "' (7 chars) and the closing quote; assumes that exact form.
                currentmsgid = line.Substring(7, line.Length - 8);
            } else if (currentmsgid != null
                && currentmsgstr == null
                && line.StartsWith("\"")) {
                // Continuation lines lose both quotes; once msgstr has begun they go to it.
                currentmsgid = currentmsgid + line.Substring(1, line.Length - 2);
            } else if (currentmsgid != null
                && line.StartsWith("msgstr")) {
                currentmsgstr = line.Substring(8, line.Length - 9);
            } else if (currentmsgid != null
                && currentmsgstr != null
                && line.StartsWith("\"")) {
                currentmsgstr = currentmsgstr + line.Substring(1, line.Length - 2);
            } else if (currentmsgid != null
                && currentmsgstr != null) {
                // Any non-continuation line ends the entry and is then reparsed so a following
                // msgid is not lost.
                dict[unescape(currentmsgid)] = unescape(currentmsgstr);
                currentmsgid = null;
                currentmsgstr = null;
                parseLine(line);
            } else //skip other lines
            {
                currentmsgid = null;
                currentmsgstr = null;
            }
        }

        // Turns \n, \r and a backslash before any other character (as in \" or \\) back into the text.
        static string unescape(string s) {
            return Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value);
        }
    }
}
