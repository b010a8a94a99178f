/*
 * Adapts a LocalizedString data value for read-only text display. Writes arrive through the Value
 * setter, including the observer update for the adapter's own value. The setter resolves the
 * display text once through resourceManager and caches it in currentStringValue, which StringValue
 * then returns. Text cannot be typed back: StringValue's setter throws, StringValueWritable
 * reports false, and ValidateContent accepts everything.
 */
using System;
using System.Text;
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
  public class LocalizedStringAdapter : DataTypeAdapterBase, ITextAdapter
  {
    #region Private Fields

    private LocalizedString currentValue;
    /// <summary>
    /// Cache of the resolved text. It is refreshed only when the Value setter commits, so it shows
    /// the lookup made at that moment.
    /// </summary>
    private string currentStringValue = "";

    #endregion Private Fields




    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="LocalizedStringAdapter"/> class.
    /// </summary>
    public LocalizedStringAdapter()
      : this(null, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LocalizedStringAdapter"/> class.
    /// </summary>
    /// <param name="ownerDataPathProvider">The owner data path provider.</param>
    /// <param name="ownerDataStateProvider">The owner data state provider.</param>
    public LocalizedStringAdapter(IDataPathProvider ownerDataPathProvider, IDataStateProvider ownerDataStateProvider)
      : base(ownerDataPathProvider, ownerDataStateProvider)
    {
      currentValue = DefaultValue;
      ValidationEnabled = false; // Whole validation is concerning.
    }

    #endregion Constructor




    #region Data Type Members 

    #region Protected Properties

    #region DefaultValue

    protected virtual LocalizedString DefaultValue
    {
      get { return LocalizedString.Empty; }
    }

    #endregion DefaultValue

    #endregion Protected Properties

    #endregion Data Type Members




    #region ITextAdapter Members 

    #region Properties 

    #region Value

    public LocalizedString Value
    {
      get
      {
        // Null before the first initialization or while the state is not compliant. Otherwise it
        // is the stored LocalizedString.
        if (!parameterState.WasInitialized || !parameterState.IsDataTypeCompliant)
          return null;

        return currentValue;
      }
      set
      {
        if (!parameterState.IsInitialized)
          throw new InvalidOperationException("Setting value of an uninitialized datatype adapter is not allowed!");

        LocalizedString value2Set = value ?? DefaultValue; // value2Set cannot be null!

        // LocalizedString.Equals decides whether the value changed. An equal value still commits
        // while the state is non-compliant or before first initialization, and that also
        // re-resolves the text.
        if (!value2Set.Equals(currentValue) ||
            !parameterState.IsDataTypeCompliant ||
            !parameterState.WasInitialized)
        {
          currentValue = value2Set;
          // The text is resolved here rather than on every StringValue read, so each committed
          // change costs one resource lookup.
          currentStringValue = resourceManager.GetString(currentValue);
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
        if (!parameterState.IsInitialized || !parameterState.IsDataTypeCompliant)
          return null;

        return currentStringValue;
      }
      // Always throws. Callers have to check StringValueWritable, which reports false.
      set { throw new NotSupportedException("Setting plain string value is not supported!");  }
    }

    #endregion StringValue

    #region StringValueWritable

    public bool StringValueWritable
    {
      get { return false; }
    }

    #endregion StringValueWritable

    #region StringSortValue

    public object StringSortValue
    {
      // Sorts by the resolved text, not by the LocalizedString itself, and is null whenever
      // StringValue is.
      get { return StringValue; }
    } 

    #endregion StringSortValue

    #endregion Properties

    #endregion ITextAdapter Members




    #region Protected Overridden Methods

    #region GetCurrentValue

    protected override CoDIAValue GetCurrentValue()
    {
      return new LocalizedStringValue(currentValue);
    }

    #endregion GetCurrentValue

    #region ObserverValueChanged

    protected override bool ObserverValueChanged(
      BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
    {
      bool needsDataChecking = false;
      validationParamaterChanged = false;
      int clientRef = updateEvent.ClientReference;

      // Any other reference is ignored. needsDataChecking is never set, so this method always
      // returns false.
      if (clientRef == unchecked((int) 0x80000001))
      {
        // Object itself! (=Value)
        LocalizedStringValue cv = updateEvent.Value as LocalizedStringValue;
        if (cv == null)
        {
          DbC.Fail(this,
            string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'",
                          typeof(LocalizedStringValue), updateEvent.Value.GetType()), null);
        }

        // Uses the setter, so the initialization check, the change test and the text lookup all
        // apply to updates from the data source.
        Value = cv.Value;
      }

      return needsDataChecking;
    }

    #endregion ObserverValueChanged

    #region ValidateContent

    protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
    {
      // Always valid and compliant, because no typed text exists that could fail a check.
      isDataTypeCompliant = true;
      isValid = true;
    }

    #endregion ValidateContent

    #endregion Protected Overridden Methods  
  }
}
