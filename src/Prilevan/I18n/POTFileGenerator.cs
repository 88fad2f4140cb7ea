using System.Collections;
using System.Collections.Generic;
using System.IO;
using Prilevan.I18n.Unity;

namespace Prilevan.I18n
{
    /// <summary>
    /// Collects translatable strings and writes them as gettext template entries, each with an
    /// empty msgstr, split across two files by the isInternal flag.
    /// </summary>
    public class POTFileGenerator
    {
        // PRIVATE FIELDS

        static List<I18nString> i18nStrings = new List<I18nString> ();

        // PUBLIC METHODS

        public static void writePOTFiles ()
        {	
            // Creates the HashSet which is filled with the content to write
            HashSet<I18nString> dictionaryToWrite = new HashSet<I18nString>(i18nStrings, new I18nStringKeyComparer ());

            // Creates the two text files where will be written the content
            TextWriter potFileWriter = new StreamWriter (Internationalizator.mDirLangs + "/commonLang" + Internationalizator.langTemplateFileExtension, false);
            // Both writers open with append false, so every call replaces the previous templates
            // instead of adding to them.
            TextWriter potFileWriterWithProgLang = new StreamWriter (Internationalizator.mDirLangs + "/commonLang" + Internationalizator.progLangFileExtensionPreffix 
				+ Internationalizator.langTemplateFileExtension, false);
			
            // Selection of the base line, determination where the content will be written

			foreach (I18nString i18nString in dictionaryToWrite)
			{
				if (i18nString.isInternal) {
					// Text is written between quotes, with its quotes, backslashes and line breaks
					// escaped.
					potFileWriterWithProgLang.Write("msgid \"" + escape (i18nString.commonLangText) + "\"\nmsgstr " + "\"\"" + "\n\n"); 
				}else{
					potFileWriter.Write("msgid \"" + escape (i18nString.commonLangText) + "\"\nmsgstr " + "\"\"" + "\n\n");
				} 
            }
			
            // If a Write throws, neither writer is closed here.
            potFileWriter.Close ();			
			potFileWriterWithProgLang.Close ();
        }

        public static void AddI18nString (I18nString i18nString)
        {
            // Duplicates are kept in the list and only merged when the files are written.
            i18nStrings.Add(i18nString);
        }
		
		/// <summary>
		/// Call between exports, or strings registered earlier will be written again.
		/// </summary>
		public static void ClearTranslationDict()
		{
			i18nStrings.Clear ();
		}

        // PRIVATE METHODS

        static string escape (string text)
        {
            // A null text is written as an empty one.
            if (text == null)
                return null;

            return text.Replace ("\\", "\\\\").Replace ("\"", "\\\"").Replace ("\n", "\\n").Replace ("\r", "\\r");
        }

        // PRIVATE CLASSES

        class I18nStringKeyComparer : IEqualityComparer<I18nString>
        {
            public bool Equals (I18nString x, I18nString y)
            {
                // Two null texts count as equal, so all entries with a null text merge into one.
                return x.commonLangText == y.commonLangText;
            }

            public int GetHashCode (I18nString obj)
            {
                // Null text hashes to 0 so the comparer does not throw on it.
                if (obj.commonLangText == null)
                    return 0;

                return obj.commonLangText.GetHashCode ();
            }
        }
    }
}
