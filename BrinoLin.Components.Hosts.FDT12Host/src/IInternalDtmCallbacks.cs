namespace BrinoLin.Components.Hosts.FDT12Host
{
    /// <summary>
    /// Interface of the callback object for internal used here.
    /// </summary>
    public interface IInternalDtmCallbacks
    {
        /// <summary>
        /// A GUI could be closed by its own. In this case the
        /// protocol machine controlling the process has to be notified.
        /// To make it a light weight approach the DTM proxy is notified.
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="control"></param>
        void OnApplicationClosed (string invokeId, object control);

        /// <summary>
        /// Some third party software (QuaneVel) is making a serious mistake.
        /// They hold an additional reference on the DTM proxy. This makes it
        /// impossible to detect that the DTM is not used anymore. Since CoDIA
        /// will remove the DTM to avoid a blocking or even worse a crash of the
        /// QuaneVel process the proxy could later be used. This raises an internal
        /// call of the returned callback object
        /// </summary>
        void DtmIsZombie ();
    }

    /// <summary>
    /// Defines the dtmproxy state
    /// </summary>
    public enum DTMProxyState
    {
        /// <summary>
        /// Uninitialized state
        /// </summary>
        Uninitialized,
            InstanceCreated,
            /// <summary>
            /// The value 2 is skipped, so numeric state values from 3 onward must not be renumbered
            /// without checking stored or compared values.
            /// </summary>
            FDTStateNewCreated = 3,
            FDTStateExistingCreated,
            FDTStateNewEnabled,
            HostActive,
            /// <summary>
            /// Zombie is the last state and follows DtmIsZombie, after which the proxy may still be
            /// called but the DTM is gone.
            /// </summary>
            Zombie,
    }
}
