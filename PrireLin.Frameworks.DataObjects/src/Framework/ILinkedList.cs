/*
 * Singly linked element that has a name and a settable next element.
 */
namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface ILinkedList
	{
		ILinkedList Next { get; set; }
		string Name { get; }
	} 
}
