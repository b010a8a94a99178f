/*
 * Both, PrimaryDependency and Tight all equal 0 and cannot be told apart at run time. SessionOnly
 * is 1 and DeviceModelOnly is 2.
 */
namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	public enum EConstraintDependencyUsage
	{
		Both = 0,
		SessionOnly,
		DeviceModelOnly,
		PrimaryDependency = Both,
		Tight = Both
	}
}
