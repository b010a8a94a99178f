using BrinoLin.Services.AbstractService;

namespace PrireLin.Services.Application.DataAccess.PrintService
{
	/// <summary>
	/// Print client interface.
	/// </summary>
	public interface IPrintClient : IAbstractClient
	{
    /// <summary>
    /// Returns the requested print data.
    /// </summary>
    /// <param name="requestId">The request ID of the original request.</param>
    /// <param name="result">Describes if the operation was successfull or if an error does occur.</param>
    /// <param name="rootNode">Root node of the printing tree.</param>
    void GetPrintDataResponse( int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, PrintTreenode rootNode );
	}
}
