/*
 * Builds a language set from a temporary folder with one English file and a built-in German
 * default, then checks the order of the list, selection by LCID and placeholder substitution in
 * GetString.
 */
using System;
using System.IO;
using Xunit;

namespace IxmeLix.Language.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void ReadsTheTextsOfTheLanguageChosenByLcid()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "LANGUAGE"));
            File.WriteAllText(Path.Combine(dir, "LANGUAGE", "TESTLNG.ENG"),
                "[Main]\r\nLanguage=English\r\nFile=TESTLNG.ENG\r\nLCID=409\r\n[Strings]\r\nScan=Scan %s1 of %s2\r\n");

            // No file has the default extension GER, so a built-in German language without a file
            // comes first and is selected.
            var language = new Classes.Language(dir + Path.DirectorySeparatorChar, "TESTLNG", "GER", "Deutsch", 1031, null);
            Assert.Equal(new[] { "GER", "ENG" }, language.LanguageList.ConvertAll(l => l.FileExtension).ToArray());
            Assert.Equal("Suche", language.GetString("Strings", "Scan", "Suche"));

            // The file's LCID 409 is hexadecimal for 1033, so this call selects the English file.
            Assert.True(language.SetLanguageLCID(1033));
            Assert.Equal("English", language.SelectedLanguage.Name);
            // %s1 and %s2 are replaced by the extra arguments in order; a key that is not found
            // returns the given default unchanged.
            Assert.Equal("Scan A of B", language.GetString("Strings", "Scan", "-", "A", "B"));
            Assert.Equal("Missing %s1", language.GetString("Strings", "Missing", "Missing %s1"));
        }
    }
}
