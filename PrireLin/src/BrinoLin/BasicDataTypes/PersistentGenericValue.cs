using System;
using System.ComponentModel;
using System.Xml;

namespace BrinoLin.BasicDataTypes
{
    /// <summary>
    /// Generic wrapper class for holding any implementation of ICloneable that also implements IPersistenceSerializer.
    /// </summary>
    [Serializable]
    public sealed class PersistentGenericValue<T> : GenericValueBase<T>, IPersistenceSerializer where T : class, ICloneable, IPersistenceSerializer, new()
    {
        /// <summary>
        /// Constructor for serialization.
        /// </summary>
        /// <remarks>You normally don't use the parameterless constructor</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true)]
        public PersistentGenericValue()
            : base(DefaultValue)
        {
        }

        /// <summary>
        /// Constructor for the PersistenceGenericValue class.
        /// </summary>
        /// <param name="value">The value that this class represents.</param>
        public PersistentGenericValue(T value)
            : base(value)
        {
        }

        /// <summary>
        /// Serializes the underlying data.
        /// </summary>
        /// <param name="e">The <see cref="XmlElement"/> representing the parent xml node of the serialized <seealso cref="PersistentGenericValue{T}"/></param>
        public void Serialize(XmlElement e)
        {
            // Serialize the embedded data directly into the XmlElement passed to us. This will ensure a flat structure
            T data = Value;
            // No wrapper element is added, so the XML looks the same as when T is serialized on
            // its own.
            data.Serialize(e);
        }

        /// <summary>
        /// Deserializes the specified value.
        /// </summary>
        /// <param name="e">The xml element to deserialize from</param>
        /// <returns>The deserialized instance</returns>
        public Object Deserialize(XmlElement e)
        {
            // DefaultValue serves only as a deserializer; if the result is not a T, null is passed
            // to the constructor and fails its contract check.
            T value = DefaultValue.Deserialize(e) as T;

            return new PersistentGenericValue<T>(value);
        }

        /// <summary>
        /// This method is used in copy and clone operator.
        /// </summary>
        /// <returns>A copy of this instance</returns>
        public override object Clone()
        {
            return new PersistentGenericValue<T>(CloneInternal());
        }

        /// <summary>
        /// returns the default instance of the class
        /// </summary>		
        public static T DefaultValue = new T();

        /// <summary>
        /// Returns the default instance of the class.
        /// </summary>		
        public static readonly PersistentGenericValue<T> DefaultInstance = new PersistentGenericValue<T>(DefaultValue);
    }
}
