/*
 * Keeps the communication interface a DTM has been given and moves the DTM's FDT state when it
 * goes online or prepares to release communication. SetCommunication and ReleaseCommunication
 * replace FdtCommunication while holding the inherited LockObject monitor. GoOnline runs
 * synchronously, but PrepareToReleaseCommunication finishes its work on a thread-pool thread, so
 * the container is notified after the call has already returned true. Exceptions raised during the
 * state steps are logged and not rethrown.
 */
using System.Threading;

using Jigfdt.Fdt100;

using PWFdt12BaseDtm.Classes.General;

namespace PWFdt12BaseDtm.Classes.Fdt12
{
    public class PWDtmCommunicationBase : BaseClass
    {
        /// <summary>
        /// PWDtmCommunicationBase
        /// </summary>
        public PWDtmCommunicationBase(PWDtmBase dtm)
        {
            Dtm = dtm;
        }

        public IFdtCommunication FdtCommunication { get; private set; }

        public PWDtmBase Dtm { get; protected set; }

        protected internal virtual void GoOnline()
        {
            try
            {
                if (Dtm != null)
                {
                    // The state passes through GoingOnline and then Online within the same call;
                    // no other work happens between the two steps.
                    Dtm.SetFdtState(enumFdtState.GoingOnline);
                    Dtm.SetFdtState(enumFdtState.Online);
                }
            }
            catch (System.Exception ex)
            {
                Log.TraceException(ex);
            }
        }

        protected internal virtual bool PrepareToReleaseCommunication()
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(CallbackPrepareToReleaseCommunication));
            return true;
        }

        protected virtual void CallbackPrepareToReleaseCommunication(object state)
        {
            try
            {
                if (Dtm != null)
                {
                    // The second check reads FdtState again. Once SetFdtState has moved an Online
                    // DTM to GoingOffline, the same pass moves it on to CommunicationSet. A DTM
                    // already in GoingOffline takes only the second step, and any other state is
                    // left unchanged, but the container is still notified.
                    if (Dtm.FdtState == enumFdtState.Online)
                    {
                        Dtm.SetFdtState(enumFdtState.GoingOffline);
                    }

                    if (Dtm.FdtState == enumFdtState.GoingOffline)
                    {
                        Dtm.SetFdtState(enumFdtState.CommunicationSet);
                    }

                    // The container receives OnPreparedToReleaseCommunication only if it
                    // implements IDtmEvents; otherwise nothing is reported.
                    IDtmEvents evtTargetInterface = Dtm.FdtContainer as IDtmEvents;
                    if (evtTargetInterface != null)
                    {
                        evtTargetInterface.OnPreparedToReleaseCommunication(Dtm.SystemTag);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.TraceException(ex);
            }
        }

        protected internal virtual bool ReleaseCommunication()
        {
            object lockobject = LockObject;
            Monitor.Enter(lockobject);
            try
            {
                FdtCommunication = null;
            }
            finally
            {
                Monitor.Exit(lockobject);
            }
            return true;
        }

        protected internal virtual bool SetCommunication(IFdtCommunication communication)
        {
            object lockobject = LockObject;
            Monitor.Enter(lockobject);
            try
            {
                FdtCommunication = communication;
            }
            finally
            {
                Monitor.Exit(lockobject);
            }
            return true;
        }
    }

}
