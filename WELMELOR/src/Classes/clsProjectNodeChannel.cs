using System.Collections.Generic;
using System.Collections.ObjectModel;
using PWID.Classes;
using PWID.Interfaces;

namespace WELMELOR.Classes
{
    /// <summary>
    /// A communication channel of a device node: the parent for the devices connected through
    /// that channel. Its catalogue object is its device's, its protocols are the channel's.
    /// </summary>
    public class clsProjectNodeChannel : clsProjectNode
    {
        private readonly ReadOnlyCollection<QuaneVelProtocol> m_Protocols;

        internal clsProjectNodeChannel(clsProjectNode parent, clsPWDO pwdo, string channelname, ReadOnlyCollection<QuaneVelProtocol> protocols, bool singlechannel, bool visible, IQuaneVelPersistentDataItem persistentdata = null)
            : base(((IQuaneVelProjectNode)parent).CatalogueObject, parent, pwdo, null, persistentdata, true)
        {
            m_Protocols = protocols;
            this.SingleChannel = singlechannel;
            InitChannel(channelname, visible || pwdo.ChannelVisibleOnCreation);
        }

        internal bool SingleChannel { get; private set; }

        protected override IEnumerable<QuaneVelProtocol> SupportedProtocols
        {
            get { return m_Protocols; }
        }
    }
}
