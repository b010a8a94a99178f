namespace BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService
{
    #region namespace documentation
    /// <summary>
    /// Web service references to FDT.Communication.Extension.Topology via HTTP 
    /// are created in this namespace.
    /// <para>
    /// FDT.Communication.Extension.Topology covers a topology management service that provides
    /// information about the network topology, currently known devices, etc.
    /// </para>
    /// </summary>
    public class NamespaceDoc
    {
    }
    #endregion
}
