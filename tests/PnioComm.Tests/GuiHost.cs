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
using PnioComm.DeviceModel.Structure;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;

namespace PnioComm.Tests
{
    /// <summary>The frame's messaging server, which a screen needs to be activated.</summary>
    public class TestMessagingServer : IMessagingServer
    {
        public void ShowErrorMessageRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description) { }
        public void ShowInputDialogRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton) { }
    }

    /// <summary>
    /// Shows a PnioComm screen on the offline session of the DTM's device model (SystemOfflineSession on a
    /// SystemOfflineDeviceModel), connected to the session's data access and subscription servers as the
    /// GUI's control port hands them over, and activates it.
    /// </summary>
    public sealed class GuiHost<TGui> : IDisposable where TGui : BaseForm, new()
    {
        public readonly SystemOfflineDeviceModel Device;
        public readonly SystemOfflineSession Session;
        public readonly TGui Gui;
        public readonly Form Form;
        public CoDIAException ActivationResult;

        public GuiHost(Action<SystemOfflineSession> fill)
        {
            Device = new SystemOfflineDeviceModel();
            Device.InitializeFull("PnioComm", false);
            Device.UserInformation.UserCapabilities.Value = PrireLin.DataTypes.EUserCapabilities.Full;
            Session = new SystemOfflineSession();
            Session.InitializeFull("PnioCommSession", true);
            DataObjectSession session = new DataObjectSession(DataObjectSession.SessionType.Offline, Session.ToplevelTreenode);
            session.Connect(Device.ToplevelTreenode);
            Session.EnvironmentInformation.ModalDialogSetting.Value = PrireLin.DataTypes.EPrivateDialogSetting.UseFakeModal;
            fill(Session);

            Form = new Form { Width = 1024, Height = 700 };
            Gui = new TGui { Dock = DockStyle.Fill };
            Form.Controls.Add(Gui);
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

            CodiaResourceManager.RegisterDeviceType("PnioCommTests", "Instance1");
            // as the device application registers the resource files its module configurations name
            CodiaResourceManager.RegisterResourceFile("PnioCommTests", "PnioComm.Gui.Topology", "PnioComm.Gui.Topology.TopologyGui.Images.resources");
            IResourceManager resources = CodiaResourceManager.GetResourceManager("PnioCommTests", "Instance1");
            Gui.ActivateServices(resources, new Hashtable(), new PrireLin.Infrastructure.PersistentSettings.PerUserPersistentSettingsStorage("PnioCommTests"),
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
