using System;
using BrinoLin.BasicDataTypes;

namespace PrireLin.DataTypes
{
    /// <summary>
    /// Entry of a list of enumerated values.
    /// </summary>
    [Serializable]
    public class EnumerationListEntry : ICloneable
    {
        #region Private members

        /// <summary>
        /// Numeric representation of the value.
        /// </summary>
        private readonly I32Value _value;

        /// <summary>
        /// Localized label, e.g. as buttons or descriptors in a config file.
        /// </summary>
        private LocalizedStringValue _label;

        /// <summary>
        /// Localized help text for engineers to understand the enumerated entry better.
        /// </summary>
        private LocalizedStringValue _help;

        /// <summary>
        /// Localized image for the enumerated entry.
        /// </summary>
        private LocalizedImageValue _image;

        /// <summary>
        /// Flag indicating that the entry should be visible, e.g. in control panels.
        /// </summary>
        private bool _visible;

        /// <summary>
        /// Flag indicating that the entry may be selected, e.g. in a combo-box.
        /// </summary>
        private bool _selectable;

        #endregion

        #region Constructors

        /// <summary>
        /// <para>
        /// Creates an enumerated list entry.
        /// </para>
        /// </summary>
        public EnumerationListEntry()
            : this(LocalizedStringValue.Empty, LocalizedImageValue.Empty, LocalizedStringValue.Empty, 0, true, true)
        {
        }

        /// <summary>
        /// <para>
        /// Creates an enumerated list entry.
        /// </para>
        /// </summary>
        /// <param name="image">Localized image for the enumerated entry.</param>
        /// <param name="help">Localized help text for engineers to understand the enumerated entry better.</param>
        /// <param name="value">Numeric representation of the value.</param>
        public EnumerationListEntry(LocalizedImageValue image, LocalizedStringValue help, int value)
            : this(LocalizedStringValue.Empty, image, help, value, true, true)
        {
        }

        /// <summary>
        /// <para>
        /// Creates an enumerated list entry.
        /// </para>
        /// </summary>
        /// <param name="image">Localized image for the enumerated entry.</param>
        /// <param name="help">Localized help text for engineers to understand the enumerated entry better.</param>
        /// <param name="value">Numeric representation of the value.</param>
        /// <param name="visible">Flag indicating that the entry should be visible, e.g. in control panels.</param>
        public EnumerationListEntry(LocalizedImageValue image, LocalizedStringValue help, int value, bool visible)
            : this(LocalizedStringValue.Empty, image, help, value, visible, true)
        {
        }

        /// <summary>
        /// <para>
        /// Creates an enumerated list entry.
        /// </para>
        /// </summary>
        /// <param name="label">Localized label, e.g. as buttons or descriptors in a config file.</param>
        /// <param name="help">Localized help text for engineers to understand the enumerated entry better.</param>
        /// <param name="value">Numeric representation of the value.</param>
        public EnumerationListEntry(LocalizedStringValue label, LocalizedStringValue help, int value)
            : this(label, LocalizedImageValue.Empty, help, value, true, true)
        {
        }

        /// <summary>
        /// <para>
        /// Creates an enumerated list entry.
        /// </para>
        /// </summary>
        /// <param name="label">Localized label, e.g. as buttons or descriptors in a config file.</param>
        /// <param name="value">Numeric representation of the value.</param>
        public EnumerationListEntry(LocalizedStringValue label, int value)
            : this(label, LocalizedImageValue.Empty, LocalizedStringValue.Empty, value, true, true)
        {
        }

        /// <summary>
        /// <para>
        /// Creates an enumerated list entry.
        /// </para>
        /// </summary>
        /// <param name="label">Localized label, e.g. as buttons or descriptors in a config file.</param>
        /// <param name="value">Numeric representation of the value.</param>
        /// <param name="visible">Flag indicating that the entry should be visible, e.g. in control panels.</param>
        public EnumerationListEntry(LocalizedStringValue label, int value, bool visible)
            : this(label, LocalizedImageValue.Empty, LocalizedStringValue.Empty, value, visible, true)
        {
        }

        /// <summary>
        /// <para>
        /// Creates an enumerated list entry.
        /// </para>
        /// </summary>
        /// <param name="label">Localized label, e.g. as buttons or descriptors in a config file.</param>
        /// <param name="help">Localized help text for engineers to understand the enumerated entry better.</param>
        /// <param name="value">Numeric representation of the value.</param>
        /// <param name="visible">Flag indicating that the entry should be visible, e.g. in control panels.</param>
        public EnumerationListEntry(LocalizedStringValue label, LocalizedStringValue help, int value, bool visible)
            : this(label, LocalizedImageValue.Empty, help, value, visible, true)
        {
        }

        /// <summary>
        /// <para>
        /// Creates an enumerated list entry.
        /// </para>
        /// </summary>
        /// <param name="label">Localized label, e.g. as buttons or descriptors in a config file.</param>
        /// <param name="image">Localized image for the enumerated entry.</param>
        /// <param name="help">Localized help text for engineers to understand the enumerated entry better.</param>
        /// <param name="value">Numeric representation of the value.</param>
        public EnumerationListEntry(LocalizedStringValue label, LocalizedImageValue image, LocalizedStringValue help,
                                    int value)
            : this(label, image, help, value, true, true)
        {
        }

        /// <summary>
        /// <para>
        /// Creates an enumerated list entry.
        /// </para>
        /// </summary>
        /// <param name="label">Localized label, e.g. as buttons or descriptors in a config file.</param>
        /// <param name="image">Localized image for the enumerated entry.</param>
        /// <param name="help">Localized help text for engineers to understand the enumerated entry better.</param>
        /// <param name="value">Numeric representation of the value.</param>
        /// <param name="visible">Flag indicating that the entry should be visible, e.g. in control panels.</param>
        public EnumerationListEntry(LocalizedStringValue label, LocalizedImageValue image, LocalizedStringValue help,
                                    int value, bool visible)
            : this(label, image, help, value, visible, true)
        {
        }

        /// <summary>
        /// <para>
        /// Creates an enumerated list entry.
        /// </para>
        /// </summary>
        /// <param name="label">Localized label, e.g. as buttons or descriptors in a config file.</param>
        /// <param name="help">Localized help text for engineers to understand the enumerated entry better.</param>
        /// <param name="value">Numeric representation of the value.</param>
        /// <param name="visible">Flag indicating that the entry should be visible, e.g. in control panels.</param>
        /// <param name="selectable">Flag indicating that the entry may be selected, e.g. in a combo-box.</param>
        public EnumerationListEntry(LocalizedStringValue label, LocalizedStringValue help, int value, bool visible,
                                    bool selectable)
            : this(label, LocalizedImageValue.Empty, help, value, visible, selectable)
        {
        }

        /// <summary>
        /// <para>
        /// Creates an enumerated list entry.
        /// </para>
        /// </summary>
        /// <param name="label">Localized label, e.g. as buttons or descriptors in a config file.</param>
        /// <param name="image">Localized image for the enumerated entry.</param>
        /// <param name="help">Localized help text for engineers to understand the enumerated entry better.</param>
        /// <param name="value">Numeric representation of the value.</param>
        /// <param name="visible">Flag indicating that the entry should be visible, e.g. in control panels.</param>
        /// <param name="selectable">Flag indicating that the entry may be selected, e.g. in a combo-box.</param>
        public EnumerationListEntry(LocalizedStringValue label, LocalizedImageValue image, LocalizedStringValue help,
                                    int value, bool visible, bool selectable)
        {
            _label = label;
            _image = image;
            _help = help;
            // The int is wrapped once. Value has no setter, and the field is readonly.
            _value = new I32Value(value);
            _visible = visible;
            _selectable = selectable;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Returns a string declaring this entry object.
        /// </summary>
        public override string ToString()
        {
            // Throws if the label was set to null.
            return _label.DefaultText;
        }

        /// <summary>
        /// Localized label, e.g. as buttons or descriptors in a config file.
        /// </summary>
        public LocalizedStringValue Label
        {
            get { return _label; }
            set { _label = value; }
        }

        /// <summary>
        /// Localized help text for engineers to understand the enumerated entry better.
        /// </summary>
        public LocalizedStringValue Help
        {
            get { return _help; }
            set { _help = value; }
        }

        /// <summary>
        /// Localized image for the enumerated entry.
        /// </summary>
        public LocalizedImageValue Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// Numeric representation of the value.
        /// </summary>
        public I32Value Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Flag indicating that the entry should be visible, e.g. in control panels.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        /// <summary>
        /// Flag indicating that the entry may be selected, e.g. in a combo-box.
        /// </summary>
        public bool Selectable
        {
            get { return _selectable; }
            set { _selectable = value; }
        }

        /// <summary>
        /// Checks if another object is equal to this one.
        /// </summary>
        /// <param name="obj">Object to check against.</param>
        /// <returns>true if equal.</returns>
        public override bool Equals(object obj)
        {
            // Exact type match is required, so a derived instance never equals a base instance.
            if ((obj == null) || (GetType() != obj.GetType()))
            {
                return false;
            }

            EnumerationListEntry o = obj as EnumerationListEntry;

            // Null members are equal only to null. Otherwise equality is delegated to each value's
            // Equals.
            if (_label != null ? !_label.Equals(o._label) : o._label != null) return false;
            if (_help != null ? !_help.Equals(o._help) : o._help != null) return false;
            if (_image != null ? !_image.Equals(o._image) : o._image != null) return false;
            if (_value != null ? !_value.Equals(o._value) : o._value != null) return false;
            if (!_visible.Equals(o._visible)) return false;
            if (!_selectable.Equals(o._selectable)) return false;
            return true;
        }

        /// <summary>
        /// Returns the hash code value for this object.
        /// </summary>
        /// <returns>a 32 bit hash code</returns>
        public override int GetHashCode()
        {
            // The visible and selectable flags are left out of the hash. Entries that differ only
            // in those flags hash the same but are not equal, which still satisfies the hash
            // contract.
            int hashCode = 0;

            if (_label != null)
            {
                hashCode ^= _label.GetHashCode();
            }

            if (_help != null)
            {
                hashCode ^= _help.GetHashCode();
            }

            if (_image != null)
            {
                hashCode ^= _image.GetHashCode();
            }

            if (_value != null)
            {
                hashCode ^= _value.GetHashCode();
            }

            return hashCode;
        }

        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns>an exact copy of this object</returns>
        public object Clone()
        {
            // The copy is shallow, so it shares the label, help, image and value instances with
            // the original.
            return MemberwiseClone();
        }

        #endregion
    }
}
