namespace PrireLin.Services.Application.DataAccess.PrintService
{
    using System;
    using System.Collections;
    using BrinoLin.BasicDataTypes;

    /// <summary>
    /// Class for print file layout holding all parameters needed
    /// to execute a parameter test.
    /// </summary>
    [Serializable]
    public class PrintParameterDescription : CustomHashDataServiceParameterBase
    {
        /// <summary>
        /// Parameter identification.
        /// </summary>
        public readonly string Label;

        /// <summary>
        /// Unit used for measuring.
        /// </summary>
        public readonly string Unit;

        /// <summary>
        /// Optional help Information describing the parameter.
        /// </summary>
        public readonly string Help;

        /// <summary>
        /// Minimum of measured electrical signal.
        /// </summary>
        public readonly CoDIAValue RangeMin;
        
        /// <summary>
        /// Maximum of measured electrical signal.
        /// </summary>
        public readonly CoDIAValue RangeMax;

        /// <summary>
        /// Calculated value of the parameter test.
        /// </summary>
        public readonly CoDIAValue Value;

        /// <summary>
        /// Values are stored as given; no check is made that the value lies within the range.
        /// </summary>
        public PrintParameterDescription(string label, string unit, string help, CoDIAValue rangeMin, CoDIAValue rangeMax, CoDIAValue value)
        {
            Label = label;
            Unit = unit;
            Help = help;
            RangeMin = rangeMin;
            RangeMax = rangeMax;
            Value = value;
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            // All six fields take part in equality, so a change to the help text alone also
            // changes the hash.
            customHashFields.Add(Label);
            customHashFields.Add(Unit);
            customHashFields.Add(Help);
            customHashFields.Add(RangeMin);
            customHashFields.Add(RangeMax);
            customHashFields.Add(Value);
        }
    }

}
