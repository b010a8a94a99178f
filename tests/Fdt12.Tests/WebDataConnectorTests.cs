/*
 * Tests WebDataConnector, which passes a web page's JSON calls to an IDtmWebUiMessaging and
 * returns the answers as JSON strings. The Messaging fake answers at once through its callbacks
 * and logs Init and Terminate. This lets the test follow the connector's whole life: Init, page
 * messages ignored until the UI-open flag is set, messages and cancellations forwarded while it is
 * set, and Terminate once it is cleared.
 */
using System;
using System.Collections.Generic;
using Fdt.Fits;
using Newtonsoft.Json.Linq;
using WELMELOR.WebUIHost;
using Xunit;

namespace Fdt12.Tests
{
    /// <summary>The data connector that a DTM's web user interface calls (044): JSON from the page to the Fdt.Fits messaging and back.</summary>
    public class WebDataConnectorTests
    {
        /// <summary>
        /// Answers inside each call with an empty response or a successful cancellation, and keeps
        /// the last request so the test can tell whether a message was forwarded.
        /// </summary>
        private sealed class Messaging : IDtmWebUiMessaging
        {
            public readonly List<string> Calls = new List<string>();
            public FdtFitsRequest Request;

            public void Init(string wssUrl, string systemTag, int functionId, string invokeId) => Calls.Add("Init " + systemTag + " " + functionId + " " + invokeId);

            public void SendMessagesAsync(FdtFitsRequest request, Action<FdtFitsResponse> callback)
            {
                Request = request;
                callback(new FdtFitsResponse());
            }

            public void CancelSendMessagesAsync(string requestId, Action<string, bool> callback) => callback(requestId, true);

            public void Terminate(string invokeId) => Calls.Add("Terminate " + invokeId);
        }

        [Fact]
        public void PageMessagesReachTheDtmWhileTheUiIsOpen()
        {
            var messaging = new Messaging();
            var connector = new WebDataConnector(messaging);

            // The log below shows Init's system tag, function id and invoke id reaching the
            // messaging unchanged.
            Assert.True(connector.Init("wss://localhost", "TT100", 3, "invoke-1").Result);
            // Until the UI reports itself open, the page's messages are ignored.
            Assert.Null(connector.SendMessagesAsync("{}").Result);
            Assert.Null(messaging.Request);

            connector.SetUiOpenFlag(true);
            string response = connector.SendMessagesAsync("{}").Result;
            Assert.NotNull(messaging.Request);
            Assert.Equal(JTokenType.Object, JToken.Parse(response).Type);
            // The cancel answer echoes the request id together with the callback's result flag.
            JObject cancel = JObject.Parse(connector.CancelSendMessagesAsync("request-7").Result);
            Assert.Equal("request-7", (string)cancel["requestId"]);
            Assert.True((bool)cancel["cancelResult"]);

            // Clearing the flag terminates the messaging with the invoke id given to Init. After
            // that, cancellation returns null again.
            connector.SetUiOpenFlag(false);
            Assert.Equal(new[] { "Init TT100 3 invoke-1", "Terminate invoke-1" }, messaging.Calls);
            Assert.Null(connector.CancelSendMessagesAsync("request-8").Result);
        }
    }
}
