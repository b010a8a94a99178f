using CoDIA.Foundation.RemoteServices;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.Helper.EngineeringUnits;
using BrinoLin.Infrastructure.SessionModel.ChangeNotification;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects.DataEntries;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.ValueArrays;
using PrireLin.Frameworks.DataObjects.ValueTypes;
using PrireLin.Frameworks.DataObjects.ValueTypes.HostTypes;
using PrireLin.Frameworks.DataObjects.ValueTypes.VariableTypes;

namespace PrireLin.Frameworks.DataObjects
{
	/// <summary>
	/// Clears the simulation-enable flag when the input setting leaves mode 8 in this session. It
	/// only ever clears the flag and never sets it.
	/// </summary>
	public class SimulationEnabledDependency : ArgumentListeningDependencyBase<BooleanDataObject, NonExtendableEnumerationDataObject, NonExtendableEnumerationDataObject>
	{
		public override void Calculate(object sender)
		{
			NonExtendableEnumerationDataObject inputDim = this.Argument1;
			NonExtendableEnumerationDataObject currentMode = this.Argument2;
			BooleanDataObject simulationEnableTarget = this.TargetObject;
			// All four conditions must hold. The mode must have been changed by the user in this
			// session, so values loaded from the device or a file never switch simulation off.
			if (inputDim.Value == 8 && currentMode.IsSessionModified && currentMode.Value != 8 && simulationEnableTarget.Value) simulationEnableTarget.Value = false;
		}
	}
}
