using System;
using System.ComponentModel;
using System.Xml;

namespace BrinoLin.BasicDataTypes
{
    /**Wrapper class for holding an integer  
       *@ingroup gBasicTypesInternal
       ***********/
    [Serializable]
    public class I32Value : GenericNumericTypeBase<int>
    {
        // you can construct a class with this contructor without passing any valid data, this consctructor is needed by XML Serializer
        /**
         * @brief  You normally don't use the parameterless constructor
         * This constructor is needed by the .NET Framework to implement its general XML
         * serialization functionality. 
         * 
        **/
        [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public I32Value()
        {
        }

        /**
         * @brief  Constructor 
         * 
         * @param  value Native integer value that is to be wrapped by this instance of I32Value. 
         *
         * This constructor wraps value in an instance of the type I32Value.
         * 
        **/          
        public I32Value(int value)
            : base(value)
        {
        }
        
        /**
         * @brief  Converts the xml string into a i32value representation
         * 
         * @param  e xml element which can be deserilialized using xml reader to create I32Value instance 
         * 
        **/          
        public override Object Deserialize(XmlElement e)
        {
            // The element's text is parsed with the invariant culture, so "1234" reads the same on
            // every machine. Text outside the Int32 range or not a number makes the conversion
            // throw instead of returning a default.
            return new I32Value(DeserializeInternal(e));
        }

        /**
         * Default instance of the I32Value class is used.
         */
        public static readonly I32Value DefaultInstance = new I32Value();
    }
}
