/*
 * Declares two sequence-style online data access calls, one listing items and one reading selected
 * items, each driven by a SequenceContext.
 */
namespace PrireLin.Frameworks.FdtParametersAdapter
{
	public interface IOnlineAccess
	{
		void Sequence_IDtmSingleDeviceDataAccessItemListRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context);
		void Sequence_IDtmSingleDeviceDataAccessReadRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, string[] itemSelectionList);
	}
}
