using BrinoLin.Frameworks.BasicDataObjects.Framework;
using System;

namespace BrinoLin.Frameworks.BasicDataObjects
{
    /// <summary>
    /// Numeric data objects compare by their current values.
    /// </summary>
    public abstract class Numeric : SimpleBasicDataObjectBase, IComparable
    {
        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Requires both values to implement IComparable and obj to be an IBasicObject;
            // otherwise it dereferences null.
            return (this.VariantValue as IComparable).CompareTo((obj as IBasicObject).VariantValue);
        }

        #endregion

        public override bool Equals(object obj)
        {
            // Objects of different concrete types are never equal, for example a U16 holding 5 and
            // an I32 holding 5.
            if ((obj == null) || (this.GetType() != obj.GetType())) {
                return false;
            }

            return (0 == this.CompareTo(obj));
        }

        public static bool operator ==(Numeric a, Numeric b)
        {
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null)) {
                return true;
            }

            // Same rule as Equals: both references must be non-null and of the same concrete type.
            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null) || (a.GetType() != b.GetType())) {
                return false;
            }

            return a.CompareTo(b) == 0;
        }

        public static bool operator !=(Numeric a, Numeric b)
        {
            return !(a == b);
        }

        public static bool operator <(Numeric a, Numeric b)
        {
            // Unlike ==, these operators do no null or type checks before comparing.
            return a.CompareTo(b) < 0;
        }

        public static bool operator >(Numeric a, Numeric b)
        {
            return a.CompareTo(b) > 0;
        }

        public override int GetHashCode()
        {
            // The hash follows the current value, so it changes when the value is written.
            return VariantValue.GetHashCode();
        }
    }

    public class U16DataObject : Numeric
    {
        /// <summary>
        /// Creates a type instance with a default value of 0
        /// </summary>
        public U16DataObject()
        {
            _value = BrinoLin.BasicDataTypes.U16Value.DefaultInstance;
            // Default is always the type's default instance, whatever the startup value.
            DefaultValue = BrinoLin.BasicDataTypes.U16Value.DefaultInstance;
        }

        /// <summary>
        /// Creates a type instance with the given initial startup value
        /// </summary>
        public U16DataObject(System.UInt16 value)
        {
            _value = new BrinoLin.BasicDataTypes.U16Value(value);
            // The startup value only sets the current value; the default stays the type default,
            // for example new U16DataObject(7) has Value 7 and Default 0.
            DefaultValue = BrinoLin.BasicDataTypes.U16Value.DefaultInstance;
        }

        /// <summary>
        /// Direct access to the value stored in the instance.
        /// Actual type of stored object is interchangable.
        /// </summary>
        /// <remarks><para>If retrieved via this method, value is already copied</para></remarks>
        public UInt16 Value
        {
            get {
                return ((BrinoLin.BasicDataTypes.U16Value)VariantValue).Value;
            }
            set {
                // Goes through VariantValue, so the type check and observer notification apply.
                this.VariantValue = new BrinoLin.BasicDataTypes.U16Value(value);
            }
        }

        public UInt16 Default
        {
            get {
                return ((BrinoLin.BasicDataTypes.U16Value)this.DefaultValue).Value;
            }
            set {
                this.DefaultValue = new BrinoLin.BasicDataTypes.U16Value(value);
            }
        }
    }

    public class I32DataObject : Numeric
    {
        /// <summary>
        /// Creates a type instance with a default value of 0
        /// </summary>
        public I32DataObject()
        {
            _value = BrinoLin.BasicDataTypes.I32Value.DefaultInstance;
            DefaultValue = BrinoLin.BasicDataTypes.I32Value.DefaultInstance;
        }

        /// <summary>
        /// Creates a type instance with the given initial startup value
        /// </summary>
        public I32DataObject(System.Int32 value)
        {
            _value = new BrinoLin.BasicDataTypes.I32Value(value);
            // As for U16: the constructor argument does not change the default.
            DefaultValue = BrinoLin.BasicDataTypes.I32Value.DefaultInstance;
        }

        /// <summary>
        /// Direct access to the value stored in the instance.
        /// Actual type of stored object is interchangable.
        /// </summary>
        /// <remarks><para>If retrieved via this method, value is already copied</para></remarks>
        public Int32 Value
        {
            get {
                return ((BrinoLin.BasicDataTypes.I32Value)VariantValue).Value;
            }
            set {
                VariantValue = new BrinoLin.BasicDataTypes.I32Value(value);
            }
        }

        public Int32 Default
        {
            get {
                return ((BrinoLin.BasicDataTypes.I32Value)DefaultValue).Value;
            }
            set {
                DefaultValue = new BrinoLin.BasicDataTypes.I32Value(value);
            }
        }
    }
}
