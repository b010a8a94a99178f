using System.Runtime.InteropServices;
using Fdt.Fits;

namespace WELMELOR.WebUIHost
{
    /// <summary>
    /// This class is used as JavaScript object. It must be exposed to JavaScript as host object using WebView2.AddHostObjectToScript
    /// via DtmWebUiFunctionWrapper class.
    /// The public methods can be called from JavaScript.
    /// Each argument and return value are serialized and deserialized by WebView2.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class WebTrace
    {
        /// <summary>
        /// Script reaches this object under this name, so it must match the name removed again in
        /// WebUiHostControl.Dispose.
        /// </summary>
        public const string JavascriptObjectName = "PrivateFdtWebTrace";

        private readonly IWebTrace _webTrace;

        #region Constructors

        public WebTrace(IWebTrace webTrace)
        {
            _webTrace = webTrace;
        }

        #endregion

        /// <summary>
        /// Forwards script trace output unchanged. The level is converted from the script value by
        /// WebView2 marshalling.
        /// </summary>
        public void Trace(WebTraceLevel level, string context, string message, string error)
        {
            _webTrace.Trace(level, context, message, error);
        }

        /// <summary>
        /// Lets script skip building trace text for levels that are disabled.
        /// </summary>
        public bool IsTraceLevelEnabled(WebTraceLevel level)
        {
            return _webTrace.IsTraceLevelEnabled(level);
        }

    }
}
