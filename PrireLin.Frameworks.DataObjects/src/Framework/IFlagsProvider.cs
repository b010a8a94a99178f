/*
 * Internal access to a flags value as the EDataObjectFlags enum.
 */
namespace PrireLin.Frameworks.DataObjects.Framework
{
	internal interface IFlagsProvider
	{
		EDataObjectFlags FlagsEnum { get; }
	}
}
