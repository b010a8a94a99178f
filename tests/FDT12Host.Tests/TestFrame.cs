using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using Xunit;

namespace FDT12Host.Tests
{
    /// <summary>The frame's container as a DTM sees it: it grants every lock and records the events.</summary>
    internal sealed class TestFrame : IFdtContainer, IDtmEvents
    {
        public readonly System.Collections.Concurrent.ConcurrentQueue<string> Events = new System.Collections.Concurrent.ConcurrentQueue<string>(); // the host's threads add while a test reads

        public string GetXmlSchemaPath() => string.Empty;
        public bool LockDataSet(string systemTag) { Events.Enqueue("Lock"); return true; }
        public bool UnlockDataSet(string systemTag) { Events.Enqueue("Unlock"); return true; }
        public bool SaveRequest(string systemTag) { Events.Enqueue("Save"); return true; }

        public void OnOnlineStateChanged(string systemTag, bool onlineState) => Events.Enqueue("Online " + onlineState);
        public void OnParameterChanged(string systemTag, string parameter) => Events.Enqueue("ParameterChanged");
        public void OnPreparedToRelease(string systemTag) => Events.Enqueue("PreparedToRelease");
        public void OnPreparedToReleaseCommunication(string systemTag) => Events.Enqueue("PreparedToReleaseCommunication");
        public void OnApplicationClosed(string invokeId) => Events.Enqueue("ApplicationClosed");
        public void OnChannelFunctionChanged(string systemTag, string channelPath) => Events.Enqueue("ChannelFunctionChanged");
        public void OnDownloadFinished(string invokeId, bool success) => Events.Enqueue("DownloadFinished " + success);
        public void OnErrorMessage(string systemTag, string errorMessage) => Events.Enqueue("Error " + errorMessage);
        public void OnFunctionChanged(string systemTag) => Events.Enqueue("FunctionChanged");
        public void OnInvokedFunctionFinished(string invokeId, bool success) => Events.Enqueue("InvokedFunctionFinished " + success);
        public void OnPrint(string systemTag, string functionCall) => Events.Enqueue("Print");
        public void OnProgress(string systemTag, string title, short percent, bool show) => Events.Enqueue("Progress");
        public void OnScanResponse(string invokeId, string response) => Events.Enqueue("ScanResponse");
        public void OnUploadFinished(string invokeId, bool success) => Events.Enqueue("UploadFinished " + success);

        /// <summary>The FDT user information document a frame passes to Config.</summary>
        public static string UserInfo(string userLevel) =>
            "<FDT xmlns=\"x-schema:FDTUserInformationSchema.xml\"><FDTUserInformation userName=\"test\" userLevel=\"" + userLevel + "\" administrator=\"0\" oemService=\"0\"/></FDT>";

        /// <summary>
        /// Starts a new DTM as a frame does: InitNew with the device type its information names, Environment with its
        /// system tag and the frame, Config for a planning engineer.
        /// </summary>
        public static T Start<T>(T dtm, IFdtContainer frame, string systemTag) where T : IDtm
        {
            XmlDocument information = new XmlDocument();
            information.LoadXml(((IDtmInformation)dtm).GetInformation());
            XmlElement deviceType = (XmlElement)information.SelectSingleNode("//*[local-name()='DtmDeviceType']");
            Assert.NotNull(deviceType);
            Assert.True(dtm.InitNew("<FDT xmlns=\"x-schema:DTMInitSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + deviceType.OuterXml + "</FDT>"));
            Assert.True(dtm.Environment(systemTag, frame));
            Assert.True(dtm.Config(UserInfo("planningEngineer")));
            return dtm;
        }

        /// <summary>Runs the message loop until the condition holds or the time is up; tells whether it holds.</summary>
        public static bool WaitFor(Func<bool> condition, int ms = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return condition();
        }

        /// <summary>Waits for an event that starts with the prefix.</summary>
        public bool WaitForEvent(string prefix, int ms) => WaitFor(() => Events.Any(e => e.StartsWith(prefix, StringComparison.Ordinal)), ms);
    }

    /// <summary>A frame's property bag for a DTM's persisted data.</summary>
    internal sealed class PropertyBag : UCOMIPropertyBag
    {
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public void Read(string pszPropName, out object pVar, UCOMIErrorLog pErrorLog)
        {
            Values.TryGetValue(pszPropName, out pVar);
        }

        public void Write(string pszPropName, ref object pVar)
        {
            Values[pszPropName] = pVar;
        }
    }

    /// <summary>
    /// The communication of a parent DTM's channel as the frame hands it to a child DTM
    /// (IDtm.SetCommunication): it records each request and answers it afterwards on another
    /// thread, as a channel does, through the callback of the connect request. The connect answer
    /// and each transaction's answer come from the test.
    /// </summary>
    internal sealed class TestParentChannel : IFdtCommunication
    {
        public readonly List<string> Requests = new List<string>();
        private readonly string _connectAnswer;
        private readonly Func<string, string> _transactionAnswer;
        private IFdtCommunicationEvents _callBack;

        public TestParentChannel(string connectAnswer, Func<string, string> transactionAnswer)
        {
            _connectAnswer = connectAnswer;
            _transactionAnswer = transactionAnswer;
        }

        public bool ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame)
        {
            lock (Requests) Requests.Add("Connect " + protocolId + " " + fieldbusFrame);
            _callBack = callBack;
            ThreadPool.QueueUserWorkItem(state => callBack.OnConnectResponse(invokeId, _connectAnswer));
            return true;
        }

        public bool TransactionRequest(string invokeId, string fieldbusFrame)
        {
            lock (Requests) Requests.Add("Transaction " + fieldbusFrame);
            ThreadPool.QueueUserWorkItem(state => _callBack.OnTransactionResponse(invokeId, _transactionAnswer(fieldbusFrame)));
            return true;
        }

        public bool DisconnectRequest(string invokeId, string fieldbusFrame)
        {
            lock (Requests) Requests.Add("Disconnect " + fieldbusFrame);
            ThreadPool.QueueUserWorkItem(state => _callBack.OnDisconnectResponse(invokeId, fieldbusFrame));
            return true;
        }

        public void Abort(string communicationReference) { lock (Requests) Requests.Add("Abort " + communicationReference); }
        public string GetSupportedProtocols() => string.Empty;
        public bool SequenceBegin(string fieldbusFrame) => false;
        public bool SequenceEnd(string fieldbusFrame) => false;
        public bool SequenceStart(string fieldbusFrame) => false;
    }
}
