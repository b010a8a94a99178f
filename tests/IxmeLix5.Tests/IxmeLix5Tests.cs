/*
 * Checks single pieces of IxmeLix5: that an aborted background action shows no message box, XML
 * signing and verification, INI lookup, enum parsing and a write-then-read round trip of
 * persistent data. TempFile puts each file in a new folder of its own, so the tests share no
 * files.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using IxmeLix5;
using IxmeLix5.Resources;
using Xunit;

namespace IxmeLix5.Tests
{
    public class IxmeLix5Tests
    {
        private static string TempFile(string name, string content)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, name);
            File.WriteAllText(file, content);
            return file;
        }

        // The runtime ends a background action's thread as the program exits (Mono aborts it):
        // no error box, which would wait for a click that a batch run never gets.
        [Fact]
        public void ActionWhoseThreadIsAborted_ShowsNoBox()
        {
            ManualResetEventSlim aborted = new ManualResetEventSlim();
            AsyncResultFactory.StartAction(state =>
            {
                try
                {
                    Thread.CurrentThread.Abort();
                }
                finally
                {
                    aborted.Set();
                }
            });
            Assert.True(aborted.Wait(5000));
            // Gives an error box time to open after the abort, before the open forms are searched.
            Thread.Sleep(1000);
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().FullName.Contains("MessageBox"));
            // A box that is found is closed on its own thread, so it does not stay open waiting
            // for a click; the assertion below still fails.
            box?.BeginInvoke(new Action(box.Close));
            Assert.Null(box);
        }

        [Fact]
        public void SignedXmlVerifiesAndFailsOnceChanged()
        {
            using (RSA rsa = RSA.Create())
            {
                rsa.KeySize = 1024;
                // The same RSA key is passed for both arguments.
                clsXmlSign sign = new clsXmlSign(rsa, rsa);
                string file = TempFile("data.xml", "<Root><Value>1</Value></Root>");

                // A null result means success; a failure comes back as an exception object, as
                // VerifyXml shows below.
                Assert.Null(sign.SignXml(file));
                // Signing again replaces the signature instead of adding a second one.
                Assert.Null(sign.SignXml(file));
                Assert.Null(sign.VerifyXml(file));

                File.WriteAllText(file, File.ReadAllText(file).Replace("<Value>1</Value>", "<Value>2</Value>"));
                Assert.Contains("invalid", sign.VerifyXml(file).Message);
            }
        }

        [Fact]
        public void IniFileGivesTheValueOrTheDefault()
        {
            // Spaces and quotes around the value, the comment line and the letter case of section
            // and key names must not matter; Key lies in another section, so it is not found under
            // Main.
            string file = TempFile("test.ini", "[Main]\r\n; comment\r\nLanguage = \"English\" \r\n[Other]\r\nKey=x\r\n");

            Assert.Equal("English", clsInifile.GetSettingIni(file, "MAIN", "language", "none"));
            Assert.Equal("none", clsInifile.GetSettingIni(file, "Main", "Key", "none"));
        }

        [Fact]
        public void ParseEnumTakesOnlyDefinedNames()
        {
            Assert.Equal(DayOfWeek.Friday, ToolFunctions.ParseEnum("Friday", DayOfWeek.Monday));
            // 5 is Friday's numeric value, which Enum.Parse would accept; ParseEnum returns the
            // default instead.
            Assert.Equal(DayOfWeek.Monday, ToolFunctions.ParseEnum("5", DayOfWeek.Monday));
        }

        [Fact]
        public void PersistentDataReadsBackWhatWasWritten()
        {
            DateTime created = new DateTime(2026, 7, 6, 12, 30, 0);
            using (MemoryStream ms = new MemoryStream())
            {
                using (PWDataWriter writer = new PWDataWriter(ms, "CATALOGUENODE", "1"))
                {
                    // The < checks that a markup character comes back unchanged.
                    writer.AddData("Name", "a<b");
                    writer.AddData("Created", created);
                    writer.AddData("Visible", false);
                }
                using (PWDataReader reader = new PWDataReader(new MemoryStream(ms.ToArray()), true))
                {
                    bool visible;
                    Assert.Equal("a<b", reader.GetValue("Name", ""));
                    Assert.Equal(created, reader.GetValue("Created", DateTime.MinValue));
                    // This overload returns whether the name was found; when it is not found, the
                    // out value is the given default, true here.
                    Assert.True(reader.GetValue("Visible", out visible, true));
                    Assert.False(visible);
                    Assert.False(reader.GetValue("Missing", out visible, true));
                    Assert.True(visible);
                }
            }
        }
    }
}
