/*
 * Saves favourite files with clsDataFileTemplate into a temporary folder and loads them back. The
 * tests check that caption, save mode, communication DTM, settings and the derived template file
 * survive, that special characters round-trip, and that a broken file loads as invalid and empty.
 * xUnit builds the class for each test and calls Dispose after it, so every test has its own
 * folder, deleted with its contents at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PWDCWPF.Classes.Data.DataFile;
using PWDCWPF.Classes.Data.DataItem;
using Moq;
using PWID.Interfaces;
using Xunit;

namespace PWDC.Tests
{
    public class FavoritesTests : IDisposable
    {
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "PWDC.Tests", Guid.NewGuid().ToString("N"));

        public FavoritesTests()
        {
            // As in the program, the kernel's error handler takes the errors that IxmeLix5 reports
            // (Mono has no file ACLs, so clsFile.AllowAllAccess reports one on every save).
            Mock<IQuaneVelKernel> kernel = new Mock<IQuaneVelKernel>();
            kernel.Setup(k => k.ErrorHandler).Returns(new Mock<IQuaneVelErrorHandler>().Object);
            kernel.Setup(k => k.Log).Returns(new Mock<IQuaneVelLog>().Object);
            // Initialised before any save, so the errors a save reports reach the mocked handler
            // and log.
            IxmeLix5.PWDebug.Initialize(kernel.Object);
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        [Fact]
        public void FavoriteSavedAndLoaded()
        {
            clsDataItemString address = new clsDataItemString("Address");
            address.InitializeData("12");
            clsDataFileTemplate saved = new clsDataFileTemplate();
            saved.Caption = "Line 4 / pump";
            saved.TemplateSaveMode = enumTemplateSaveMode.CommunicationAndDevice;
            saved.CommunicationDtmId = "{0D2E5A4C-0000-4000-8000-000000000001}";
            saved.CommunicationDtmName = "HART modem";
            // Settings are passed keyed by the item's name, which GetSettingElement later uses to
            // find them.
            saved.SetSettingElementList(new Dictionary<string, clsDataItemBase> { { "Address", address } });
            string file = Path.Combine(m_Folder, "favorite.pwdc");
            Assert.True(saved.Save(file));

            clsDataFileTemplate loaded = new clsDataFileTemplate();
            loaded.LoadData(file);

            Assert.Equal("Line 4 / pump", loaded.Caption);
            Assert.Equal(enumTemplateSaveMode.CommunicationAndDevice, loaded.TemplateSaveMode);
            Assert.Equal("{0D2E5A4C-0000-4000-8000-000000000001}", loaded.CommunicationDtmId);
            Assert.Equal("HART modem", loaded.CommunicationDtmName);
            Assert.Equal("12", loaded.GetSettingElement("Address").Value);
            // The template file is the favourite's path with the extension tp5, so favorite.pwdc
            // becomes favorite.tp5 in the same folder.
            Assert.Equal(Path.Combine(m_Folder, "favorite.tp5"), loaded.TemplateFile);
        }

        [Fact]
        public void FavoriteSettingWithAmpersandLoadsAsSaved()
        {
            clsDataItemString tag = new clsDataItemString("Tag");
            tag.InitializeData("P&ID <4>");
            clsDataFileTemplate saved = new clsDataFileTemplate();
            saved.Caption = "Line 4 / pump";
            saved.SetSettingElementList(new Dictionary<string, clsDataItemBase> { { "Tag", tag } });
            string file = Path.Combine(m_Folder, "favorite.pwdc");
            Assert.True(saved.Save(file));

            clsDataFileTemplate loaded = new clsDataFileTemplate();
            loaded.LoadData(file);

            // The ampersand and angle brackets come back unchanged, so the text is escaped on save
            // and unescaped on load.
            Assert.Equal("P&ID <4>", loaded.GetSettingElement("Tag").Value);
        }

        [Fact]
        public void UnreadableFavoriteLoadsEmpty()
        {
            string file = Path.Combine(m_Folder, "broken.pwdc");
            File.WriteAllText(file, "<PWDC><PWDC_DESCRIPTION");
            clsDataFileTemplate loaded = new clsDataFileTemplate();
            // LoadData does not throw on the truncated XML; it leaves the template invalid and
            // with no settings.
            loaded.LoadData(file);
            Assert.False(loaded.IsValid);
            Assert.Empty(loaded.SettingElementList);
        }
    }
}
