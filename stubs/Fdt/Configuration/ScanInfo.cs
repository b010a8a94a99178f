// Stand-in for the FDT 2 core library: Fdt.Configuration.Management.ScanInfo, the base of scan
// results kept by the configuration management.
using System.Runtime.Serialization;

namespace Fdt.Configuration.Management
{
    /// <summary>
    /// Base of a scan result.
    /// </summary>
    [DataContract]
    public abstract class ScanInfo
    {
    }
}
