using System;
using System.Collections;
using PrireLin.Infrastructure.Helper;

namespace BrinoLin.BasicDataTypes
{
    /**Base class for all classes which wrap list or arrays of int, double ...  
       *@ingroup gBasicTypesInternal
       ***********/
    [Serializable]
    public abstract class GenericArrayTypeBase<T> : CoDIAValue, IEnumerable
    {
        /// <summary>
        /// The array passed in is stored as it is, not copied, so a caller that keeps the array can
        /// still change the contents of this instance.
        /// </summary>
        private readonly T[] _value;

        /**
         * @brief  Basic constructor for the CoDIAValue.GenericArrayTypeBase<T> base class. 
         * 
         * @param  value Native array of <code>T</code> that is to be wrapped by
         * this instance of <code>GenericArrayTypeBase</code>. This
         * value will be stored as a private data member (boxed) in this instance
         * of <code>GenericArrayTypeBase</code>. There is a constructor available in the type
         * <code>GenericArrayTypeBase</code> that does not explicitly require a value.
         * 
         * This constructor wraps value in an instance of the type
         * <code>GenericArrayTypeBase</code>.
         * 
         * After using this constructor to access the wrapped data,
         * one can use the <code><a href="#Value">Value</a></code> property.
         * 
         * After using this constructor to access the wrapped string 
         * value, one can use the <code><a href="#ToString_">ToString()</a>
         * </code> method.
        **/
        protected GenericArrayTypeBase(T[] value)
        {
            _value = value;
        }

        /**
         * @brief  Value that the <code>GenericArrayTypeBase</code> instance contains. 
         * 
         * @return Native array of <code>T</code>.
         * 
         * This property type returns the value that the <code>GenericArrayTypeBase</code>
         * instance contains.
        **/
        public T[] Value
        {
            get { return _value; }
        }
        
        /**
         * @brief  Length of the value that the <code>GenericArrayTypeBase</code> instance contains. 
         * 
         * @return int.
         * 
         * This property type returns the length of the value that the <code>GenericArrayTypeBase</code>
         * instance contains.
        **/
        public int Length
        {
            get
            {
                // Throws a NullReferenceException when the wrapped array is null;
                // GenericListValueBase always hands in a non-null array.
                return Value.Length;
            }
        }
                
        /**
         * @brief  This property type returns a copy of the value that the <code>GenericArrayTypeBase</code>
         * instance contains. 
         * 
         * @return Native array of <code>T</code>
         * 
         * ATTENTION:
         * This property will return an array (of <code>T</code>) to ensure plain .NET object regardless
         * of underlying array data type (of <code>T</code>).
         * 
        **/
        public override object BoxedValue
        {
            get
            {
                // Clone makes a shallow copy: callers can resize or reorder their copy safely, but
                // the elements are still shared with this instance.
                return Value.Clone();
            }
        }

        /**
           *@brief Retrieves the has code which need to be generated for GenericArrayTypeBase
           *@param customHashFields ArrayList of hash fields which need to be appended.
         ***********/
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            // An empty array adds the type instead of nothing, so two empty lists of different
            // derived types do not get the same hash data.
            if(Value.Length == 0)
            {
                customHashFields.Add(GetType());
            }
            else
            {
                // Each element is added on its own, so the order and the count of the elements
                // both count toward the hash.
                customHashFields.AddRange(Value);
            }
        }

        /**
         * @brief Returns the byte array string
         * 
         * @return string
        **/
        public override string ToString()
        {
            return StringUtils.ArrayToStringBuilder(Value).ToString();
        }

        /**
         * @brief Function to allow the accessibility of the derived class in foreach loop as an enumerator
         * 
         * @return IEnumerator
        **/
        public IEnumerator GetEnumerator()
        {
            return Value.GetEnumerator();
        }
    }
}
