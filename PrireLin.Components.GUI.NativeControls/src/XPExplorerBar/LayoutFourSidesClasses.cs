/*
 * Stores four integer side widths in the order left, top, right, bottom, where a negative stored
 * value marks a side as unset and the public properties report such a side as 0. Equality,
 * hashing, and binary and XML serialization work on the raw stored values, so an unset side stays
 * distinct from a zero one. The converter lets designers and property grids edit an instance as a
 * list-separated string or as four sub-properties. For generated code it emits an
 * InstanceDescriptor naming the four-int constructor. Derived classes supply the concrete instance
 * and type through two abstract methods.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;

namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar {
    #region LayoutFourSidesBaseClass
    [Serializable]
    public abstract class LayoutFourSidesBaseClass : ISerializable, IXmlSerializable {
        /// <summary>
        /// Raw values; only the constructors and deserialization can store a negative here, because
        /// every property setter clamps to 0.
        /// </summary>
        private int left;
        private int right;
        private int top;
        private int bottom;

        #region public member
        /// <summary>
        /// The default state is all sides -1, which IsEmpty reports as true.
        /// </summary>
        public LayoutFourSidesBaseClass() : this(-1, -1, -1, -1) { }
        public LayoutFourSidesBaseClass(int left, int top, int right, int bottom) {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int Left {
            // Example: on a new default instance Left returns 0; setting Left to -5 stores 0,
            // after which IsEmpty is false.
            get { return Math.Max(left, 0); }
            set { left = Math.Max(value, 0); }
        }
        public int Right {
            get { return Math.Max(right, 0); }
            set { right = Math.Max(value, 0); }
        }
        public int Top {
            get { return Math.Max(top, 0); }
            set { top = Math.Max(value, 0); }
        }
        public int Bottom {
            get { return Math.Max(bottom, 0); }
            set { bottom = Math.Max(value, 0); }
        }

        /// <summary>Returns true if all four sides are set to -1</summary>
        [Browsable(false)]
        public bool IsEmpty {
            // Any negative value counts, not only -1; a single side set through a property, even
            // to 0, makes the instance non-empty.
            get { return left < 0 && right < 0 && top < 0 && bottom < 0; }
        }
        #endregion public member

        #region Implemenation of Equity (based on the GotDotNet Black Box Recipe at http://www.gotdotnet.com/team/libraries/recipes/viewRecipe.aspx?recipeId=145 )

        public override bool Equals(object obj) {
            // The exact runtime types must match, so a Margin and a Padding with identical sides
            // are never equal.
            if (obj == null || obj.GetType() != GetType()) {
                return false;
            }

            LayoutFourSidesBaseClass info = (LayoutFourSidesBaseClass)obj;
            // Compares raw fields: a side stored as -1 and one stored as 0 both read as 0 through
            // the properties, yet they make the objects unequal.
            return (info.left == left && info.top == top && info.right == right & info.bottom == bottom);
        }

        public override int GetHashCode() {
            // The top, right and bottom values are shifted by 13, 26 and 7 bits before the XOR, so
            // equal values on different sides do not cancel out; for example, top=1 alone gives
            // 8192, while left=1 alone gives 1.
            return (left) ^ (top << 13 | top >> 19) ^ (right << 26 | right >> 6) ^ (bottom << 7 | bottom >> 25);
        }

        public static bool operator ==(LayoutFourSidesBaseClass left, LayoutFourSidesBaseClass right) {
            // Two null references compare equal, and a null left operand equals only null;
            // otherwise Equals decides, returning false for a null right operand.
            if (ReferenceEquals(left, null)) {
                return ReferenceEquals(right, null);
            }
            return left.Equals(right);
        }
        public static bool operator !=(LayoutFourSidesBaseClass left, LayoutFourSidesBaseClass right) {
            return !(left == right);
        }
        #endregion Implemenation of Equity

        #region ISerializable members
        /// <summary>
        /// deserialize member data for this object
        /// </summary>
        protected LayoutFourSidesBaseClass(SerializationInfo info, StreamingContext context) {
            // This constructor does not chain to the -1 defaults, so any of the four entries
            // absent from the stream leaves its field at 0; unknown entry names are skipped.
            SerializationInfoEnumerator e = info.GetEnumerator();
            if (e != null) {
                while (e.MoveNext()) {
                    SerializationEntry entry = e.Current;
                    switch (entry.Name) {
                        case "Left": left = info.GetInt32(entry.Name); break;
                        case "Top": top = info.GetInt32(entry.Name); break;
                        case "Right": right = info.GetInt32(entry.Name); break;
                        case "Bottom": bottom = info.GetInt32(entry.Name); break;
                    }
                }
            }
        }

        /// <summary>
        /// serialize member data for this object
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            // Raw fields are written, so unset sides round-trip as -1 and IsEmpty survives
            // serialization.
            info.AddValue("Left", left);
            info.AddValue("Right", right);
            info.AddValue("Top", top);
            info.AddValue("Bottom", bottom);
        }
        #endregion ISerializable members

        #region IXmlSerializable members
        public System.Xml.Schema.XmlSchema GetSchema() {
            // No schema is provided; the XML shape is defined only by WriteXml and ReadXml.
            return null;
        }

        /// <summary>
        /// serialize member data for this object
        /// </summary>
        public void WriteXml(XmlWriter writer) {
            // One child element per side, holding text from int.ToString in the current culture,
            // which ReadXml parses back with Convert.ToInt32 under the current culture.
            writer.WriteElementString("Left", left.ToString());
            writer.WriteElementString("Top", top.ToString());
            writer.WriteElementString("Right", right.ToString());
            writer.WriteElementString("Bottom", bottom.ToString());
        }

        /// <summary>
        /// deserialize member data for this object
        /// </summary>
        public void ReadXml(XmlReader reader) {
            bool reading = true;
            // Each recognised element's text is read into its field, and a side with no element
            // keeps its previous value. The first node with another name ends the loop, and
            // ReadEndElement then requires the reader to be at an end tag. Non-numeric text makes
            // Convert.ToInt32 throw.
            while (reading && reader.Read()) {
                switch (reader.Name) {
                    case "Left": left = Convert.ToInt32(reader.ReadString()); break;
                    case "Top": top = Convert.ToInt32(reader.ReadString()); break;
                    case "Right": right = Convert.ToInt32(reader.ReadString()); break;
                    case "Bottom": bottom = Convert.ToInt32(reader.ReadString()); break;
                    default:
                        // we are done reading
                        reading = false;
                        break;
                }
            }
            reader.ReadEndElement();
        }
        #endregion IXmlSerializable members
    }
    #endregion LayoutFourSidesBaseClass

    #region Generic class converter
    /// <summary>
    /// Subclasses provide only a fresh instance and their exact type; all conversion logic is
    /// shared.
    /// </summary>
    public abstract class LayoutFourSidesConverterBaseClass : TypeConverter {
        protected abstract LayoutFourSidesBaseClass GetClassInstance();
        protected abstract Type GetClassType();

        #region TypeConverter Members

        protected LayoutFourSidesConverterBaseClass() {
        }

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType) {
            // Only string sources are added here; any other source type is left to the base
            // TypeConverter.
            if (sourceType == typeof(string)) {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType) {
            // InstanceDescriptor is what designer code serialization requests; string output is
            // already covered by the base class.
            if (destinationType == typeof(InstanceDescriptor)) {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value) {
            if (value is string) {
                // Empty or whitespace-only text yields null rather than an exception.
                string text = ((string)value).Trim();
                if (text.Length == 0) {
                    return null;
                }

                if (culture == null) {
                    culture = CultureInfo.CurrentCulture;
                }

                // Every character of the culture's list separator splits the text; with "," the
                // text "1, 2, 3, 4" gives four parts, which int.Parse accepts despite the leading
                // spaces. int.Parse uses the current culture, not the culture argument.
                char[] sep = culture.TextInfo.ListSeparator.ToCharArray();
                string[] items = text.Split(sep);
                // Any part count other than four yields null instead of an exception; a
                // non-numeric part makes int.Parse throw.
                if (items.Length != 4) {
                    return null;
                }

                LayoutFourSidesBaseClass res = GetClassInstance();
                // Values go through the clamping setters, so "-1, 0, 0, 0" produces Left 0 and a
                // non-empty instance.
                res.Left = int.Parse(items[0]);
                res.Top = int.Parse(items[1]);
                res.Right = int.Parse(items[2]);
                res.Bottom = int.Parse(items[3]);

                return res;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
            if (destinationType == null) {
                throw new ArgumentNullException("destinationType");
            }

            if (destinationType == typeof(string) && value is LayoutFourSidesBaseClass) {
                LayoutFourSidesBaseClass border = (LayoutFourSidesBaseClass)value;

                if (culture == null) {
                    culture = CultureInfo.CurrentCulture;
                }

                // Sides are read through the getters, so unset sides print as 0; with a ","
                // separator an Empty instance becomes "0, 0, 0, 0", which ConvertFrom can parse
                // back.
                string sep = culture.TextInfo.ListSeparator + " ";
                TypeConverter numberConverter = TypeDescriptor.GetConverter(typeof(int));
                string[] args = new string[4];
                int nArg = 0;

                args[nArg++] = numberConverter.ConvertToString(context, culture, border.Left);
                args[nArg++] = numberConverter.ConvertToString(context, culture, border.Top);
                args[nArg++] = numberConverter.ConvertToString(context, culture, border.Right);
                args[nArg++] = numberConverter.ConvertToString(context, culture, border.Bottom);

                return string.Join(sep, args);
            }


            // Only the converter's own exact type qualifies; the public (int,int,int,int)
            // constructor is found by reflection, and if it is missing, control falls through to
            // the base conversion.
            if (destinationType == typeof(InstanceDescriptor) && value != null && value.GetType() == GetClassType()) {
                Type[] ctorParams = new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) };
                ConstructorInfo ctor = GetClassType().GetConstructor(ctorParams);

                if (ctor != null) {
                    LayoutFourSidesBaseClass border = (LayoutFourSidesBaseClass)value;
                    // Argument order matches the constructor's parameters left, top, right,
                    // bottom; because the getters clamp, a side stored as -1 is emitted as 0.
                    object[] ctorValues = new object[] { border.Left, border.Top, border.Right, border.Bottom };
                    return new InstanceDescriptor(ctor, ctorValues);
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object CreateInstance(System.ComponentModel.ITypeDescriptorContext context, IDictionary propertyValues) {
            // Rebuilds an instance from the four sub-property values a property grid collects
            // after one of them is edited; each value is cast straight to int and passes through
            // its clamping setter.
            LayoutFourSidesBaseClass res = GetClassInstance();
            res.Left = (int)propertyValues["Left"];
            res.Top = (int)propertyValues["Top"];
            res.Right = (int)propertyValues["Right"];
            res.Bottom = (int)propertyValues["Bottom"];

            return res;
        }

        /// <summary>
        /// Returning true makes the property grid call CreateInstance to produce a new object
        /// instead of changing sub-properties in place.
        /// </summary>
        public override bool GetCreateInstanceSupported(System.ComponentModel.ITypeDescriptorContext context) {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
            // Sub-properties are taken from the base class and ordered Left, Top, Right, Bottom,
            // the same order the string form uses.
            return TypeDescriptor.GetProperties(typeof(LayoutFourSidesBaseClass), attributes).Sort(new string[] { "Left", "Top", "Right", "Bottom" });
        }

        public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context) {
            return true;
        }
        #endregion TypeConverter Members
    }
    #endregion Geneic class converter
}
