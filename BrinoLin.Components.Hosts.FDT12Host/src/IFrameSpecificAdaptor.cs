#region usings
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using Jigfdt.Fdt100;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy;
#endregion

namespace BrinoLin.Components.Hosts.FDT12Host
{
    /// <summary>
    /// A specific adaptor could be known to the UnknownFrameApplication and handle ativex method calls.
    /// </summary>
    public interface IFrameSpecificAdaptor
    {
        /// <summary>
        /// Returns the list of filters to apply. Actually there is no parameter needed because resume support is
        /// not implemented but may be handy in future.
        /// </summary>
        /// <param name="frameInformation"></param>
        /// <returns></returns>
        BaseFilter.SimpleFilterBase[] GetFilter(FrameApplicationInformation frameInformation);

    }
}
