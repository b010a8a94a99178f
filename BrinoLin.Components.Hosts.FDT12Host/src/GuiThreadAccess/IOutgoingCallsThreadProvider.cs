using System;
using System.ComponentModel;

namespace BrinoLin.Components.Hosts.FDT12Host.GuiThreadAccess
{
    /// <summary>
    /// Interface definition to handle calls to the GUI-Thread
    /// </summary>
    public interface IOutgoingCallsThreadProvider : ISynchronizeInvoke
    {
        #region Methods

        /// <summary>
        /// Used to inject outgoing calls
        /// </summary>
        /// <param name="method">Method to be executed</param>
        /// <param name="args">Method's arguments</param>
        /// <returns>Returns a methods return value</returns>
        object ExecuteDirect(Delegate method, params object[] args);

        /// <summary>Queues the delegate with its arguments (given one by one) to the provider's thread.</summary>
        new IAsyncResult BeginInvoke(Delegate method, params object[] args);
        #endregion
    }
}
