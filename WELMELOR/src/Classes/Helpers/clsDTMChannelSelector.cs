using System;
using System.Collections.ObjectModel;
using IxmeLix5;
using PWID.Enumerations;
using PWID.Interfaces;

namespace WELMELOR.Classes.Helpers
{
    /// <summary>
    /// Lets the user choose one of several communication channels of a parent device: it shows
    /// the channel selection window (ctrlWPFChannelSelection, which gets this object as its source)
    /// modally through the UI kernel and returns the channel that the window set.
    /// </summary>
    internal class clsDTMChannelSelector : clsPWBase
    {
        private const string CCHANNELSELECTIONCONTROL = "WELMELOR.Controls.ctrlWPFChannelSelection";

        private clsPWDO m_PWDO;
        private string m_SelectedChannel;

        internal clsDTMChannelSelector(clsPWDO pwdo, ReadOnlyCollection<IQuaneVelProjectNode> channelcol)
        {
            m_PWDO = pwdo;
            this.ChannelCol = channelcol;
        }

        internal clsPWDO PWDO
        {
            get { return m_PWDO; }
        }

        internal ReadOnlyCollection<IQuaneVelProjectNode> ChannelCol { get; private set; }

        internal void SetSelectedChannel(string channelname)
        {
            m_SelectedChannel = channelname;
        }

        /// <summary>
        /// Shows the selection modally; null when the window was closed without a choice.
        /// </summary>
        internal string SelectChannel()
        {
            m_SelectedChannel = null;
            IAsyncResult asyncresult = m_PWDO.PWPOUiKernel.BeginShowModalWindow(clsGuid.GetGuid(false), this,
                QuaneVelEnumUserinterfaceType.undefined, CCHANNELSELECTIONCONTROL, null, null, null);
            if (asyncresult != null)
            {
                m_PWDO.PWPOUiKernel.EndShowModalWindow(asyncresult);
            }
            return m_SelectedChannel;
        }

        protected override bool Dispose(bool disposing)
        {
            m_PWDO = null;
            this.ChannelCol = null;
            return true;
        }
    }
}
