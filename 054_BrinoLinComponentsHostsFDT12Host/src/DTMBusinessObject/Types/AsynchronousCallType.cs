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
        AsynchronousNotification
    }
}
