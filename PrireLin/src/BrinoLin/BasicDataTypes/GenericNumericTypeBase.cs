using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Xml;
using BrinoLin.Infrastructure.DesignByContract;


namespace BrinoLin.BasicDataTypes
{
    /// <summary>Base class for all wrapper classes which wrap native int, double ...
    /// data types.</summary>
    /// <remarks>
    /// It encapsulates the value of type &lt;T&gt;.
    /// </remarks>
    [Serializable]
    public abstract class GenericNumericTypeBase<T> : NumericType
        where T : struct
    {
        private readonly T _value;

        /// <summary>It is used internaly for serilizartion and deserialization and is not used outside of core engine.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
        protected GenericNumericTypeBase()
        {
            // The parameterless path wraps default(T), for example 0 or 0.0.
            _value = new T();
        }

        /// <summary>
        /// Constructor for the GenericNumericTypeBase.
        /// </summary>
        /// <param name="value">Native value of type <code>&lt;T&gt;</code> 
        /// that is to be wrapped by this instance of the class. The value will be stored as a 
        /// private data member (boxed) in this instance. 
        /// 
        /// This constructor wraps <code>value</code> in an instance of the type
        /// <code>GenericNumericTypeBase&lt;T&gt;</code>.
        /// 
        /// After using this constructor to access the wrapped data, one can use the<see cref="Value"/>
        /// property.
        /// 
        /// After using this constructor to access the wrapped string value, one can use the
        /// <see cref="ToString"/> method.
        /// </param> 
        protected GenericNumericTypeBase(T value)
        {
            // T is a struct, so value is never null and this check always passes.
            DbC.RequireParameterNotNull(this, value);

            _value = value;
        }

        /// <summary>
        /// Value that the GenericNumericTypeBase&lt;T&gt; instance contains. 
        /// </summary>
        /// <value>Native value of type &lt;T&gt;.</value>
        public T Value
        {
            get { return _value; }
        }
        
        /// <summary>
        /// Returns the value of a GenericNumericTypeBase&lt;T&gt; instance as an object.
        /// </summary>
        /// <value>Native value of type &lt;T&gt;, boxed.</value>
        public override object BoxedValue
        {
            get { return _value; }
        }

        /// <summary>
        /// Retrieves the hash code which need to be generated for the I32Value
        /// </summary>
        /// <param name="customHashFields">ArrayList of hash fields which need to be appended.</param>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(_value);
        }

        /// <summary>
        /// Serializes the value from a I32Value to a string.
        /// </summary>
        /// <param name="e">The xml element to which the I32Value need to be serialized</param>
        public override void Serialize(XmlElement e)
        {
            // Uses the invariant culture, so 1.5 is written as "1.5" and never as "1,5", whatever
            // the machine's culture.
            e.InnerText = (string)Convert.ChangeType(Value, typeof(String), CultureInfo.InvariantCulture);
        }

        protected T DeserializeInternal(XmlElement e)
        {
            // Must use the same invariant culture as Serialize, or the text cannot be read back on
            // machines with another culture.
            return (T)Convert.ChangeType(e.InnerText, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
