using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Entry;

namespace BrinoLin.Components.Hosts.FDT12Host.BaseFilter
{
    /// <summary>
    /// Configuration interface for filters
    /// </summary>
    public interface IHostFilterConfiguration
    {
        /// <summary>
        /// Initializes the filter
        /// </summary>
        /// <param name="exitPoint"></param>
        /// <param name="requiredServer"></param>
        /// <param name="providedClient"></param>
        void Initialize(ISyncCallExecution exitPoint, IAsyncCallExecutionServer requiredServer,IAsyncCallExecutionClient providedClient);

        /// <summary>
        /// Returns the entry point
        /// </summary>
        /// <returns></returns>
        ISyncCallExecution GetEntryPoint();

        /// <summary>
        /// Returns the provided server
        /// </summary>
        /// <returns></returns>
        IAsyncCallExecutionServer GetProvidedServer();

        /// <summary>
        /// Returns the required client
        /// </summary>
        /// <returns></returns>
        IAsyncCallExecutionClient GetRequiredClient();
    }
}
