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
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;

namespace Calveto.Tests
{
    /// <summary>The frame's messaging server, which a screen needs to be activated.</summary>
    public class TestMessagingServer : IMessagingServer
    {
        public void ShowErrorMessageRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description) { }
        public void ShowInputDialogRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton) { }
    }

    /// <summary>
    /// Shows a Calveto (Dortador) screen on a session of the DTM's device model (the offline or the online one, as the
    /// device model's GUI ports hand them over), connected to the session's data access and subscription
    /// servers as the GUI's control port connects them, and activates it.
    /// </summary>
    public sealed class GuiHost<TGui> : IDisposable where TGui : BaseForm, new()
    {
        public readonly TGui Gui;
        public readonly Form Form;
        public CoDIAException ActivationResult;

        public GuiHost(DataObjectContainerBase device, OfflineSessionBase session, DataObjectSession.SessionType type)
        {
            session.EnvironmentInformation.ModalDialogSetting.Value = PrireLin.DataTypes.EPrivateDialogSetting.UseFakeModal;
            DataObjectSession dataSession = new DataObjectSession(type, session.ToplevelTreenode);
            dataSession.Connect(device.ToplevelTreenode);

            Form = new Form { Width = 1024, Height = 700 };
            Gui = new TGui { Dock = DockStyle.Fill };
            Form.Controls.Add(Gui);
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

            CodiaResourceManager.RegisterDeviceType("CalvetoTests", "Instance1");
            IResourceManager resources = CodiaResourceManager.GetResourceManager("CalvetoTests", "Instance1");
            Gui.ActivateServices(resources, new Hashtable(), new PrireLin.Infrastructure.PersistentSettings.PerUserPersistentSettingsStorage("CalvetoTests"),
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
