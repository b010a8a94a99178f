using BrinoLin.Services.AbstractService;

namespace PrireLin.Services.Application.DataAccess.PrintService
{
	/// <summary>
	/// Print server interface.
	/// </summary>
	public interface IPrintServer : IAbstractServer
	{
    /// <summary>
    /// Requests all print data for the actual device identification.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding request.</param>
    void GetPrintDataRequest( int requestId );
	}
}
