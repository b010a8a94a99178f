/*
 * Contract for an object that applies its settings to a given data object.
 */
namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IDataObjectDecoratorAttribute
	{
		void ApplyToDataObject ( IDataObjectBase dataObject );
	}
}
