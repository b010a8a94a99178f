/*
 * Holds dependency rules that each recompute one target data object from one argument whenever
 * Calculate runs. A rule either narrows which enum entries of the target are visible, switches the
 * target's DA writability, or sets a unit label and Min/Max limits and then clamps the value into
 * them. Rules that test Argument1.IsDAWritable depend on whatever last set that flag on the
 * argument.
 */
using System;

using PrireLin.Infrastructure;
using PrireLin.Infrastructure.Helper;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;

using BrinoLin.BasicDataTypes;

using PrireLin.DataTypes;

using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;



namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Restricts the target's unit entries to those allowed for the argument's current value, and
    /// may reset the target to the first allowed unit.
    /// </summary>
    public class Tistb_LinType_PriValueUnit_Dependency : ExtendedListeningDependencyBase<EnumerationDataObject, EnumerationDataObjectBase>
    {
        public override void Calculate(object sender)
        {  
            // Does nothing until the data object is source-synchronized, so neither the value nor
            // the visible entries change before then.
            if (!DataObject.IsSourceSynchronized)
                return;

            int[] targetValue;

            // Picks the allowed unit list from the argument value; any value not listed gets the
            // four temperature units without Ohm.
            switch (Argument1.Value)
            {
                case 51 /*TC*/:
                    targetValue = new int[] { (int) TemperatureUnits.DegreeC };
                    break;

                case 23 /*RTD*/:
				case 24 :
				case 25 :
				case 26 :
				case 27 :
                    targetValue = new int[] { (int) TemperatureUnits.Ohm };
                    break;

                case 0 /*default value*/:
				case 11 :
                    targetValue = new int[] { (int) TemperatureUnits.DegreeK, (int) TemperatureUnits.DegreeC, (int) TemperatureUnits.DegreeF, (int) TemperatureUnits.DegreeR, (int) TemperatureUnits.Ohm, (int) TemperatureUnits.DegreeC };
                    break;

                default:
                    targetValue = new int[] { (int) TemperatureUnits.DegreeK, (int) TemperatureUnits.DegreeC, (int) TemperatureUnits.DegreeF, (int) TemperatureUnits.DegreeR };
                    break;
            }

            // Resets only when three things hold: the current unit is outside the allowed list,
            // this call was triggered by the argument, and the argument was changed in the
            // session. For example, if the argument switches to 51 while the target is Ohm, the
            // target becomes DegreeC, the first entry.
            if ((Array.IndexOf(targetValue, TargetObject.Value) < 0) && (sender == Argument1) && (Argument1.IsSessionModified))
                TargetObject.Value = targetValue[0];

            // Runs on every synchronized call and rebuilds the visible entries from the current
            // list and the allowed values, even when the value itself is left alone.
            TargetObject.EnumEntries = new EnumerationListValue(EnumListGenerator.SetEnumerationListVisibility(TargetObject.EnumEntries.Value, targetValue));
        }
    }

    /// <summary>
    /// Makes the target DA-writable only while the argument value is one of the nine listed codes.
    /// </summary>
    public class Tistb_LinType_RjType_Dependency : ArgumentListeningDependencyBase<EnumerationDataObjectBase, EnumerationDataObjectBase>
    {
        private static int[] _tcItems = null;  

        public override void Calculate(object sender)
        {
            // The list is built once on first use and is shared by all instances through the
            // static field.
            if (_tcItems == null)
                _tcItems = new int[9] { 128, 131, 133, 134, 135, 136, 137, 138, 242 };

            TargetObject.IsDAWritable = (Array.IndexOf(_tcItems, Argument1.Value ) >= 0);
        }
    }

    public class Tistb_RjType_ExtRjValue_Dependency : ArgumentListeningDependencyBase<FloatDataObject, EnumerationDataObjectBase>
    {
        public override void Calculate(object sender)
        {
            // A read-only argument locks the target whatever its value; a writable argument
            // unlocks the target only at value 2.
            TargetObject.IsDAWritable = (Argument1.IsDAWritable && Argument1.Value == 2);
        }
    }

    /// <summary>
    /// Sets the target's unit label and Min/Max range from the argument's unit, then clamps the
    /// value into that range in the cases tested below.
    /// </summary>
    public class Tistb_PriValueUnit_ExtRjValue_Dependency : ArgumentListeningDependencyBase<FloatDataObject, EnumerationDataObjectBase>
    {
        public override void Calculate(object sender)
        {
            int iUnitValue = Argument1.Value;
            int[] tu = new int[] { 1001 /*°C*/, 1002 /*°F*/, 1003 /*°R*/, 1000 /*K*/ };
            // Units outside the four handled ones fall back to 1001, so 1005, for example, gets
            // the 1001 label and the -50 to 200 range.
            if (Array.IndexOf(tu, iUnitValue) < 0)
               iUnitValue = 1001;

            // Takes the label of the entry whose value equals the chosen unit. If no entry
            // matches, Unit keeps its old value; if several match, the last one wins.
            foreach (EnumerationListEntry item in Argument1.EnumEntries.Value)
                if (item.Value.Value == iUnitValue)
                    TargetObject.Unit = item.Label;

            FloatDataObject min = TargetObject.GetAttributeDataObject("Min") as FloatDataObject;
            FloatDataObject max = TargetObject.GetAttributeDataObject("Max") as FloatDataObject;

            // Each case gives the same span converted into its unit: adding 273.15 to 200 gives
            // the 473.15 upper bound for 1000.
            switch (iUnitValue)
            {
                case 1001 /*°C*/:
                    min.Value = (float) -50.0;
                    max.Value = (float) 200.0;
                    break;

                case 1002 /*°F*/:
                    min.Value = (float) -58.0;
                    max.Value = (float) 392.0;
                    break;

                case 1003 /*°R*/:
                    min.Value = (float) 401.67;
                    max.Value = (float) 851.67;
                    break;

                case 1000 /*K*/:
                    min.Value = (float) 223.15;
                    max.Value = (float) 473.15;
                    break;

            }
            
            // Clamps only if the target is read-only but changed in the session, or its storage
            // target is the dataset. A value of 250 with unit 1001 becomes 200.
            if ((((!TargetObject.IsDAWritable) && (TargetObject.IsSessionModified)) || (TargetObject.StorageTargetIsDataset)))
            {
                if (TargetObject.Value < min.Value)
            	{
                    TargetObject.Value = min.Value;
                }
                else if (TargetObject.Value > max.Value)
            	{
                    TargetObject.Value = max.Value;
                }
            }
        }
    }

    public class Tistb_LinType_SensorConnection_Dependency : ArgumentListeningDependencyBase<EnumerationDataObjectBase, EnumerationDataObjectBase>
    {
        private static int[] _tcItems = null;

        public override void Calculate(object sender)
        {
            if (_tcItems == null)
                _tcItems = new int[14] { 101, 102, 103, 104, 105, 108, 123, 126, 240, 241, 244, 245, 246, 247 };

            // The target is writable only while the argument holds one of the fourteen listed
            // codes; the list is built lazily once, as in the RjType rule.
            TargetObject.IsDAWritable = (Array.IndexOf(_tcItems, Argument1.Value) >= 0);
        }
    }

    public class Tistb_LinType_CompWire1_Dependency : ArgumentListeningDependencyBase<FloatDataObject, EnumerationDataObjectBase>
    {
        public override void Calculate(object sender)
        {
            // The target is writable only when the argument is DA-writable and its value is 0.
            TargetObject.IsDAWritable = (Argument1.IsDAWritable && Argument1.Value == 0);

            // A read-only target that holds a session change is pulled back into its own Min/Max
            // attributes; a writable target is never clamped here.
            if ((!TargetObject.IsDAWritable) && (TargetObject.IsSessionModified))
            {
                FloatDataObject min = TargetObject.GetAttributeDataObject("Min") as FloatDataObject;
                FloatDataObject max = TargetObject.GetAttributeDataObject("Max") as FloatDataObject;

                if (TargetObject.Value < min.Value)
                {
                    TargetObject.Value = min.Value;
                }
                else if (TargetObject.Value > max.Value)
                {
                    TargetObject.Value = max.Value;
                }
            }
        }
    }
}
