// Stand-in for the FDT 2 core library: Fdt.Fits, the contracts between a frame and a DTM's web
// user interface (the function, its callbacks, messaging and tracing).
using System;

namespace Fdt.Fits
{
    public enum DtmWebUiInitResult
    {
        Succeeded,
        Failed
    }

    public enum DtmWebUiCloseResult
    {
        Closed,
        Refused
    }

    public enum WebTraceLevel
    {
        Error,
        Warning,
        Info,
        Verbose
    }

    /// <summary>
    /// What a web user interface is opened with.
    /// </summary>
    public class DtmWebUiFunctionInitArguments
    {
        public string SystemTag { get; set; }

        public string FunctionId { get; set; }

        public string InitData { get; set; }

        public string InvokeId { get; set; }

        public string AsyncId { get; set; }

        public bool ShowIdentificationArea { get; set; }
    }

    /// <summary>
    /// A DTM specific event passed to the web user interface.
    /// </summary>
    public class DtmWebUiMessage
    {
    }

    /// <summary>
    /// A part of the DTM's data changed by a committed transaction.
    /// </summary>
    public class FdtFitsDataSubSetInfo
    {
    }

    /// <summary>
    /// Messages the web user interface sends to the DTM.
    /// </summary>
    public class FdtFitsRequest
    {
    }

    /// <summary>
    /// The DTM's answer to an <see cref="FdtFitsRequest"/>.
    /// </summary>
    public class FdtFitsResponse
    {
    }

    /// <summary>
    /// The web user interface a frame hosts for a DTM function.
    /// </summary>
    public interface IDtmWebUiFunction
    {
        bool ShowIdentArea { get; set; }

        void InitAsync(DtmWebUiFunctionInitArguments initArgs, IDtmWebUiFunctionCallback callback, IDtmWebUiMessaging webDataConnector, IWebTrace trace);

        void CloseAsync(string invokeId, string asyncId);
    }

    /// <summary>
    /// What the hosted web user interface tells the DTM.
    /// </summary>
    public interface IDtmWebUiFunctionCallback
    {
        void InitCallback(string asyncId, DtmWebUiInitResult initResult);

        void CloseCallback(string asyncId, DtmWebUiCloseResult closeResult, string dialogResult);

        void CloseMeRequest(object e);
    }

    /// <summary>
    /// Events of the DTM passed on to the hosted web user interface.
    /// </summary>
    public interface IDtmWebUiMessageEvents
    {
        void DtmSpecificEventOccured(DtmWebUiMessage[] data);

        void TransactionStarted();

        void TransactionCommitted(FdtFitsDataSubSetInfo[] data);

        void TransactionClosed();
    }

    /// <summary>
    /// The message link between the web user interface and the DTM.
    /// </summary>
    public interface IDtmWebUiMessaging
    {
        void Init(string wssUrl, string systemTag, int functionId, string invokeId);

        void SendMessagesAsync(FdtFitsRequest request, Action<FdtFitsResponse> callback);

        void CancelSendMessagesAsync(string requestId, Action<string, bool> callback);

        void Terminate(string invokeId);
    }

    /// <summary>
    /// The DTM's trace, open to its web user interface.
    /// </summary>
    public interface IWebTrace
    {
        void Trace(WebTraceLevel level, string context, string message, string error);

        bool IsTraceLevelEnabled(WebTraceLevel level);
    }
}
