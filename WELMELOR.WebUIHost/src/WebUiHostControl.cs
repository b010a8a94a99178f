/*
 * WPF control that hosts WebView2 and serves a web UI from a package file, so that every page
 * resource is answered by the control rather than loaded from the network. Initialize opens the
 * package and creates the function wrapper, and SubscribeEvent attaches the event bus. The
 * browser's Loaded event then creates the WebView2 environment and navigates to the start page.
 * After initialization a request filter routes all requests to the resource handler, and each
 * completed navigation registers the host objects and posts the frame id. Alongside the browser,
 * audit trail notifications are shown: normal ones for a length-based time, and ones needing
 * confirmation in a queue whose head is displayed.
 */
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using WELMELOR.WebUIHost.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using OEMFDTContainer.Runtime.Callbacks;
using IxmeLix5;

namespace WELMELOR.WebUIHost
{
    /// <summary>
    /// The browser control for displaying the DTM WebUi using WebView2.
    /// </summary>
    internal partial class WebUiHostControl : UserControl, IDtmWebUiHost, IDisposable, IDtmWebUiOptions, IUserNotification
    {
        #region Fields

        /// <summary>
        /// Evaluated once per process when the type is initialized; only a stored value that
        /// upper-cases to "YES" turns developer mode on, and the default "NO" leaves it off.
        /// </summary>
        private static bool m_DeveloperMode = clsRegistry.GetRegValueString(Microsoft.Win32.Registry.LocalMachine, "SOFTWARE\\QuaneVel\\QuaneVel 6.0\\PWDO\\{D9E8F758-745C-4729-B2A4-27BB838FA48D}", "", "FDT3DEVELOPERMODE", "NO").ToUpper() == "YES";
        /// <summary>
        /// Guards against overlapping runs of Wv2Browser_Loaded; read and written only under
        /// m_LockObject.
        /// </summary>
        private bool _initializeWebView2InProgress;
        private object m_LockObject = new object();
        /// <summary>
        /// New per control instance; sent to the page as the value of the "init" message after each
        /// navigation.
        /// </summary>
        private readonly string _webFrameId;
        private string _dtmSystemTag;
        private IDtmWebUiEvent _dtmWebUiEvent;
        private DtmWebUiFunctionWrapper _dtmWebUiFunctionWrapper;
        private System.IO.Packaging.Package _dtmWebUiPackage;
        private bool _isDtmDeveloperMode;
        private string _startPage;
        private string _webUiPackagePath;
        /// <summary>
        /// Stream underneath _dtmWebUiPackage; Dispose closes the package first and then disposes
        /// this stream.
        /// </summary>
        private FileStream _fs;
        private bool _disposed;
        /// <summary>
        /// FIFO of (message id, text); only the head is displayed, and the count of entries is
        /// shown when more than one is waiting.
        /// </summary>
        private readonly Queue<Tuple<string, string>> _confirmationMessages = new Queue<Tuple<string, string>>();
        private readonly object _confirmationMessagesLock = new object();

        #endregion

        #region Constructors       

        /// <summary>
        /// IsDtmDeveloperMode is set after InitializeComponent because its setter changes
        /// DebugPanel, which exists only after that call.
        /// </summary>
        public WebUiHostControl()
        {
            _webFrameId = Guid.NewGuid().ToString("D");
            InitializeComponent();
            _disposed = false;
            Wv2Browser.Loaded += Wv2Browser_Loaded;
            IsDtmDeveloperMode = m_DeveloperMode;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unsubscribing runs before _dtmWebUiEvent is cleared because the unsubscribe helpers use
        /// that field; a second call returns at once because of _disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                Trace("Dispose Browser");
                UnsubscribeAuditTrailUserNotificationEvent();
                UninitializeMessageHandling();
                Wv2Browser.Loaded -= Wv2Browser_Loaded;

                // Uses the same lock as Wv2Browser_Loaded, so host objects are not removed while
                // an initialization holds the lock.
                lock (m_LockObject)
                {
                    if (Wv2Browser.CoreWebView2 != null)
                    {
                        Wv2Browser.CoreWebView2.WebResourceRequested -= Wv2Browser_CoreWebView2WebResourceRequested;
                        Wv2Browser.CoreWebView2.ProcessFailed -= Wv2Browser_CoreWebView2ProcessFailed;
                        Wv2Browser.CoreWebView2?.RemoveHostObjectFromScript("PrivateDtmWebUiFunctionCallback");
                        Wv2Browser.CoreWebView2?.RemoveHostObjectFromScript(WebDataConnector.JavascriptObjectName);
                        Wv2Browser.CoreWebView2?.RemoveHostObjectFromScript(WebTrace.JavascriptObjectName);
                    }
                    
                }
                Wv2Browser.CoreWebView2InitializationCompleted -= Wv2Browser_CoreWebView2InitializationCompleted;
                Wv2Browser.NavigationCompleted -= Wv2Browser_NavigationCompleted;
                Wv2Browser.Dispose();

                _dtmWebUiEvent = null;
                _dtmWebUiFunctionWrapper = null;
                _dtmWebUiPackage?.Close();
                _fs?.Dispose();
            }

            _disposed = true;
        }

        #endregion               

        #region Interface implementation

        /// <summary>
        /// Both interfaces return the same wrapper instance, which is null until Initialize has
        /// run.
        /// </summary>
        public Fdt.Fits.IDtmWebUiFunction DtmWebUiFunction => _dtmWebUiFunctionWrapper;       
        public Fdt.Fits.IDtmWebUiMessageEvents DtmWebUiMessageEvents => _dtmWebUiFunctionWrapper;


        #region IDtmWebUiOptions

        public bool IsDtmDeveloperMode
        {
            get
            {
                return _isDtmDeveloperMode;
            }
            set
            {
                _isDtmDeveloperMode = value;
                if (_isDtmDeveloperMode)
                    DebugPanel.Visibility = Visibility.Visible;
                else
                    DebugPanel.Visibility = Visibility.Collapsed;
            }
        }

        #endregion


        #region IDtmWebUiHost

        /// <summary>
        /// The file is opened read-only but with ReadWrite sharing, so other writers are not locked
        /// out. The resource handler reads _dtmWebUiPackage, so this must run before the page
        /// starts requesting resources.
        /// </summary>
        public void Initialize(string webUiPackagePath, string startPage, string dtmSystemTag, Guid dtmTypeId)
        {
            _dtmSystemTag = dtmSystemTag;
            _startPage = startPage;
            _webUiPackagePath = webUiPackagePath;

            _fs = new FileStream(webUiPackagePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            _dtmWebUiPackage = System.IO.Packaging.Package.Open(_fs, FileMode.Open, FileAccess.Read);

            _dtmWebUiFunctionWrapper = new DtmWebUiFunctionWrapper(Wv2Browser);
        }

        /// <summary>
        /// The bus is stored before subscribing because both subscribe helpers use the stored field
        /// and do nothing while it is null.
        /// </summary>
        public void SubscribeEvent(IDtmWebUiEvent dtmWebUiEvent)
        {
            _dtmWebUiEvent = dtmWebUiEvent;
            SubscribeAuditTrailUserNotificationEvent();
            InitializeMessageHandling();
        }

        #endregion


        #endregion

        #region Methods


        #region Utilities

        private static void Trace(string message)
        {
            System.Diagnostics.Trace.WriteLine("#FDT3 Web Ui Host# WebUiHostControl: " + message);
        }
        #endregion

        #region Message handling

        /// <summary>
        /// Entries with a blank id or blank text are dropped silently, so they never reach the
        /// confirmation area.
        /// </summary>
        private void AddConfirmationMessage(string id, string message)
        {
            lock (_confirmationMessagesLock)
            {
                if (!string.IsNullOrWhiteSpace(id)
                    && !string.IsNullOrWhiteSpace(message))
                    _confirmationMessages.Enqueue(new Tuple<string, string>(id, message));
            }
        }

        /// <summary>
        /// The queue is not changed here. Only a delete event for the head's id is published, and
        /// entries are removed in HandleDeleteDtmConfirmationMessageEvent when such an event for
        /// this system tag arrives.
        /// </summary>
        private void DeleteFirstConfirmationMessage()
        {
            var messageId = string.Empty;
            lock (_confirmationMessagesLock)
            {
                if (_confirmationMessages.Any())
                    messageId = _confirmationMessages.First().Item1;
            }
            if (!string.IsNullOrWhiteSpace(messageId))
                PublishConfirmationMessageDeletedEvent(messageId);
        }

        /// <summary>
        /// Returns seconds: 5 for blank text or up to 30 characters, 30 from 200 characters, and
        /// otherwise 5 + floor((length - 30) / 10) + 1. For example, 75 characters gives 5 + 4 + 1
        /// = 10, and 199 gives 5 + 16 + 1 = 22. The clamp never changes values in this middle
        /// range.
        /// </summary>
        private double DetermineMessageDisplayDuration(string message)
        {
            if (string.IsNullOrWhiteSpace(message))
                return 5;

            var length = message.Length;

            if (length <= 30)
                return 5;

            if (length >= 200)
                return 30;

            return Math.Min(Math.Max(5 + (int)((length - 30) / 10.0) + 1, 5), 30);
        }

        /// <summary>
        /// Runs on the UI dispatcher. The newest message is inserted at the top, each message
        /// removes only its own block after its own delay, and the area collapses once no block is
        /// left.
        /// </summary>
        private void DisplayNormalMessage(string message)
        {
            if (string.IsNullOrWhiteSpace(message))
                return;

            Application.Current.Dispatcher.BeginInvoke(new Action(async () =>
            {
                var txtMessage = new TextBlock() { Text = message, Padding = new Thickness(5, 0, 5, 0), VerticalAlignment = VerticalAlignment.Center };
                NormalMessageArea.Children.Insert(0, txtMessage);
                NormalMessageArea.Visibility = Visibility.Visible;

                await Task.Delay(TimeSpan.FromSeconds(DetermineMessageDisplayDuration(message)));

                NormalMessageArea.Children.Remove(txtMessage);
                NormalMessageArea.Visibility = NormalMessageArea.Children.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            }));
        }

        /// <summary>
        /// Messages needing confirmation go into the queue; all others are shown briefly and are
        /// not stored.
        /// </summary>
        private void HandleAuditTrailUserNotificationEvent(AuditTrailUserNotificationEventArgs eventArgs)
        {
            if (eventArgs.NeedsConfirmation)
            {
                AddConfirmationMessage(eventArgs.MessageId, eventArgs.Message);
                UpdateConfirmationMessageArea();
            }
            else
                DisplayNormalMessage(eventArgs.Message);
        }

        /// <summary>
        /// Refreshes the area right away, even though the head is removed only when the delete
        /// event comes back.
        /// </summary>
        private void HandleConfirmationClick(object sender, RoutedEventArgs e)
        {
            DeleteFirstConfirmationMessage();
            UpdateConfirmationMessageArea();
        }

        /// <summary>
        /// Asks the event bus to show unconfirmed messages for this control's system tag; does
        /// nothing before SubscribeEvent.
        /// </summary>
        private void HandleConfirmationMessageClick(object sender, MouseButtonEventArgs e)
        {
            _dtmWebUiEvent?.Publish(new ShowUnconfirmedMessagesEventArgs(_dtmSystemTag));
        }

        /// <summary>
        /// Ignores events for other DTMs (ordinal match on the system tag) and events with a blank
        /// message id. The queue is rebuilt in order without every entry carrying that id, so
        /// duplicates are all removed.
        /// </summary>
        private void HandleDeleteDtmConfirmationMessageEvent(DeleteDtmConfirmationMessageEventArgs eventArgs)
        {
            var dtmId = eventArgs.DtmId;
            var messageId = eventArgs.MessageId;
            if (string.IsNullOrWhiteSpace(dtmId)
                || !dtmId.Equals(_dtmSystemTag, StringComparison.Ordinal)
                || string.IsNullOrWhiteSpace(messageId))
                return;

            lock (_confirmationMessagesLock)
            {
                var helpCollection = _confirmationMessages.ToList();
                _confirmationMessages.Clear();
                foreach (var item in helpCollection)
                {
                    if (!messageId.Equals(item.Item1, StringComparison.Ordinal))
                        _confirmationMessages.Enqueue(item);
                }
            }
            UpdateConfirmationMessageArea();
        }

        private void HandleInitClick(object sender, RoutedEventArgs e)
        {
            // Developer panel button that asks the wrapper to repeat its init call.
            _dtmWebUiFunctionWrapper.ReCallInitAsync();
        }

        private void HandleOpenLocalUiFolderClick(object sender, RoutedEventArgs e)
        {
            // Opens Explorer with the package file selected.
            Process.Start("explorer.exe", "/select, " + _webUiPackagePath);
        }

        private void HandleRefreshClick(object sender, RoutedEventArgs e)
        {
            // Reloads the start page on the local virtual host; does nothing while CoreWebView2 is
            // not yet created.
            Wv2Browser.CoreWebView2?.Navigate("https://localwebui/" + _startPage);
        }

        private void HandleSendConfirmationMessageClick(object sender, RoutedEventArgs e)
        {
            if (_dtmWebUiEvent != null)
            {
                // Developer test that publishes a message with the current time, requiring
                // confirmation; the one below does the same without confirmation.
                var eventArgs = new AuditTrailUserNotificationEventArgs(string.Format("Confirmation message sent at {0}.", DateTime.Now), true);
                _dtmWebUiEvent.Publish(eventArgs);
            }
        }

        private void HandleSendNormalMessageClick(object sender, RoutedEventArgs e)
        {
            if (_dtmWebUiEvent != null)
            {
                var eventArgs = new AuditTrailUserNotificationEventArgs(string.Format("Normal message sent at {0}.", DateTime.Now), false);
                _dtmWebUiEvent.Publish(eventArgs);
            }
        }

        private void HandleShowDevToolsClick(object sender, RoutedEventArgs e)
        {
            Wv2Browser.CoreWebView2.OpenDevToolsWindow();
        }

        /// <summary>
        /// Checked and unchecked only take effect once Initialize has created the wrapper.
        /// </summary>
        private void HandleShowIdentAreaChecked(object sender, RoutedEventArgs e)
        {
            if (_dtmWebUiFunctionWrapper != null)
                _dtmWebUiFunctionWrapper.ShowIdentArea = true;
        }

        private void HandleShowIdentAreaUnchecked(object sender, RoutedEventArgs e)
        {
            if (_dtmWebUiFunctionWrapper != null)
                _dtmWebUiFunctionWrapper.ShowIdentArea = false;
        }

        private void HideConfirmationMessageArea()
        {
            ConfirmationMessageContent.Text = string.Empty;
            NumberOfConfirmationMessages.Text = string.Empty;
            NumberOfConfirmationMessages.Visibility = Visibility.Collapsed;
            ConfirmationMessageArea.Visibility = Visibility.Collapsed;
        }

        private void InitializeMessageHandling()
        {
            SubscribeDeleteDtmConfirmationMessageEvent();
        }

        private void PublishConfirmationMessageDeletedEvent(string messageId)
        {
            _dtmWebUiEvent?.Publish(new DeleteDtmConfirmationMessageEventArgs(_dtmSystemTag, messageId));
        }

        private void SubscribeAuditTrailUserNotificationEvent()
        {
            _dtmWebUiEvent?.Subscribe<AuditTrailUserNotificationEventArgs>(HandleAuditTrailUserNotificationEvent);
        }

        private void SubscribeDeleteDtmConfirmationMessageEvent()
        {
            _dtmWebUiEvent?.Subscribe<DeleteDtmConfirmationMessageEventArgs>(HandleDeleteDtmConfirmationMessageEvent);
        }

        private void UninitializeMessageHandling()
        {
            UnsubscribeDeleteDtmConfirmationMessageEvent();
        }

        private void UnsubscribeAuditTrailUserNotificationEvent()
        {
            _dtmWebUiEvent?.Unsubscribe<AuditTrailUserNotificationEventArgs>(HandleAuditTrailUserNotificationEvent);
        }

        private void UnsubscribeDeleteDtmConfirmationMessageEvent()
        {
            _dtmWebUiEvent?.Unsubscribe<DeleteDtmConfirmationMessageEventArgs>(HandleDeleteDtmConfirmationMessageEvent);
        }

        /// <summary>
        /// Marshalled to the dispatcher and read under the queue lock. For example, with three
        /// entries queued the head's text is shown together with the count "3"; with one entry no
        /// count is shown.
        /// </summary>
        private void UpdateConfirmationMessageArea()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                lock (_confirmationMessagesLock)
                {
                    if (!_confirmationMessages.Any())
                    {
                        HideConfirmationMessageArea();
                        return;
                    }
                    var message = _confirmationMessages.First().Item2;
                    ConfirmationMessageContent.Text = !string.IsNullOrWhiteSpace(message) ? message : string.Empty;
                    var numberOfMessages = _confirmationMessages.Count;
                    NumberOfConfirmationMessages.Text = numberOfMessages > 1 ? numberOfMessages.ToString("D") : string.Empty;
                    NumberOfConfirmationMessages.Visibility = numberOfMessages > 1 ? Visibility.Visible : Visibility.Collapsed;
                    ConfirmationMessageArea.Visibility = Visibility.Visible;
                }
            }));
        }
        /// <summary>
        /// Update WebView2 in the lock region for X64 application.
        /// Workaround of this issue: https://github.com/MicrosoftEdge/WebView2Feedback/issues/543
        /// </summary>
        private async void Wv2Browser_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can be raised more than once. If a run is already in progress, the new call
            // does nothing. The flag is cleared at the end even when the sender is not a WebView2
            // or the setup throws.
            var executePartial = false;
            lock (m_LockObject)
            {
                if (_initializeWebView2InProgress)
                {
                    executePartial = true;
                }
                else
                {
                    _initializeWebView2InProgress = true;
                }
            }

            if (!executePartial)
            {
                var webView2Control = sender as Microsoft.Web.WebView2.Wpf.WebView2;
                if (webView2Control == null)
                {
                    executePartial = true;
                }

                if (!executePartial)
                {
                    try
                    {

                        // Skips setup when a CoreWebView2 already exists, so a later Loaded does
                        // not create a second environment or navigate again.
                        if (webView2Control.CoreWebView2 == null)
                        {
                            var envOptions = new CoreWebView2EnvironmentOptions();
                            // The user data folder is shared per machine under common application
                            // data, not kept per user.
                            var userDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                              "QuaneVel Consortium e.V", "QuaneVel 6.0", "FDT3LocalUi");
                            var env = await CoreWebView2Environment.CreateAsync(null, userDataFolder, envOptions);
                            // Subscribed before EnsureCoreWebView2Async so that the completion
                            // event, which installs the request filter, is not missed.
                            webView2Control.CoreWebView2InitializationCompleted += Wv2Browser_CoreWebView2InitializationCompleted;
                            await webView2Control.EnsureCoreWebView2Async(env);
                            webView2Control.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                            webView2Control.NavigationCompleted += Wv2Browser_NavigationCompleted;
                            webView2Control.CoreWebView2.ProcessFailed += Wv2Browser_CoreWebView2ProcessFailed;
                            // The start page is requested from a fixed local host name, so the
                            // page and everything it loads are answered by the resource handler.
                            webView2Control.CoreWebView2?.Navigate("https://localwebui/" + _startPage);
                            Trace("Web page loaded [" + _startPage + "]");
                        }
                    }
                    catch (Exception ex)
                    {
                        PWDebug.ShowException(ex);
                    }
                }
                lock (m_LockObject)
                {
                    _initializeWebView2InProgress = false;
                }
            }
        }

        /// <summary>
        /// The "*" filter over all resource contexts sends every request through
        /// Wv2Browser_CoreWebView2WebResourceRequested.
        /// </summary>
        private void Wv2Browser_CoreWebView2InitializationCompleted(object sender, EventArgs e)
        {
            if (!(sender is Microsoft.Web.WebView2.Wpf.WebView2 webView2))
                return;

            webView2.CoreWebView2.WebResourceRequested += Wv2Browser_CoreWebView2WebResourceRequested;
            webView2.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
        }

        /// <summary>
        /// The connector script is matched by path without regard to case and is served from an
        /// embedded resource. Any other path must equal a package part's URI string exactly, for
        /// example "/index.html" for that part. When no part matches, Response stays unset and
        /// WebView2 goes on with the normal request.
        /// </summary>
        private void Wv2Browser_CoreWebView2WebResourceRequested(
            object sender,
            CoreWebView2WebResourceRequestedEventArgs args)
        {
            const string WebDataConnectorFilePath = "/FDT_CommonFiles/WebDataConnector.js";
            if (sender is CoreWebView2 webView)
            {
                if (string.Compare(new Uri(args.Request.Uri).AbsolutePath, WebDataConnectorFilePath, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    args.Response = webView.Environment.CreateWebResourceResponse(
                        GetType().Assembly.GetManifestResourceStream(this.GetType().Namespace + @".JsResources.WebDataConnector.js"),
                        200,
                        "OK",
                        "Content-Type: text/javascript");
                    return;
                }
                Trace("WebResourceRequested starting [" + args.Request.Uri + "]");
                var absolutePath = new Uri(args.Request.Uri).AbsolutePath;
                // The content type is derived from the request path and sent as given, even when
                // no part matches and the value is not used.
                var mimeType = MimeTypeMap.GetMimeType(absolutePath);
                var stream = _dtmWebUiPackage.GetParts().FirstOrDefault(p => p.Uri.OriginalString == absolutePath)?.GetStream();
                if (stream != null)
                    args.Response = webView.Environment.CreateWebResourceResponse(
                        stream,
                        200,
                        "OK",
                        "Content-Type: " + mimeType);

                Trace("WebResourceRequested end [" + args.Request.Uri + "]");
            }
        }

        /// <summary>
        /// Runs after every navigation, including a refresh, so the host objects are registered and
        /// the frame id is posted again each time before the wrapper is told the frame is ready.
        /// </summary>
        private void Wv2Browser_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (!(sender is Microsoft.Web.WebView2.Wpf.WebView2 webView))
                return;

            var coreWebVew2 = webView.CoreWebView2;
            if (coreWebVew2 != null)
            {
                coreWebVew2.AddHostObjectToScript("PrivateDtmWebUiFunctionCallback", _dtmWebUiFunctionWrapper);
                coreWebVew2.AddHostObjectToScript(WebDataConnector.JavascriptObjectName, _dtmWebUiFunctionWrapper.WebDataConnector);
                coreWebVew2.AddHostObjectToScript(WebTrace.JavascriptObjectName, _dtmWebUiFunctionWrapper.WebTrace);
                
                // Initialize FrameID at first to create identification information in JS.
                coreWebVew2.PostWebMessageAsJson(JsonConvert.SerializeObject(new { type = "init", value = _webFrameId }));
            }

            _dtmWebUiFunctionWrapper.OnFrameInitialized(true);
        }


        /// <summary>
        /// A failed browser process is only traced; nothing is restarted or reloaded.
        /// </summary>
        private void Wv2Browser_CoreWebView2ProcessFailed(object sender, CoreWebView2ProcessFailedEventArgs e)
        {
            var msg = "Exitcode: " + e.ExitCode + " " + e.ProcessDescription + " " + e.ProcessFailedKind + " " + e.Reason;
            Trace("WebView2ProcessFailed: Error: " + msg);
        }

        #endregion       

        #endregion
    }
}
