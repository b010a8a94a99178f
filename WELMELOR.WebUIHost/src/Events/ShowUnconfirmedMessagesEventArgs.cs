/*
 * Immutable event data carrying only a Dtm id, stored as passed without validation.
 */
using System;

namespace WELMELOR.WebUIHost.Events
{
    public class ShowUnconfirmedMessagesEventArgs : EventArgs
    {
        public ShowUnconfirmedMessagesEventArgs(string dtmId)
        {
            DtmId = dtmId;
        }

        public string DtmId { get; }
    }
}
