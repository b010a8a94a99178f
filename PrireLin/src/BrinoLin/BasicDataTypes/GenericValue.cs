using System;
using System.ComponentModel;

namespace BrinoLin.BasicDataTypes
{
    /// <summary>
    /// Generic wrapper class for holding any implementation of ICloneable.
    /// </summary>
    [Serializable]
    public sealed class GenericValue<T> : GenericValueBase<T> where T : class, ICloneable, new()
    {
        /// <summary>
        /// Constructor for serialization.
        /// </summary>
        /// <remarks>You normally don't use the parameterless constructor</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true)]
        public GenericValue()
            : base(DefaultValue)
        {
        }

        /// <summary>
        /// Constructor for the GenericValue class.
        /// </summary>
        /// <param name="value">The value that this class represents.</param>
        public GenericValue(T value)
            : base(value)
        {
        }

        /// <summary>
        /// This method is used in copy and clone operator.
        /// </summary>
        /// <returns>A copy of this instance</returns>
        public override object Clone()
        {
            // The wrapped value is cloned, so the copy does not share state with the original
            // unless T's own Clone is shallow.
            return new GenericValue<T>(CloneInternal());
        }
        
        /// <summary>
        /// returns the default instance of the class
        /// </summary>		
        public static T DefaultValue = new T();

        /// <summary>
        /// Returns the default instance of the class.
        /// </summary>		
        public static readonly GenericValue<T> DefaultInstance = new GenericValue<T>(DefaultValue);
    }
}
