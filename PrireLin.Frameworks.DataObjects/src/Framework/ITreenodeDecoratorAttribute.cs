/*
 * Counterpart to IDataObjectDecoratorAttribute that applies its settings to a tree node.
 */
namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface ITreenodeDecoratorAttribute
	{
		void ApplyToTreenode ( IDataObjectTreeNode treenode );
	}
}
