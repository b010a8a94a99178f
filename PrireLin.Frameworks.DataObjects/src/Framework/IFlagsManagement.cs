/*
 * Internal hooks for handling flags when a value is initialized and when a session applies.
 */
namespace PrireLin.Frameworks.DataObjects.Framework
{
	internal interface IFlagsManagement
	{
		void ValueInitialized ();
		void SessionApply ();
	}
}
