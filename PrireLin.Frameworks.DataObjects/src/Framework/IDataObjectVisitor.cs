/*
 * Visitor passed to VisitHierarchy, with one callback for a data object and a pair for entering
 * and leaving a tree node.
 */
namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IDataObjectVisitor
	{
		void VisitDataObject ( IDataObjectBase dataObject );
		void DescendHierarchy ( IDataObjectTreeNode descendingTo );
		void AscendHierarchy ( IDataObjectTreeNode ascendingFrom );
	}
}
