using System;
using System.ComponentModel;
using System.Xml;

namespace BrinoLin.BasicDataTypes {
    /// <summary>
    /// This is a byte array.
    /// </summary>
    [Serializable]
    public class ByteArrayValue : GenericPrimitiveArrayTypeBase<byte>, IPersistenceSerializer {
        /// <summary>
        /// Initializes a new instance of the <see cref="ByteArrayValue"/> class.
        /// </summary>
        [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ByteArrayValue() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ByteArrayValue"/> class based upon
        /// the specified byte array.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="cloneValue">if set to <c>true</c> [clone value].</param>
        public ByteArrayValue(byte[] value, bool cloneValue = false)
            : base(value, cloneValue) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ByteArrayValue"/> class based upon
        /// the specified values.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="length">The length.</param>
        public ByteArrayValue(byte[] value, int offset, int length)
            : base(value, offset, length) {
        }

        /// <summary>
        /// Serializes the data of this class instance into the specified persistence context.
        /// </summary>
        /// <param name="e">The persistence context.</param>
        public void Serialize(XmlElement e) {
            // Stored as base64 so arbitrary bytes become valid XML text.
            e.InnerText = Convert.ToBase64String(Value);
        }

        /// <summary>
        /// Deserializes the specified persistence context to create a new instance of the original class.
        /// </summary>
        /// <param name="e">The persistence context.</param>
        public object Deserialize(XmlElement e) {
            // Returns a new instance and leaves this one unchanged. Empty element text decodes to
            // an empty array; text that is not valid base64 throws a FormatException.
            return new ByteArrayValue(Convert.FromBase64String(e.InnerText));
        }

        /// <summary>
        /// Returns a cloned instance of this class.
        /// </summary>
        public override object Clone() {
            // Takes ClonedValue and passes false, so the array is not copied a second time by the
            // constructor.
            return new ByteArrayValue(ClonedValue, false);
        }

        /// <summary>
        /// IBasicDataAccess substitutes null values with this value
        /// </summary>
        public static readonly ByteArrayValue DefaultInstance = new ByteArrayValue(DefaultValue);
    }
}
