/*
 * Event data for a user notification that carries its text, whether the user must confirm it, and
 * a generated message id.
 */
using System;

namespace WELMELOR.WebUIHost.Events
{
    public class AuditTrailUserNotificationEventArgs : EventArgs
    {
        public AuditTrailUserNotificationEventArgs(string message, bool needsConfirmation)
        {
            // A new GUID string per instance means two notifications with identical text still get
            // distinct ids.
            MessageId = Guid.NewGuid().ToString();
            Message = message;
            NeedsConfirmation = needsConfirmation;
        }

        public string MessageId { get; }

        public string Message { get; }

        public bool NeedsConfirmation { get; }
    }
}
