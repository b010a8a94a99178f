namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// Offline session that also carries the Obtanor address of the device.
    /// </summary>
    public class ObtanorOfflineSessionBase : DefaultTrees.OfflineSessionBase
    {
        public ObtanorAddressContainer ObtanorAddress;
    }
}
