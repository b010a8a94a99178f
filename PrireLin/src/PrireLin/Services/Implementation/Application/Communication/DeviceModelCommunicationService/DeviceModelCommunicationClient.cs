/*
 * Extends the transaction client with callbacks for reading and writing device parameters and for
 * querying connection state. The two progress notifications are implemented explicitly on
 * IDeviceModelCommunicationClient, so they can be called only through that interface. Each one
 * forwards its arguments to a public event of the same name, and both events share one delegate
 * type. The read, write and connection-state responses follow the base class pattern: build a
 * DeviceModelCommunicationClientData object, pass it with its requestId to
 * CoRoutine.ContinueSequence, then call StimulusFinished. Read and write data carry the handle,
 * clientRef and parameter array. Connection-state data carries only the state and derives straight
 * from ServiceClientBaseData. Dispose clears both progress events after base disposal, which also
 * clears LockStateChanged.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.BasicDataTypes;
using System;

namespace PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService {
    /// <summary>
    /// Implementation of <see cref="IDeviceModelCommunicationClient"/>
    /// </summary>
    public class DeviceModelCommunicationClient : TransactionManagementClient, IDeviceModelCommunicationClient {
        #region IDeviceModelCommunicationClient Members

        #region ReadMultipleProgressNotification
        /// <summary>
        /// Delegate for notifying client of read process
        /// </summary>
        public delegate void ReadWriteMultipleProgressNotification(ConnectionHandle handle, int clientRef, int totalTransactions, int finishedTransactions);

        /// <summary>
        /// This event will be triggered for each finished series of the current transactions.
        /// </summary>
        public event ReadWriteMultipleProgressNotification ReadMultipleProgressNotification;
        /// <summary>
        /// <see cref="IDeviceModelCommunicationClient.ReadMultipleProgressNotification"/>
        /// </summary>
        void IDeviceModelCommunicationClient.ReadMultipleProgressNotification(ConnectionHandle handle, int clientRef, int totalTransactions, int finishedTransactions) {
            // The explicit interface implementation lets this method share its name with the
            // public event. A C# class cannot otherwise hold both members under one name.
            if (ReadMultipleProgressNotification != null) {
                // The counts are passed through untouched. For example, totalTransactions 10 and
                // finishedTransactions 4 reach each handler as 10 and 4, and no percentage is
                // computed here.
                ReadMultipleProgressNotification(handle, clientRef, totalTransactions, finishedTransactions);
            }
            // StimulusFinished is called even when no one subscribed, so each incoming
            // notification is always closed off.
            StimulusFinished();
        }
        #endregion

        #region WriteMultipleProgressNotification
        /// <summary>
        /// This event will be triggered for each finished series of the current transactions.
        /// </summary>
        public event ReadWriteMultipleProgressNotification WriteMultipleProgressNotification;
        /// <summary>
        /// <see cref="PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient.WriteMultipleProgressNotification"/>
        /// </summary>
        void IDeviceModelCommunicationClient.WriteMultipleProgressNotification(ConnectionHandle handle, int clientRef, int totalTransactions, int finishedTransactions) {
            // Write progress uses its own event, so read-progress subscribers are not called for
            // writes, even though both use the same delegate type.
            if (WriteMultipleProgressNotification != null) {
                WriteMultipleProgressNotification(handle, clientRef, totalTransactions, finishedTransactions);
            }
            // As with read progress, this runs only after all handlers have returned.
            StimulusFinished();
        }
        #endregion

        #region DeviceModelCommunicationClient

        #region ReadDeviceParameters

        /// <summary>
        /// <see cref="IDeviceModelCommunicationClient.ReadDeviceParametersResponse"/>
        /// </summary>
        public void ReadDeviceParametersResponse(int requestId, CoDIAException result, ConnectionHandle handle,
                                                 int clientRef,
                                                 DeviceParameterValue[] deviceParameters) {
            // The entry is logged with the clientRef and the parameter array before any data
            // object is built.
            LogTrace.Method.Enter(this, "ReadDeviceParametersResponse", requestId, result, handle,
                                  clientRef, deviceParameters);
            // Each DeviceParameterValue holds its own Result, separate from the request-level
            // result stored in the base. The array is stored as the same reference that was
            // received.
            DeviceModelCommunicationClientData.ReadDeviceParametersResponse clientData =
                new DeviceModelCommunicationClientData.ReadDeviceParametersResponse(requestId, result, handle,
                                                                                    clientRef,
                                                                                    deviceParameters);
            // The requestId is the key that links this data to the sequence that issued the read.
            CoRoutine.ContinueSequence(requestId, clientData);
            StimulusFinished();
        }

        #endregion

        #region WriteDeviceParameters

        /// <summary>
        /// <see cref="IDeviceModelCommunicationClient.WriteDeviceParametersResponse"/>
        /// </summary>
        public void WriteDeviceParametersResponse(int requestId, CoDIAException result, ConnectionHandle handle,
                                                  int clientRef,
                                                  DeviceParameterValue[] deviceParameters) {
            // This mirrors ReadDeviceParametersResponse, but builds a
            // WriteDeviceParametersResponse so the waiting code can tell the two apart by type.
            LogTrace.Method.Enter(this, "WriteDeviceParametersResponse", requestId, result, handle,
                                  clientRef, deviceParameters);
            // The element array is stored unchanged, so the per-parameter Result values show which
            // writes carried an error.
            DeviceModelCommunicationClientData.WriteDeviceParametersResponse clientData =
                new DeviceModelCommunicationClientData.WriteDeviceParametersResponse(requestId, result, handle,
                                                                                     clientRef,
                                                                                     deviceParameters);
            CoRoutine.ContinueSequence(requestId, clientData);
            StimulusFinished();
        }

        #endregion

        #region GetConnectionState

        /// <summary>
        /// <see cref="IDeviceModelCommunicationClient.GetConnectionStateResponse"/>
        /// </summary>
        public void GetConnectionStateResponse(int requestId, CoDIAException result, EGetConnectionState state) {
            // There is no handle or clientRef in this callback, so its data type skips the shared
            // DeviceModelCommunicationClientData base.
            LogTrace.Method.Enter(this, "GetConnectionStateResponse", requestId, result, state);
            // The state is stored in a readonly field next to requestId and result.
            DeviceModelCommunicationClientData.GetConnectionStateResponse clientData =
                new DeviceModelCommunicationClientData.GetConnectionStateResponse(requestId, result, state);
            // notify the sequence that data has arrived:
            CoRoutine.ContinueSequence(requestId, clientData);
            // The same closing step as every other callback in this class.
            StimulusFinished();
        }

        #endregion

        #endregion

        #endregion

        #region IDisposable overrides

        /// <summary>
        /// <see cref="AbstractServiceClient.Dispose"/>
        /// </summary>
        protected override void Dispose(bool disposing) {
            // The base Dispose runs first, and in turn clears LockStateChanged in
            // TransactionManagementClient.
            base.Dispose(disposing);

            // Event references are cleared only on the disposing path.
            if (disposing) {
                // This drops all read-progress subscribers, so later interface calls raise
                // nothing.
                ReadMultipleProgressNotification = null;
                // This does the same for write-progress subscribers.
                WriteMultipleProgressNotification = null;
            }
        }

        #endregion
    }
}
