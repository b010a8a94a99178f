/*
 * Builds one Profinet read transaction, runs it through a new bridge's ExecuteTransactions
 * sequence on the "Spur01" connection handle, and reads the response from the sequence context.
 * Execute is the shared path for both tests: each call creates its own bridge and context, and
 * nothing opens a connection beforehand. The tests differ only in the request's may-fail flag and
 * in the overall success they expect.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using PrireLin.Frameworks.Communication.Profinet;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.ProtocolSpecific.Profinet;
using Xunit;

namespace Calveto.Tests
{
    /// <summary>
    /// The Dortador's Profinet bridge (002), whose sequences now run in the processed form: a
    /// transaction sent while the bridge has no parent connection gets the bridge's own error
    /// response, and the whole request fails unless the transaction may fail.
    /// </summary>
    public class ProfinetBridgeTests
    {
        /// <summary>
        /// The same domain string is given to the bridge and to its sequence context.
        /// </summary>
        private const string Domain = "ProfinetBridgeTests";

        private static TransactionManagementClientData.ExecuteTransactionsResponse Execute(bool mayFail)
        {
            var bridge = new ProfinetBridge(Domain);
            var context = new SequenceContext(Domain);
            // Only the second argument, mayFail, varies between the tests; the other request
            // values are fixed.
            var request = new ProfinetReadRequest(1, mayFail, 0, 1, 1, 0x2007, 16);
            bridge.Sequence_ExecuteTransactionsRequest(context, new TransactionManagementClient(), new ConnectionHandle("Spur01", 1), string.Empty,
                new TransactionRequestBase[] { request });
            // The result is read from the context right after the sequence call returns; the cast
            // expects an ExecuteTransactionsResponse.
            return (TransactionManagementClientData.ExecuteTransactionsResponse)context.ExecutionResult.Result;
        }

        [Fact]
        public void TransactionWithoutParentConnectionGetsTheBridgesErrorResponse()
        {
            var response = Execute(false);

            Assert.False(response.IsSuccessful());
            // One request was sent, so exactly one transaction response must come back, and it
            // must be the error response.
            var error = Assert.IsType<ProfinetErrorResponse>(Assert.Single(response.TransactionResponses));
            Assert.Contains("Connection already closed", error.ToString());
        }

        [Fact]
        public void TransactionThatMayFailLeavesTheRequestSuccessful()
        {
            var response = Execute(true);

            // The single error response still stands in the list even though the request as a
            // whole succeeds.
            Assert.True(response.IsSuccessful());
            Assert.IsType<ProfinetErrorResponse>(Assert.Single(response.TransactionResponses));
        }
    }
}
