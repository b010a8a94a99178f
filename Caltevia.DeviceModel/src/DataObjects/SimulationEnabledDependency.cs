namespace Caltevia.DeviceModel.DataObjects {
	using System;
	using PrireLin.Frameworks.DataObjects;
	using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
	using PrireLin.Services.ProtocolSpecific.Obtanor;
	using PrireLin.Infrastructure.Exceptions;



	/// <summary>
	/// Implements a dependency for the simulation enabled feature.
	/// </summary>
	public class SimulationEnabledDependency : ArgumentListeningDependencyBase<BooleanDataObject, NonExtendableEnumerationDataObject, NonExtendableEnumerationDataObject> {
		#region Methods
		/// <summary>
		/// Recalculates the related dependent data object value.
		/// </summary>
		/// <param name="sender">The data object that initiates the calculation.</param>
		/// <exception cref="ApplicationException">The calculation leads to an exception, e. g. a data type
		/// conversion fails.</exception>
		public override void Calculate( object sender ) {

			// get some objects
			NonExtendableEnumerationDataObject argument1 = Argument1;
			// Argument1 and Argument2 both hold a mode; the check compares the actual block mode in
			// argument1 with a changed value in argument2.
			NonExtendableEnumerationDataObject argument2 = Argument2;
			// Simulation is switched off only when the target mode leaves Auto in this session;
			// enabling it is never done here.
			BooleanDataObject target = TargetObject;

			// check if the operation mode has changed
			// and is no longer Auto
			if ( ( argument1.Value == (int)EBlockMode.Automatic ) &&
				 ( argument2.IsSessionModified ) &&
				 ( argument2.Value != (int)EBlockMode.Automatic ) ) {

				// if the simulation is active
				if ( target.Value ) {

					// deactivate it
					target.Value = false;
				}
			}
		}
		#endregion
	}
}
