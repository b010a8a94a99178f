/*
 * Two dependencies derive enumeration entry lists from bit enumerations. One copies every bit
 * entry into a plain enumeration list for its target, with a flag telling whether the entry's bit
 * is set in the argument's value; the other recomputes visibility in the target's own bit entry
 * list from the argument's bitmask.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.DataTypes;
using PrireLin.Infrastructure.Helper;
using System.Collections.Generic;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	public class EnumListTransformationValueToVisibleDependency : ArgumentListeningDependencyBase<EnumerationDataObjectBase, BitEnumerationDataObjectBase>
	{
		#region IDependency Members

		public override void Calculate(object sender)
		{
			// first determine entries
			BitEnumerationListEntry[] bitEntries = Argument1.EnumEntries.Value;
			// obtain value
			uint val = Argument1.Value;

			EnumerationListEntry[] entries = new EnumerationListEntry[bitEntries.Length];
			// For val 0x5 and entries with bits 0x1, 0x2 and 0x4, the flags come out true, false
			// and true; each entry's bit value also becomes its int value.
			for (int i=0; i<bitEntries.Length; i++)
				entries[i] = new EnumerationListEntry(bitEntries[i].Label, bitEntries[i].Help, 
					(int) bitEntries[i].Value.Value, ((val & bitEntries[i].Value.Value) != 0), bitEntries[i].Selectable);

			TargetObject.EnumEntries = new EnumerationListValue(entries);
		}

		#endregion

	}

	public class EnumListTransformationMaskToVisibleDependency : ArgumentListeningDependencyBase<BitEnumerationDataObjectBase, BitEnumerationDataObjectBase>
	{
		#region IDependency Members

		public override void Calculate(object sender)
		{
			// obtain target entries
			IList<BitEnumerationListEntry> targetEntries = TargetObject.EnumEntries.Value;
			// obtain fixed bitmask
			uint mask = Argument1.Value;

			TargetObject.EnumEntries = new BitEnumerationListValue(EnumListGenerator.SetBitEnumerationListVisibility(targetEntries, mask));
		}


		#endregion

	}
}
