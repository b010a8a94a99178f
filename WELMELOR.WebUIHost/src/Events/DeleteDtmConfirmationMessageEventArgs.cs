/*
 * Immutable event data pairing a Dtm id with a message id; both strings are stored exactly as
 * passed, with no checks.
 */
using System;

namespace WELMELOR.WebUIHost.Events
{
    public class DeleteDtmConfirmationMessageEventArgs : EventArgs
    {
        public DeleteDtmConfirmationMessageEventArgs(string dtmId, string messageId)
        {
            DtmId = dtmId;
            MessageId = messageId;
        }

        public string DtmId { get; }

        public string MessageId { get; }
    }
}
