using BrinoLin.Services.AbstractService;

namespace PrireLin.Services.Application.StartStopServerService
{
	/// <summary>
	/// Description of StartStop Server client interface
	/// </summary>
	public interface IStartStopServerClient : IAbstractClient
	{
    /// <summary>
    /// Returns the result of start server request.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding
    /// request.</param>
    /// <param name="result">Describes if the operation was successfull or if an error does occur.</param>
    void StartServerResponse( int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result);

    /// <summary>
    /// Returns the result of stop server request.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding
    /// request.</param>
    /// <param name="result">Describes if the operation was successfull or if an error does occur.</param>
    void StopServerResponse( int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result);
	}
}
