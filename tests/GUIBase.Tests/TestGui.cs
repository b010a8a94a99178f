using System;
using System.Collections;
using System.Windows.Forms;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;

namespace GUIBase.Tests
{
    /// <summary>The device model (the dataset) with one parameter.</summary>
    public class TestDeviceModel : OfflineDeviceModelBase
    {
        [NoConstraints, DAWritable, Persistent]
        public StringDataObject Tag;
    }

    /// <summary>The session a GUI works on: the standard information the GUI manager observes, and the parameter.</summary>
    public class TestSession : OfflineSessionBase
    {
        [NoConstraints, DAWritable]
        public StringDataObject Tag;
    }

    /// <summary>A DTM screen as a GUI module builds one: a BaseForm with an identification area, a text box bound to
    /// "Tag" and a three-page wizard, all managed by the GUI manager.</summary>
    public class TestGui : BaseForm
    {
        public readonly StringTextbox TagBox;
        public readonly IdentificationAreaBase Identification;
        public readonly PrireLin.Frameworks.GUIBase.StandardControls.Wizard.Wizard Wizard;

        public TestGui()
        {
            Identification = new IdentificationAreaBase { Dock = DockStyle.Top };
            panelIdentificationArea.Controls.Add(Identification);
            guiManager.SetManagedByGuiFramework(Identification, true);

            TagBox = new StringTextbox();
            TagBox.DataPath = new DataPath("Tag");
            TagBox.DataPathValid = true;
            panelContent.Controls.Add(TagBox);
            guiManager.SetManagedByGuiFramework(TagBox, true);

            Wizard = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.Wizard { Dock = DockStyle.Bottom, Height = 200 };
            for (int i = 0; i < 3; i++)
                Wizard.Pages.Add(new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage { Name = "Page" + i });
            panelContent.Controls.Add(Wizard);
            guiManager.SetManagedByGuiFramework(Wizard, true);
        }

        public GuiManager Gui { get { return guiManager; } }
        public InteractionManager Interaction { get { return interactionManager; } }
    }

    /// <summary>The test screen on a new device model holding the tag and its session, shown and activated by <see cref="GuiHost{TGui}"/>.</summary>
    public static class TestGuiHost
    {
        public static GuiHost<TestGui> Open(string tag, PrireLin.DataTypes.EUserCapabilities userCapabilities = PrireLin.DataTypes.EUserCapabilities.Full)
        {
            return Open<TestGui>(tag, userCapabilities);
        }

        /// <summary>The same for another screen.</summary>
        public static GuiHost<TGui> Open<TGui>(string tag, PrireLin.DataTypes.EUserCapabilities userCapabilities = PrireLin.DataTypes.EUserCapabilities.Full) where TGui : BaseForm, new()
        {
            TestDeviceModel device = new TestDeviceModel();
            device.InitializeFull("Dev", false);
            device.Tag.Value = tag;
            device.UserInformation.UserCapabilities.Value = userCapabilities;
            TestSession session = new TestSession();
            session.InitializeFull("DevSession", true);
            // As the device application registers the resource files its module configuration names.
            CodiaResourceManager.RegisterDeviceType(GuiHost<TestGui>.DeviceType, "Instance1");
            CodiaResourceManager.RegisterResourceFile(GuiHost<TestGui>.DeviceType, typeof(BaseForm).Assembly.FullName, "PrireLin.Frameworks.GUIBase.GUIBase.Icons.resources");
            return new GuiHost<TGui>(device, session);
        }
    }
}
