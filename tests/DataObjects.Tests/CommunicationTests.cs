/*
 * The tests play both ends around a DataObjectCommunicationAdapter. DeviceModelServer only records
 * what the adapter asks for, and the test answers by calling the adapter's
 * DeviceModelCommunicationClient with the captured request id and parameter description. Nothing
 * runs on another thread, so each request and its answer happen one after the other on the test
 * thread. The tests cover a single read, a read with a caller-supplied context, and a read without
 * a connection handle.
 */
using System.Collections;
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.Communication.Implementation;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using Xunit;

namespace DataObjects.Tests
{
    // A read of a device parameter through the data object communication: the adapter's sequence sends the
    // read to the device model communication server and waits; the answer through the adapter's
    // DeviceModelCommunicationClient resumes it and the value lands in the data object.
    public class CommunicationTests
    {
        /// <summary>
        /// Pressure is declared as a device parameter whose constant context sets RefreshType to
        /// Normal. The second test overrides this with its own context.
        /// </summary>
        public class DeviceTree : DataObjectContainerBase
        {
            [NoConstraints, DeviceParameter]
            [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.Normal)]
            public I32DataObject Pressure;
        }

        /// <summary>
        /// Only ReadDeviceParametersRequest records anything. Every other request is dropped
        /// without an answer.
        /// </summary>
        private sealed class DeviceModelServer : IDeviceModelCommunicationServer
        {
            /// <summary>
            /// Request ids are kept in call order, so RequestIds[0] belongs to the first read.
            /// Requested, by contrast, holds only the array from the most recent call.
            /// </summary>
            public readonly List<int> RequestIds = new List<int>();
            public DeviceParameterDescription[] Requested;
            public void ReadDeviceParametersRequest(int requestId, ConnectionHandle handle, int clientRef, DeviceParameterDescription[] deviceParameters)
            {
                RequestIds.Add(requestId);
                Requested = deviceParameters;
            }
            public void WriteDeviceParametersRequest(int requestId, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters) { }
            public void GetConnectionStateRequest(int requestId, ConnectionHandle handle) { }
            public void ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions) { }
            public void LockConnectionRequest(int requestId, ConnectionHandle handle) { }
            public void UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockReference) { }
            public void OpenConnectionRequest(int requestId, int clientReference, string connectionName, OpenRequestParameters parameters = null) { }
            public void CloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters = null) { }
            public void AbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters) { }
        }

        /// <summary>
        /// Wires the adapter to the recording server (the second server argument is null) and to an
        /// ExplicitDataObjectCommunicationClient. It stores the handle, which may be null, and only
        /// then attaches the adapter to the device tree.
        /// </summary>
        private static DataObjectCommunicationAdapter Connect(DeviceTree device, DeviceModelServer server, ConnectionHandle handle)
        {
            DataObjectCommunicationAdapter adapter = new DataObjectCommunicationAdapter("CommunicationTests");
            adapter.SetCommunicationServers(server, null);
            adapter.SetExplicitClient(new ExplicitDataObjectCommunicationClient());
            adapter.ConnectionHandle = handle;
            adapter.ConnectToTree(device.ToplevelTreenode);
            return adapter;
        }

        [Fact]
        public void ReadAnswerFromTheDeviceLandsInTheDataObject()
        {
            DeviceTree device = new DeviceTree();
            device.InitializeFull("Device", false);
            DeviceModelServer server = new DeviceModelServer();
            // The handle names the connection "Device" with id 1. The same object is sent back in
            // the response.
            ConnectionHandle handle = new ConnectionHandle("Device", 1);
            DataObjectCommunicationAdapter adapter = Connect(device, server, handle);
            SequenceContext context = new SequenceContext("CommunicationTests");

            ((IExplicitDataObjectCommunicationServer)adapter).Sequence_ReadDataObjectRequest(context, device.Pressure);
            // This is the description the adapter built for Pressure when it sent the read.
            DeviceParameterDescription asked = server.Requested[0];
            // The answer reuses the request's own name, context and ClientId, carries the value
            // 87, and uses the request id the server captured.
            adapter.GetDeviceModelCommunicationClient().ReadDeviceParametersResponse(server.RequestIds[0], CoDIAException.Success, handle, 0,
                new[] { new DeviceParameterValue(asked.DeviceParameterName, asked.Context, asked.ClientId, new I32Value(87)) });

            // The adapter asked for the parameter named by the data object itself.
            Assert.Equal(device.Pressure.DeviceParameterName, asked.DeviceParameterName);
            // The answer reached the data object: it now holds 87.
            Assert.Equal(87, device.Pressure.Value);
        }

        [Fact]
        public void DeviceValueReadWithTheCallersContextIsAnswered()
        {
            DeviceTree device = new DeviceTree();
            device.InitializeFull("Device", false);
            DeviceModelServer server = new DeviceModelServer();
            ConnectionHandle handle = new ConnectionHandle("Device", 1);
            DataObjectCommunicationAdapter adapter = Connect(device, server, handle);
            SequenceContext context = new SequenceContext("CommunicationTests");
            // The caller's context sets RefreshType to NonRefresh, which differs from the constant
            // Normal declared on Pressure, so the test can tell which context was sent.
            Hashtable callersContext = new Hashtable { { "RefreshType", CommunicationContext.RefreshType.NonRefresh } };

            // This request goes through the multiple-device-values entry with one data object and
            // one context at the same position.
            adapter.Sequence_ReadMultipleDataObjectDeviceValuesRequest(context, 0, new IDataObjectBase[] { device.Pressure }, new IDictionary[] { callersContext });
            DeviceParameterDescription asked = server.Requested[0];
            adapter.GetDeviceModelCommunicationClient().ReadDeviceParametersResponse(server.RequestIds[0], CoDIAException.Success, handle, 0,
                new[] { new DeviceParameterValue(asked.DeviceParameterName, asked.Context, asked.ClientId, new I32Value(87)) });

            // Assert.Same shows the adapter passed the caller's Hashtable object itself, not the
            // constant context or a rebuilt one.
            Assert.Same(callersContext, asked.Context);
            ExplicitDataObjectCommunicationClientData.ReadMultipleDataObjectsResponse response =
                (ExplicitDataObjectCommunicationClientData.ReadMultipleDataObjectsResponse)context.ExecutionResult.Result;
            // Here the value is read from the sequence context's execution result rather than from
            // the data object.
            Assert.Equal(new I32Value(87), response.DataObjectValues[0].Value);
        }

        [Fact]
        public void ReadWithoutAnOpenConnectionSendsNothingAndReportsIt()
        {
            DeviceTree device = new DeviceTree();
            device.InitializeFull("Device", false);
            DeviceModelServer server = new DeviceModelServer();
            // A null connection handle means no connection is open.
            DataObjectCommunicationAdapter adapter = Connect(device, server, null);
            SequenceContext context = new SequenceContext("CommunicationTests");

            ((IExplicitDataObjectCommunicationServer)adapter).Sequence_ReadDataObjectRequest(context, device.Pressure);

            // The server received no request at all.
            Assert.Empty(server.RequestIds);
            // The failure is reported through the sequence context's response code as a
            // ConnectionNotOpenException, not by throwing.
            Assert.IsType<ConnectionNotOpenException>(context.ExecutionResult.ResponseCode);
        }
    }
}
