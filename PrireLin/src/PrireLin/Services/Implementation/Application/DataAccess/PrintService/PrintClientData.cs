/*
 * Container for the print-data response type handed from PrintClient to the waiting sequence.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Implementation.Clients;
using PrireLin.Services.Application.DataAccess.PrintService;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;


namespace PrireLin.Services.Implementation.Application.DataAccess.PrintService
{
	public sealed class PrintClientData
	{
		/// <summary>
		/// Private constructor keeps the container itself from being instantiated outside; only its
		/// nested type is used.
		/// </summary>
		private PrintClientData()
		{
		}

		public sealed class GetPrintDataResponse : ServiceClientBaseData
		{
			public readonly PrintTreenode RootNode;

			public GetPrintDataResponse(int requestId, CoDIAException result, PrintTreenode rootNode)
				: base(requestId, result)
			{
				// null is allowed in error case
				this.RootNode = rootNode;
			}
		}
	}
}
