/*
 * Clears a boolean flag when the first enumeration argument holds 8 but the second argument,
 * changed in this session, has moved away from 8.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace PrireLin.Frameworks.DataObjects
{
	public class SimulationEnabledDependency : ArgumentListeningDependencyBase<BooleanDataObject, NonExtendableEnumerationDataObject, NonExtendableEnumerationDataObject>
	{
		public override void Calculate(object sender)
		{
			NonExtendableEnumerationDataObject inputDim = this.Argument1;
			NonExtendableEnumerationDataObject currentMode = this.Argument2;
			BooleanDataObject simulationEnableTarget = this.TargetObject;
			// The target is checked first so false is not written again; nothing here ever sets it
			// to true. For example, arguments 8 and 3 with a session change turn true into false.
			if (inputDim.Value == 8 && currentMode.IsSessionModified && currentMode.Value != 8 && simulationEnableTarget.Value) simulationEnableTarget.Value = false;
		}
	}
}
