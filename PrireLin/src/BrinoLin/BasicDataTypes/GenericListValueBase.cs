using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.BasicDataTypes
{
    /// <summary>
    /// Base class for all generic list types which wrap lists of data types.
    /// </summary>
    /// <typeparam name="T">Type of the list entries</typeparam>
    [Serializable]
    public abstract class GenericListValueBase<T> : GenericArrayTypeBase<T> where T : class, ICloneable
    {
        /// <summary>
        /// Parameterless constructor used by the XML serializer implementation (or xml schema documentor)
        /// </summary>
        [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected  GenericListValueBase()
            :base(DefaultValue)
        {
        }

        ///<summary>
        /// Constructor for the GenericListValueBase class.
        /// </summary>
        ///<param name="values">
        /// Native list of <code>T</code> that is to be wrapped by
        /// this instance of <code>GenericListValueBase</code>. 
        /// This value will be cloned and stored as a private data member (boxed) in this instance
        /// of <code>GenericListValueBase</code>.
        /// </param>
        protected GenericListValueBase(IList<T> values)
            : base(ConstructorHelper(values))
        {
        }

        private static T[] ConstructorHelper(IList<T> values)
        {
            // Null becomes the shared empty array, so Value is never null for list types.
            if (values == null)
                return DefaultValue;

            // Each entry is cloned, so later changes to the caller's list or entries do not reach
            // this instance. A null entry throws.
            T[] valuesClone = new T[values.Count];
            for(int i = 0; i < values.Count; i++)
                valuesClone[i] = (T)values[i].Clone();

            return valuesClone;
        }

        /// <summary>
        /// Returns a range of values from the list.
        /// </summary>
        /// <param name="minIndex">The minimum index.</param>
        /// <param name="maxIndex">The maximum index.</param>
        /// <exception cref="PreConditionException">[System__DesignByContract_MaxIndexSmallerMinIndex]</exception>
        public T[] GetRange(int minIndex, int maxIndex)
        {
            DbC.Require(this, maxIndex >= minIndex, "MaxIndex must be greater or equal MinIndex");

            // Both bounds are inclusive. Example: minIndex 2 and maxIndex 4 return 3 cloned
            // entries. Indices outside the list throw an IndexOutOfRangeException.
            T[] range = new T[maxIndex - minIndex + 1];
            for(int i = 0; i < (maxIndex - minIndex + 1); i++)
                range[i] = (T)Value[i + minIndex].Clone();
            return range;
        }

        /// <summary>
        /// Returns a range of values from the list.
        /// </summary>
        /// <param name="minIndex">The minimum index.</param>
        /// <param name="length">The length.</param>
        public T[] GetRangeL(int minIndex, int length)
        {
            // Returns length entries starting at minIndex. A length of 0 gives an empty array, and
            // a negative length throws.
            T[] range = new T[length];
            for(int i = 0; i < length; i++)
                range[i] = (T)Value[i + minIndex].Clone();
            return range;
        }

        /// <summary>
        /// clones the internal data
        /// </summary>
        protected T[] CloneInternal()
        {
            T[] valueClone = new T[Value.Length];
            for(int index = 0; index < Value.Length; index++)
                valueClone[index] = (T)Value[index].Clone();
            return valueClone;
        }

        /// <summary>
        /// returns the default instance of the class
        /// </summary>
        protected static T[] DefaultValue = new T[0];
    }
}
