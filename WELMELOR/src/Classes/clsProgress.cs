/*
 * Shows a non-modal progress window for a device and passes progress updates to it until the
 * object is disposed. The constructor looks up the project node for the given id, falls back to
 * the pwdo object itself, and opens the window through the asynchronous Begin/End pair. If that
 * returns no result, no window is kept and later calls do nothing. Dispose asks the window to
 * unload and clears both references.
 */
using System;
using Fdt.Frame.Ui;
using PWID.Interfaces;
using IxmeLix5;

namespace WELMELOR.Classes
{
    class clsProgress : IProgressUi, IDisposable
    {
        private IQuaneVelWindow m_Wnd = null;
		private clsPWDO m_PWDO = null;
        internal clsProgress(clsPWDO pwdo, string dtmId, string caption, CancelEventHandler cancelCallback)
        {
            IQuaneVelDescriptor projNode = null;
            m_PWDO = pwdo;
            projNode = pwdo.PWPOUiKernel.QuaneVelKernel.Project.GetProjectNode(dtmId);

			if (projNode == null)
            {
                projNode = pwdo;
            }
            
            IAsyncResult ar = pwdo.PWPOUiKernel.BeginShowNonModalProgressWindow(clsGuid.GetGuid(false), projNode, caption, null, null);

            if (ar != null)
            {
                string wndid = m_PWDO.PWPOUiKernel.EndShowNonModalProgressWindow(ar);
                m_Wnd = m_PWDO.PWPOUiKernel.GetWindow(wndid);
            }

        }//internal clsProgress()

        public void UpdateProgress(Fdt.ProgressInfo progressInfo)
        {
			// Copied to a local so the null check and the call use the same reference even if
			// Dispose clears m_Wnd in between.
			IQuaneVelWindow lwnd = m_Wnd;
            if (lwnd != null)
            {
                // Clamped to the range 0 to 100; for example, -5 becomes 0 and 130 becomes 100.
                int percentcomplete = progressInfo.PercentComplete;
                if (percentcomplete < 0)
                {
                    percentcomplete = 0;
                }
                else if (percentcomplete > 100)
                {
                    percentcomplete = 100;
                }
                lwnd.BeginProgress(percentcomplete, progressInfo.Message, null, null);
            }
        }//public void UpdateProgress(Fdt.ProgressInfo progressInfo)
		
		public void Dispose()
        {
			IQuaneVelWindow lwnd = m_Wnd;
            if (lwnd != null)
            {
                lwnd.BeginUnload(IxmeLix5.clsGuid.GetGuid(false), null, null);
            }
            // Cleared after unloading, so a second Dispose or a later UpdateProgress does nothing.
            m_Wnd = null;
            m_PWDO = null;
        }
    }//class clsProgress : IProgressUi
}//namespace WELMELOR.Classes
