using System;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Window event details associated with the connection change event.
    /// </summary>
    public class ConnectionStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both new and old states are public fields, and a handler can change either before the
        /// next handler sees it.
        /// </summary>
        public ConnectionState ConnectionState;
        public ConnectionState OldConnectionState;

        public ConnectionStateChangedEventArgs(ConnectionState connectionState, ConnectionState oldConnectionState)
        {
            this.ConnectionState = connectionState;
            this.OldConnectionState = oldConnectionState;
        }
    }
}
