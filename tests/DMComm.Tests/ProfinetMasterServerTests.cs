/*
 * Each test gets a fresh master server from MasterServerTestBase, with command properties api 0,
 * slot 1, subslot 2 and index 4660, and with Profinet open parameters for the station. Protocol
 * request ids used here start at index 1, because index 0 is the connection open that the base
 * constructor made and answered. The tests answer each read's execute request through the protocol
 * double's client, then inspect the read's SequenceContext and the recorded user messages.
 */
using System.Collections;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Components.ProfinetDMComm;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.ProtocolSpecific.Profinet;
using Xunit;

namespace DMComm.Tests
{
    /// <summary>
    /// A device model reads a parameter through the Profinet master server (as ProfinetDMComm's main port makes
    /// it): the read transaction becomes a record read of its api, slot, subslot and index, the answer's bytes become
    /// the value; a failed read is shown to the user with its error code and handed to the
    /// reader.
    /// </summary>
    public class ProfinetMasterServerTests : MasterServerTestBase
    {
        private const string Domain = "ProfinetMasterServerTests";

        /// <summary>
        /// Index 4660 is 0x1234, the value the read request is expected to carry. The hashtable's
        /// entries are the open parameters that the first test finds on the protocol layer's open
        /// request.
        /// </summary>
        public ProfinetMasterServerTests()
            : base(Domain, new ProfinetDMCommMasterServer(Domain, new ProfinetTransactionErrorUserInteraction()), "<Property name='api' value='0'/><Property name='slot' value='1'/><Property name='subslot' value='2'/><Property name='index' value='4660'/>",
                new Hashtable
                {
                    { "ProfinetNameOfStation", new StringValue("gateway-1") }, { "ProfinetManufacturerId", new U16Value(0x5D) },
                    { "ProfinetDeviceTypeId", new U16Value(0x2000) }, { "ProfinetLocalIndex", new U16Value(1) }, { "ProfinetSystemTag", new StringValue("Gateway1") },
                })
        {
        }

        /// <summary>The connection below is opened to the Profinet station that the device model's context names.</summary>
        [Fact]
        public void ConnectionIsOpenedToTheStationThatTheDeviceModelsContextNames()
        {
            var open = Assert.IsType<ProfinetOpenRequestParameters>(_protocol.Opened);
            Assert.Equal("gateway-1", open.NameOfStation);
            Assert.Equal(0x5D, open.ManufacturerId);
            Assert.Equal(0x2000, open.DeviceTypeId);
            Assert.Equal(1, open.LocalIndex);
            Assert.Equal("Gateway1", open.SystemTag);
        }

        [Fact]
        public void ParameterIsReadAsRecordReadOfItsAddress()
        {
            SequenceContext read = Read();

            var request = Assert.IsType<ProfinetReadRequest>(_protocol.Transactions[0]);
            Assert.Equal(1, request.Slot);
            Assert.Equal(2, request.Subslot);
            Assert.Equal(0x1234, request.Index);
            // RequestIds[1] is this read's execute request. The bytes 0x12 0x34 come back as
            // 0x1234 because Level is converted big-endian.
            _protocol.Client.ExecuteTransactionsResponse(_protocol.RequestIds[1], CoDIAException.Success, _handle,
                new TransactionResponseBase[] { new ProfinetReadResponse(request, new byte[] { 0x12, 0x34 }) });

            var response = (DeviceModelCommunicationClientData.ReadDeviceParametersResponse)read.ExecutionResult.Result;
            Assert.True(response.ResponseCode.IsSuccess());
            Assert.Equal((ushort)0x1234, ((U16Value)response.DeviceParameters[0].Data).Value);
            Assert.Empty(_messaging.Messages);
        }

        [Fact]
        public void FailedReadIsShownOnceWithItsErrorCodeAndReachesTheReader()
        {
            SequenceContext read = Read();
            var request = (ProfinetRequest)_protocol.Transactions[0];
            var deviceError = new CommunicationErrorException("device refused");

            // The error code byte 0xB0 is 176 in decimal, which is the form the message is
            // expected to contain.
            _protocol.Client.ExecuteTransactionsResponse(_protocol.RequestIds[1], deviceError, _handle,
                new TransactionResponseBase[] { new ProfinetErrorResponse(request, 0x80, 0xB0, 0x00, "invalid index") });

            Assert.Single(_messaging.Messages);
            Assert.Contains("Error Code: 176;", _messaging.Messages[0]);
            Assert.Contains("invalid index", _messaging.Messages[0]);
            // The message is answered before the reader's result is checked.
            _messaging.Close(0);
            var response = (DeviceModelCommunicationClientData.ReadDeviceParametersResponse)read.ExecutionResult.Result;
            Assert.False(response.ResponseCode.IsSuccess());

            // The same error again is not shown a second time.
            read = Read();
            // The second read's transaction is the second one recorded, and its execute request
            // has index 2.
            request = (ProfinetRequest)_protocol.Transactions[1];
            _protocol.Client.ExecuteTransactionsResponse(_protocol.RequestIds[2], deviceError, _handle,
                new TransactionResponseBase[] { new ProfinetErrorResponse(request, 0x80, 0xB0, 0x00, "invalid index") });
            // There is still only one message, yet the reader again gets a failure.
            Assert.Single(_messaging.Messages);
            Assert.False(((DeviceModelCommunicationClientData.ReadDeviceParametersResponse)read.ExecutionResult.Result).ResponseCode.IsSuccess());
        }
    }
}
