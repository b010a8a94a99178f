/*
 * Holds one value of a struct type T, meant for enums, on top of GenericEnumValueBase. Deserialize
 * reads an XML element into a new instance and leaves this one unchanged. DefaultInstance holds
 * default(T) and is meant to be used in place of the parameterless constructor.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace BrinoLin.BasicDataTypes
{
    [Serializable]
    public sealed class GenericEnumValue<T> : GenericEnumValueBase<T> where T : struct
    {
        /// <summary>
        /// Hidden and marked obsolete; DefaultInstance is meant to replace it, though serializers
        /// may still call it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
        public GenericEnumValue()
        {
        }

        public GenericEnumValue(T value)
            : base(value)
        {
        }

        /// <summary>
        /// Copies only the wrapped value; passing null throws NullReferenceException at
        /// value.Value.
        /// </summary>
        public GenericEnumValue(GenericEnumValue<T> value)
            : base(value.Value)
        {
        }

        public override object Deserialize(XmlElement e)
        {
            // Returns a fresh instance built from the base's parsed value rather than changing
            // this one.
            return new GenericEnumValue<T>(DeserializeInternal(e));
        }

        /// <summary>
        /// Built once per closed type T from new T(), the zero value of the struct.
        /// </summary>
        public static readonly GenericEnumValue<T> DefaultInstance = new GenericEnumValue<T>(new T());
    }
}
