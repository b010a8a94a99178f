using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;

namespace GUIBase.Tests
{
    /// <summary>The frame's messaging server, which a screen needs to be activated (no test shows a frame message).</summary>
    public class TestMessagingServer : IMessagingServer
    {
        public void ShowErrorMessageRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description) { }
        public void ShowInputDialogRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton) { }
    }

    /// <summary>
    /// Shows a DTM's screen on a session of the DTM's device model (the offline session on the offline device model, an
    /// online one on the online device model, as the device model's GUI ports hand them over), connected to the
    /// session's data access and subscription servers as the GUI's control port connects them, and activates it.
    /// The DTMs' test projects link this file.
    /// </summary>
    public sealed class GuiHost<TGui> : IDisposable where TGui : BaseForm, new()
    {
        public const string DeviceType = "DtmGuiTests";
        public readonly DataObjectContainerBase Device;
        public readonly OfflineSessionBase Session;
        public readonly TGui Gui;
        public readonly Form Form;
        public CoDIAException ActivationResult;

        /// <summary>A new device model and session, initialised as the device application does (the user with full capabilities); the test fills the session.</summary>
        public static GuiHost<TGui> New<TSession>(OfflineDeviceModelBase device, TSession session, Action<TSession> fill) where TSession : OfflineSessionBase
        {
            device.InitializeFull("Dtm", false);
            device.UserInformation.UserCapabilities.Value = PrireLin.DataTypes.EUserCapabilities.Full;
            session.InitializeFull("DtmSession", true);
            return new GuiHost<TGui>(device, session, s => fill((TSession)s));
        }

        public GuiHost(DataObjectContainerBase device, OfflineSessionBase session, Action<OfflineSessionBase> fill = null)
        {
            Device = device;
            Session = session;
            DataObjectSession dataSession = new DataObjectSession(session is OnlineSessionBase ? DataObjectSession.SessionType.Online : DataObjectSession.SessionType.Offline, session.ToplevelTreenode);
            dataSession.Connect(device.ToplevelTreenode);
            session.EnvironmentInformation.ModalDialogSetting.Value = PrireLin.DataTypes.EPrivateDialogSetting.UseFakeModal;
            fill?.Invoke(session);

            Form = new Form { Width = 1024, Height = 700 };
            Gui = new TGui { Dock = DockStyle.Fill };
            Form.Controls.Add(Gui);
            // As a frame's message loop does, an exception in a control's window procedure is taken and the loop goes
            // on (under Mono, 058's AdvancedTextBox throws on WM_WINDOWPOSCHANGED; unhandled, it would dispose the screen).
            Application.ThreadException += (o, e) => { };
            Form.Show();
            Pump();

            DataAccessServer access = new DataAccessServer(dataSession, null);
            access.SetClient((IDataAccessClient)((PrireLin.Frameworks.GUIBase.ServiceSupport.IGuiBaseControl)Gui).GuiDataAccessClient);
            SubscriptionServer subscriptions = new SubscriptionServer(session.ToplevelTreenode, null);
            subscriptions.SetExtendedClient((IExtendedBaseSubscriptionClient)((PrireLin.Frameworks.GUIBase.ServiceSupport.IGuiBaseControl)Gui).GuiBaseSubscriptionClient);
            PrireLin.Frameworks.GUIBase.DataAccessManager dataAccess = (PrireLin.Frameworks.GUIBase.DataAccessManager)Field("dataAccessManager");
            dataAccess.InitializeService(null, PostingProxy.Create<IDataAccessServer>(access, Form));
            dataAccess.InitializeService(null, PostingProxy.Create<IExtendedBaseSubscriptionServer>(subscriptions, Form));
            ((PrireLin.Frameworks.GUIBase.InteractionManager)Field("interactionManager")).InitializeService(new TestMessagingServer());

            CodiaResourceManager.RegisterDeviceType(DeviceType, "Instance1");
            IResourceManager resources = CodiaResourceManager.GetResourceManager(DeviceType, "Instance1");
            Gui.ActivateServices(resources, new Hashtable(), new PrireLin.Infrastructure.PersistentSettings.PerUserPersistentSettingsStorage(DeviceType),
                new string[0], null, delegate(CoDIAException result) { ActivationResult = result; }, null);
            Pump();
            // the screen answers the activation once its services have answered through the message loop
            for (int i = 0; i < 20 && ActivationResult == null; i++)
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
