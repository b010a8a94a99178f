namespace Caltevia.DeviceModel.DataObjects {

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
			if ( Argument1.Value == (int)ECalteviaMode.VC ) {

				// Determine list of module types depending on slot number
				if ( slot <= 3 ) {
					// In valve-coupler mode, slots 0 to 3 offer the discrete output modules; every higher
					// slot offers only empty or discrete input.
					TargetObject.EnumEntries = new EnumerationListValue( EnumListGenerator.CreateEnumerationList( typeof( ESlotModule ), new int[] {
																													(int)ESlotModule.EmptyModule,
																													(int)ESlotModule.Do_Sp,
																													(int)ESlotModule.Do_SpRb,
																													(int)ESlotModule.Do_SpCb,
																													(int)ESlotModule.Do_SpRbCb,
																													(int)ESlotModule.Do_RinRout,
																													(int)ESlotModule.Do_RinRoutCb,
																													(int)ESlotModule.Do_SpRbRinRoutCb } ) );
				}
				else {
					TargetObject.EnumEntries = new EnumerationListValue( EnumListGenerator.CreateEnumerationList( typeof( ESlotModule ), new int[] {
																													(int)ESlotModule.EmptyModule,
																													(int)ESlotModule.Di } ) );
				}
			}
			else {

				// Determine list of module types depending on slot number
				if ( slot == 0 ) {
					// In sensor-input mode only slot 0 gets the full input list (counter and frequency
					// included); any other slot is limited to empty or discrete input.
					TargetObject.EnumEntries = new EnumerationListValue( EnumListGenerator.CreateEnumerationList( typeof( ESlotModule ), new int[] {
																													(int)ESlotModule.EmptyModule,
																													(int)ESlotModule.Di,
																													(int)ESlotModule.Ai_Short,
																													(int)ESlotModule.Ai_Long,
																													(int)ESlotModule.Ci,
																													(int)ESlotModule.Ci_Reset } ) );
				}
				else {
					TargetObject.EnumEntries = new EnumerationListValue( EnumListGenerator.CreateEnumerationList( typeof( ESlotModule ), new int[] {
																													(int)ESlotModule.EmptyModule,
																													(int)ESlotModule.Di } ) );
				}
			}

			// check if still existing
			var item = TargetObject.EnumEntries[ TargetObject.Value ];
			// A value missing from the new list, or hidden in it, falls back to an empty slot, so
			// a mode or slot change never leaves an unoffered module selected.
			if ( item == null || item.Visible == false ) {
				TargetObject.Value = (int)ESlotModule.EmptyModule;
			}
		}
		#endregion
	}
}
