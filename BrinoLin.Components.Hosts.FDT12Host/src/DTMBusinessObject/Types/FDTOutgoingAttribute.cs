/*
 * Marker attribute for methods that holds no data, so only its presence counts.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types
{
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class FDTOutgoingAttribute : System.Attribute
    {
        public FDTOutgoingAttribute() { }
    }
}
