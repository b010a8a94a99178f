/*
 * Declares the contract for an adapter that links a tree of data objects to device communication.
 * It is an explicit and implicit data object communication server and is disposable. It is wired
 * to a device model server, a parameter monitoring server, an explicit client and a messaging
 * server, and attaches to a single top-level tree node. Communication can be switched on and off,
 * and finished writes are reported through an event.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Services.AbstractService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.UserInteraction.MessagingService;

namespace PrireLin.Frameworks.DataObjects.Communication
{
    public interface IDataObjectCommunicationAdapter : IDataObjectCommunicationServer, IExplicitDataObjectCommunicationServer, IImplicitDataObjectCommunicationServer, IAbstractServer, IDisposable
    {
        bool CommunicationEnabled
        {
            get;
        }
        /// <summary>
        /// Number of write operations not yet finished, so callers can tell whether writes are
        /// still pending.
        /// </summary>
        int WriteOperationsInProgress
        {
            get;
        }
        event EventHandler<DataObjectsWrittenEventArgs> DataObjectsWritten;
        ConnectionHandle ConnectionHandle
        {
            get;
            set;
        }
        ConnectionHandle MonitoringConnectionHandle
        {
            get;
            set;
        }

        void EnableCommunication();
        void DisableCommunication();
        void ConnectToTree(IDataObjectToplevelTreenode treeNode);
        void DisconnectFromTree();
        DeviceModelCommunicationClient GetDeviceModelCommunicationClient();
        DeviceParameterMonitoringClient GetDeviceParameterMonitoringClient();
        void SetCommunicationServers(IDeviceModelCommunicationServer explicitCommServer, IDeviceParameterMonitoringServer monitoringServer);
        void SetExplicitClient(IExplicitDataObjectCommunicationClient client);
        void SetMessagingServer(IMessagingServer messaging);
    }
}
