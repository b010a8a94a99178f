/*
 * One entry of a bit-flag enumeration list: a 32-bit flag value with a label, help text, an image,
 * and visible and selectable flags. IsContainedIn tests whether any of the entry's bits are set in
 * a given value. The Combine methods OR bits together, either into a new entry that keeps this
 * entry's texts and flags, or, for a list of entries, into a plain U32Value.
 */
using System;
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
namespace PrireLin.DataTypes
{
  [Serializable]
  public class BitEnumerationListEntry : CustomHashDataServiceParameterBase, ICloneable
  {
    private readonly U32Value _value;
    private LocalizedStringValue _label;
    private LocalizedStringValue _help;
    private LocalizedImageValue _image;
    private bool _visible;
    private bool _selectable;

    /// <summary>
    /// The default is an empty label and help, value 0, visible and selectable. Value 0 shares no
    /// bit with any value, so IsContainedIn is false for it.
    /// </summary>
    public BitEnumerationListEntry()
      : this(LocalizedStringValue.Empty, LocalizedStringValue.Empty, 0, true, true)
    {
    }

    public BitEnumerationListEntry(LocalizedStringValue label, LocalizedStringValue help, uint value)
      : this(label, help, value, true, true)
    {
    }

    public BitEnumerationListEntry(LocalizedStringValue label, LocalizedStringValue help, uint value, bool visible)
      : this(label, help, value, visible, true)
    { }

    /// <summary>
    /// Chains to the full constructor with LocalizedImageValue.Empty as the image.
    /// </summary>
    public BitEnumerationListEntry(LocalizedStringValue label, LocalizedStringValue help, uint value, bool visible, bool selectable)
      : this(label, LocalizedImageValue.Empty, help, value, visible, selectable)
    {
      _label = label;
      _help = help;
      _value = new U32Value(value);
      _visible = visible;
      _selectable = selectable;
    }

    public BitEnumerationListEntry(LocalizedStringValue label, LocalizedImageValue image, LocalizedStringValue help, uint value, bool visible, bool selectable)
    {
      _label = label;
      _image = image;
      _help = help;
      _value = new U32Value(value);
      _visible = visible;
      _selectable = selectable;
    }

    public override string ToString()
    {
      return _label.DefaultText;
    }

    #region ICloneable
    /// <summary>
    /// MemberwiseClone is shallow: the clone shares the label, help, image and U32Value objects
    /// with this entry.
    /// </summary>
    public object Clone()
    {
      return MemberwiseClone();
    }
    #endregion

    public LocalizedStringValue Label
    {
      get { return _label; }
      set { _label = value; }
    }

    public LocalizedImageValue Image
    {
      get { return _image; }
      set { _image = value; }
    }

    public LocalizedStringValue Help
    {
      get { return _help; }
      set { _help = value; }
    }

    public U32Value Value
    {
      get { return _value; }
    }

    public bool Visible
    {
      get { return _visible; }
      set { _visible = value; }
    }

    public bool Selectable
    {
      get { return _selectable; }
      set { _selectable = value; }
    }

    public bool IsContainedIn(CoDIAValue value)
    {
      // Only a U32Value is accepted, and its Value is passed on to the uint overload.
      DbC.Require(this, value is U32Value, "BitEnumerationListEntry can only check against U32Values");
      return IsContainedIn((value as U32Value).Value);
    }

    public bool IsContainedIn(uint value)
    {
      // This is true when at least one bit overlaps, not only when all do. For example, an entry
      // of 0b0110 checked against 0b0100 gives 0b0100, which is true.
      return ((_value.Value & value) != 0);
    }

    public BitEnumerationListEntry Combine(BitEnumerationListEntry entry)
    {
      DbC.RequireParameterNotNull(this, entry);
      return Combine(entry.Value.Value);
    }

    public BitEnumerationListEntry Combine(uint value)
    {
      // For example, an entry with value 0x1 combined with 0x4 gives a new entry with 0x5 and the
      // same texts, image and flags. This entry keeps 0x1.
      return new BitEnumerationListEntry(_label, _image, _help, _value.Value | value, _visible, _selectable);
    }

    public static U32Value Combine(IList<BitEnumerationListEntry> entries)
    {
      DbC.RequireParameterNotNull(typeof(BitEnumerationListEntry), entries);
      // Starting at 0 means an empty list yields a U32Value of 0.
      uint result = 0;
      foreach (BitEnumerationListEntry entry in entries)
      {
        result = result | entry.Value.Value;
      }
      return new U32Value(result);
    }

    #region IU32ListEntryValue Members
    /// <summary>
    /// The image is not among the hash fields, so entries that differ only in their image hash
    /// alike.
    /// </summary>
    protected override void OnGetHashData(System.Collections.ArrayList customHashFields)
    {
      customHashFields.Add(_label);
      customHashFields.Add(_help);
      customHashFields.Add(_value);
      customHashFields.Add(_visible);
      customHashFields.Add(_selectable);
    }
    #endregion
  }
}
