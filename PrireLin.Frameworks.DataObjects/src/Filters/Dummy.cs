using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.Filters
{
    /// <summary>
    /// Implementation of a filter that does nothing with the data
    /// </summary>
    sealed class Dummy : FilterBase
    {
        /// <summary>
        /// Forward function
        /// </summary>
        /// <param name="value">value to convert</param>
        /// <returns>value converted</returns>
        public override CoDIAValue Forward(CoDIAValue value)
        {
            // nothing to do in that case
            return value;
        }

        /// <summary>
        /// Reverse function
        /// </summary>
        /// <param name="value">value to convert</param>
        /// <returns>value converted</returns>
        public override CoDIAValue Reverse(CoDIAValue value)
        {
            // nothing to do in that case
            return value;
        }

        /// <summary>
        /// Gets input type for the filter
        /// </summary>
        /// <value>the CoDIAValue type</value>
        public override Type InputType
        {
            // Same input and output type, so the filter can go anywhere in a chain without
            // changing the value type.
            get { return typeof(CoDIAValue); }
        }

        /// <summary>
        /// Gets output type for the filter
        /// </summary>
        /// <value>the CoDIAValue type</value>
        public override Type OutputType
        {
            get { return typeof(CoDIAValue); }
        }
    }
}
