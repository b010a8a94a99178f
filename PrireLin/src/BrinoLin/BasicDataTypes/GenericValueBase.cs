using System;
using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.BasicDataTypes
{
    /**Wrapper class for holding a value that can be cloned 
       *@ingroup gBasicTypesInternal
       ***********/
    [Serializable]
    public abstract class GenericValueBase<T> : CoDIAValue where T : class, ICloneable
    {
        private readonly T _value;

        /**
         * @brief  Basic constructor for the CoDIAValue.GenericValueBase<T> base class. 
         * 
         * @param  value Native object <code>T</code> that is to be wrapped by
         * this instance of <code>GenericValueBase</code>. This
         * value will be stored as a private data member (boxed) in this instance
         * of <code>GenericValueBase</code>. There is a constructor available in the type
         * <code>GenericValueBase</code> that does not explicitly require a <code>value</code>.
         * 
         * This constructor wraps value in an instance of the type
         * <code>GenericValueBase</code>.
         * 
         * After using this constructor to access the wrapped data,
         * one can use the <code><a href="#Value">Value</a></code> property.
         * 
         * After using this constructor to access the wrapped string 
         * value, one can use the <code><a href="#ToString_">ToString()</a>
         * </code> method.
        **/

        protected GenericValueBase(T value)

        {
            // The value cannot be null, so Value, Clone and the hash never see null.
            DbC.RequireParameterNotNull(this, value);

            _value = value;
        }

        /**
         * @brief  Value that the <code>GenericValueBase</code> instance contains. 
         * 
         * @return Native object of <code>T</code>.
         * 
         * This property type returns the value that the <code>GenericValueBase</code>
         * instance contains.
        **/

        public T Value
        {
            get { return _value; }
        }

        /**
         * @brief  This property type returns the value that the <code>GenericValueBase</code>
         * instance contains. 
         * 
         * @return Native object of <code>T</code>.
         * 
         * ATTENTION:
         * This property will return an object (of <code>T</code>) to ensure plain .NET object 
         * regardless of underlying object (of <code>T</code>).
         * 
        **/

        public override object BoxedValue
        {
            get { return _value; }
        }

        /**
           *@brief Retrieves the has code which need to be generated for GenericValueBase
           *@param customHashFields ArrayList of hash fields which need to be appended.
        **/
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(_value);
        }
        
        protected T CloneInternal()
        {
            // Whether the copy is deep or shallow depends on T's own Clone.
            return (T)Value.Clone();
        }
    }
}
