using System.Collections;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Components.ObtanorDMComm;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using Xunit;

namespace DMComm.Tests
{
    /// <summary>
    /// A device model reads a parameter through the Obtanor master server (as ObtanorDMComm's main port makes
    /// it): the read transaction becomes a DPV1 read of its slot and index, the answer's bytes become
    /// the value; a failed read is shown to the user with its decoded error code and handed to the
    /// reader.
    /// </summary>
    public class ObtanorMasterServerTests : MasterServerTestBase
    {
        private const string Domain = "ObtanorMasterServerTests";

        public ObtanorMasterServerTests()
            : base(Domain, new ObtanorDMCommMasterServer(Domain, new ObtanorTransactionErrorUserInteraction()), "<Property name='slot' value='1'/><Property name='index' value='73'/>",
                new Hashtable { { "ObtanorAddress", new U8Value(7) } })
        {
        }

        /// <summary>The connection below is opened to the DPV1 station at the address the device model's context names.</summary>
        [Fact]
        public void OpenAddressesTheDeviceModelsObtanorAddress()
        {
            var open = Assert.IsType<ObtanorOpenRequestParameters>(_protocol.Opened);
            Assert.Equal(7, open.Address);
            Assert.Equal(0, open.Api);
        }

        [Fact]
        public void ParameterIsReadAsDpv1ReadOfItsSlotAndIndex()
        {
            SequenceContext read = Read();

            var request = Assert.IsType<ObtanorReadRequest>(_protocol.Transactions[0]);
            Assert.Equal(1, request.Slot);
            Assert.Equal(73, request.Index);
            _protocol.Client.ExecuteTransactionsResponse(_protocol.RequestIds[1], CoDIAException.Success, _handle,
                new TransactionResponseBase[] { new ObtanorReadResponse(request, new byte[] { 0x12, 0x34 }) });

            var response = (DeviceModelCommunicationClientData.ReadDeviceParametersResponse)read.ExecutionResult.Result;
            Assert.True(response.ResponseCode.IsSuccess());
            Assert.Equal((ushort)0x1234, ((U16Value)response.DeviceParameters[0].Data).Value);
            Assert.Empty(_messaging.Messages);
        }

        /// <summary>
        /// Other device models let go of their servers (their wrappers over the master, as the main port
        /// hands them out, for communication and for monitoring) while a read is under way: the master
        /// stays with the others and the read ends.
        /// </summary>
        [Fact]
        public void ReleasedServersLeaveTheSharedMasterWorking()
        {
            SequenceContext read = Read();
            var request = (ObtanorReadRequest)_protocol.Transactions[0];

            new DeviceModelCommunicationMultiClientServerWrapper(Domain, _master, new DeviceModelCommunicationClient()).Dispose();
            new DeviceParameterMonitoringMultiClientServerWrapper(Domain, _master, new DeviceParameterMonitoringClient()).Dispose();

            _protocol.Client.ExecuteTransactionsResponse(_protocol.RequestIds[1], CoDIAException.Success, _handle,
                new TransactionResponseBase[] { new ObtanorReadResponse(request, new byte[] { 0x12, 0x34 }) });
            Assert.True(((DeviceModelCommunicationClientData.ReadDeviceParametersResponse)read.ExecutionResult.Result).ResponseCode.IsSuccess());
        }

        [Fact]
        public void FailedReadIsShownOnceWithItsErrorCodeAndReachesTheReader()
        {
            SequenceContext read = Read();
            var request = (ObtanorRequest)_protocol.Transactions[0];
            var deviceError = new CommunicationErrorException("device refused");

            _protocol.Client.ExecuteTransactionsResponse(_protocol.RequestIds[1], deviceError, _handle,
                new TransactionResponseBase[] { new ObtanorErrorResponse(request, 0xDE, 0x80, 0xB0, "invalid index") });

            Assert.Single(_messaging.Messages);
            Assert.Contains(ObtanorErrorResponse.DecodeErrorCode(0xDE, 0x80, 0xB0), _messaging.Messages[0]);
            Assert.Contains("invalid index", _messaging.Messages[0]);
            _messaging.Close(0);
            var response = (DeviceModelCommunicationClientData.ReadDeviceParametersResponse)read.ExecutionResult.Result;
            Assert.False(response.ResponseCode.IsSuccess());

            // The same error again is not shown a second time.
            read = Read();
            request = (ObtanorRequest)_protocol.Transactions[1];
            _protocol.Client.ExecuteTransactionsResponse(_protocol.RequestIds[2], deviceError, _handle,
                new TransactionResponseBase[] { new ObtanorErrorResponse(request, 0xDE, 0x80, 0xB0, "invalid index") });
            Assert.Single(_messaging.Messages);
            Assert.False(((DeviceModelCommunicationClientData.ReadDeviceParametersResponse)read.ExecutionResult.Result).ResponseCode.IsSuccess());
        }
    }
}
