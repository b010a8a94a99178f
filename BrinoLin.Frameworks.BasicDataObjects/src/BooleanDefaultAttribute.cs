using System;

using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects
{
    /// <summary>
    /// The IBasicDefaultInitializerAttribute designating boolean values
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class BooleanDefaultAttribute : BasicDefaultInitializerAttributeBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value">Value to be given to the member directly after construction
		/// of the intrinsic data type</param>
        public BooleanDefaultAttribute (bool value) : base(new BooleanValue(value))
        {
        }
    }
}
