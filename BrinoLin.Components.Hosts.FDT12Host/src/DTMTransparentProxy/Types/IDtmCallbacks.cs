namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy.Types
{
    /// <summary>
    /// Marks the object that a DTM proxy hands to its DTM as the frame: the callbacks of the frame
    /// (container, events, topology, dialogs) which it forwards to the real frame application.
    /// </summary>
    public interface IDtmCallbacks
    {
    }
}
