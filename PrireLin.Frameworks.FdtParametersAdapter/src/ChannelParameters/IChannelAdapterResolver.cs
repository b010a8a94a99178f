/*
 * Maps a channel id string to the IChannelParametersServer that serves that channel's parameters.
 */
namespace PrireLin.Frameworks.FdtParametersAdapter.ChannelParameters
{
    /// <summary>
    /// Resolves to a channel information calling class
    /// </summary>
    public interface IChannelAdapterResolver
    {
        IChannelParametersServer GetChannelParametersAdapter(string channelId);
    }
}
