/*
 * Exercises the I18n library against real files. InResources builds a throwaway
 * Assets/Resources/I18n tree and makes its parent the working directory, which is where
 * Internationalizator and POTFileGenerator read and write in these tests. It then runs the test
 * body with that tree's path. One test loads PO files and checks translation, fallback and
 * language switching. The other registers strings, writes POT files and parses the output back.
 */
using System;
using System.IO;
using System.Linq;
using Prilevan.I18n;
using Prilevan.I18n.Unity;
using Xunit;

public class I18nTests
{
	// Runs test in a fresh temporary working directory holding Assets/Resources/I18n, given
	// the files (name, text) to put there.
	static void InResources(Action<string> test, params string[] files)
	{
		string old = Directory.GetCurrentDirectory();
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		string i18n = Path.Combine(dir, "Assets", "Resources", "I18n");
		Directory.CreateDirectory(i18n);
		// files alternates name and text, so an odd count throws on files[i + 1] before the test
		// body runs.
		for (int i = 0; i < files.Length; i += 2)
			File.WriteAllText(Path.Combine(i18n, files[i]), files[i + 1]);
		Directory.SetCurrentDirectory(dir);
		try {
			test(i18n);
		} finally {
			// The old directory is restored before the delete, so the tree is never removed while
			// it is the current directory.
			Directory.SetCurrentDirectory(old);
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void SelectLanguageTranslatesI18nStrings()
	{
		InResources(_ => {
			// Only en and fr have both a .po.txt and a .prog.po.txt file, while de has just one
			// and is left out; the list is sorted so the check does not depend on its order.
			Assert.Equal(new[] { "en", "fr" }, Internationalizator.getListLanguages().OrderBy(l => l));
			// Known state whatever an earlier test left: "en" then "fr" always loads fr.
			Assert.True(Internationalizator.selectLanguage("en"));
			Assert.True(Internationalizator.selectLanguage("fr"));
			// A cast to string translates at that moment, so the same quit reads Quitter here and
			// Exit after switching to en.
			I18nString open = "Open the door", close = "Close the door", quit = "Quit", other = "Other";
			// Ouvrir la porte joins the two quoted lines after msgstr, and the Close entry joins a
			// msgid split over lines; fr.prog.po.txt uses CRLF endings.
			Assert.Equal("Ouvrir la porte", (string)open);
			Assert.Equal("Fermer la porte", (string)close);
			Assert.Equal("Quitter", (string)quit);
			// An unknown key falls back to its own text and prints a notice to the console, which
			// Output captures.
			string log = Play.Output(() => Assert.Equal("Other", (string)other));
			Assert.Contains("Translation not found for I18nString: Other", log);

			// A language missing one file or both answers false and keeps the current one.
			Assert.False(Internationalizator.selectLanguage("de"));
			Assert.False(Internationalizator.selectLanguage("it"));
			Assert.Equal("fr", Internationalizator.getCurrentLang());
			Assert.Equal("Quitter", (string)(I18nString)"Quit");

			Assert.True(Internationalizator.selectLanguage("en"));
			Assert.Equal("Exit", (string)quit);
			// en.po.txt is empty, so the key text itself comes back.
			Assert.Equal("Open the door", (string)open);
		},
			"fr.po.txt", "# French\nmsgid \"\"\nmsgstr \"\"\n\"Language: fr\\n\"\n\nmsgid \"Open the door\"\nmsgstr \"Ouvrir \"\n\"la porte\"\n\n"
				+ "msgid \"\"\n\"Close \"\n\"the door\"\nmsgstr \"Fermer la porte\"\n",
			"fr.prog.po.txt", "msgid \"\"\r\nmsgstr \"Language: fr\\n\"\r\n\r\nmsgid \"Quit\"\r\nmsgstr \"Quitter\"\r\n",
			"en.po.txt", "",
			"en.prog.po.txt", "msgid \"Quit\"\nmsgstr \"Exit\"\n",
			"de.po.txt", "msgid \"Quit\"\nmsgstr \"Beenden\"\n");
	}

	[Fact]
	public void WritePOTFilesWritesEachStringOnce()
	{
		InResources(dir => {
			// The string registry is static; clearing it before and after keeps other tests'
			// strings out of these files and this test's strings out of theirs.
			POTFileGenerator.ClearTranslationDict();
			I18nString debug = "Debug";
			debug.isInternal = true;
			string say = "Say \"hi\"\\\nnow";
			// Open is added twice but written once, and debug is internal, so it goes to the
			// .prog.pot file only.
			foreach (I18nString s in new I18nString[] { "Open", "Close", "Open", debug, say })
				POTFileGenerator.AddI18nString(s);
			POTFileGenerator.writePOTFiles();
			POTFileGenerator.ClearTranslationDict();

			string common = File.ReadAllText(Path.Combine(dir, "commonLang.pot"));
			string[] entries = common.Split("\n\n", StringSplitOptions.RemoveEmptyEntries);
			// Quote, backslash and newline are written as \", \\ and \n; the entries are sorted so
			// their written order is not what is checked.
			Assert.Equal(new[] { "msgid \"Close\"\nmsgstr \"\"", "msgid \"Open\"\nmsgstr \"\"",
				"msgid \"Say \\\"hi\\\"\\\\\\nnow\"\nmsgstr \"\"" }, entries.OrderBy(e => e));
			// The escapes read back as the text.
			var read = new System.Collections.Generic.Dictionary<string, string>();
			new POParser(common, read).Parse();
			Assert.Contains(say, read.Keys);
			Assert.Equal("msgid \"Debug\"\nmsgstr \"\"\n\n", File.ReadAllText(Path.Combine(dir, "commonLang.prog.pot")));
		});
	}
}
