/*
 * Reasons passed with change publications, exposed as read-only booleans such as ValueChanged,
 * FlagsChanged and TransactionFinished, with Reset and NoneSet operations over the whole set.
 */
namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IPublishingReasons
	{
		void Reset ();

		bool NoneSet ();
		bool ValueChanged { get; }
		bool FlagsChanged { get; }
		bool TransactionFinished { get; }
		bool DatasetStable { get; }
		bool RefreshDesired { get; }
		bool NoRefreshDesired { get; }
		bool PropagateAddRootRefreshCause { get; }
		bool PropagateRemoveRootRefreshCause { get; }
		bool AddAlgorithmSubscriber { get; }
		bool RemoveAlgorithmSubscriber { get; }
		bool ContextChanged { get; }
		bool UnsynchronizedWritten { get; }
	}
}
