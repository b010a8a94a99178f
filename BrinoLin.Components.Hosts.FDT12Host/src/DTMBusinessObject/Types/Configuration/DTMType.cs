namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Configuration
{
    /// <summary>
    /// Specifies the DTM types
    /// </summary>
    public enum DTMType
    {
        /// <summary>
        /// DTM is a communication DTM
        /// </summary>
        Communication,
        /// <summary>
        /// DTM is a gateway DTM
        /// </summary>
        Gateway,
        /// <summary>
        /// DTM is a device DTM
        /// </summary>
        Device,
        /// <summary>
        /// If type is unknown
        /// </summary>
        Unknown,
        /// <summary>
        /// A host that only keeps the sub-registry of all nodes; it starts no dynamic services.
        /// No device application of this version declares it.
        /// </summary>
        HostOnlySubregistryAllNodes
    }
}
