using System;
using System.ComponentModel;
using System.Xml;

namespace BrinoLin.BasicDataTypes
{
    /**Wrapper class for holding a string
       *@ingroup gBasicTypesInternal
       ***********/
    [Serializable]
    public sealed class StringValue : GenericValueBase<string>, IPersistenceSerializer
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
        public StringValue()
            : base(string.Empty)
        {
        }

        public StringValue(string value)
            : base(value)
        {
        }

        public override object Clone()
        {
            // Strings are immutable, so the copy may share the text.
            return new StringValue(Value);
        }

        /// <summary>
        /// True when the value holds no text.
        /// </summary>
        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(Value); }
        }

        public void Serialize(XmlElement e)
        {
            e.InnerText = Value;
        }

        public object Deserialize(XmlElement e)
        {
            return new StringValue(e.InnerText);
        }

        public static readonly StringValue DefaultInstance = new StringValue(string.Empty);
    }
}
