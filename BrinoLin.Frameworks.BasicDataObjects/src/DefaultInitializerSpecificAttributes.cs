using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using System;

namespace BrinoLin.Frameworks.BasicDataObjects
{
    /// <summary>
    /// Implementation for value of type <see cref="StringValue" />
    /// </summary>
    /// <remarks>Example usage in interface classes:<para></para>
    /// <code>[StringDefaultAttribute("Defaultvalue")]
    /// public StringDataObject a;</code></remarks>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class StringDefaultAttribute : BasicDefaultInitializerAttributeBase
    {
        /// <summary>
        /// Creates a new instance with the specified string
        /// </summary>
        public StringDefaultAttribute(string value) : base(new StringValue(value)) { }
    }


    /// <summary>
    /// Implementation for value of type <see cref="StringArrayValue" />
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class StringArrayDefaultAttribute : BasicDefaultInitializerAttributeBase
    {
        /// <summary>
        /// Returns what the wrapped StringArrayValue exposes for the strings given to the
        /// constructor.
        /// </summary>
        public string[] Values
        {
            get {
                return ((StringArrayValue)Value).Value;
            }
        }

        /// <summary>
        /// Creates a new instance with the specified strings
        /// </summary>
        public StringArrayDefaultAttribute(string[] values)
            : base(new StringArrayValue(values)) { }
    }

}
