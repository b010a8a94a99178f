/*
 * Creates the WebView2-based host control for a web UI package, but only after confirming from a
 * registry version value that the WebView2 runtime is installed. The check runs once and its
 * result is cached in a static field for all later calls. When the runtime is missing, each call
 * throws a user-facing exception instead of returning a host.
 */
using System;
using PWID.Exceptions;
using Microsoft.Win32;
using PWID.Exceptions;
using IxmeLix5;

namespace WELMELOR.WebUIHost
{
    public class DtmWebUiHostFactory : OEMFDTContainer.Runtime.Callbacks.IDtmWebUiHostFactory
    {
        /// <summary>
        /// Null means not yet checked. It is set once and never reset, so a runtime installed later
        /// is only noticed by a new process.
        /// </summary>
        private static bool? m_WebViewAvailable;

        public OEMFDTContainer.Runtime.Callbacks.IDtmWebUiHost LoadDtmWebUi(string webUiPackagePath, string startPage, string dtmSystemTag, Guid dtmTypeId)
        {
            if (m_WebViewAvailable == null)
            {
                // Seek incoming link of WebView2: https://go.microsoft.com/fwlink/p/?LinkId=2124703
                string versionX64 = clsRegistry.GetRegValueString(Registry.LocalMachine,
                    @"SOFTWARE\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}", "", "pv", "");
                // An empty value, "0.0.0.0" or "0.0.0.0.0" count as not installed; the per-machine key
                // is checked first, then the per-user one.
                if (string.IsNullOrEmpty(versionX64) || versionX64 == "0.0.0.0.0" || versionX64 == "0.0.0.0")
                {
                    versionX64 = clsRegistry.GetRegValueString(Registry.CurrentUser,
                        @"SOFTWARE\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}", "", "pv", "");
                }
                // After both reads, a value still empty or all zeros marks the runtime missing; a
                // non-zero version in either hive marks it present.
                if (string.IsNullOrEmpty(versionX64) || versionX64 == "0.0.0.0.0" || versionX64 == "0.0.0.0")
                {
                    m_WebViewAvailable = false;
                }
                else
                {
                    m_WebViewAvailable = true;
                }
            }

            if (m_WebViewAvailable == true)
            {
                // A new control is created on every call; only the cached availability flag is
                // shared between hosts.
                WebUiHostControl hostControl = new WebUiHostControl();
                hostControl.Initialize(webUiPackagePath, startPage, dtmSystemTag, dtmTypeId);
                return hostControl;
            }
            
            // Reached whenever the cached check says the runtime is absent, including every call
            // after a failed first check.
            throw new QuaneVelExceptionUserMessage(
                "To display this user interface, QuaneVel requires the WebView2 component from Microsoft." +
                " It seems that WebView2 is not installed on your system." +
                " The componenent is usually part of a Windows installation." +
                " You can download a standalone setup of the WebView2 component here https://developer.microsoft.com/microsoft-edge/webview2/#download-section."
                );
        }
    }
}
