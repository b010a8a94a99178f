/*
 * Runs one catalogue scan as a framework action and turns its final state into the completion of
 * the caller's async result. DoStartAction records the scan result or the exception in fields and
 * then sets the state. OnStateChanged completes m_Result for Done, Cancel and Error, so those
 * fields must be filled before the state changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using IxmeLix5;
using PWID.Exceptions;
using PWID.Interfaces;

namespace WELMELOR.Classes.Helpers
{
    /// <summary>
    /// Scans the DTM catalogue (clsPWDO.FillCatalogueEntries) on the GUI thread and completes the
    /// caller's result with the catalogue nodes; a cancelled token completes it with a user cancel.
    /// </summary>
    internal class clsActionGetCatalogNodes : clsPWBaseAction
    {
        private clsPWDO m_PWDO;
        private AsyncResult<ReadOnlyCollection<IQuaneVelCatalogueNode>> m_Result;
        private CancellationToken m_CancelToken;
        private string m_Caption;
        private ReadOnlyCollection<IQuaneVelCatalogueNode> m_Nodes;
        private Exception m_Exception;

        internal clsActionGetCatalogNodes(clsPWDO pwdo, AsyncResult<ReadOnlyCollection<IQuaneVelCatalogueNode>> result, CancellationToken canceltoken, string caption)
            : base(pwdo.PWPOUiKernel)
        {
            m_PWDO = pwdo;
            m_Result = result;
            m_CancelToken = canceltoken;
            m_Caption = caption;
        }

        internal string Caption
        {
            get { return m_Caption; }
        }

        protected override void DoStartAction()
        {
            try
            {
                // A token cancelled before the start skips the scan entirely.
                if (m_CancelToken.IsCancellationRequested)
                {
                    SetState(enumPWActionState.Cancel);
                    return;
                }
                m_Nodes = m_PWDO.FillCatalogueEntries();
                // Checked again after the scan, so a cancel that arrives during a long scan still
                // ends as a user cancel and the nodes are dropped.
                SetState(m_CancelToken.IsCancellationRequested ? enumPWActionState.Cancel : enumPWActionState.Done);
            }
            catch (Exception ex)
            {
                // Stored before SetState so that OnStateChanged can pass this exception to
                // m_Result.
                m_Exception = ex;
                SetErrorText(ex.Message);
                SetState(enumPWActionState.Error);
            }
        }

        protected override void OnStateChanged(enumPWActionState state)
        {
            base.OnStateChanged(state);
            switch (state)
            {
                // Other states leave m_Result untouched.
                case enumPWActionState.Done:
                    m_Result.SetAsCompleted(m_Nodes, false);
                    break;
                case enumPWActionState.Cancel:
                    m_Result.SetAsCompleted(new QuaneVelExceptionUserCancel(), false);
                    break;
                case enumPWActionState.Error:
                    m_Result.SetAsCompleted(m_Exception, false);
                    break;
            }
        }

        protected override bool Dispose(bool disposing)
        {
            // Drops the reference to the PWDO object, then the base disposal runs.
            m_PWDO = null;
            return base.Dispose(disposing);
        }
    }
}
