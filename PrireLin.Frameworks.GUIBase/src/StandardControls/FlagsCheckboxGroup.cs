/*
 * Shows a 32-bit flags parameter as a group of checkboxes, one per bit-enumeration entry received
 * through a subscription. Entries arrive in ObserverValueChanged, and BuildCheckboxGroup turns the
 * visible entries that pass the mask into unchecked items. SetCheckboxGroupValue then checks those
 * items from an incoming value and keeps the full value in rawValue. GetCurrentValue goes the
 * other way: it starts from rawValue and overwrites only the bits of shown items, so bits outside
 * the mask or without an item survive a round trip. Every rebuild clears the checks, so callers
 * capture the current value first and reapply it afterwards.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.BasicDataTypes;
using Xceed.Grid;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.DataTypes;
using PrireLin.Components.GUI.NativeControls.BaseControls;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.GUIBase.BaseControls;


namespace PrireLin.Frameworks.GUIBase.StandardControls
{
  // NOTE: see "FlagsStatusList"
	[ToolboxBitmap(typeof (GuiManager), "StandardControls.CheckboxGroup.bmp")]
	[ToolboxItem(true)]
	public class FlagsCheckboxGroup : ParameterControlBase
	{
    /// <summary>
    /// Client reference for the entry-list subscription; ObserverValueChanged switches on it.
    /// </summary>
    private enum SubscriptionID
    {
      BitEnumerationList = 1
    }

    private System.ComponentModel.IContainer components;
    private PrireLin.Components.GUI.NativeControls.CheckBoxGroup checkGroupValue;
    private FramedListBaseOptions groupOptions;

    /// <summary>
    /// Holds BitEnumerationListEntry objects in the order received; BuildCheckboxGroup and
    /// SetCheckboxGroupValue both walk it, and that order decides where hidden checked items are
    /// inserted.
    /// </summary>
    private ArrayList bitEnumEntries = new ArrayList();

    /// <summary>
    /// Set when a flags value event arrives during an observer update batch, so
    /// ObserverUpdateFinished knows not to restore cachedFlagsValue over it.
    /// </summary>
    private bool flagsValueChanged;
    /// <summary>
    /// Snapshot taken at the start of a batch and reapplied at its end if the batch only rebuilt
    /// the items.
    /// </summary>
    private U32Value cachedFlagsValue;
    private U32Value rawValue; // this value is always updated - see efficiency w.r.t "MASK".

    /// <summary>
    /// Starts with all 32 bits set, so every entry passes the mask until it is narrowed.
    /// </summary>
    private uint mask = System.UInt32.MaxValue;
    private bool showInvisibleCheckedItems = true;

    /// <summary>
    /// Forwards user clicks as a value change; SetCheckboxGroupValue detaches this handler while it
    /// sets checks, so its own updates are not reported item by item.
    /// </summary>
    private void checkGroupValue_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
      this.OnControlValueChanged(sender, e);
    }

    /// <summary>
    /// Get or set the value of the control.
    /// </summary>
    public override object Value
    {
      get { return base.Value; }
      set 
      { 
        // Before initialization there are no items to check, so only the base value is stored.
        if (this.parameterState.IsInitialized)
          this.SetCheckboxGroupValue(new U32Value(Convert.ToUInt32(value)));

        base.Value = value;
      }
    }

    public FlagsCheckboxGroup()
    {
      this.InitializeComponent();

      // Wraps the inner checkbox group so its appearance is exposed through GroupOptions.
      this.groupOptions = new FramedListBaseOptions(this.checkGroupValue);

			this.checkGroupValue.CollectionGotFocus += new EventHandler(OnControlEnter);
      this.checkGroupValue.CollectionLostFocus += new EventHandler(OnControlLeave);
      this.checkGroupValue.CheckedChanged += new CheckedChangedEventHandler(this.checkGroupValue_CheckedChanged);
      this.checkGroupValue.KeyDown += new KeyEventHandler(OnControlKeyDown);

      this.tooltipControlClient.AddTooltipControl(this.checkGroupValue);

      // Validation is turned off; ValidateContent reports the content as valid in any case.
      this.ValidationEnabled = false;
    }

    /// <summary>
    /// Dispose of resources used by this control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.components != null)
        {
          this.components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.checkGroupValue = new PrireLin.Components.GUI.NativeControls.CheckBoxGroup();
      ((System.ComponentModel.ISupportInitialize)(this.checkGroupValue)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // checkGroupValue
      // 
      this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.checkGroupValue, true);
      this.checkGroupValue.AutoSize = true;
      this.checkGroupValue.AutoSizeDirection = AutoSizeDirection.Vertical;
      this.checkGroupValue.Dock = System.Windows.Forms.DockStyle.Top;
      this.checkGroupValue.Location = new System.Drawing.Point(182, 0);
      this.checkGroupValue.Name = "checkGroupValue";
      this.checkGroupValue.Size = new System.Drawing.Size(370, 0);
      this.checkGroupValue.TabIndex = 0;
      // 
      // FlagsCheckboxGroup
      // 
      this.Controls.Add(this.checkGroupValue);
      this.Name = "FlagsCheckboxGroup";
      ((System.ComponentModel.ISupportInitialize)(this.checkGroupValue)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    
    #region Public Properties

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Category("Codia Appearance")]
    public FramedListBaseOptions GroupOptions 
    {
      get { return this.groupOptions; }
    }

    [Category("Codia Data")]
		[DefaultValue(4294967295L)]
    public long Mask
    {
      get {return this.mask; }
      set 
      {
        // The property is a long so it can hold the full uint range; anything outside
        // 0..4294967295 is rejected before conversion.
        if((value < 0) || (value > 0xffffffff))
          throw new ArgumentOutOfRangeException("Mask", value, "Must be between " + 0.ToString() + " and " + uint.MaxValue.ToString());

        if (value != (long)this.mask)
        {
          // Once items exist, the current value is read under the old mask before the mask
          // changes, because rebuilding recreates every item unchecked; reapplying it afterwards
          // checks the items the new mask shows.
          if (this.parameterState.IsInitialized)
          {
            U32Value selectedValue = this.GetCurrentValue() as U32Value;

            this.mask = Convert.ToUInt32(value);

            this.BuildCheckboxGroup();
            this.SetCheckboxGroupValue(selectedValue);
          }
          else
            this.mask = Convert.ToUInt32(value);
        }
      }
    }

    [Category("Codia Data")]
		[DefaultValue(true)]
		public bool ShowInvisibleCheckedItems
    {
			get { return this.showInvisibleCheckedItems; }
			set 
      {
        // Same capture, rebuild and reapply sequence as Mask, so toggling this keeps the checked
        // state.
        if (value != this.showInvisibleCheckedItems)
        {
          this.showInvisibleCheckedItems = value;
          if (this.parameterState.IsInitialized)
          {
            U32Value selectedValue = this.GetCurrentValue() as U32Value;

            this.BuildCheckboxGroup();
            this.SetCheckboxGroupValue(selectedValue);
          }
        }
      }
    }

    #endregion

    #region Protected Methods

    protected override Control GetEditControl()
    {
      return this.checkGroupValue;
    }

    protected override PrireLin.Frameworks.GUIBase.AggregationClasses.ParameterControlType GetEditControlType()
    {
      return ParameterControlType.UserChangeable;
    }

    /// <summary>
    /// Example: rawValue 0xA, an unchecked item for 0x2 and a checked item for 0x1 give 0xA &amp;
    /// ~0x2 = 0x8, then 0x8 | 0x1 = 0x9; bit 0x8 has no item and keeps its stored state.
    /// </summary>
    protected override CoDIAValue GetCurrentValue()
    {
      uint newValue = 0;
      // Without a stored raw value the result is built from the checks alone, starting at zero.
      if ((object)this.rawValue != null)
        newValue = rawValue.Value; // Preserve invisible values (those of status items which are too old)
      
      foreach (CheckBoxGroupItem item in this.checkGroupValue.Items)
      {
        if (item.Checked)
          newValue |= ((BitEnumerationListEntry)item.Tag).Value.Value;
        else
          newValue &= ~((BitEnumerationListEntry)item.Tag).Value.Value;
      }

      return new U32Value(newValue);
    }

    /// <summary>
    /// Clears the entries, the items and the raw value, so GetCurrentValue starts from zero
    /// afterwards.
    /// </summary>
    protected override void ResetControl()
    {
      this.bitEnumEntries.Clear();
      this.checkGroupValue.Items.Clear();
      this.rawValue = null;
    }

    protected override void ControlStateChanged(bool enabled, bool readOnly)
    {
      // Read-only disables the checkboxes just as a disabled state does.
      this.checkGroupValue.Enabled = enabled && !readOnly;
    }

    protected override void AddObserver(Observer parameterObserver)
    {
      // Subscribes to the entry list found under this control's data path.
      parameterObserver.AddSubscription((int)SubscriptionID.BitEnumerationList, this.FullDataPath.Append(new DataPath("BitEnumerationList")));
    }

    /// <summary>
    /// Captures the value before any event of the batch can rebuild the items.
    /// </summary>
    protected override void ObserverUpdateStarted(int updateEventCount)
    {
      this.cachedFlagsValue = this.GetCurrentValue() as U32Value;
      this.flagsValueChanged = false;
    }

    protected override void ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
    {
      validationParamaterChanged = false;

      switch (updateEvent.ClientReference)
      {
        case (int)SubscriptionID.BitEnumerationList:
          // A new entry list replaces the old one completely; the rebuild leaves all items
          // unchecked until a value is set or ObserverUpdateFinished restores the snapshot.
          this.bitEnumEntries.Clear();
          foreach (BitEnumerationListEntry entry in ((BitEnumerationListValue)updateEvent.Value).Value)
            this.bitEnumEntries.Add(entry);

          this.BuildCheckboxGroup();
          break;

        // Events with this client reference carry the flags value itself as a U32Value.
        case -2147483647:
          this.flagsValueChanged = true;
          this.SetCheckboxGroupValue(updateEvent.Value as U32Value);
          break;
      }
    }

    protected override void ObserverUpdateFinished()
    {
      // If the batch brought a new value, that value already set the checks and the snapshot is
      // dropped; otherwise the snapshot is applied to the possibly rebuilt items.
      if (!this.flagsValueChanged && (object)this.cachedFlagsValue != null)
        this.SetCheckboxGroupValue(this.cachedFlagsValue);
      this.cachedFlagsValue = null;
    }
    #endregion

    #region Private methods

    private void BuildCheckboxGroup()
    {
      // Layout is suspended while items are cleared and re-added, so the auto-sizing group is laid
      // out once.
      this.checkGroupValue.SuspendLayout();

      this.checkGroupValue.Items.Clear();
      foreach (BitEnumerationListEntry entry in this.bitEnumEntries)
      {
        // Only entries marked Visible that pass IsContainedIn against the mask get an item; label
        // and help are looked up through resourceManager, and an entry without Help gets no help
        // text.
        if (entry.Visible && (entry.IsContainedIn(this.mask)))
          this.checkGroupValue.Items.Add(new CheckBoxGroupItem(resourceManager.GetString(entry.Label.Value), entry.Selectable, false, entry, (object)entry.Help == null ? null : resourceManager.GetString(entry.Help.Value)));
      }

      this.checkGroupValue.ResumeLayout(true);
    }

    /// <summary>
    /// Compares the incoming value with the current one before rawValue is replaced, so the change
    /// event fires only when the unmasked value differs.
    /// </summary>
    private void SetCheckboxGroupValue(U32Value selectedValue)
    {
      // OriginalValue != new value -> value really changed
      bool valueChanged = !(selectedValue.Value == ((U32Value)this.GetCurrentValue()).Value);

      // Example: mask 0x0F and an incoming 0x31 store 0x31 in rawValue but check items against
      // 0x01 only.
      this.rawValue = new U32Value(selectedValue.Value);
      selectedValue = new U32Value(selectedValue.Value & this.mask);

      // Detached here and reattached after the checks and insertions, so setting Checked does not
      // raise checkGroupValue_CheckedChanged for each item.
      this.checkGroupValue.CheckedChanged -= new CheckedChangedEventHandler(this.checkGroupValue_CheckedChanged);
      for(int i=0; i < this.checkGroupValue.Items.Count; i++)
        this.checkGroupValue.Items[i].Checked = ((BitEnumerationListEntry)(this.checkGroupValue.Items[i]).Tag).IsContainedIn(selectedValue);

      // Entries that match the value but have no item, because they are not Visible or fail the
      // mask test, are added as checked items.
      if (this.showInvisibleCheckedItems) // the previous code doesn't refresh a *previously* set value.
      {
        // check all checked items which may not be shown
        for (int i = 0; i < this.bitEnumEntries.Count; i++)
        {
          BitEnumerationListEntry tag = this.bitEnumEntries[i] as BitEnumerationListEntry;
          if (tag.IsContainedIn(selectedValue))
          {
            if (this.checkGroupValue.Items.GetItemIndexByTag(tag) < 0) // there is no item showing that tag
            {
              // find best position
              int index = this.checkGroupValue.Items.Count;
              // The item goes just before the item of the next entry in list order that already
              // has one, or is appended if none follows. Example: entries A, B, C with only A and
              // C shown put a checked B before C.
              for (int j = i + 1; j < this.bitEnumEntries.Count; j++)
              {
                int index2 = this.checkGroupValue.Items.GetItemIndexByTag(this.bitEnumEntries[j]);
                if (index2 >= 0)
                {
                  index = index2;
                  break;
                }
              }

              // Passes true where BuildCheckboxGroup passes false, so the inserted item starts
              // checked.
              this.checkGroupValue.Items.Insert(index, new CheckBoxGroupItem(
                resourceManager.GetString(tag.Label.Value),
                tag.Selectable,
                true,
                tag,
                (object)tag.Help == null ? null : resourceManager.GetString(tag.Help.Value)));
            }
          }
        }
      }

      this.checkGroupValue.CheckedChanged += new CheckedChangedEventHandler(this.checkGroupValue_CheckedChanged);
      // Reported once, after all checks and insertions are done.
      if (valueChanged)
        this.OnControlValueChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Always reports valid and data-type compliant.
    /// </summary>
    protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
    {
      // items have been preselected and implicitly checked - empty selection could not occur
      isValid = true;
      isDataTypeCompliant = true;
    }
    #endregion

  }
}
