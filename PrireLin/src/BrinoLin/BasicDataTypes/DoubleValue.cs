using System;
using System.ComponentModel;
using System.Xml;

namespace BrinoLin.BasicDataTypes
{
    /**Wrapper class for holding a double value.  
       *@ingroup gBasicTypesInternal
       ***********/
    [Serializable]
    public class DoubleValue : GenericNumericTypeBase<double>
    {
        /// <summary>
        /// Constructor for serialization.
        /// </summary>
        /// <remarks>You normally don't use the parameterless constructor</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
        public DoubleValue()
        {
        }

        ///<summary>
        ///Constructor for the DoubleValue class.
        ///Constructs a <see cref="DoubleValue"/> with the specified <paramref name="value"/>
        ///</summary>
        ///<param name="value">This parameter it to state the value required, that is wrapped by the DoubleValue class.
        /// We use it like a double type variable.
        /// <example>
        /// DoubleValue DValue = new DoubleValue(value);
        /// </example>
        /// </param>
        public DoubleValue(Double value)
            : base(value)
        {
        }

        /// <summary>
        /// Serializes the value from a DoubleValue to a base64 xml string.
        /// </summary>
        /// <param name="e">The xml element to which the DoubleValue need to be serialized</param>
        public override void Serialize(XmlElement e)
        {
            // The raw IEEE bytes are written as Base64, so NaN, infinities and every bit of the
            // value come back exactly; the text cannot be read by a person.
            e.InnerText = Convert.ToBase64String(BitConverter.GetBytes(Value));
        }

        ///<summary>
        ///Deserializes the value specified inxml element to a DoubleValue object.
        ///Deserializes the DoubleValue from Xml string and returns a DoubleValue object
        ///</summary>
        ///<param name="e">
        ///This parameter gives the xml element,from which the DoubleValue need to deserialized from.
        ///</param>        
        ///<returns>
        ///This method will give the DoubleValue object deserialized from the passed xml element.
        ///</returns>
        public override object Deserialize(XmlElement e)
        {
            // Byte order follows BitConverter, so the text only reads back correctly on a machine
            // with the same endianness.
            return new DoubleValue(BitConverter.ToDouble(Convert.FromBase64String(e.InnerText), 0));
        }

        /// <summary>
        /// Use this Empty instance instead of creating an empty instance again and again in the
        /// set lines. Use this Empty variable as the common default Empty instance for the entire life time of the
        /// application.
        /// </summary>		
        public static readonly DoubleValue DefaultInstance = new DoubleValue();
    }
}
