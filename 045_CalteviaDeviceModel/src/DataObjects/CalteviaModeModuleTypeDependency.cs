namespace Caltevia.DeviceModel.DataObjects {
	using Caltevia.Common;
	using Caltevia.DeviceModel.DataObjects.Infrastructure;
	using Caltevia.DeviceModel.DataObjects.Structures;

	using PrireLin.DataTypes;
	using PrireLin.Frameworks.DataObjects;
	using PrireLin.Frameworks.DataObjects.Framework;
	using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
	using PrireLin.Infrastructure.Exceptions;
	using PrireLin.Infrastructure.Helper;

	using BrinoLin.BasicDataTypes;

	/// <summary>
	/// Implements a dependency between the Caltevia mode and the available module types.
	/// </summary>
	public class CalteviaModeModuleTypeDependency : ArgumentListeningDependencyBase<NonExtendableEnumerationDataObject, GenericNonExtendableEnumerationDataObject<ECalteviaMode>> {
		#region Methods
		/// <summary>
		/// Recalculates only when the published reason reports a changed value, so a repeated
		/// publish with the same mode does not rebuild the module list.
		/// </summary>
		protected override bool NeedsCalculate( object sender, IPublishingReasons reason, object argument ) {

			// Handle difference of "execute it again". It does not really say whether something
			// has changed.
			return reason.ValueChanged;
		}

		/// <summary>
		/// Rebuilds the offered module types from the mode and the "Slot" context value; the slot
		/// must be present as a U32Value or the cast yields null and the read throws.
		/// </summary>
		public override void Calculate( object sender ) {

			// get slot number from the context of the target data object
			uint slot = (TargetObject.Context["Slot"] as U32Value).Value;

			// query CALTEVIA mode
			if ( (int)Argument1.Value == (int)ECalteviaMode.CALTEVIA_SLOT ) {

				// Determine list of module types depending on slot number
				if ( slot <= 3 ) {
					// In CALTEVIA slot mode, slots 0 to 3 offer the HART, adapter, fieldbus and filter
					// modules; every higher slot offers only empty or analog input.
					TargetObject.EnumEntries = new EnumerationListValue( EnumListGenerator.CreateEnumerationList( typeof( ESlotModule ),
																													(int)ESlotModule.SLOT_EMPTY,
																													(int)ESlotModule.CALTEVIA_HART_INPUT,
																													(int)ESlotModule.CALTEVIA_HART_OUTPUT,
																													(int)ESlotModule.CALTEVIA_ANALYZER_ADAPTER,
																													(int)ESlotModule.CALTEVIA_FOUNDATION_FIELDBUS,
																													(int)ESlotModule.CALTEVIA_OBTANOR_PA,
																													(int)ESlotModule.CALTEVIA_HART_FILTER_ALL_POINTS,
																													(int)ESlotModule.CALTEVIA_HART_FILTER_EXTENDED_SPAN ) );
				}
				else {
					TargetObject.EnumEntries = new EnumerationListValue( EnumListGenerator.CreateEnumerationList( typeof( ESlotModule ),
																													(int)ESlotModule.SLOT_EMPTY,
																													(int)ESlotModule.ANALOG_INPUT ) );
				}
			}
			else {

				// Determine list of module types depending on slot number
				if ( slot == 0 ) {
					// Outside CALTEVIA slot mode only slot 0 gets the full list; any other slot is
					// limited to empty or analog input.
					TargetObject.EnumEntries = new EnumerationListValue( EnumListGenerator.CreateEnumerationList( typeof( ESlotModule ),
																													(int)ESlotModule.SLOT_EMPTY,
																													(int)ESlotModule.ANALOG_INPUT,
																													(int)ESlotModule.ANALOG_OUTPUT,
																													(int)ESlotModule.PWM_OUTPUT,
																													(int)ESlotModule.ANALYZER_ADAPTER,
																													(int)ESlotModule.FOUNDATION_FIELDBUS ) );
				}
				else {
					TargetObject.EnumEntries = new EnumerationListValue( EnumListGenerator.CreateEnumerationList( typeof( ESlotModule ),
																													(int)ESlotModule.SLOT_EMPTY,
																													(int)ESlotModule.ANALOG_INPUT ) );
				}
			}

			// check if still existing
			var item = TargetObject.EnumEntries[ TargetObject.Value ];
			// A value missing from the new list, or hidden in it, falls back to an empty slot, so
			// a mode or slot change never leaves an unoffered module selected.
			if ( item == null || item.Visible == false ) {
				TargetObject.Value = (int)ESlotModule.SLOT_EMPTY;
			}
		}
		#endregion
	}
}
