/*
 * Hands the end of a project load to the kernel as an async action that finishes before
 * BeginStartAction returns. The constructor records the invoke id, action type, project name,
 * success flag and any exception of the load. FinishLoadProject receives this object and reads
 * those values from it. The result is then marked completed with the value true, which
 * EndStartAction returns.
 */
using System;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix5;

namespace SOLRIREL
{
    /// <summary>
    /// The last load action of an opened project or template: run by the UI kernel after the load
    /// actions of the other providers, it finishes the load in the kernel (FinishLoadProject).
    /// </summary>
    internal class clsAsyncActionFinishLoadProject : clsPWBase, IQuaneVelAsyncActionProvider
    {
        private readonly clsSOLRIREL m_Kernel;

        internal clsAsyncActionFinishLoadProject(clsSOLRIREL kernel, string invokeid, enumProjectActionType actiontype, string projname, bool success, Exception exception)
        {
            m_Kernel = kernel;
            Invokeid = invokeid;
            ActionType = actiontype;
            ProjName = projname;
            Success = success;
            Exception = exception;
        }

        internal string Invokeid { get; }
        internal enumProjectActionType ActionType { get; }
        internal string ProjName { get; }
        internal bool Success { get; }
        internal Exception Exception { get; }

        public string Caption
        {
            get { return modGlobalVariables.MainLanguage.GetString("clsSOLRIREL", "LoadActionTitle", "Lade Projekt"); }
        }

        public event EventHandler<QuaneVelEventMessageArgs> MessageEvent;

        public IAsyncResult BeginStartAction(AsyncCallback callback, object state)
        {
            AsyncResult<bool> result = new AsyncResult<bool>(callback, state);
            // Runs on the caller's thread; if it throws, the exception leaves BeginStartAction and
            // no result object is returned.
            m_Kernel.FinishLoadProject(this);
            result.SetAsCompleted(true, true);
            return result;
        }

        public bool EndStartAction(IAsyncResult asyncResult)
        {
            return ((AsyncResult<bool>)asyncResult).EndInvoke();
        }

        /// <summary>
        /// Has nothing to stop, since the work is already done by the time BeginStartAction
        /// returns.
        /// </summary>
        public void CancelAction(IAsyncResult asyncResult)
        {
        }
    }
}
