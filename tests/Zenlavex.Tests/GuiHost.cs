using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.BasicDataTypes;
using GUIBase.Tests;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;
using Zenlavex.Components.DeviceModel.Structure;

namespace Zenlavex.Tests
{
    /// <summary>The frame's messaging server, which a screen needs to be activated.</summary>
    public class TestMessagingServer : IMessagingServer
    {
        public void ShowErrorMessageRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description) { }
        public void ShowInputDialogRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton) { }
    }

    /// <summary>
    /// Shows a Zenlavex screen of the online GUI port on a session (the online session or the firmware
    /// download session) connected to the online device model, with the session's data access and
    /// subscription servers handed over as the GUI's control port does, and activates it.
    /// </summary>
    public sealed class GuiHost<TGui> : IDisposable where TGui : BaseForm, new()
    {
        public readonly OfflineDeviceModelBase Device;
        public readonly OfflineSessionBase Session;
        public readonly TGui Gui;
        public readonly Form Form;
        public CoDIAException ActivationResult;

        public GuiHost(OfflineSessionBase sessionContainer, Action<OfflineSessionBase> fill)
        {
            Device = new SystemOnlineDeviceModel();
            Device.InitializeFull("Zenlavex", false);
            Device.UserInformation.UserCapabilities.Value = PrireLin.DataTypes.EUserCapabilities.Full;
            Session = sessionContainer;
            Session.InitializeFull("ZenlavexSession", true);
            DataObjectSession session = new DataObjectSession(DataObjectSession.SessionType.Online, Session.ToplevelTreenode);
            session.Connect(Device.ToplevelTreenode);
            Session.EnvironmentInformation.ModalDialogSetting.Value = PrireLin.DataTypes.EPrivateDialogSetting.UseFakeModal;
            fill(Session);

            Form = new Form { Width = 1024, Height = 700 };
            Gui = new TGui { Dock = DockStyle.Fill };
            Form.Controls.Add(Gui);
            // As a frame's message loop does, an exception in a control's window procedure is taken and the loop goes on.
            Application.ThreadException += (o, e) => { };
            Form.Show();
            Pump();

            DataAccessServer access = new DataAccessServer(session, null);
            access.SetClient((IDataAccessClient)((PrireLin.Frameworks.GUIBase.ServiceSupport.IGuiBaseControl)Gui).GuiDataAccessClient);
            SubscriptionServer subscriptions = new SubscriptionServer(Session.ToplevelTreenode, null);
            subscriptions.SetExtendedClient((IExtendedBaseSubscriptionClient)((PrireLin.Frameworks.GUIBase.ServiceSupport.IGuiBaseControl)Gui).GuiBaseSubscriptionClient);
            PrireLin.Frameworks.GUIBase.DataAccessManager dataAccess = (PrireLin.Frameworks.GUIBase.DataAccessManager)Field("dataAccessManager");
            dataAccess.InitializeService(null, PostingProxy.Create<IDataAccessServer>(access, Form));
            dataAccess.InitializeService(null, PostingProxy.Create<IExtendedBaseSubscriptionServer>(subscriptions, Form));
            ((PrireLin.Frameworks.GUIBase.InteractionManager)Field("interactionManager")).InitializeService(new TestMessagingServer());

            CodiaResourceManager.RegisterDeviceType("ZenlavexTests", "Instance1");
            IResourceManager resources = CodiaResourceManager.GetResourceManager("ZenlavexTests", "Instance1");
            Gui.ActivateServices(resources, new Hashtable(), new PrireLin.Infrastructure.PersistentSettings.PerUserPersistentSettingsStorage("ZenlavexTests"),
                new string[0], null, delegate(CoDIAException result) { ActivationResult = result; }, null);
            Pump();
        }

        /// <summary>A member of the screen (its controls and managers are the form's own fields).</summary>
        public object Field(string name)
        {
            for (Type t = Gui.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return field.GetValue(Gui);
            }
            throw new MissingFieldException(Gui.GetType().Name, name);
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
