using BrinoLin.Services.AbstractService;

namespace PrireLin.Services.Application.StartStopServerService
{
	/// <summary>
	/// Description of StartStop Server server interface
	/// </summary>
	public interface IStartStopServerServer : IAbstractServer
	{
    /// <summary>
    /// Instruct the server to start all services configured to be auto started (Service.AutoStart = true).
    /// </summary>
    /// <param name="requestId">Request Id (an unique id to identify the message).</param>
    void StartServerRequest( int requestId );

    /// <summary>
    /// Instruct the server to stop all started services (Service.State = { Terminated, Loaded } ). The service objects will remain referenced on server.
    /// </summary>
    /// <param name="requestId">Request Id (an unique id to identify the message).</param>
    void StopServerRequest( int requestId );
	}
}
