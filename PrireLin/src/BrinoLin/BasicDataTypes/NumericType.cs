/*
 * Abstract base for numeric wrappers: subclasses supply XML persistence, and ordering compares the
 * wrapped values through their boxed forms.
 */
using System;
using System.Xml;

namespace BrinoLin.BasicDataTypes
{
    /**Base class for wrapper classes holding a numeric value  
       *@ingroup gBasicTypesInternal
       ***********/
    [Serializable]
    public abstract class NumericType : CoDIAValue, IPersistenceSerializer, IComparable
    {
        public abstract void Serialize(XmlElement e);
        public abstract Object Deserialize(XmlElement e);
        #region IComparable Members
        public int CompareTo(object obj)
        {
            // The argument must be a CoDIAValue, and both boxed values should share one comparable
            // type.
            return (BoxedValue as IComparable).CompareTo((obj as CoDIAValue).BoxedValue);
        }
        #endregion

    }
}
