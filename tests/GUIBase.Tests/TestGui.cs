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

    /// <summary>The frame's messaging server, which the GUI needs to be activated (no test shows a frame message).</summary>
    public class TestMessagingServer : IMessagingServer
    {
        public void ShowErrorMessageRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description) { }
        public void ShowInputDialogRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton) { }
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
        public DataAccessManager DataAccess { get { return dataAccessManager; } }
    }

    /// <summary>Connects a TestGui to the data access and subscription servers of a session of a device model (as the
    /// GUI's control port hands them over) and activates it.</summary>
    public sealed class GuiHost : IDisposable
    {
        public readonly TestDeviceModel Device;
        public readonly TestSession Session;
        public readonly TestGui Gui;
        public readonly Form Form;
        public readonly TestMessagingServer Messaging = new TestMessagingServer();
        public CoDIAException ActivationResult;

        public GuiHost(string tag) : this(tag, PrireLin.DataTypes.EUserCapabilities.Full)
        {
        }

        public GuiHost(string tag, PrireLin.DataTypes.EUserCapabilities userCapabilities)
        {
            Device = new TestDeviceModel();
            Device.InitializeFull("Dev", false);
            Device.Tag.Value = tag;
            Device.UserInformation.UserCapabilities.Value = userCapabilities;
            Session = new TestSession();
            Session.InitializeFull("DevSession", true);
            DataObjectSession session = new DataObjectSession(DataObjectSession.SessionType.Offline, Session.ToplevelTreenode);
            session.Connect(Device.ToplevelTreenode);
            // Dialogs are shown in place in the GUI, not as modal windows of their own.
            Session.EnvironmentInformation.ModalDialogSetting.Value = PrireLin.DataTypes.EPrivateDialogSetting.UseFakeModal;

            Form = new Form { Width = 800, Height = 600 };
            Gui = new TestGui { Dock = DockStyle.Fill };
            Form.Controls.Add(Gui);
            Form.Show();
            Pump();

            DataAccessServer access = new DataAccessServer(session, null);
            access.SetClient((IDataAccessClient)((PrireLin.Frameworks.GUIBase.ServiceSupport.IGuiBaseControl)Gui).GuiDataAccessClient);
            SubscriptionServer subscriptions = new SubscriptionServer(Session.ToplevelTreenode, null);
            subscriptions.SetExtendedClient((IExtendedBaseSubscriptionClient)((PrireLin.Frameworks.GUIBase.ServiceSupport.IGuiBaseControl)Gui).GuiBaseSubscriptionClient);
            Gui.DataAccess.InitializeService(null, PostingProxy.Create<IDataAccessServer>(access, Form));
            Gui.DataAccess.InitializeService(null, PostingProxy.Create<IExtendedBaseSubscriptionServer>(subscriptions, Form));
            Gui.Interaction.InitializeService(Messaging);

            CodiaResourceManager.RegisterDeviceType("GUIBaseTests", "Instance1");
            // As the device application registers the resource files its module configuration names.
            CodiaResourceManager.RegisterResourceFile("GUIBaseTests", typeof(BaseForm).Assembly.FullName, "PrireLin.Frameworks.GUIBase.GUIBase.Icons.resources");
            IResourceManager resources = CodiaResourceManager.GetResourceManager("GUIBaseTests", "Instance1");
            Gui.ActivateServices(resources, new Hashtable(), new PrireLin.Infrastructure.PersistentSettings.PerUserPersistentSettingsStorage("GUIBaseTests"),
                new string[0], null, delegate(CoDIAException result) { ActivationResult = result; }, null);
            Pump();
        }

        public static void Pump()
        {
            for (int i = 0; i < 60; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }
}
