using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;

namespace BrinoLin.BasicDataTypes
{
    /**Base class for wrapper classes holding an enum value
       *@ingroup gBasicTypesInternal
       ***********/
    [Serializable]
    public abstract class GenericEnumValueBase<T> : CoDIAValue, IPersistenceSerializer where T : struct
    {
        private readonly T _value;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
        protected GenericEnumValueBase()
        {
            _value = new T();
        }

        protected GenericEnumValueBase(T value)
        {
            _value = value;
        }

        public T Value
        {
            get { return _value; }
        }

        public override object BoxedValue
        {
            get { return _value; }
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(_value);
        }

        /// <summary>
        /// Writes the enum value by name (flags as a comma separated list of names).
        /// </summary>
        public virtual void Serialize(XmlElement e)
        {
            e.InnerText = _value.ToString();
        }

        public abstract object Deserialize(XmlElement e);

        /// <summary>
        /// Reads a value written by <see cref="Serialize"/>; a plain number is accepted as well.
        /// </summary>
        protected T DeserializeInternal(XmlElement e)
        {
            return (T)Enum.Parse(typeof(T), e.InnerText, false);
        }
    }
}
