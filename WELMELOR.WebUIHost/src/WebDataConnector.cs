/*
 * Bridges script calls from the hosted page to the messaging interface passed to the constructor.
 * Each call is turned into an awaitable string result: JSON from the page is deserialized, the
 * request is handed over together with a callback, and the call waits on a private semaphore until
 * that callback releases it or the timeout runs out. Calls are accepted only while
 * SetUiOpenFlag(true) is in effect. Init must run first so that the invoke id used for Terminate
 * is the real one and not the empty GUID.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Fdt.Fits;
using Newtonsoft.Json;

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
    public class WebDataConnector
    {
        #region Fields

        /// <summary>
        /// Name under which the object is registered for script; WebUiHostControl also uses it to
        /// remove the registration on dispose.
        /// </summary>
        public const string JavascriptObjectName = "PrivateFdtWebDataConnector";
        private const int WaitTimeout = 300000; // 5 minutes timeout

        private readonly Fdt.Fits.IDtmWebUiMessaging _uiMessaging;
        /// <summary>
        /// Starts false, so both send methods return null until SetUiOpenFlag(true) has been
        /// called; read and written only under _uiOpenedFlagLock.
        /// </summary>
        private bool _uiOpenedFlag;
        /// <summary>
        /// Holds the empty GUID string until Init stores the id from script; SetUiOpenFlag(false)
        /// passes whatever value is current to Terminate.
        /// </summary>
        private string _invokeId;
        private readonly object _uiOpenedFlagLock = new object();
        #endregion

        #region Constructors

        public WebDataConnector(Fdt.Fits.IDtmWebUiMessaging uiMessaging)
        {
            _uiMessaging = uiMessaging;
            _invokeId = Guid.Empty.ToString();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Completes synchronously with true; the awaited Task.FromResult adds no real waiting.
        /// </summary>
        public async Task<bool> Init(string wssUrl, string systemTag, int functionId, string invokeId)
        {
            Trace(string.Format("Init from JS: {0}, {1}, {2}, {3}", wssUrl, systemTag, functionId, invokeId));
            _invokeId = invokeId;
            _uiMessaging.Init(wssUrl, systemTag, functionId, invokeId);

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Send message to QuaneVel FDT3 browsing framework.
        /// await is used to wait callback from QuaneVel FDT and then return the result string.       
        /// </summary>
        /// <param name="data">JSON string of FdtFitsRequest</param>
        /// <returns>JSON string of FdtFitsResponse</returns>
        public async Task<string> SendMessagesAsync(string data)
        {
            // The flag is checked only at entry, so a send that has passed this point continues
            // even if the UI closes meanwhile.
            lock (_uiOpenedFlagLock)
            {
                if (!_uiOpenedFlag)
                {
                    Trace("WARNING!!, WebUI was already closed. SendMessagesAsync is ignored.");
                    return null;
                }
            }

            Trace("SendMessagesAsync from JS");

            var result = string.Empty;
            // The count starts at 0 with a maximum of 1, so the await blocks until the callback
            // releases it; if the callback runs before WaitAsync, the released count lets the
            // await finish at once.
            using (var semaphore = new SemaphoreSlim(0, 1))
            {
                var request = JsonConvert.DeserializeObject<FdtFitsRequest>(data);
                _uiMessaging.SendMessagesAsync(request, fitsResponse =>
                {
                    result = JsonConvert.SerializeObject(fitsResponse);
                    Trace("SendMessagesAsync to JS: " + result);
                    try
                    {
                        semaphore.Release();
                    }
                    catch (ObjectDisposedException)
                    {
                        Trace("SendMessagesAsync response arrived after the wait ended.");
                    }
                });

                // On timeout WaitAsync returns false and result is still the empty string; leaving
                // the using block disposes the semaphore, which is why a late Release is caught
                // above.
                await semaphore.WaitAsync(WaitTimeout);
            }

            return result;
        }

        public async Task<string> CancelSendMessagesAsync(string requestId)
        {
            lock (_uiOpenedFlagLock)
            {
                if (!_uiOpenedFlag)
                {
                    Trace("WARNING!!, WebUI was already closed. CancelSendMessagesAsync is ignored.");
                    return null;
                }
            }

            Trace("CancelSendMessagesAsync from JS: " + requestId);
            var result = string.Empty;
            // Same wait pattern as SendMessagesAsync; the result is a JSON object with requestId
            // and cancelResult fields, or the empty string on timeout.
            using (var semaphore = new SemaphoreSlim(0, 1))
            {
                _uiMessaging.CancelSendMessagesAsync(requestId, (rId, cancelResult) =>
                {
                    result = JsonConvert.SerializeObject(new { requestId = rId, cancelResult = cancelResult });
                    try
                    {
                        semaphore.Release();
                    }
                    catch (ObjectDisposedException)
                    {
                        Trace("CancelSendMessagesAsync response arrived after the wait ended.");
                    }
                });

                await semaphore.WaitAsync(WaitTimeout);
            }

            return result;
        }

        /// <summary>
        /// Terminate is called outside the lock, and it is called on every call with false, not
        /// only on the first change.
        /// </summary>
        public void SetUiOpenFlag(bool opened)
        {
            var cleared = false;
            lock (_uiOpenedFlagLock)
            {
                _uiOpenedFlag = opened;
                cleared = !_uiOpenedFlag;
            }

            if (cleared)
            {
                _uiMessaging.Terminate(_invokeId);
            }
        }

        #endregion

        #region Utilities

        private static void Trace(string message)
        {
            System.Diagnostics.Trace.WriteLine("#FDT3 Web UI Host# WebDataConnector: " + message);
        }

        #endregion        
    }
}
