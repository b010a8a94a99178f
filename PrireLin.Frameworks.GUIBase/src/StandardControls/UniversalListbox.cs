/*
 * Shows a parameter value read-only as lines of text in a list box that allows no selection.
 * DataType decides which extra subscriptions AddObserver registers: label strings for the boolean
 * types, or an entry list for the enumeration types. In each observer update cycle,
 * ObserverUpdateStarted clears a flag, ObserverValueChanged caches each incoming value and sets
 * the flag, and ObserverUpdateFinished rebuilds the list only if the flag was set. UpdateListbox
 * turns the current value into display strings and splits multi-line text. It replaces the items
 * only when they differ and then raises the value-changed notification. ResetControl clears the
 * items and every cached value, string and list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.DataTypes;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.BaseControls;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
  [ToolboxBitmap(typeof (ListBox))]
  [ToolboxItem(true)]
  public class UniversalListbox : ParameterControlBase
  {
    /// <summary>
    /// Chooses how currentValue is read and rendered; UpdateListbox expects LocalizedStringValue or
    /// StringValue for String, BooleanValue for Boolean, GenericEnumValue&lt;EBooleanThreeState&gt;
    /// for BooleanThreeState, I32Value for Enumeration and U32Value for BitEnumeration.
    /// </summary>
    public enum DataObjectType
    {
      String = 0,
      Boolean = 1,
      BooleanThreeState = 2,
      Enumeration = 3,
      BitEnumeration = 4
    }

    /// <summary>
    /// These numbers are passed to AddSubscription and come back as ClientReference in
    /// ObserverValueChanged, which is how each update is routed to its cache field.
    /// </summary>
    private enum SubscriptionID
    {
      BooleanTrueString = 1,
      BooleanFalseString = 2,
      BooleanIntermediateString = 3,
      EnumerationList = 4,
      BitEnumerationList = 5
    }

    private AdvancedListBox listboxValue;
    private IContainer components = null;

    private DataObjectType dataType;
    private CoDIAValue currentValue;
    /// <summary>
    /// Set when something that affects the shown text arrived in the current update cycle; cleared
    /// in ObserverUpdateStarted and read in ObserverUpdateFinished.
    /// </summary>
    private bool updateStringValue;
    /// <summary>
    /// The three boolean labels are stored already translated through resourceManager; while one is
    /// null or empty, UpdateListbox shows the value's ToString text instead.
    /// </summary>
    private string booleanTrueString;
    private string booleanFalseString;
    private string booleanIntermediateString;
    private EnumerationListEntry[] enumerationList;
    private BitEnumerationListEntry[] bitEnumerationList;

    #region Constructors, Initialization and Dispose

    private void InitializeComponent()
    {
      this.listboxValue = new AdvancedListBox();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // listboxValue
      // 
      this.tooltipProxy.SetAdvancedTooltipClientDetected(this.listboxValue, true);
      this.listboxValue.BackColor = SystemColors.Control;
      this.listboxValue.CopyContextMenuEnabled = true;
      this.listboxValue.Dock = DockStyle.Fill;
      this.listboxValue.Location = new Point(182, 0);
      this.listboxValue.Name = "listboxValue";
      this.listboxValue.SelectionMode = SelectionMode.None;
      this.listboxValue.Size = new Size(370, 24);
      this.listboxValue.TabIndex = 0;
      // 
      // UniversalListbox
      // 
      this.Controls.Add(this.listboxValue);
      this.Name = "UniversalListbox";
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);

    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    public UniversalListbox()
    {
      InitializeComponent();

      tooltipControlClient.AddTooltipControl(this.listboxValue);
    }

    #endregion
    #region Control adjustment properties
    /// <summary>
    /// AddObserver reads this to choose its subscriptions, so it must be set before observers are
    /// added; changing it later neither re-subscribes nor redraws.
    /// </summary>
    [Category("Codia Settings"), DefaultValue(DataObjectType.String)]
    public DataObjectType DataType
    {
      get
      {
        return this.dataType;
      }
      set
      {
        this.dataType = value;
      }
    }
    #endregion
    #region Abstract member implementation

    protected override Control GetEditControl()
    {
      return this.listboxValue;
    }

    protected override ParameterControlType GetEditControlType()
    {
      // The control never edits, so it reports itself as read-only whatever the parent state.
      return ParameterControlType.ReadOnly;
    }

    protected override CoDIAValue GetCurrentValue()
    {
      return (CoDIAValue)currentValue.Clone();
    }

    protected override void ControlStateChanged(bool enabled, bool readOnly)
    {
      // The readOnly flag is ignored because the list box has no editing to switch off.
      this.listboxValue.Enabled = enabled;
    }

    protected override void ResetControl()
    {
      // Cached labels and lists are dropped too, so stale text cannot be reused once a new
      // parameter is bound.
      this.listboxValue.Items.Clear();

      this.currentValue = null;
      booleanTrueString = null;
      booleanFalseString = null;
      booleanIntermediateString = null;
      enumerationList = null;
      bitEnumerationList = null;
    }

    protected override void AddObserver(Observer parameterObserver)
    {
      // The String type registers nothing here; its text comes only from the value itself.
      switch (dataType)
      {
        case DataObjectType.Boolean:
        case DataObjectType.BooleanThreeState:
          {
            if (dataType == DataObjectType.BooleanThreeState)
            {
              // The three-state type subscribes to the intermediate label as well as to the true
              // and false labels added below.
              parameterObserver.AddSubscription((int)SubscriptionID.BooleanIntermediateString, this.FullDataPath.Append(new DataPath("IntermdiateString")));
            }
            parameterObserver.AddSubscription((int)SubscriptionID.BooleanTrueString, this.FullDataPath.Append(new DataPath("TrueString")));
            parameterObserver.AddSubscription((int)SubscriptionID.BooleanFalseString, this.FullDataPath.Append(new DataPath("FalseString")));
            break;
          }

        case DataObjectType.Enumeration:
          {
            parameterObserver.AddSubscription((int)SubscriptionID.EnumerationList, this.FullDataPath.Append(new DataPath("EnumerationList")));
            break;
          }

        case DataObjectType.BitEnumeration:
          {
            parameterObserver.AddSubscription((int)SubscriptionID.BitEnumerationList, this.FullDataPath.Append(new DataPath("BitEnumerationList")));
            break;
          }
      }
    }

    protected override void ObserverUpdateStarted(int updateEventCount)
    {
      updateStringValue = false;
    }

    protected override void ObserverValueChanged(SubscriptionData updateEvent, out bool validationParamaterChanged)
    {
      validationParamaterChanged = false;

      // Each case caches one piece of data; nothing is drawn until ObserverUpdateFinished, so
      // several updates in one cycle cause at most one rebuild.
      switch (updateEvent.ClientReference)
      {
        case (int)SubscriptionID.BooleanTrueString:
          {
            // The subscribed value is a resource key; translating it here lets UpdateListbox use
            // the text directly.
            booleanTrueString = this.resourceManager.GetString(((LocalizedStringValue)updateEvent.Value).Value);
            // The OR keeps the flag set if an earlier event in the same cycle already needs a
            // redraw; an unchanged label does not set it.
            updateStringValue = updateStringValue || updateEvent.ValueChanged;
            break;
          }
        case (int)SubscriptionID.BooleanIntermediateString:
          {
            booleanIntermediateString = this.resourceManager.GetString(((LocalizedStringValue)updateEvent.Value).Value);
            updateStringValue = updateStringValue || updateEvent.ValueChanged;
            break;
          }
        case (int)SubscriptionID.BooleanFalseString:
          {
            booleanFalseString = this.resourceManager.GetString(((LocalizedStringValue)updateEvent.Value).Value);
            updateStringValue = updateStringValue || updateEvent.ValueChanged;
            break;
          }
        case (int)SubscriptionID.EnumerationList:
          {
            enumerationList = ((EnumerationListValue)updateEvent.Value).Value;
            updateStringValue = updateStringValue || updateEvent.ValueChanged;
            break;
          }
        case (int)SubscriptionID.BitEnumerationList:
          {
            bitEnumerationList = ((BitEnumerationListValue)updateEvent.Value).Value;
            updateStringValue = updateStringValue || updateEvent.ValueChanged;
            break;
          }
        // The value itself always sets the flag, even when ValueChanged is false.
        case -2147483647:
          {
            currentValue = updateEvent.Value;
            updateStringValue = true;
            break;
          }
      }
    }

    protected override void ObserverUpdateFinished()
    {
      // The base handling runs first, then the list is rebuilt only when cached data changed in
      // this cycle.
      base.ObserverUpdateFinished();
      if (updateStringValue)
      {
        UpdateListbox();
      }
    }

    protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
    {
      // Nothing can be typed in, so the content is always reported as valid and type-compliant.
      isDataTypeCompliant = true;
      isValid = true;
    }

    #endregion
    #region Private methods

    /// <summary>
    /// Builds the display lines for currentValue according to dataType, using the labels and lists
    /// cached by ObserverValueChanged, then updates the list box items and tooltip.
    /// </summary>
    private void UpdateListbox()
    {
      List<string> stringEntries = new List<string>();
      string tooltipString = null;

      switch (dataType)
      {
        case DataObjectType.String:
          {
            if (currentValue is LocalizedStringValue)
            {
              stringEntries.AddRange(SplitStringIntoLines(resourceManager.GetString(((
                                                                                       LocalizedStringValue)
                                                                                       currentValue).Value)));
            }
            else if (currentValue is StringValue)
            {
              stringEntries.AddRange(SplitStringIntoLines(((StringValue)currentValue).Value));
            }
            else
            {
              DbC.Fail(this, "DeviceModelValue does not match the adjusted DataType in control!");
            }
            break;
          }

        case DataObjectType.Boolean:
          {
            DbC.Assert(this, currentValue is BooleanValue, "DeviceModelValue does not match the adjusted DataType in control!");
            // A label is used only when it is non-empty; for example, with no true label a true
            // value shows the text "True" from bool.ToString.
            if (((BooleanValue)currentValue).Value == true && !String.IsNullOrEmpty(booleanTrueString))
              stringEntries.AddRange(SplitStringIntoLines(booleanTrueString));
            else if (((BooleanValue)currentValue).Value == false && !String.IsNullOrEmpty(booleanFalseString))
              stringEntries.AddRange(SplitStringIntoLines(booleanFalseString));
            else
              stringEntries.AddRange(SplitStringIntoLines(((BooleanValue)currentValue).Value.ToString()));
            break;
          }

        case DataObjectType.BooleanThreeState:
          {
            DbC.Assert(this, currentValue is GenericEnumValue<EBooleanThreeState>, "DeviceModelValue does not match the adjusted DataType in control!");
            // True and False use their labels first; any other value except Reserved then uses the
            // intermediate label if one is set, and everything else falls back to the enum name.
            if (((GenericEnumValue<EBooleanThreeState>)currentValue).Value == EBooleanThreeState.True && !String.IsNullOrEmpty(booleanTrueString))
              stringEntries.AddRange(SplitStringIntoLines(booleanTrueString));
            else if (((GenericEnumValue<EBooleanThreeState>)currentValue).Value == EBooleanThreeState.False && !String.IsNullOrEmpty(booleanFalseString))
              stringEntries.AddRange(SplitStringIntoLines(booleanFalseString));
            else if (((GenericEnumValue<EBooleanThreeState>)currentValue).Value != EBooleanThreeState.Reserved && !String.IsNullOrEmpty(booleanIntermediateString))
              stringEntries.AddRange(SplitStringIntoLines(booleanIntermediateString));
            else
              stringEntries.AddRange(SplitStringIntoLines(((GenericEnumValue<EBooleanThreeState>)currentValue).Value.ToString()));
            break;
          }

        case DataObjectType.Enumeration:
          {
            DbC.Assert(this, currentValue is I32Value, "DeviceModelValue does not match the adjusted DataType in control!");
            bool enumValueFound = false;
            I32Value currentEnumValue = (I32Value)currentValue;
            // The search stops at the first entry whose value equals the current one, so with
            // duplicate values only the first label is shown.
            foreach (EnumerationListEntry item in enumerationList)
            {
              if (item.Value.Equals(currentEnumValue))
              {
                string itemLabel = this.resourceManager.GetString(item.Label.Value);
                stringEntries.AddRange(SplitStringIntoLines(itemLabel));
                enumValueFound = true;
                if (item.Help != null)
                {
                  string itemHelp = this.resourceManager.GetString(item.Help.Value);
                  // The help text becomes the tooltip only when it is non-empty and differs from
                  // the label; for example, a label "Off" with help "Off" gives no tooltip.
                  if (!String.IsNullOrEmpty(itemHelp) && itemHelp != itemLabel)
                  {
                    tooltipString = itemHelp;
                  }
                }
                break;
              }
            }
            if (!enumValueFound)
            {
              DbC.Fail(this, "Enumeration value " + currentEnumValue.Value + " not found in enumeration list");
            }
            break;
          }

        case DataObjectType.BitEnumeration:
          {
            DbC.Assert(this, currentValue is U32Value, "DeviceModelValue does not match the adjusted DataType in control!");
            // Adds one line for each contained entry, in list order, without line splitting; if no
            // entry matches, the list ends up empty.
            for (int i = 0; i < bitEnumerationList.Length; i++)
            {
              if (bitEnumerationList[i].IsContainedIn((U32Value)currentValue))
              {
                stringEntries.Add(this.resourceManager.GetString(bitEnumerationList[i].Label.Value));
              }
            }
            break;
          }
      }

      // The count is compared first, then each item's text by index, so an identical rebuild
      // causes no redraw and no change notification.
      bool stringsChanged = listboxValue.Items.Count != stringEntries.Count;
      if (!stringsChanged)
      {
        // Check strings identical
        for (int i = 0; i < stringEntries.Count; i++)
        {
          if (listboxValue.Items[i].ToString() != stringEntries[i])
          {
            stringsChanged = true;
            break;
          }
        }
      }

      if (stringsChanged)
      {
        // BeginUpdate and EndUpdate stop the list box from repainting while its items are swapped.
        listboxValue.BeginUpdate();
        listboxValue.Items.Clear();
        listboxValue.Items.AddRange(stringEntries.ToArray());
        listboxValue.EndUpdate();
        // The change notification is raised only when the shown text actually changed.
        OnControlValueChanged(this, EventArgs.Empty);
      }
      // The tooltip is set on every rebuild, so it is cleared to null when the new value has no
      // distinct help text.
      listboxValue.Tooltip = tooltipString;
    }

    /// <summary>
    /// Splits text at "\r\n", "\r" or "\n"; for example, "a\r\nb\n\nc" gives "a", "b", "" and "c",
    /// and null or empty input gives an empty list.
    /// </summary>
    private static IEnumerable<string> SplitStringIntoLines(string value)
    {
      List<string> result = new List<string>();
      if (!String.IsNullOrEmpty(value))
      {
        int lastStart = 0;
        bool lastWasCR = false;
        for (int i = 0; i < value.Length; i++)
        {
          if (value[i] == '\r' || value[i] == '\n')
          {
            // A "\n" right after "\r" is skipped because the "\r" already ended that line.
            if (value[i] == '\r' || !lastWasCR)
            {
              // In case of \r\n only add line if \r since \n before signals an empty line
              result.Add((i - lastStart) > 0 ? value.Substring(lastStart, i - lastStart) : "");
            }
            lastStart = i + 1;
          }
          // Updated after every character, so only a "\n" that comes directly after "\r" is
          // treated as part of one line break.
          lastWasCR = value[i] == '\r';
        }
        // The last segment is always added, so text ending in a line break gives a trailing empty
        // line; for example, "x\n" gives "x" and "".
        result.Add((value.Length - lastStart) > 0 ? value.Substring(lastStart, value.Length - lastStart) : "");
      }
      return result;
    }

    #endregion
  }
}
