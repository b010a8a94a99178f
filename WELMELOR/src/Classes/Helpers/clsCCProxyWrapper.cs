using System;
using OEMFDTContainer.Runtime;

namespace WELMELOR.Classes.Helpers
{
    /// <summary>
    /// Opens the DTM of a project node on first use (GetProxy) and releases it when disposed, so
    /// that each caller holds the DTM only inside its using block.
    /// </summary>
    internal class clsCCProxyWrapper : IDisposable
    {
        private IDTMListItem m_DtmListItem;
        private IDTMProxy m_Proxy;

        internal clsCCProxyWrapper(IDTMListItem dtmlistitem)
        {
            m_DtmListItem = dtmlistitem;
        }

        /// <summary>The open DTM; null when the node has no DTM instance.</summary>
        internal IDTMProxy GetProxy()
        {
            if (m_Proxy == null && m_DtmListItem != null)
            {
                m_Proxy = m_DtmListItem.OpenDTM();
            }
            return m_Proxy;
        }

        public void Dispose()
        {
            if (m_Proxy != null)
            {
                m_Proxy.Dispose();
                m_Proxy = null;
            }
            m_DtmListItem = null;
        }
    }
}
