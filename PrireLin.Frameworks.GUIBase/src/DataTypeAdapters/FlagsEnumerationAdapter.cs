using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;
using PrireLin.DataTypes;
using DesignByContract = BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
  /// <summary>
  /// Specialized class for handling bit enumerations.
  /// </summary>
  public class FlagsEnumerationAdapter : DataTypeAdapterBase, ITextAdapter, IFlagsListAdapter,
    IListAdapterBase
  {
    /// <summary>
    /// This is the raw flags value. The mask is applied when it is read through Value, and bits
    /// hidden by the mask are kept separately in maskedBits.
    /// </summary>
    private uint currentValue;
    /// <summary>
    /// This is the OR of every listed bit that passes the mask. Until a list arrives, or after a
    /// reset, all bits count as allowed.
    /// </summary>
    private uint listMask = UInt32.MaxValue;
    private uint mask = UInt32.MaxValue;
    private string separatorString = " + ";
    /// <summary>
    /// Bits of the observed value that lie outside the mask. They are merged back in
    /// GetCurrentValue so that writing the value does not clear bits owned by other adapters
    /// sharing the same value.
    /// </summary>
    private uint maskedBits = 0;
    private bool bitEnumerationListChanged;
    private List<BitEnumerationAdapterListEntry> bitEnumerationListEntries =
      new List<BitEnumerationAdapterListEntry>();

    private static readonly object Event_ListChanged = new object();

    /// <summary>
    /// These IDs are the client references passed in observer updates and used to route each update
    /// in ObserverValueChanged.
    /// </summary>
    private enum SubscriptionID
    {
      // Subscription id under which the adapter's own value is reported
      Value = -2147483647,
      BitEnumerationList = 1,
    }

    /// <summary>
    /// Secondary ctor - required by VS designer.
    /// </summary>
    public FlagsEnumerationAdapter()
      : this(null, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FlagsEnumerationAdapter"/> class.
    /// </summary>
    /// <param name="ownerDataPathProvider">The owner data path provider.</param>
    /// <param name="ownerDataStateProvider">The owner data state provider.</param>
    public FlagsEnumerationAdapter(
        IDataPathProvider ownerDataPathProvider,
        IDataStateProvider ownerDataStateProvider)
      : base(ownerDataPathProvider, ownerDataStateProvider)
    {
      // The value is always 0, as soon as it has been touched in some way.
      currentValue = DefaultValue;

      // Validation starts out disabled for this adapter.
      ValidationEnabled = false;
    }

    #region Public Properties
    /// <summary>
    /// Gets the default value. If in any circumstance the value is null or
    /// can otherwise not be determined (because not available), the value is
    /// set to the default value which is returned by this property.
    /// </summary>
    /// <value>The devault value.</value>
    protected virtual uint DefaultValue
    {
      get
      {
        return 0;
      }
    }

    /// <summary>
    /// Gets or sets the adapters value. This should only be used internally
    /// by <see cref="FlagsEnumerationAdapter"/>. When implementing a control, use
    /// <see cref="StringValue"/> and/or <see cref="ListValues"/> to address the values.
    /// </summary>
    /// <value>The value.</value>
    public uint? Value
    {
      get
      {
        // An adapter that is uninitialized or not datatype-compliant reports null instead of a
        // possibly invalid number.
        if (!parameterState.WasInitialized || !parameterState.IsDataTypeCompliant)
        {
          return null;
        }

        // Take the bit mask into account
        return currentValue & mask;
      }
      set
      {
        if (!parameterState.IsInitialized)
        {
          throw new InvalidOperationException("Setting value of an uninitialized" +
            " datatype adapter is not allowed!");
        }

        // A null value is stored as DefaultValue, which is 0 here.
        uint val = value.HasValue ? (uint)value : DefaultValue;

        // The change is also raised when the value is equal but the adapter was previously
        // uninitialized or not compliant, so the state gets refreshed.
        if (val != currentValue || !parameterState.WasDataTypeCompliant ||
          !parameterState.WasInitialized)
        {
          currentValue = val;
          CoreValueChanged();
        }
      }
    }

    /// <summary>
    /// Gets the default alignment for setting a text into this adapter's control.
    /// </summary>
    /// <value>The alignment.</value>
    public HorizontalAlignment DefaultStringAlignment
    {
      get
      {
        // Always align to the left
        return HorizontalAlignment.Left;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the text, returned by <see cref="StringValue"/> should
    /// be word-wrapped by the control or not.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if default is applied; otherwise, <c>false</c>.
    /// </value>
    public bool DefaultWordWrap
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Gets the adapter's string value.
    /// </summary>
    /// <remarks>In contrast to <see cref="Value"/> this also supports
    /// displaying rendered data types which are not directly editable.</remarks>
    /// <value>The adapters string value.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string StringValue
    {
      get
      {
        if (!parameterState.IsInitialized)
        {
          return null;
        }
        StringBuilder sb = new StringBuilder();
        foreach (BitEnumerationAdapterListEntry e in bitEnumerationListEntries)
        {
          // An entry is listed if any of its bits is set. An entry that covers several bits
          // therefore shows up even when only some of them are set.
          if ((currentValue & e.Value) != 0)
          {
            sb.Append(e.Label);
            sb.Append(separatorString);
          }
        }
        // truncate the last separator
        if (sb.Length > 0)
        {
          // Only the trailing separator is removed. For example, "A + B + " becomes "A + B". With
          // no bits set, the result is an empty string, not null.
          sb.Remove(sb.Length - separatorString.Length, separatorString.Length);
        }

        return sb.ToString();
      }
      set
      {
        throw new NotSupportedException("Setting plain string value is not supported!");
      }
    }

    /// <summary>
    /// Gets a value indicating whether the value is directly editable and there for
    /// the <see cref="StringValue"/> might be set (for some adapters, this will never be
    /// true).
    /// </summary>
    /// <remarks>
    /// If writable, the <see cref="StringValue"/> might be assigned to.
    /// </remarks>
    /// <value>
    /// 	<c>true</c> if string value is writable; otherwise, <c>false</c>.
    /// </value>
    public bool StringValueWritable
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets a value which may be used to sort data adapters by the adapters string value.
    /// </summary>
    /// <value>The object (may be the string or any other comparable value) used for sorting.</value>
    public object StringSortValue
    {
      get
      {
        return StringValue;
      }
    }
    #endregion

    #region IListAdapter members
    #region Public Properties
    /// <summary>
    /// Gets the list each entry of which is represented by an UInt32 values
    /// combining all currently set bit enumerations.
    /// </summary>
    /// <seealso cref="List"/>
    /// <value>The list of combined UInt32 values.</value>
    public object[] ListValues
    {
      get
      {
        // Collect the values of all list elements which are currently in use
        List<object> val = new List<object>();
        foreach (BitEnumerationAdapterListEntry e in this.bitEnumerationListEntries)
        {
          if ((currentValue & e.Value) != 0)
          {
            val.Add(e.Value);
          }
        }
        return val.ToArray();
      }
      set
      {
        if (value == null)
        {
          // Null is rejected, but an empty array is accepted and clears all bits to 0.
          throw new ArgumentOutOfRangeException("value", "value must not be null!");
        }

        uint val = 0;
        foreach (object o in value)
        {
          // Elements must be exactly UInt32. Boxed ints or other numeric types are rejected, not
          // converted.
          if (o == null || o.GetType() != typeof(UInt32))
          {
            throw new ArgumentOutOfRangeException("value", "array elements have to be of" +
              " type UInt32!");
          }
          val |= (uint)o;
        }
        this.Value = val;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the values can be modified and thus the
    /// <see cref="ListValues"/> property might be used to set one or multiple values.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if list values are writable; otherwise, <c>false</c>.
    /// </value>
    public bool ListValuesWritable
    {
      get
      {
        return true; // The turned bits can be set using the list interface!
      }
    }

    /// <summary>
    /// Gets an array of <see cref="IListAdapterEntry"/> objects each describing
    /// one UInt32 value which is supported by the datatype.
    /// </summary>
    /// <remarks>This is one of the list properties, which are used to represent
    /// arrays and enumeration data in an appropriate way. Choose the list property
    /// depending on the control to use. E.g. a <see cref="ListBox"/> could use
    /// this property to represent a bit enumeration array using all available bit enum
    /// values (descriptions and values), while a textbox simply uses the <see cref="ListValues"/>
    /// property to represent a list of numbers without their descriptions.</remarks>
    /// <seealso cref="ITextAdapter"/>
    /// <seealso cref="IListAdapterBase"/>
    /// <seealso cref="ListValues"/>
    /// <value>An array of <see cref="IListAdapterEntry"/> objects.</value>
    public IList<IListAdapterEntry> List
    {
      get
      {
        // Filter out all invisible entries
        List<IListAdapterEntry> returnList = new List<IListAdapterEntry>();
        foreach (BitEnumerationAdapterListEntry e in bitEnumerationListEntries)
        {
          if (e.Visible)
          {
            returnList.Add(e);
          }
        }
        return returnList;
      }
    }

    /// <summary>
    /// Occurs whenever one of the list properties has been changed.
    /// </summary>
    /// <seealso cref="ITextAdapter"/>
    /// <seealso cref="IListAdapterBase"/>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public event EventHandler ListChanged
    {
      add { Events.AddHandler(Event_ListChanged, value); }
      remove { Events.RemoveHandler(Event_ListChanged, value); }
    }

    /// <summary>
    /// Raises the ListChanged event.
    /// </summary>
    protected virtual void OnListChanged()
    {
      // Only raise the event for initialized adapters
      if (!parameterState.IsInitialized) return;
      EventHandler handler = Events[Event_ListChanged] as EventHandler;

      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }
    #endregion
    #endregion

    #region IFlagsListAdapter Members

    /// <summary>
    /// Gets the current entries.
    /// </summary>
    /// <value>The current entries.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IList<BitEnumerationAdapterListEntry> CurrentEntries
    {
      get
      {
        List<BitEnumerationAdapterListEntry> resultList =
          new List<BitEnumerationAdapterListEntry>();

        foreach (BitEnumerationAdapterListEntry entry in bitEnumerationListEntries)
        {
          if ((entry.Value & currentValue) != 0)
          {
            resultList.Add(entry);
          }
        }

        return resultList;
      }
    }

    #endregion

    #region Public Properties
    /// <summary>
    /// Gets or sets the value mask. Those bits that are set to 1 in the value mask are 
    /// converted to the string value. Other bits are left unchanged. The default is
    /// 4294967295 (0xffffffff) which leads to all bits beeing effectively used. This
    /// property may be used to allow using more than one 
    /// <see cref="FlagsEnumerationAdapter"/> and/or <see cref="Enumeration32Adapter"/>
    /// with the same value and make the <see cref="StringValue"/> property return 
    /// the combined string.
    /// </summary>
    /// <value>The mask.</value>
    [DefaultValue(UInt32.MaxValue)]
    public long Mask
    {
      get
      {
        return mask;
      }
      set
      {
        // The value is a long so that the full UInt32 range can be expressed, and anything outside
        // 0..UInt32.MaxValue is rejected.
        if (value < 0 || value > UInt32.MaxValue)
        {
          throw new ArgumentOutOfRangeException("Mask", value, "Must be between " +
            UInt32.MinValue.ToString() + " and " + UInt32.MaxValue.ToString());
        }

        // The mask can only change while the adapter is uninitialized, because maskedBits and the
        // entry list were derived from the old mask.
        if (parameterState.IsInitialized)
        {
          throw new InvalidOperationException("Mask must not be set when the" +
            " control has a value assigned! Set DataPathValid to false, change" +
            " the mask, and set it to true again to change the mask.");
        }
        mask = Convert.ToUInt32(value);
      }
    }

    /// <summary>
    /// Gets or sets the separator string. This will be used to separate multiple
    /// values returned by <see cref="StringValue"/>.
    /// </summary>
    /// <value>The separator string.</value>
    [DefaultValue(" + ")]
    public string SeparatorString
    {
      get
      {
        return separatorString;
      }
      set
      {
        if (value != separatorString)
        {
          separatorString = value;
          // Changing the separator changes StringValue, so initialized adapters notify their
          // listeners.
          if (parameterState.IsInitialized)
          {
            OnValueChanged();
          }
        }
      }
    }
    #endregion

    #region CoreValueClass
    /// <summary>
    /// Gets the actual value of this adapter. By default, this calls <see cref="Value"/>.
    /// Write an overridden method, if the <see cref="Value"/> property is not suitable to
    /// return a <see cref="CoDIAValue"/>.
    /// </summary>
    /// <value>The current value or null, if the value can not be determined by this adapter.</value>
    protected override CoDIAValue GetCurrentValue()
    {
      // The bits outside the mask that were stored on the last update are merged back. For
      // example, with mask 0x0F, currentValue 0x05 and maskedBits 0x30, the result is 0x35.
      return new U32Value(currentValue | maskedBits);
    }
    #endregion

    #region Observer Members
    /// <summary>
    /// Gets called to enable the specialized <see cref="DataTypeAdapterBase"/> to add 
    /// additional required paths to the observer.
    /// </summary>
    /// <remarks>This method gets called when the adapter was initialized and before 
    /// any observer class events will be fired. Therefore, the additional observer 
    /// registrations will not raise initial updates.
    /// This is the appropriate place if any additional paths are required by the adapter.</remarks>
    /// <param name="parameterObserver"></param>
    protected override void AddObserver(Observer parameterObserver)
    {
      // Add the BitEnumList subscription
      parameterObserver.AddSubscription((int)SubscriptionID.BitEnumerationList,
        FullDataPath.Append(new DataPath("BitEnumerationList")));
    }
    /// <summary>
    /// Gets called when the observer data management object calls the 
    /// <see cref="CoDIA.Frameworks.GUIBase.DataManagement.DataObserver.UpdateStarted"/> method indicating that the system has just started
    /// processing <paramref name="updateEventCount"/> updates about the observed values.
    /// </summary>
    /// <param name="updateEventCount">The update event count.</param>
    protected override void ObserverUpdateStarted(int updateEventCount)
    {
      // This is reset for each batch so that ObserverUpdatesProcessed raises ListChanged only when
      // the list changed in that batch.
      this.bitEnumerationListChanged = false;
    }

    /// <summary>
    /// Gets called when the observer data management object calls the 
    /// <see cref="CoDIA.Frameworks.GUIBase.DataManagement.DataObserver.ValueChanged" /> method to 
    /// say that its observed values have just changed.
    /// </summary>
    /// <param name="updateEvent"></param>
    /// <param name="validationParamaterChanged">if set to <c>true</c> the adapter will
    /// be re-validated directly (false by default).</param>
    /// <returns>
    /// 	<c>true</c> if the range needs to be checked, i.e. the correct method of 
    /// <see cref="IDataTypeAdapter"/> has to be called.
    /// </returns>
    protected override bool ObserverValueChanged(
      BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
    {
      bool rangeCheckRequired = false;
      validationParamaterChanged = false;

      // Determine value for given id
      switch ((SubscriptionID)updateEvent.ClientReference)
      {
        case SubscriptionID.Value:
          // Get the value
          U32Value value = updateEvent.Value as U32Value;

          // After this contract failure, value is still null, and the next statement would
          // dereference it.
          if (value == null)
          {
            DesignByContract.DbC.Fail(
              this,
              string.Format(
              "Unexpected Datatype received in observer update. Expected '{0}'" +
              " but got '{1}'",
              typeof(U32Value), updateEvent.Value.GetType()));
          }

          // Mask-out unused bits for the value
          maskedBits = value.Value & ~mask;

          // Update value without these bits
          Value = value.Value & mask;
          break;
        case SubscriptionID.BitEnumerationList:
          BitEnumerationListValue list = updateEvent.Value as BitEnumerationListValue;

          if (list == null)
          {
            DesignByContract.DbC.Fail(
              this,
              string.Format(
              "Unexpected Datatype received in observer update. Expected '{0}'" +
              " but got '{1}'",
              typeof(BitEnumerationListValue), updateEvent.Value.GetType()));
          }

          // Update bit enumeration list
          UpdateBitEnumerationList(list);
          bitEnumerationListChanged = true;
          break;
      }
      return rangeCheckRequired;
    }

    /// <summary>
    /// Updates the bit list elements using all elements masked bits.
    /// </summary>
    /// <param name="list">The list.</param>
    private void UpdateBitEnumerationList(BitEnumerationListValue list)
    {
      // The list is rebuilt from scratch. Entries with no bit inside the mask are dropped entirely
      // and do not contribute to listMask.
      listMask = 0;
      bitEnumerationListEntries.Clear();

      for (int i = 0; i < list.Length; ++i)
      {
        if ((list.Value[i].Value.Value & mask) != 0)
        {
          // If at least one bit is not masked out...
          listMask |= list.Value[i].Value.Value;

          // Add entry
          bitEnumerationListEntries.Add(
            new BitEnumerationAdapterListEntry(list.Value[i], resourceManager));
        }
      }
    }

    /// <summary>
    /// Called by the observer object when all updates have been processed.
    /// </summary>
    protected override void ObserverUpdatesProcessed()
    {
      // Check, which of the bit enumeration list entries is currently set. This
      // is performed here, not within ObserverValueChanged, since the list
      // itself may change for other paths processed within the same session.
      foreach (BitEnumerationAdapterListEntry beae in bitEnumerationListEntries)
      {
        // Entries whose bits are set are forced visible, so that a value in use always appears in
        // List even if its entry was hidden.
        if ((beae.Value & currentValue) != 0 && !beae.Visible)
        {
          beae.Visible = true;

          // Mark as changed, such that the list changed event is raised
          bitEnumerationListChanged = true;
        }
      }

      // Raise changed event
      if (bitEnumerationListChanged)
      {
        OnListChanged();
      }
    }
    #endregion

    #region ValidatedAdapterBase
    /// <summary>
    /// Must validate the value's content.
    /// </summary>
    /// <param name="isValid">if set to <c>true</c> if is valid.</param>
    /// <param name="isDataTypeCompliant">if set to <c>true</c> if is within the specified range in 'DataType'.</param>
    protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
    {
      // Check if all bits set actually belong to the given bit enumeration
      // Otherwise, we generate a datatype error
      isDataTypeCompliant = (currentValue | listMask) == listMask;

      // Always set both together
      isValid = isDataTypeCompliant;
    }
    #endregion

    #region OnReseted
    /// <summary>
    /// Gets called when the adapter has been reset. Clears the bit enumeration list
    /// and the masks derived from it.
    /// </summary>
    protected override void OnReseted()
    {
      base.OnReseted();

      // After a reset, listMask allows every bit again, so validation accepts any value until a
      // new list arrives.
      listMask = UInt32.MaxValue;
      maskedBits = 0;

      bitEnumerationListEntries.Clear();
    }
    #endregion
  }
}
