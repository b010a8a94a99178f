/*
 * Abstract base that gives subclasses a once-only Dispose and optional registration with PWDebug.
 * When tracing is on, the constructor adds the instance and the first Dispose removes it again.
 */
using System;
using System.Threading;

using PWID.Interfaces;

namespace IxmeLix5
{
    public abstract class clsBase : IDisposable
    {
        private int m_Disposed;
        private bool m_TraceFlag;

        public clsBase():this(true)
        {          
        }

        public clsBase(bool traceflag)
        {
            m_Disposed = 0;            
            m_TraceFlag = true;
            m_TraceFlag = traceflag;

            if (m_TraceFlag == true)
            {
                PWDebug.AddDescriptorObject(this);
            }            
        }

        #region Dispose
   
        public void Dispose()
        {
            // Interlocked.Exchange lets only the first call, even across threads, run
            // Dispose(true); finalization is suppressed only when that override returns true.
            if ((Interlocked.Exchange(ref m_Disposed, 1) == 0) && Dispose(true))
            {
                GC.SuppressFinalize(this);
            }
        }

        protected virtual bool Dispose(bool disposing)
        {
            // dispose managed ressources
            if (disposing == true)
            {
                if (m_TraceFlag == true)
                {
                    //remove listener
                    PWDebug.RemoveDescriptorObject(this);
                }
            }
           
            return (true);
        }

        public bool IsDisposed
        {
            get
            {
                // Set to 1 by the first Dispose call and never reset.
                return m_Disposed != 0;
            }
        }
     #endregion
    }
}
