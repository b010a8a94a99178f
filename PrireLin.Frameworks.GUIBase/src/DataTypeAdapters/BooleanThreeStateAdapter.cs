/*
 * Adapts a three-state boolean (True, Indeterminate, False) so it can be shown and edited as text,
 * as an image, as a checkbox and as a pick list. The committed state lives in currentValue. Text
 * typed by a user is held in currentStringValue until ValidateContent turns it back into a state,
 * or flags it as not data-type compliant. For each state, the label and image come from a user-set
 * value when one exists, else from a device-model value delivered through ObserverValueChanged and
 * looked up in the resource manager. Every setter compares the displayed text or image before and
 * after the change and raises ValueChanged only if it differs, and raises ListChanged when a list
 * label changes. Writing Value or StringValue throws until the base reports the adapter as
 * initialized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.DataAccess;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
	#region Class BooleanThreeStateAdapter

	/// <summary>
	/// One adapter serves five view interfaces, and all of them read the same currentValue,
	/// currentStringValue and label/image fields, so a change made through any one of them shows up
	/// in the others.
	/// </summary>
	public class BooleanThreeStateAdapter : DataTypeAdapterBase, ITextAdapter, IImageAdapter, IBooleanAdapter, IListAdapter, IListAdapterBase
	{
	   #region Constructors (2)

	      public BooleanThreeStateAdapter()
	         : this(null, null)
	      {}

	      /// <summary>
	      /// currentValue starts at DefaultValue; without this assignment the field would hold its
	      /// type's default value instead of the adapter's declared default. Both parameters may be
	      /// null, as the parameterless constructor passes.
	      /// </summary>
	      public BooleanThreeStateAdapter(IDataPathProvider ownerDataPathProvider, IDataStateProvider ownerDataStateProvider)
	         : base(ownerDataPathProvider, ownerDataStateProvider)
	      {
            currentValue = DefaultValue;
            ValidationEnabled = false;
	      }

	   #endregion Constructors

      #region Properties (41)

         /// <summary>
         /// Used by the constructor and whenever null is assigned to Value. A subclass can override
         /// it to start from another state.
         /// </summary>
         protected virtual BooleanThreeState DefaultValue { get { return BooleanThreeState.Indeterminate; } }

         /// <summary>
         /// Resolves the True label in priority order: user string, then device-model string, then
         /// Boolean.TrueString. Only null falls through, so an empty user string is returned as the
         /// label, even though ValidateContent skips empty labels when parsing typed text.
         /// </summary>
         protected string UltimateTrueString
         {
            get
            {
               if (userTrueString != null)
               {
                  return userTrueString;
               }
               else if (deviceModelTrueString != null)
               {
                  return deviceModelTrueString;
               }

               //fallback if both strings are null
               return Boolean.TrueString;
            }
         }

         /// <summary>
         /// The final fallback is the same literal that ValidateContent accepts, so this label
         /// converts back to Indeterminate when typed in.
         /// </summary>
         protected string UltimateIndeterminateString
         {
            get
            {
               if (userIndeterminateString != null)
               {
                  return userIndeterminateString;
               }
               else if (deviceModelIndeterminateString != null)
               {
                  return deviceModelIndeterminateString;
               }

               //fallback if both strings are null
               return "Indeterminate";
            }
         }

         /// <summary>
         /// The Boolean.FalseString fallback converts back to False through bool.TryParse in
         /// ValidateContent.
         /// </summary>
         protected string UltimateFalseString
         {
            get
            {
               if (userFalseString != null)
               {
                  return userFalseString;
               }
               else if (deviceModelFalseString != null)
               {
                  return deviceModelFalseString;
               }

               //fallback if both strings are null
               return Boolean.FalseString;
            }
         }

         #region IDataTypeAdapter members

            public BooleanThreeState? Value
            {
               // Returns null before the first initialization and whenever the last typed text
               // failed validation. BoolThreeStateValue, by contrast, returns currentValue without
               // these checks.
               get { return parameterState.WasInitialized && parameterState.IsDataTypeCompliant? (BooleanThreeState?) currentValue : null; }
               set {
                  if (!parameterState.IsInitialized) {
                     throw new InvalidOperationException("Setting value of an uninitialized datatype adapter is not allowed!");
                  }
                  // Assigning null selects DefaultValue; it does not clear the value.
                  var newValue = value ?? DefaultValue;
                  // The state is also pushed when it is unchanged, so that assigning a value
                  // always discards stale typed text. Example: the user types "maybe", validation
                  // marks it non-compliant, and Value is then set to True while currentValue is
                  // already True. The WasDataTypeCompliant test is false, so the text is dropped
                  // and CoreValueChanged runs.
                  if (newValue != currentValue || (!parameterState.IsModified && currentStringValue != null) || !parameterState.WasDataTypeCompliant || !parameterState.WasInitialized) {
                     currentValue = newValue;
                     // Clearing the pending text makes StringValue show the label of the new state
                     // again.
                     currentStringValue = null;
                     CoreValueChanged();
                  }
               }
            }

         #endregion IDataTypeAdapter members

         #region ITextAdapter members

            public HorizontalAlignment DefaultStringAlignment { get { return HorizontalAlignment.Left; } }

            public bool DefaultWordWrap { get { return true; } }

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [Browsable(false)]
            public string StringValue
            {
               // Pending typed text wins over the labels and is returned verbatim, even when it
               // did not parse. Only when no text is pending is the label of the current state
               // returned.
               get {
                  if (!parameterState.WasInitialized) {
                     return null;
                  } else if (currentStringValue != null) {
                     return currentStringValue;
                  } else if (currentValue == BooleanThreeState.True) {
                     return UltimateTrueString;
                  } else if (currentValue == BooleanThreeState.Indeterminate) {
                     return UltimateIndeterminateString;
                  } else {
                     return UltimateFalseString;
                  }
               }

               set
               {
                  if (!parameterState.IsInitialized) {
                     throw new InvalidOperationException("Setting value of an uninitialized datatype adapter is not allowed!");
                  }
                  // null is stored as an empty string, because a null currentStringValue means no
                  // pending text. Once stored, an empty string matches no label and fails
                  // bool.TryParse, so ValidateContent marks it non-compliant.
                  if (value == null) {
                     value = string.Empty;
                  }
                  // Only the text is stored here. currentValue changes only when ValidateContent
                  // parses the text.
                  if (value != currentStringValue) {
                     currentStringValue = value;
                     CoreValueChanged();
                  }
               }
            }

            public bool StringValueWritable { get { return true; } }

            /// <summary>
            /// Sorting uses the nullable Value, so uninitialized or non-compliant rows sort as null
            /// rather than by their text.
            /// </summary>
            public object StringSortValue { get { return Value; } }

         #endregion ITextAdapter members

         #region IBooleanAdapter members

            public bool SupportsThreeState { get { return true; } }

            public bool BoolValueWritable { get { return true; } }

            public bool BoolValue
            {
               get
               {
                  // Indeterminate reads as false here, so a two-state consumer cannot tell it
                  // apart from False.
                  return currentValue == BooleanThreeState.True ? true : false;
               }
               set
               {
                  // This path can only produce True or False. Indeterminate can be reached only
                  // through Value, BoolThreeStateValue, ListValue or typed text.
                  Value = value ? BooleanThreeState.True : BooleanThreeState.False;
               }
            }

            public BooleanThreeState BoolThreeStateValue
            {
               get { return currentValue; }
               // Routed through Value so that the initialization check, the clearing of typed text
               // and the change notification all apply.
               set { Value = (BooleanThreeState?) value; }
            }

         #endregion IBooleanAdapter members

         #region IImageAdapter members

            public HorizontalAlignment DefaultImageAlignment { get { return HorizontalAlignment.Center; } }

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [Browsable(false)]
            public Image ImageValue
            {
               get
               {
                  // Chooses the image for the current state: the user image if set, else the
                  // device-model image, which may itself be null. This ignores pending typed text
                  // and the initialization state.
                  if (currentValue == BooleanThreeState.True) {
                     if (userTrueImage != null) {
                        return userTrueImage;
                     } else {
                        return deviceModelTrueImage;
                     }
                  } else if (currentValue == BooleanThreeState.Indeterminate) {
                     if (userIndeterminateImage != null) {
                        return userIndeterminateImage;
                     } else {
                        return deviceModelIndeterminateImage;
                     }
                  } else {
                     if (userFalseImage != null) {
                        return userFalseImage;
                     } else {
                        return deviceModelFalseImage;
                     }
                  }
               }
            }

            public object ImageAccessibleValue { get { return Value; } }

         #endregion IImageAdapter members

         #region IListAdapter members

            public object ListValue
            {
               get {
                  // Uses IsInitialized, whereas Value checks WasInitialized. It returns the boxed
                  // currentValue, or null when the adapter is not ready or the text is not
                  // compliant.
                  if (!parameterState.IsInitialized || !parameterState.IsDataTypeCompliant) {
                     return null;
                  }
                  return currentValue;
               }

               set {
                  // Requires a boxed value of exactly BooleanThreeState. Unlike Value, a null
                  // input throws here instead of selecting DefaultValue.
                  if (value == null || value.GetType() != typeof(BooleanThreeState)) {
                     throw new ArgumentOutOfRangeException("value", "value has to be of type Boolean!");
                  }
                  this.Value = (BooleanThreeState)value;
               }
            }

            public bool ListValueWritable { get { return true; } }

            public IList<IListAdapterEntry> List
            {
               get
               {
                  if (!parameterState.IsInitialized) {
                     return null;
                  }
                  // Builds a new array on every call, always in the order True, Indeterminate,
                  // False. The labels are read at the moment of the call, so callers must re-read
                  // the list after ListChanged.
                  return new IListAdapterEntry[]
                     {
                        new BooleanListAdapterEntry(BooleanThreeState.True, UltimateTrueString),
                        new BooleanListAdapterEntry(BooleanThreeState.Indeterminate, UltimateIndeterminateString),
                        new BooleanListAdapterEntry(BooleanThreeState.False, UltimateFalseString),
                     };
               }
            }

            public event EventHandler ListChanged
            {
               // Handlers are kept in the base's Events list under the static key below, so no
               // per-instance delegate field is needed.
               add { Events.AddHandler(Event_ListChanged, value); }
               remove { Events.RemoveHandler(Event_ListChanged, value); }
            }

            protected virtual void OnListChanged() {
               // Before initialization no ListChanged is raised. The label setters therefore call
               // this without checking initialization themselves.
               if (parameterState.IsInitialized) {
                  EventHandler handler = (EventHandler) Events[Event_ListChanged];
                  if (handler != null) {
                     handler(this, EventArgs.Empty);
                  }
               }
            }
            private static readonly object Event_ListChanged = new object();

         #endregion IListAdapter members

         #region Own Properties

            [DefaultValue(null), Category("Codia Appearance")]
            public Image FalseImage
            {
               get { return this.userFalseImage; }
               set
               {
                  if (value != this.userFalseImage)
                  {
                     // ImageValue is captured before the change so that the event fires only if
                     // the shown image actually changes. Example: while the state is True, setting
                     // FalseImage leaves ImageValue unchanged, so no ValueChanged is raised.
                     // Setting it back to null falls back to the device-model image, which is
                     // compared the same way.
                     Image imageBefore = ImageValue;
                     this.userFalseImage = value;
                     if (parameterState.IsInitialized && ImageValue != imageBefore)
                     {
                        OnValueChanged();
                     }
                  }
               }
            }

            [DefaultValue(null), Category("Codia Appearance")]
            public Image IndeterminateImage
            {
               get { return this.userIndeterminateImage; }
               set
               {
                  if (value != this.userIndeterminateImage)
                  {
                     // Same before/after comparison as FalseImage. It raises an event only while
                     // the current state is Indeterminate and the resolved image really differs.
                     Image imageBefore = ImageValue;
                     this.userIndeterminateImage = value;
                     if (parameterState.IsInitialized && ImageValue != imageBefore)
                     {
                        OnValueChanged();
                     }
                  }
               }
            }

            [DefaultValue(null), Category("Codia Appearance")]
            public Image TrueImage
            {
               get { return this.userTrueImage; }
               set
               {
                  if (value != this.userTrueImage)
                  {
                     // Raises an event only while the state is True and the resolved True image
                     // differs from the one before.
                     Image imageBefore = ImageValue;
                     this.userTrueImage = value;
                     if (parameterState.IsInitialized && ImageValue != imageBefore)
                     {
                        OnValueChanged();
                     }
                  }
               }
            }

            [DefaultValue(null), Category("Codia Appearance")]
            public string FalseString
            {
               get { return this.userFalseString; }
               set
               {
                  // StringValue is compared before and after the change, and ValueChanged fires
                  // only when it changed. The list is refreshed whenever the label of this state
                  // changed.
                  if (value != this.userFalseString)
                  {
                     string stringBefore = StringValue;
                     // The label is captured separately from StringValue, because StringValue
                     // shows only the current state's label, or pending text. Example: the state
                     // is True and FalseString changes from "No" to "Off". StringValue stays the
                     // same, so no ValueChanged is raised, but the False label changed, so
                     // ListChanged is raised.
                     string labelBefore = UltimateFalseString;
                     this.userFalseString = value;
                     if (parameterState.IsInitialized && StringValue != stringBefore)
                     {
                        OnValueChanged();
                     }
                     if (UltimateFalseString != labelBefore)
                     {
                        OnListChanged();
                     }
                  }
               }
            }

            [DefaultValue(null), Category("Codia Appearance")]
            public string IndeterminateString
            {
               get { return this.userIndeterminateString; }
               set
               {
                  if (value != this.userIndeterminateString)
                  {
                     string stringBefore = StringValue;
                     // Same pattern as FalseString. A change is visible in StringValue only while
                     // the state is Indeterminate and no typed text is pending.
                     string labelBefore = UltimateIndeterminateString;
                     this.userIndeterminateString = value;
                     if (parameterState.IsInitialized && StringValue != stringBefore)
                     {
                        OnValueChanged();
                     }
                     if (UltimateIndeterminateString != labelBefore)
                     {
                        OnListChanged();
                     }
                  }
               }
            }

            [DefaultValue(null), Category("Codia Appearance")]
            public string TrueString
            {
               get { return this.userTrueString; }
               set
               {
                  if (value != this.userTrueString)
                  {
                     string stringBefore = StringValue;
                     // Same pattern as FalseString. A device-model or fallback label hidden behind
                     // a non-null user string is not affected when the user string changes between
                     // two non-null values.
                     string labelBefore = UltimateTrueString;
                     this.userTrueString = value;
                     if (parameterState.IsInitialized && StringValue != stringBefore)
                     {
                        OnValueChanged();
                     }
                     if (UltimateTrueString != labelBefore)
                     {
                        OnListChanged();
                     }
                  }
               }
            }

         #endregion Own Properties
         #region Device Model Properties

            /// <summary>
            /// Read-only views of the values that observer updates delivered. The user-set
            /// properties above take precedence over them when labels and images are resolved.
            /// </summary>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [Browsable(false)]
            public string DeviceModelTrueString { get { return deviceModelTrueString; } }

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [Browsable(false)]
            public string DeviceModelIndeterminateString { get { return deviceModelIndeterminateString; } }

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [Browsable(false)]
            public string DeviceModelFalseString { get { return deviceModelFalseString; } }

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [Browsable(false)]
            public Image DeviceModelTrueImage { get { return deviceModelTrueImage; } }

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [Browsable(false)]
            public Image DeviceModelIndeterminateImage { get { return deviceModelIndeterminateImage; } }

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [Browsable(false)]
            public Image DeviceModelFalseImage { get { return deviceModelFalseImage; } }

         #endregion Device Model Properties
      #endregion Properties

      #region Methods (4)

         #region DataTypeAdapterBase Methods

            protected override CoDIAValue GetCurrentValue()
            {
               // Converts the committed state for the data layer. Pending text that did not parse
               // is not reflected; the last committed state is reported instead. Any value other
               // than True or Indeterminate is reported as False.
               if (currentValue == BooleanThreeState.True) {
                  return new GenericEnumValue<EBooleanThreeState>(EBooleanThreeState.True);
               } else if (currentValue == BooleanThreeState.Indeterminate) {
                  return new GenericEnumValue<EBooleanThreeState>(EBooleanThreeState.Indeterminate);
               } else {
                  return new GenericEnumValue<EBooleanThreeState>(EBooleanThreeState.False);
               }
            }

            protected override void AddObserver(Observer parameterObserver)
            {
               // Each subscription is tagged with a SubscriptionID so that ObserverValueChanged
               // can tell the incoming label updates apart. The paths are relative to this
               // adapter's FullDataPath.
               parameterObserver.AddSubscription((int)SubscriptionID.BooleanTrueString, FullDataPath.Append(new DataPath("TrueString")));
               parameterObserver.AddSubscription((int)SubscriptionID.BooleanFalseString, FullDataPath.Append(new DataPath("FalseString")));
               parameterObserver.AddSubscription((int)SubscriptionID.BooleanIndeterminateString, FullDataPath.Append(new DataPath("IntermdiateString")));
            }

            /// <summary>
            /// Dispatches one observer update by its client reference; unknown references are
            /// ignored. It never reports a validation-parameter change and always returns false.
            /// </summary>
            protected override bool ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
            {
               validationParamaterChanged = false;
               switch (updateEvent.ClientReference) {
                  case (int)BaseSubscriptionID.Value:
                     // The enum received from the data layer is mapped back through the Value
                     // setter, so an update from the model also discards pending typed text and
                     // raises CoreValueChanged through that setter's comparison.
                     GenericEnumValue<EBooleanThreeState> newValue = updateEvent.Value as GenericEnumValue<EBooleanThreeState>;
                     if (newValue == null) {
                        DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(GenericEnumValue<EBooleanThreeState>), updateEvent.Value.GetType()));
                     }
                     if (newValue.Value == EBooleanThreeState.True) {
                        this.Value = BooleanThreeState.True;
                     } else if (newValue.Value == EBooleanThreeState.Indeterminate) {
                        this.Value = BooleanThreeState.Indeterminate;
                     } else {
                        this.Value = BooleanThreeState.False;
                     }
                     break;

                  case (int)SubscriptionID.BooleanTrueString:
                  {
                        LocalizedStringValue stringValue = updateEvent.Value as LocalizedStringValue;
                        if (stringValue == null) {
                           DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(LocalizedStringValue), updateEvent.Value.GetType()));
                        }

                        // Display text and list label are captured before the device-model string
                        // is replaced, and compared afterwards. A new device-model label has no
                        // visible effect while a user TrueString is set, so no event is raised in
                        // that case.
                        string stringBefore = StringValue;
                        string labelBefore = UltimateTrueString;
                        // The update carries a resource key, not display text; the resource
                        // manager resolves it to the localized label.
                        deviceModelTrueString = resourceManager.GetString(stringValue.Value);

                        if (StringValue != stringBefore) {
                           OnValueChanged();
                        }
                        if (UltimateTrueString != labelBefore) {
                           OnListChanged();
                        }
                     }
                     break;

                  case (int)SubscriptionID.BooleanIndeterminateString:
                     {
                        LocalizedStringValue stringValue = updateEvent.Value as LocalizedStringValue;
                        if (stringValue == null) {
                           DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(LocalizedStringValue), updateEvent.Value.GetType()));
                        }

                        string stringBefore = StringValue;
                        string labelBefore = UltimateIndeterminateString;
                        // Same resolution as the True label. Only the Indeterminate slot is
                        // written, so the other states' labels stay as they were.
                        deviceModelIndeterminateString = resourceManager.GetString(stringValue.Value);

                        if (StringValue != stringBefore) {
                           OnValueChanged();
                        }
                        if (UltimateIndeterminateString != labelBefore) {
                           OnListChanged();
                        }
                     }
                     break;

                  case (int)SubscriptionID.BooleanFalseString:
                     {
                        LocalizedStringValue stringValue = updateEvent.Value as LocalizedStringValue;
                        if (stringValue == null) {
                           DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(LocalizedStringValue), updateEvent.Value.GetType()));
                        }

                        string stringBefore = StringValue;
                        string labelBefore = UltimateFalseString;
                        // After this change, typed text equal to the new label parses as False,
                        // unless a user label or an earlier device-model label matches first.
                        deviceModelFalseString = resourceManager.GetString(stringValue.Value);

                        if (StringValue != stringBefore) {
                           OnValueChanged();
                        }
                        if (UltimateFalseString != labelBefore) {
                           OnListChanged();
                        }
                     }
                     break;

                  case (int)SubscriptionID.BooleanTrueImage:
                     {
                        LocalizedImageValue imageValue = updateEvent.Value as LocalizedImageValue;
                        if (imageValue == null) {
                           DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(LocalizedImageValue), updateEvent.Value.GetType()));
                        }

                        Image imageBefore = ImageValue;
                        // Images are resolved through the resource manager by key. A change
                        // notifies only if the current state shows the device-model image, meaning
                        // no user image is set for it.
                        deviceModelTrueImage = resourceManager.GetImage(imageValue.Value);

                        if (ImageValue != imageBefore) {
                           OnValueChanged();
                        }
                     }
                     break;

                  case (int)SubscriptionID.BooleanIndeterminateImage:
                     {
                        LocalizedImageValue imageValue = updateEvent.Value as LocalizedImageValue;
                        if (imageValue == null) {
                           DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(LocalizedImageValue), updateEvent.Value.GetType()));
                        }

                        Image imageBefore = ImageValue;
                        // Same image handling as True. A change is visible only while the state is
                        // Indeterminate and IndeterminateImage is null.
                        deviceModelIndeterminateImage = resourceManager.GetImage(imageValue.Value);

                        if (ImageValue != imageBefore) {
                           OnValueChanged();
                        }
                     }
                     break;

                  case (int)SubscriptionID.BooleanFalseImage:
                     {
                        LocalizedImageValue imageValue = updateEvent.Value as LocalizedImageValue;
                        if (imageValue == null) {
                           DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(LocalizedImageValue), updateEvent.Value.GetType()));
                        }

                        Image imageBefore = ImageValue;
                        // Same image handling. A change is visible only while the state is False
                        // and FalseImage is null.
                        deviceModelFalseImage = resourceManager.GetImage(imageValue.Value);

                        if (ImageValue != imageBefore) {
                           OnValueChanged();
                        }
                     }
                     break;
               }
               return false;
            }

            /// <summary>
            /// Turns pending text into a state by trying, in order: user labels, device-model
            /// labels, the literal "Indeterminate", then bool.TryParse. The first match wins, so a
            /// user True label equal to a device-model False label parses as True. Empty labels are
            /// skipped. Example: with user TrueString "Yes" and device-model True string "On", both
            /// "On" and "true" become True, while "maybe" leaves currentValue unchanged and reports
            /// non-compliance.
            /// </summary>
            protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
            {
               isDataTypeCompliant = false;
               if (currentStringValue != null) {
                  // The label comparisons are exact and case-sensitive. Only the bool.TryParse
                  // fallback ignores letter case.
                  if (!string.IsNullOrEmpty(userTrueString) && currentStringValue == userTrueString) {
                     currentValue = BooleanThreeState.True;
                     isDataTypeCompliant = true;
                  } else if (!string.IsNullOrEmpty(userIndeterminateString) && currentStringValue == userIndeterminateString) {
                     currentValue = BooleanThreeState.Indeterminate;
                     isDataTypeCompliant = true;
                  } else if (!string.IsNullOrEmpty(userFalseString) && currentStringValue == userFalseString) {
                     currentValue = BooleanThreeState.False;
                     isDataTypeCompliant = true;
                  }
                  else if (!string.IsNullOrEmpty(deviceModelTrueString) && currentStringValue == deviceModelTrueString) {
                     currentValue = BooleanThreeState.True;
                     isDataTypeCompliant = true;
                  } else if (!string.IsNullOrEmpty(deviceModelIndeterminateString) && currentStringValue == deviceModelIndeterminateString) {
                     currentValue = BooleanThreeState.Indeterminate;
                     isDataTypeCompliant = true;
                  } else if (!string.IsNullOrEmpty(deviceModelFalseString) && currentStringValue == deviceModelFalseString) {
                     currentValue = BooleanThreeState.False;
                     isDataTypeCompliant = true;
                  } else if (currentStringValue == "Indeterminate") {
                     currentValue = BooleanThreeState.Indeterminate;
                     isDataTypeCompliant = true;
                  } else {
                     bool boolValue;
                     // bool.TryParse also accepts variants such as "TRUE" that no label produces.
                     if (bool.TryParse(currentStringValue, out boolValue)) {
                        currentValue = boolValue ? BooleanThreeState.True : BooleanThreeState.False;
                        isDataTypeCompliant = true;
                     }
                  }
               } else {
                  isDataTypeCompliant = true;
               }
               // Validity here is exactly type compliance; no further constraint applies to a
               // state that parsed.
               isValid = isDataTypeCompliant;
            }

         #endregion DataTypeAdapterBase Methods

         #region Inner Types (2)

            /// <summary>
            /// Client references passed to AddSubscription and matched in ObserverValueChanged. The
            /// numbering starts at 1 and continues in declaration order.
            /// </summary>
            private enum SubscriptionID
            {
               BooleanTrueImage = 1,
               BooleanFalseImage,
               BooleanIndeterminateImage,
               BooleanTrueString,
               BooleanFalseString,
               BooleanIndeterminateString,
            }

            /// <summary>
            /// An immutable list entry whose label is fixed when List builds it, so it does not
            /// follow later label changes. Every entry is selectable.
            /// </summary>
            private struct BooleanListAdapterEntry : IListAdapterEntry
            {
               private BooleanThreeState listAdapterEntryValue;
               private string listAdapterEntryLabel;

               public BooleanListAdapterEntry(BooleanThreeState listAdapterEntryValue, string listAdapterEntryLabel) {
                  this.listAdapterEntryValue = listAdapterEntryValue;
                  this.listAdapterEntryLabel = listAdapterEntryLabel;
               }

               public object ListAdapterEntryValue { get { return listAdapterEntryValue; } }
               public string ListAdapterEntryLabel { get { return listAdapterEntryLabel; } }
               public bool ListAdapterEntrySelectable { get { return true; } }
            }

         #endregion Inner Types

      #endregion Methods

		#region Data Members (12)

         /// <summary>
         /// The committed state, read by every view and written by Value and by ValidateContent.
         /// </summary>
         private BooleanThreeState currentValue;
         /// <summary>
         /// Text typed by the user and not yet replaced by a committed value. null means none is
         /// pending, which makes StringValue show the state's label.
         /// </summary>
         private string currentStringValue;

         /// <summary>
         /// Set only by observer updates; these are used when the matching user image is null.
         /// </summary>
         private Image deviceModelTrueImage;
         private Image deviceModelFalseImage;
         private Image deviceModelIndeterminateImage;

         /// <summary>
         /// Set through TrueImage, FalseImage and IndeterminateImage; when non-null, they override
         /// the device-model images.
         /// </summary>
         private Image userTrueImage;
         private Image userFalseImage;
         private Image userIndeterminateImage;

         /// <summary>
         /// Resolved from resource keys in observer updates. These labels are used only when the
         /// user label for the same state is null.
         /// </summary>
         private string deviceModelTrueString;
         private string deviceModelFalseString;
         private string deviceModelIndeterminateString;

         /// <summary>
         /// Designer-set labels. When non-null, they win both for display and for parsing typed
         /// text.
         /// </summary>
         private string userTrueString;
         private string userFalseString;
         private string userIndeterminateString;

		#endregion Data Members
	}

	#endregion Class BooleanThreeStateAdapter
}
