/*
 * Sits between a DTM and the runtime's container. The four IFdtContainer calls forward to the
 * wrapped container, and they return an empty path or false when no container is set, as after
 * Dispose or SetFdtContainer(null). The class also keeps a list of observers, guarded by a lock on
 * that list; the observers are only stored here and are dropped on Dispose.
 */
using System.Collections.Generic;

namespace WELMELOR.Classes
{
    /// <summary>
    /// The FDT 1.2 container that PWDO hands to a DTM (IDTMCallbackInterceptor.GetEnvironment): it
    /// wraps the runtime's container of that DTM and keeps the observers registered for it.
    /// </summary>
    internal partial class clsFDTContainer : Jigfdt.Fdt100.IFdtContainer, System.IDisposable
    {
        private readonly string m_DtmId;
        private readonly clsPWDO m_PWDO;
        private Jigfdt.Fdt100.IFdtContainer m_FdtContainer;
        private readonly List<object> m_Observers = new List<object>();

        internal clsFDTContainer(string dtmid, clsPWDO pwdo, Jigfdt.Fdt100.IFdtContainer fdtcontainer)
        {
            m_DtmId = dtmid;
            m_PWDO = pwdo;
            m_FdtContainer = fdtcontainer;
        }

        internal string DtmId
        {
            get { return m_DtmId; }
        }

        internal Jigfdt.Fdt100.IFdtContainer FdtContainer
        {
            get { return m_FdtContainer; }
        }

        /// <summary>
        /// Replaces the wrapped container, so later calls go to the new one.
        /// </summary>
        internal void SetFdtContainer(Jigfdt.Fdt100.IFdtContainer fdtcontainer)
        {
            m_FdtContainer = fdtcontainer;
        }

        public string GetXmlSchemaPath()
        {
            return m_FdtContainer == null ? "" : m_FdtContainer.GetXmlSchemaPath();
        }

        public bool LockDataSet(string systemTag)
        {
            return m_FdtContainer != null && m_FdtContainer.LockDataSet(systemTag);
        }

        public bool SaveRequest(string systemTag)
        {
            return m_FdtContainer != null && m_FdtContainer.SaveRequest(systemTag);
        }

        public bool UnlockDataSet(string systemTag)
        {
            return m_FdtContainer != null && m_FdtContainer.UnlockDataSet(systemTag);
        }

        /// <summary>
        /// After this, the IFdtContainer methods return an empty path or false instead of calling
        /// through.
        /// </summary>
        public void Dispose()
        {
            lock (m_Observers)
            {
                m_Observers.Clear();
            }
            m_FdtContainer = null;
        }

        /// <summary>Adds an observer once; false when it is already registered.</summary>
        internal bool AddObserver(string id, object observer)
        {
            lock (m_Observers)
            {
                // Contains uses Equals, so the same observer object is stored only once; a null
                // observer is refused.
                if (observer == null || m_Observers.Contains(observer))
                {
                    return false;
                }
                m_Observers.Add(observer);
                return true;
            }
        }

        /// <summary>Removes an observer; false when it was not registered.</summary>
        internal bool DeleteObserver(string id, object observer)
        {
            lock (m_Observers)
            {
                // Remove drops only the first equal entry, and AddObserver keeps at most one.
                return m_Observers.Remove(observer);
            }
        }
    }
}
