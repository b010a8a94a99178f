/*
 * Bridges a host-side web UI function to a JavaScript page shown in a WPF WebView2 control, in
 * both directions. Host calls (init, close, message and transaction events) are turned into script
 * strings and run in the page. The page answers through InitCallback, CloseCallback and
 * CloseMeRequestHandler on the object named by JavascriptObjectName, and these forward to the
 * stored host callback. The init script is sent only once both InitAsync has run and
 * OnFrameInitialized has reported the frame loaded, whichever comes last, with one lock ordering
 * the two. Script always runs on the browser's dispatcher thread.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using Fdt.Fits;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;

namespace WELMELOR.WebUIHost
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class DtmWebUiFunctionWrapper : IDtmWebUiFunction, IDtmWebUiMessageEvents
    {
        /// <summary>
        /// Global name the generated scripts use to call back into this object, so every callback
        /// function built below depends on it.
        /// </summary>
        public const string JavascriptObjectName = "PrivateDtmWebUiFunctionCallback";

        #region Private Fields

        private readonly WebView2 _wv2Browser;
        private readonly object _syncRoot;
        /// <summary>
        /// Set by InitAsync; the callback methods call it null-conditionally, so page callbacks
        /// that arrive before it is set are dropped.
        /// </summary>
        private IDtmWebUiFunctionCallback _dtmWebUiFunctionCallback;
        private DtmWebUiFunctionInitArguments _initArgs;
        /// <summary>
        /// This flag and _hasPendingInit are read and written only under _syncRoot, so an init
        /// racing the frame load is neither lost nor sent twice by that race.
        /// </summary>
        private bool _webFrameInitialized;
        private bool _hasPendingInit;

        #endregion

        #region Properties

        public WebDataConnector WebDataConnector { get; private set; }
        public WebTrace WebTrace { get; private set; }

        #endregion

        #region Construction

        public DtmWebUiFunctionWrapper(WebView2 wv2Browser)
        {
            _wv2Browser = wv2Browser;
            _syncRoot = new object();
            _webFrameInitialized = false;
            _hasPendingInit = false;
        }

        #endregion

        #region IDtmWebUiFunction-Properties

        /// <summary>
        /// Valid during initialization (between init-function returns and InitResult)
        /// Can be accesed and modified by the DTM
        /// </summary>
        public bool ShowIdentArea
        {
            get => _initArgs.ShowIdentificationArea;

            set
            {
                Trace($"{nameof(ShowIdentArea)}({value})");
                // Writes into the stored arguments, so a deferred or repeated init sent by
                // InvokeInitAsync carries the new value.
                _initArgs.ShowIdentificationArea = value;
            }
        }

        #endregion

        #region IDtmWebUiFunction-Methods

        void IDtmWebUiFunction.InitAsync(DtmWebUiFunctionInitArguments initArgs, IDtmWebUiFunctionCallback callback,
            IDtmWebUiMessaging webDataConnector, IWebTrace trace)
        {
            Trace("InitAsync");

            // Stored before the lock so that OnFrameInitialized, if it fires later, sends exactly
            // these arguments.
            _initArgs = initArgs;
            _dtmWebUiFunctionCallback = callback;

            // Replaced on each call; InitCallback and CloseCallback use WebDataConnector without a
            // null check, so they rely on InitAsync having run first.
            WebDataConnector = new WebDataConnector(webDataConnector);
            WebTrace = new WebTrace(trace);

            lock (_syncRoot)
            {
                // Send init to web frame if it is ready, else defer it until the frame is initialized
                if (_webFrameInitialized)
                {
                    InvokeInitAsync();
                }
                else
                {
                    _hasPendingInit = true;
                }
            }
        }

        void IDtmWebUiFunction.CloseAsync(string invokeId, string asyncId)
        {
            Trace("CloseAsync");

            // The ids sit inside single-quoted JavaScript literals and are escaped for that; the
            // page's completion function passes the async id, close result and dialog result back
            // to CloseCallback.
            string js = "closeAsync('" + EscapeJs(invokeId) + "', '" + EscapeJs(asyncId) + "', function(asyncId, closeResult, dialogResult) { " +
                        JavascriptObjectName + ".CloseCallback(asyncId, closeResult, dialogResult); });";
            ExecuteJs(js);
        }

        #endregion

        #region IDtmWebUiMessageEvents-Methods

        void IDtmWebUiMessageEvents.DtmSpecificEventOccured(DtmWebUiMessage[] data)
        {
            Trace("DtmSpecificEventOccured");

            // The array is embedded as a JSON literal, which the page receives directly as an
            // array of objects.
            string js = "UiMessageEvents.dtmSpecificEventOccured(" + JsonConvert.SerializeObject(data) + ");";
            ExecuteJs(js);
        }

        void IDtmWebUiMessageEvents.TransactionClosed()
        {
            Trace("TransactionClosed");

            string js = "UiMessageEvents.transactionClosed();";
            ExecuteJs(js);
        }

        void IDtmWebUiMessageEvents.TransactionCommitted(FdtFitsDataSubSetInfo[] data)
        {
            Trace("TransactionCommitted");

            string js = "UiMessageEvents.transactionCommitted(" + JsonConvert.SerializeObject(data) + ");";
            ExecuteJs(js);
        }

        void IDtmWebUiMessageEvents.TransactionStarted()
        {
            Trace("TransactionStarted");

            string js = "UiMessageEvents.transactionStarted();";
            ExecuteJs(js);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Called from content-page to initialize dataconnectors and call UIs init function.
        /// </summary>
        internal void ReCallInitAsync()
        {
            // Resends the current _initArgs outside the lock, without reading or changing the
            // pending flags.
            InvokeInitAsync();
        }

        /// <summary>
        /// Is called when the frame has completed loading.
        /// </summary>
        internal void OnFrameInitialized(bool succeed)
        {
            lock (_syncRoot)
            {
                _webFrameInitialized = true;
                // Init-Call received before webview initialized => send it now
                if (_hasPendingInit)
                {
                    InvokeInitAsync();
                    _hasPendingInit = false;
                }
            }
        }

        public void InitCallback(string asyncId, int initResult)
        {
            Trace($"{nameof(InitCallback)}({asyncId}, {initResult})");
            // initResult arrives from the page as a plain number and is cast straight to the enum;
            // the UI is marked open only after the host has been told.
            _dtmWebUiFunctionCallback?.InitCallback(asyncId, (DtmWebUiInitResult) initResult);
            WebDataConnector.SetUiOpenFlag(true);
        }

        public void CloseCallback(string asyncId, int closeResult, string dialogResult)
        {
            Trace($"{nameof(CloseCallback)}({asyncId}, {closeResult}, {dialogResult})");
            _dtmWebUiFunctionCallback?.CloseCallback(asyncId, (DtmWebUiCloseResult)closeResult, dialogResult);
            WebDataConnector.SetUiOpenFlag(false);
        }

        public void CloseMeRequestHandler(object e)
        {
            Trace($"{nameof(CloseMeRequestHandler)}({e})");
            _dtmWebUiFunctionCallback?.CloseMeRequest(e);
        }
        #endregion

        #region Private Trace and JS-Helper Methods

        private static void Trace(string message)
        {
            System.Diagnostics.Trace.WriteLine("#FDT3 Web UI Host# " + nameof(DtmWebUiFunctionWrapper) +": " + message);
        }

        private static string EscapeJs(object value)
        {
            // Null input yields an empty string, so a missing id is sent as ''.
            string text = value?.ToString();
            if (text == null)
            {
                return string.Empty;
            }

            // Backslashes are doubled first, because doing it after the quote step would also
            // double the backslash just added before each quote. Example: it's becomes it\'s and
            // a\b becomes a\\b.
            return text.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private void InvokeInitAsync()
        {

            string js = "function(asyncId, initResult) { " + JavascriptObjectName +
                        ".InitCallback(asyncId, initResult); }";

            string closeme =
                "function(e) { " + JavascriptObjectName +
                ".CloseMeRequestHandler(e); }";

            // Arguments follow the page's positional order. bool.ToString gives True or False, so
            // ToLower turns it into the JavaScript literal true or false. Two new
            // FdtWebDataConnector objects are created in page script.
            string script =
                $"initAsync('local', '{EscapeJs(_initArgs.SystemTag)}', '{EscapeJs(_initArgs.FunctionId)}', '{EscapeJs(_initArgs.InitData)}', '{EscapeJs(_initArgs.InvokeId)}', {_initArgs.ShowIdentificationArea.ToString().ToLower()}, {closeme}, '{EscapeJs(_initArgs.AsyncId)}', new FdtWebDataConnector(), new FdtWebDataConnector(), {js});";

            ExecuteJs(script);
        }

        private void ExecuteJs(string script)
        {
            // WebView2 may only be used on its dispatcher thread; calls from other threads are
            // marshalled there with a blocking Invoke that re-enters this method.
            if (!_wv2Browser.Dispatcher.CheckAccess())
            {
                _wv2Browser.Dispatcher.Invoke(delegate { ExecuteJs(script); });
                return;
            }

            Trace(script);

            ExecuteJsAsync(_wv2Browser, script);
        }

        private void ExecuteJsAsync(WebView2 webView2, string script)
        {
            // The returned task is not awaited, so script results and errors are not seen here,
            // and the caller continues as soon as the script is queued.
            webView2.ExecuteScriptAsync(script);
        }
        #endregion
    }
}
