// Stand-in for the FDT container runtime (OEMFDTContainer): a DTM function with a user interface, opened for the
// frame. The DTM names its control (IDtmActiveXInformation.GetActiveXProgId); the container creates it from its
// registration (no COM: by reflection, as the DTM), binds it to the DTM (IDtmActiveXControl.Init) and asks the frame
// for a window with it (IEnvironmentGui.OpenWindow); when the frame closes the window the control is released. The DTM's
// own close (IFdtActiveX.CloseActiveXControlRequest) closes that window as its user would.
using System;
using System.Collections.Generic;
using Jigfdt.Fdt100;
using Microsoft.Win32;
using OEMFDTContainer.Runtime.Callbacks;

namespace OEMFDTContainer.Runtime
{
    internal partial class DTMListItem
    {
        /// <summary>The DTM's controls handed to frame windows, by invoke id (a modal window shows before OpenWindow returns).</summary>
        private readonly Dictionary<string, System.Windows.Forms.Control> m_Shown = new Dictionary<string, System.Windows.Forms.Control>();

        private bool OpenUserInterface(string invokeId, DtmFunction function)
        {
            IEnvironmentGui gui = this.Project.Environment as IEnvironmentGui;
            IDtmActiveXInformation information = this.DtmObject as IDtmActiveXInformation;
            if (gui == null || information == null)
            {
                return false;
            }
            string functionCall = FunctionCall(function.FunctionId);
            object control = CreateByProgId(information.GetActiveXProgId(functionCall));
            IDtmActiveXControl activeX = control as IDtmActiveXControl;
            System.Windows.Forms.Control content = control as System.Windows.Forms.Control;
            if (activeX == null || content == null || !activeX.Init(invokeId, functionCall, this.Dtm))
            {
                (control as IDisposable)?.Dispose();
                return false;
            }
            lock (m_Shown)
            {
                m_Shown[invokeId] = content;
            }
            bool standard = !string.IsNullOrEmpty(function.ApplicationId);
            IEnvironmentWindow window = gui.OpenWindow(this.DTMID, standard ? function.ApplicationId : function.Label, function.FunctionId.ToString(),
                                                       function.ApplicationId == nameof(Fdt.ApplicationId.OfflineParametrisation),
                                                       function.ApplicationId == nameof(Fdt.ApplicationId.OnlineParametrisation),
                                                       standard, true, new WindowCallback(this, invokeId, content, activeX));
            if (window == null)
            {
                Shown(invokeId, true);
                activeX.PrepareToRelease();
                content.Dispose();
                return false;
            }
            this.Project.DTMList.Events.OnUiFunctionOpened(this.Project, this.DTMID, invokeId);
            return true;
        }

        /// <summary>The DTM's control shown for an invoke id (null when none), taken out of the list with remove.</summary>
        private System.Windows.Forms.Control Shown(string invokeId, bool remove)
        {
            lock (m_Shown)
            {
                System.Windows.Forms.Control content;
                if (m_Shown.TryGetValue(invokeId ?? "", out content) && remove)
                {
                    m_Shown.Remove(invokeId);
                }
                return content;
            }
        }

        /// <summary>
        /// Closes the frame window that shows the DTM's control of an invoke id, on the window's thread, as its user closes it
        /// (the frame then releases the control). False when no frame window shows it.
        /// </summary>
        internal bool CloseUserInterface(string invokeId)
        {
            System.Windows.Forms.Form form = Shown(invokeId, false)?.FindForm();
            if (form == null || form.IsDisposed)
            {
                return false;
            }
            form.BeginInvoke(new Action(form.Close));
            return true;
        }

        /// <summary>Creates the class registered under a ProgId (HKCR\ProgId\CLSID); null when there is none.</summary>
        private static object CreateByProgId(string progId)
        {
            if (string.IsNullOrEmpty(progId))
            {
                return null;
            }
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(progId + @"\CLSID"))
            {
                Guid clsid;
                return Guid.TryParse(key?.GetValue("") as string, out clsid) ? CreateFdt1Dtm(clsid) : null;
            }
        }

        /// <summary>The DTM side of the frame's window: the control, and its release when the window closes.</summary>
        private sealed class WindowCallback : IEnvironmentWindowCallback
        {
            private readonly DTMListItem m_Item;
            private readonly string m_InvokeId;
            private readonly IDtmActiveXControl m_Control;

            internal WindowCallback(DTMListItem item, string invokeId, System.Windows.Forms.Control content, IDtmActiveXControl control)
            {
                m_Item = item;
                m_InvokeId = invokeId;
                this.Content = content;
                m_Control = control;
            }

            public System.Windows.Forms.Control Content { get; private set; }

            public void WindowClosed()
            {
                m_Item.Shown(m_InvokeId, true);
                m_Control.PrepareToRelease();
                if (m_Item.EndInvoke(m_InvokeId, true) != null)
                {
                    m_Item.Project.DTMList.Events.OnUiFunctionClosed(m_Item.Project, m_Item.DTMID, m_InvokeId);
                }
            }
        }
    }
}
