/*
 * Contract for turning an array of reference strings into a filtered array.
 */
namespace PrireLin.Frameworks.DataObjects.DataAccessServiceProvider
{
	public interface IDataReferenceFilter
	{
		string[] Filter ( string[] references );
	}
}
