namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types
{
    /// <summary>
    /// Defines the asynchronous call types
    /// </summary>
    public enum AsynchronousCallType
    {
        /// <summary>
        /// Is used for asynchronous requests
        /// </summary>
        AsynchronousRequest,
        /// <summary>
        /// Is used for asynchronous callbacks
        /// </summary>
        AsynchronousCallback,
        /// <summary>
        /// Is used for indicating a notification
        /// </summary>
        AsynchronousNotification,
        /// <summary>
        /// The callers' names: events and notifications that get no response (NoAsynchronousCallType,
        /// Notification) are notifications; the connect, disconnect and abort requests of child DTMs
        /// (Normal, Default, Synchronous) are requests.
        /// </summary>
        NoAsynchronousCallType = AsynchronousNotification,
        Notification = AsynchronousNotification,
        Normal = AsynchronousRequest,
        Default = AsynchronousRequest,
        Synchronous = AsynchronousRequest
    }
}
