namespace Caltevia.DeviceModel.DataObjects {
	using PrireLin.Frameworks.DataObjects;
	using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
	using PrireLin.Services.ProtocolSpecific.Obtanor;
	using PrireLin.Infrastructure.Exceptions;


	using BrinoLin.BasicDataTypes;

	/// <summary>
	/// Implements a dependency for the simulation active feature.
	/// </summary>
	public class SimulationActiveDependency : ArgumentListeningDependencyBase<BooleanDataObject, BooleanDataObject, NonExtendableEnumerationDataObject> {
		#region Methods
		/// <summary>
		/// Only the first argument is required, so Calculate can run with argument2 null.
		/// </summary>
		protected override int RequiredArgumentsCount() {
			return 1;
		}

		/// <summary>
		/// Recalculates the related dependent data object value.
		/// </summary>
		/// <param name="sender">The data object that initiates the calculation.</param>
		/// <exception cref="ApplicationException">The calculation leads to an exception, e. g. a data type
		/// conversion fails.</exception>
		public override void Calculate( object sender ) {

			// get some objects
			NonExtendableEnumerationDataObject argument2 = Argument2;
			BooleanDataObject argument1 = Argument1;
			BooleanDataObject target = TargetObject;

			// With no mode argument the target simply mirrors argument1.
			if ( argument2 == null ) {

				// Without argument 2 only argument 1 counts.
				target.Value = argument1.Value;
				// Returning here keeps the mode check below from dereferencing a null argument2.
				return;
			}

			// check if the block is in Auto mode
			if ( argument1.Value && ( argument2.Value == (int)EBlockMode.Automatic ) ) {

				// if yes, the simulation is active
				target.Value = true;
			}
			else {

				// if not, the simulation is inactive
				target.Value = false;
			}
		}
		#endregion
	}
}
