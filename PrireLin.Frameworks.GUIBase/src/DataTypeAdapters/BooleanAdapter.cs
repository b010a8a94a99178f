/*
 * Presents a single bool through the text, image, checkbox and two-entry list interfaces of a GUI
 * data-type adapter. The bool lives in currentValue. currentStringValue holds free text typed
 * through StringValue until validation converts it or a Value write clears it. Each state's text
 * comes from a user string if set, else a device-model string, else
 * Boolean.TrueString/FalseString. Each state's image comes from a user image if set, else a
 * device-model image. The override setters compare the visible text, label or image before and
 * after. They raise ValueChanged or ListChanged only on a real change and only once the adapter is
 * initialized.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application;



namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
  /// <summary>
  /// This adapter covers 1:1 mappings of <see cref="BooleanValue"/>.
  /// </summary>
  public partial class BooleanAdapter : DataTypeAdapterBase, ITextAdapter, IImageAdapter, IBooleanAdapter, IListAdapter, IListAdapterBase
  {
    #region Private Fields

    /// <summary>
    /// The bool that Value, BoolValue, ListValue and ImageValue report. ValidateContent replaces it
    /// when currentStringValue matches a label or parses.
    /// </summary>
    private bool currentValue;
    private string currentStringValue; // null means use currentValue, else this String holds the custom-set value!
    /// <summary>
    /// Device-model fields are filled from observer updates. The user fields behind TrueImage,
    /// FalseImage, TrueString and FalseString take precedence over them when non-null.
    /// </summary>
    private Image deviceModelTrueImage;
    private Image deviceModelFalseImage;
    private Image userTrueImage;
    private Image userFalseImage;
    private string deviceModelTrueString;
    private string deviceModelFalseString;
    private string userTrueString;
    private string userFalseString;

    #endregion Private Fields




    #region Events

    /// <summary>
    /// Key under which ListChanged handlers are stored in Events. It is static, so every instance
    /// uses the same key object.
    /// </summary>
    private static readonly object Event_ListChanged = new object();

    #endregion Events




    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanAdapter"/> class.
    /// </summary>
    public BooleanAdapter()
      : this(null, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanAdapter"/> class.
    /// </summary>
    /// <param name="ownerDataPathProvider">The owner data path provider.</param>
    /// <param name="ownerDataStateProvider">The owner data state provider.</param>
    public BooleanAdapter(IDataPathProvider ownerDataPathProvider, IDataStateProvider ownerDataStateProvider)
      : base(ownerDataPathProvider, ownerDataStateProvider)
    {
      // Starts at DefaultValue, false unless a subclass overrides it. Value still reads null until
      // the parameter state reports initialization.
      currentValue = DefaultValue;
      ValidationEnabled = false; // Whole validation is concerning.
    }

    #endregion Constructor




    #region Data Type Members 

    #region Protected Properties

    #region DefaultValue

    /// <summary>
    /// Also used when null is written to Value, so the adapter never holds a third state.
    /// </summary>
    protected virtual bool DefaultValue
    {
      get { return false; }
    }

    #endregion DefaultValue

    #region UltimateTrueString

    /// <summary>
    /// Only null falls through to the next source. An empty user string is returned as the label,
    /// although ValidateContent ignores empty strings when matching typed text.
    /// </summary>
    protected string UltimateTrueString
    {
      get
      {
        if (userTrueString != null)
          return userTrueString;

        if (deviceModelTrueString != null)
          return deviceModelTrueString;

        return Boolean.TrueString;
      }
    }

    #endregion UltimateTrueString

    #region UltimateFalseString

    protected string UltimateFalseString
    {
      get
      {
        if (userFalseString != null)
          return userFalseString;

        if (deviceModelFalseString != null)
          return deviceModelFalseString;

        return Boolean.FalseString;
      }
    }

    #endregion UltimateFalseString

    #endregion Protected Properties

    #endregion Data Type Members




    #region ITextAdapter Members 

    #region Properties 

    #region Value

    public bool? Value
    {
      get
      {
        // Null before the first initialization, or while the last typed text was not accepted as a
        // bool. Otherwise it is the stored bool.
        if (!parameterState.WasInitialized ||
            !parameterState.IsDataTypeCompliant)
          return null;

        return currentValue;
      }
      set
      {
        if (!parameterState.IsInitialized)
          throw new InvalidOperationException("Setting value of an uninitialized datatype adapter is not allowed!");

        // Null is stored as DefaultValue, so with the default of false, writing null to an adapter
        // that holds true sets it to false.
        bool value2Set = value ?? DefaultValue; // Value2Set cannot be null at this point!

        // The same bool still commits when it has to discard an unmodified custom string, recover
        // from a non-compliant state or finish first initialization. Example: currentValue false
        // with unmodified text "abc" pending; writing false clears the text and calls
        // CoreValueChanged.
        if (value2Set != currentValue ||
            (!parameterState.IsModified && currentStringValue != null) ||
            !parameterState.WasDataTypeCompliant ||
            !parameterState.WasInitialized)
        {
          currentValue = value2Set;
          currentStringValue = null; // Always reset the custom String!
          CoreValueChanged();
        }
      }
    }

    #endregion Value 

    #region DefaultStringAlignment

    public HorizontalAlignment DefaultStringAlignment
    {
      get { return HorizontalAlignment.Left; }
    }

    #endregion DefaultStringAlignment

    #region DefaultWordWrap

    public bool DefaultWordWrap
    {
      get { return true; }
    }

    #endregion DefaultWordWrap

    #region StringValue

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string StringValue
    {   
      get
      {
        // Priority: null before initialization, then the raw custom text even if it is not a valid
        // bool, then the label for currentValue.
        if (!parameterState.WasInitialized)
          return null;

        if (currentStringValue != null)
          return currentStringValue;

        if (!currentValue)
          return UltimateFalseString;

        return UltimateTrueString;
      }
      set
      {
        if (!parameterState.IsInitialized)
          throw new InvalidOperationException("Setting value of an uninitialized datatype adapter is not allowed!");

        if (value == null)
          value = String.Empty; // .Net 2.0 will use DefaultValue of the StringValue property

        // Typing "" after a Value write counts as a change because null differs from "". The text
        // is kept verbatim and becomes a bool only in ValidateContent.
        if (value != currentStringValue)
        {
          currentStringValue = value;
          CoreValueChanged();
        }
      }
    }

    #endregion StringValue

    #region StringValueWritable

    public bool StringValueWritable
    {
      get { return true; }
    }

    #endregion StringValueWritable

    #region StringSortValue

    public object StringSortValue
    {
      // Sorts by the nullable bool rather than the displayed label, so renaming the labels does
      // not reorder rows.
      get { return Value; }
    } 

    #endregion StringSortValue

    #endregion Properties

    #endregion ITextAdapter Members 




    #region IBooleanAdapter Members 

    #region Public Properties 

    #region SupportsThreeState

    public bool SupportsThreeState 
    {
      get { return false; }
    }

    #endregion SupportsThreeState

    #region BoolValueWritable

    public bool BoolValueWritable
    {
      get { return true; }
    }


    #endregion BoolValueWritable

    #region BoolValue

    public bool BoolValue
    {
      // Returns currentValue even when Value would be null. Before initialization, for example, it
      // yields DefaultValue's false. The setter goes through Value and throws in that state.
      get { return currentValue; }
      set { Value = value; }
    }

    #endregion BoolValue

    #region BoolThreeStateValue

    /// <summary>
    /// Both accessors throw, which agrees with SupportsThreeState returning false.
    /// </summary>
    public PrireLin.Components.GUI.NativeControls.BooleanThreeState BoolThreeStateValue
    {
      get
      {
        throw new NotSupportedException("BoolThreeStateValue is not supported by BooleanAdapter!");
      }
      set
      {
        throw new NotSupportedException("BoolThreeStateValue is not supported by BooleanAdapter!");
      }
    }

    #endregion BoolThreeStateValue

    #endregion Public Properties 

    #endregion IBooleanAdapter Members 




    #region IImageAdapter Members

    #region Public Properties

    #region DefaultImageAlignment 

    public HorizontalAlignment DefaultImageAlignment
    {
      get { return HorizontalAlignment.Center; }
    }

    #endregion DefaultImageAlignment 

    #region ImageValue

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Image ImageValue
    {
      get
      {
        // Unlike StringValue, this ignores initialization and any custom string and follows
        // currentValue alone. It returns null when neither a user nor a device-model image is set
        // for the current state.
        if (currentValue)
        {
          // Image is TRUE!
          if (userTrueImage != null)
            return userTrueImage;

          return deviceModelTrueImage;
        }
        else
        {
          // Image is FALSE!
          if (userFalseImage != null)
            return userFalseImage;

          return deviceModelFalseImage;
        }
      }
    }

    #endregion ImageValue

    #region ImageAccessibleValue

    public object ImageAccessibleValue
    {
      // Boxes the nullable Value, so it is null whenever Value is.
      get { return Value; }
    }

    #endregion ImageAccessibleValue

    #endregion Public Properties

    #endregion IImageAdapter Members




    #region IListAdapter Members

    #region Public Properties

    #region ListValue

    public object ListValue
    {
      get
      {
        if (!parameterState.IsInitialized ||
            !parameterState.IsDataTypeCompliant)
          return null;

        return currentValue;
      }
      set
      {
        // An exact type check: null, or a non-bool such as the int 1 or the string "True", throws
        // instead of converting. A real bool goes through the Value setter.
        if (value == null || value.GetType() != typeof(bool))
          throw new ArgumentOutOfRangeException("value", "value has to be of type Boolean!");
        
        Value = (bool) value;
      }
    }

    #endregion ListValue

    #region ListValueWritable

    public bool ListValueWritable
    {
      get { return true; }
    }

    #endregion ListValueWritable

    #region ListChanges

    public event EventHandler ListChanged
    {
      add
      {
        Events.AddHandler(Event_ListChanged, value);
      }

      remove
      {
        Events.RemoveHandler(Event_ListChanged, value);
      }
    }

    #endregion ListChanges

    #region OnListChanged

    protected virtual void OnListChanged()
    {
      // Before initialization nothing is raised, even if handlers are attached.
      if (parameterState.IsInitialized)
      {
        EventHandler eh = Events[Event_ListChanged] as EventHandler;
        if (eh != null) eh.Invoke(this, EventArgs.Empty);
      }
    }

    #endregion OnListChanged

    #region List

    public IList<IListAdapterEntry> List
    {
      get
      {
        if (!parameterState.IsInitialized)
          return null;


        // A new array is built on every read, so each read picks up the current overrides. Each
        // entry keeps its label text from build time, so holders must re-read after ListChanged.
        return new IListAdapterEntry[]
        {
          // THIS ORDER DEFINES THE STANDARD SORTING (Up=TRUE, Down=FALSE)! DON'T CHANGE!
          new BooleanListAdapterEntry(true, UltimateTrueString),
          new BooleanListAdapterEntry(false, UltimateFalseString),
        };
      }
    }

    #endregion List

    #region FalseImage

    [DefaultValue((string) null)]
    [Category("Codia Appearance")]
    public Image FalseImage
    {
      get { return userFalseImage; }
      set
      {
        // Notifies only when the replaced image is the one ImageValue shows. For example, setting
        // FalseImage while the value is true raises nothing.
        if (!ReferenceEquals(value, userFalseImage))
        {
          Image oldImageValue = ImageValue;

          userFalseImage = value;

          if (parameterState.IsInitialized)
          {
            if (!ReferenceEquals(ImageValue, oldImageValue))
              OnValueChanged();
          }
        }
      }
    }

    #endregion FalseImage

    #region TrueImage

    [DefaultValue((string) null)]
    [Category("Codia Appearance")]
    public Image TrueImage
    {
      get { return userTrueImage; }
      set
      {
        // Same rule as FalseImage, for the true state: a change is visible only while currentValue
        // is true and no other user image sits in front of it.
        if (!ReferenceEquals(value, userTrueImage))
        {
          Image oldImageValue = ImageValue;

          userTrueImage = value;

          if (parameterState.IsInitialized)
          {
            if (!ReferenceEquals(ImageValue, oldImageValue))
              OnValueChanged();
          }
        }
      }
    }

    #endregion TrueImage

    #region FalseString

    [DefaultValue((string) null)]
    [Category("Codia Appearance")]
    public string FalseString
    {
      get { return userFalseString; }
      set
      {
        // Null is a legal value that hands the label back to the device-model string, or to
        // Boolean.FalseString when no device-model string is set.
        if (value != userFalseString)
        {
          // The previous text is compared so notification is raised only when the visible string
          // changes; the list is refreshed whenever the label of this state changes.
          string oldStringValue = StringValue;
          string oldLabel = UltimateFalseString;

          userFalseString = value;

          // Before initialization the field is still updated, but no event is raised.
          if (parameterState.IsInitialized)
          {
            if (StringValue != oldStringValue)
            {
              OnValueChanged();
            }
            if (UltimateFalseString != oldLabel)
            {
              OnListChanged();
            }
          }
        }
      }
    }

    #endregion FalseString

    #region TrueString

    [DefaultValue((string) null)]
    [Category("Codia Appearance")]
    public string TrueString
    {
      get { return userTrueString; }
      set
      {
        // Mirror of FalseString. The text notification needs currentValue true and no custom
        // string, while the label notification fires for any effective label change.
        if (value != userTrueString)
        {
          string oldStringValue = StringValue;
          string oldLabel = UltimateTrueString;

          userTrueString = value;

          if (parameterState.IsInitialized)
          {
            if (StringValue != oldStringValue)
            {
              OnValueChanged();
            }
            if (UltimateTrueString != oldLabel)
            {
              OnListChanged();
            }
          }
        }
      }
    }

    #endregion TrueString

    #region DeviceModelTrueString

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public string DeviceModelTrueString
    {
      // Read-only view of the text received through the subscription. Unlike TrueString and
      // FalseString, it cannot be set from outside.
      get { return deviceModelTrueString; }
    }

    #endregion DeviceModelTrueString

    #region DeviceModelFalseString

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public string DeviceModelFalseString
    {
      get { return deviceModelFalseString; }
    }

    #endregion DeviceModelFalseString

    #region DeviceModelTrueImage

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Image DeviceModelTrueImage
    {
      get { return deviceModelTrueImage; }
    }

    #endregion DeviceModelTrueImage

    #region DeviceModelFalseImage

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Image DeviceModelFalseImage
    {
      get { return deviceModelFalseImage; }
    }

    #endregion DeviceModelFalseImage

    #endregion Public Properties

    #endregion IListAdapter Members




    #region Public Overrides

    /// <summary>
    /// Value pair handed out by List. Both entries are always selectable, and neither field is
    /// changed after construction.
    /// </summary>
    private struct BooleanListAdapterEntry : IListAdapterEntry
    {
      #region Private Fields

      private bool listAdapterEntryValue;
      private string listAdapterEntryLabel;

      #endregion Private Fields




      #region Constructor

      public BooleanListAdapterEntry(bool listAdapterEntryValue, string listAdapterEntryLabel)
      {
        this.listAdapterEntryValue = listAdapterEntryValue;
        this.listAdapterEntryLabel = listAdapterEntryLabel;
      }

      #endregion Constructor




      #region IListAdapter Entry Members 

      #region ListAdapterEntryValue

      public object ListAdapterEntryValue
      {
        get { return listAdapterEntryValue; }
      }

      #endregion ListAdapterEntryValue

      #region ListAdapterEntryLabel

      public string ListAdapterEntryLabel
      {
        get { return listAdapterEntryLabel; }
      }

      #endregion ListAdapterEntryLabel

      #region ListAdapterEntrySelectable

      public bool ListAdapterEntrySelectable
      {
        get { return true; }
      }

      #endregion ListAdapterEntrySelectable

      #endregion IListAdapter Entry Members 
    }

    #endregion Public Overrides
  }
}
