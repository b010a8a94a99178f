using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace BrinoLin.BasicDataTypes
{
    /**Wrapper class for holding a culture  
       *@ingroup gBasicTypesInternal
       ***********/
    [Serializable]
    public class CultureInfoValue : GenericValueBase<CultureInfo>, IPersistenceSerializer
    {
        /**
         * @brief  Constructor for the CultureInfoValue class 
         *
         * This constructor is needed by the .NET Framework 
         * to implement its general XML serialization functionality. 
         * 
         * You normally don't use the parameterless constructor.
        **/
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true)]
        public CultureInfoValue()
            : base(DefaultValue)
        {
        }

        /**
         * @brief  Constructor for the CultureInfoValue class 
         * 
         * @param culture
         * 
        **/        
        public CultureInfoValue(CultureInfo culture)
            : base(culture)
        {
        }

        /**
         * @brief  Constructor for the CultureInfoValue class 
         * 
         * @param lcid Culture descriptor
         * 
        **/        
        public CultureInfoValue(int lcid)
            : base(new CultureInfo(lcid))
        {
        }

        /**
         * @brief  Constructor for the CultureInfoValue class 
         * 
         * @param name Culture descriptor in a string format
         * 
        **/        
        public CultureInfoValue(string name)
            : base(new CultureInfo(name))
        {
        }
        
        /**
        * @brief  Getter for the fecthing the local ID.
        * 
        * @param void
        * 
        * @return int
        * 
        **/        
        public int LCID
        {
            // Example: the culture "de-DE" gives LCID 1031.
            get { return Value.LCID; }
        }

        /**
         * @brief Serializes the CultureInfoValue into XML element
         * 
         * @param e XMLElement where the Culture info value xml
         * should be serialized to.
        **/        
        public void Serialize(XmlElement e)
        {
            // Stores the culture name. The invariant culture has an empty name, and the empty
            // string read back gives the invariant culture again.
            e.InnerText = Value.Name;
        }

        /**
         * @brief Deserializes the CoDIA CultureInfoValue object from the supplied xml
         * 
         * @param e XMLElement where the Culture info xml
         * should be deserialized from.
        **/                
        public Object Deserialize(XmlElement e)
        {
            // An unknown name throws a CultureNotFoundException.
            return new CultureInfoValue(e.InnerText);
        }

        /**
         * @brief  This method is used in copy and clone operator 
         * 
         * @param void
         * 
         * @return object
        **/        
        public override object Clone()
        {
            return new CultureInfoValue(CloneInternal());
        }
        
        /**
         * @brief  The invariant culture is used as the default value
         *
         * @return CultureInfo                
        **/                
        private static readonly CultureInfo DefaultValue = CultureInfo.InvariantCulture;            

        /// <summary>
        /// Returns the default instance of the class.
        /// </summary>		
        public static readonly CultureInfoValue DefaultInstance = new CultureInfoValue(DefaultValue);
    }
}
