namespace Caltevia.DeviceModel.DataObjects {
	using System;
	using PrireLin.Frameworks.DataObjects;
	using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
	using PrireLin.Infrastructure.Exceptions;
	using PrireLin.Common.Localization.Interfaces;

	using Caltevia.Common;
	using Caltevia.Common.Localization;
	using Caltevia.DeviceModel.DataObjects.Infrastructure;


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
			// Argument1 and Argument2 both hold a mode; the check compares the old filter mode in
			// argument1 with a changed value in argument2.
			NonExtendableEnumerationDataObject argument2 = Argument2;
			// Simulation is switched off only when the mode leaves HART filter in this session;
			// enabling it is never done here.
			BooleanDataObject target = TargetObject;

			// check if the operation mode has changed
			// and is no longer in Hart Filter mode
			if ( ( argument1.Value == (int)ECalteviaMode.HART_FILTER ) &&
				 ( argument2.IsSessionModified ) &&
				 ( argument2.Value != (int)ECalteviaMode.HART_FILTER ) ) {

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
