// Stand-in for the FDT container runtime (OEMFDTContainer): a DTM function with a user interface, opened for the
// frame. The DTM names its control (IDtmActiveXInformation.GetActiveXProgId); the container creates it from its
// registration (no COM: by reflection, as the DTM), binds it to the DTM (IDtmActiveXControl.Init) and asks the frame
// for a window with it (IEnvironmentGui.OpenWindow); when the frame closes the window the control is released.
using System;
using Jigfdt.Fdt100;
using Microsoft.Win32;
using OEMFDTContainer.Runtime.Callbacks;

namespace OEMFDTContainer.Runtime
{
    internal partial class DTMListItem
    {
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
            bool standard = !string.IsNullOrEmpty(function.ApplicationId);
            IEnvironmentWindow window = gui.OpenWindow(this.DTMID, standard ? function.ApplicationId : function.Label, function.FunctionId.ToString(),
                                                       function.ApplicationId == nameof(Fdt.ApplicationId.OfflineParametrisation),
                                                       function.ApplicationId == nameof(Fdt.ApplicationId.OnlineParametrisation),
                                                       standard, true, new WindowCallback(this, invokeId, content, activeX));
            if (window == null)
            {
                activeX.PrepareToRelease();
                content.Dispose();
                return false;
            }
            this.Project.DTMList.Events.OnUiFunctionOpened(this.Project, this.DTMID, invokeId);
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
                m_Control.PrepareToRelease();
                if (m_Item.EndInvoke(m_InvokeId, true) != null)
                {
                    m_Item.Project.DTMList.Events.OnUiFunctionClosed(m_Item.Project, m_Item.DTMID, m_InvokeId);
                }
            }
        }
    }
}
