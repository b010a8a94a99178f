/*
 * Displays a 32-bit flags parameter as a read-only status list, one item per bit-enumeration entry
 * received through a subscription, optionally with an image from the entry. Entries arrive in
 * ObserverValueChanged. BuildStatusList creates unchecked items for entries that are visible, or
 * for all entries when ShowAllItems is set, and that pass the mask. SetStatusListValue checks
 * those items while keeping the full value in rawValue. GetCurrentValue starts from rawValue and
 * rewrites only the bits of shown items. Property changes and the restore at the end of an
 * observer batch reapply the value without raising a value-changed event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Resources;
using System.Windows.Forms;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.NativeControls.BaseControls;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.DataTypes;

using PrireLin.Frameworks.GUIBase.BaseControls;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
	[ToolboxBitmap(typeof (GuiManager), "StandardControls.CheckboxGroup.bmp")]
	[ToolboxItem(true)]
	public class FlagsStatusList : GUIBase.BaseControls.ParameterControlBase
	{
    /// <summary>
    /// Client reference for the entry-list subscription, matched in ObserverValueChanged.
    /// </summary>
    private enum SubscriptionID
    {
      BitEnumerationList = 1
    }

    private System.ComponentModel.IContainer components;
    private StatusList statusListValue;

    private StatusListOptions statusListOptions;
    /// <summary>
    /// Kept in received order; that order decides where hidden checked items are inserted.
    /// </summary>
    private List<BitEnumerationListEntry> bitEnumEntries = new List<BitEnumerationListEntry>(); // cache of content of box

    /// <summary>
    /// Set when a status value event arrives during an observer batch, so the snapshot is not
    /// reapplied over it.
    /// </summary>
    private bool statusValueChanged;
    /// <summary>
    /// Snapshot taken at the start of a batch and reapplied silently at its end if no new value
    /// arrived.
    /// </summary>
    private U32Value cachedStatusValue;
    private U32Value rawValue; // this value is always updated! It reflects the underlying parameter value. The control itself displays only the part which is incorporated by setting "Mask".

    /// <summary>
    /// When set, BuildStatusList also lists entries whose Visible flag is false.
    /// </summary>
    private bool showAllItems;
    /// <summary>
    /// Chooses which of an item's two image slots receive the entry's image; the default Never
    /// leaves both empty.
    /// </summary>
    private FlagsStatusListEnumImageVisibility enumImageVisibility;

    public FlagsStatusList()
    {
      this.InitializeComponent();

      // Wraps the inner status list so its appearance is exposed through StatusListOptions.
      this.statusListOptions = new StatusListOptions(this.statusListValue);

			this.statusListValue.CollectionGotFocus += new EventHandler(OnControlEnter);
      this.statusListValue.CollectionLostFocus += new EventHandler(OnControlLeave);

      this.tooltipControlClient.AddTooltipControl(this.statusListValue);

      // Validation is turned off; ValidateContent reports valid in any case.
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
      this.statusListValue = new PrireLin.Components.GUI.NativeControls.StatusList();
      ((System.ComponentModel.ISupportInitialize)(this.statusListValue)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // statusListValue
      // 
      this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.statusListValue, true);
      this.statusListValue.AutoSize = true;
      this.statusListValue.AutoSizeDirection = AutoSizeDirection.Vertical;
      this.statusListValue.Dock = System.Windows.Forms.DockStyle.Top;
      this.statusListValue.Location = new System.Drawing.Point(182, 0);
      this.statusListValue.Name = "statusListValue";
      this.statusListValue.Size = new System.Drawing.Size(370, 0);
      this.statusListValue.TabIndex = 0;
      // 
      // FlagsStatusList
      // 
      this.Controls.Add(this.statusListValue);
      this.Name = "FlagsStatusList";
      ((System.ComponentModel.ISupportInitialize)(this.statusListValue)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
    
    #region Public Properties

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Category("Codia Appearance")]
    public StatusListOptions StatusListOptions 
    {
      get { return this.statusListOptions; }
    }

    /// <summary>
    /// Null means no mask: the property reports -1 and filtering uses uint.MaxValue, so every bit
    /// passes.
    /// </summary>
    private uint? mask = null;

    [Category("Codia Data")]
		[DefaultValue(-1L)]
    public long Mask
    {
      get {return mask.HasValue ? mask.Value : -1L; }
      set 
      {
        // -1 is the only negative value accepted, as the no-mask marker; any other value must fit
        // in a uint.
        if (value != -1)
        {
          if((value < 0) || (value > 0xffffffff))
            throw new ArgumentOutOfRangeException("Mask", value, "Must be between " + 0.ToString() + " and " + uint.MaxValue.ToString());
        }

        // Compared against the getter, so setting -1 while no mask is set, or the same uint again,
        // does nothing.
        if (value != (long)Mask)
        {
          // The value is read under the old mask before the rebuild, which recreates every item
          // unchecked; before initialization it stays null and is not used.
          U32Value selectedValue = null;
          if (parameterState.IsInitialized)
            selectedValue = GetCurrentValue() as U32Value;

          mask = value == -1 ? null : new uint?((uint)value);

          if (parameterState.IsInitialized)
          {
            BuildStatusList();

            const bool suppressOutgoingEvent = true;
            // Reapplying the captured value only refreshes the display, so no value-changed event
            // goes out.
            SetStatusListValue(selectedValue, suppressOutgoingEvent);
          }
        }
      }
    }

    private bool showInvisibleCheckedItems = true;

    [Category("Codia Data")]
		[DefaultValue(true)]
		public bool ShowInvisibleCheckedItems
    {
			get { return this.showInvisibleCheckedItems; }
			set 
      {
        // Same capture, rebuild and silent reapply sequence as Mask.
        if (value != this.showInvisibleCheckedItems)
        {
          this.showInvisibleCheckedItems = value;
          if (parameterState.IsInitialized)
          {
            U32Value selectedValue = GetCurrentValue() as U32Value;

            BuildStatusList();

            const bool suppressOutgoingEvent = true;
            SetStatusListValue(selectedValue, suppressOutgoingEvent);
          }
        }
      }
    }

    /// <summary>
    /// Hidden from the designer and not serialized, so it is only set in code.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ShowAllItems
    { 
      get { return this.showAllItems; }
      set 
      {
        if (value != this.showAllItems)
        {
          this.showAllItems = value;
          if (parameterState.IsInitialized)
          {
            U32Value selectedValue = GetCurrentValue() as U32Value;

            BuildStatusList();

            const bool suppressOutgoingEvent = true;
            SetStatusListValue(selectedValue, suppressOutgoingEvent);
          }
        }
      }
    }

    /// <summary>
    /// Changing the image mode rebuilds every item, since images are chosen when items are created.
    /// </summary>
    [Category("Codia Appearance")]
		[DefaultValue(FlagsStatusListEnumImageVisibility.Never)]
    public FlagsStatusListEnumImageVisibility EnumImageVisibility
    {
			get { return this.enumImageVisibility; }
			set
      {
        if (value != this.enumImageVisibility)
        {
          this.enumImageVisibility = value;
          if (parameterState.IsInitialized)
          {
            U32Value selectedValue = GetCurrentValue() as U32Value;

            BuildStatusList();

            const bool suppressOutgoingEvent = true;
            SetStatusListValue(selectedValue, suppressOutgoingEvent);
          }
        }
      }
    }

    #endregion

    #region Protected Methods

    protected override Control GetEditControl()
    {
      return this.statusListValue;
    }

    protected override PrireLin.Frameworks.GUIBase.AggregationClasses.ParameterControlType GetEditControlType()
    {
      return ParameterControlType.ReadOnly;
    }

    /// <summary>
    /// Example: rawValue 0x6 with an unchecked item for 0x4 and a checked item for 0x1 gives 0x6
    /// &amp; ~0x4 = 0x2, then 0x2 | 0x1 = 0x3; bit 0x2 has no item and keeps its stored state.
    /// </summary>
    protected override CoDIAValue GetCurrentValue()
    {
      uint newValue = 0; // Preserve invisible values (those of status items which are too old)
      if ((object)this.rawValue != null)
        newValue = rawValue.Value;

      foreach (StatusListItem item in this.statusListValue.Items)
      {
        if (item.Checked)
          newValue |= ((BitEnumerationListEntry)item.Tag).Value.Value;
        else
          newValue &= ~((BitEnumerationListEntry)item.Tag).Value.Value;
      }

      return new U32Value(newValue);
    }

    /// <summary>
    /// Clears entries, items and raw value, so GetCurrentValue starts from zero afterwards.
    /// </summary>
    protected override void ResetControl()
    {
      this.bitEnumEntries.Clear();
      this.statusListValue.Items.Clear();
      this.rawValue = null;
    }

    protected override void ControlStateChanged(bool enabled, bool readOnly)
    {
      // Only the enabled state is applied; read-only does not disable the list.
      this.statusListValue.Enabled = enabled;
    }

    protected override void AddObserver(Observer parameterObserver)
    {
      parameterObserver.AddSubscription((int)SubscriptionID.BitEnumerationList, this.FullDataPath.Append(new DataPath("BitEnumerationList")));
    }

    /// <summary>
    /// Snapshot taken before any event of the batch can rebuild the items.
    /// </summary>
    protected override void ObserverUpdateStarted(int updateEventCount)
    {
      this.cachedStatusValue = this.GetCurrentValue() as U32Value;
      this.statusValueChanged = false;
    }

    protected override void ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
    {
      validationParamaterChanged = false;

      switch (updateEvent.ClientReference)
      {
        case (int)SubscriptionID.BitEnumerationList:
          // The new entry list replaces the old one completely; the rebuild leaves items unchecked
          // until a value arrives or the snapshot is restored.
          this.bitEnumEntries.Clear();
          foreach (BitEnumerationListEntry entry in ((BitEnumerationListValue)updateEvent.Value).Value)
            this.bitEnumEntries.Add(entry);

          this.BuildStatusList();
          break;

        // Events with this client reference carry the flags value as a U32Value; it is applied
        // with the change event enabled.
        case -2147483647:
          this.statusValueChanged = true;
          this.SetStatusListValue((updateEvent.Value as U32Value), false);
          break;
      }
    }

    protected override void ObserverUpdateFinished()
    {
      // If the batch only rebuilt the items, the snapshot is applied silently to restore the
      // checks; a new value in the batch takes precedence.
      if (!this.statusValueChanged && (object)this.cachedStatusValue != null)
      {
        const bool suppressOutgoingEvent = true;
        this.SetStatusListValue(this.cachedStatusValue, suppressOutgoingEvent);
      }
      this.cachedStatusValue = null;
    }
    #endregion

    #region Private methods

    private void BuildStatusList()
    {
      this.statusListValue.SuspendLayout();

      this.statusListValue.Items.Clear();
      foreach (BitEnumerationListEntry entry in this.bitEnumEntries)
      {
				// ShowAllItems bypasses the Visible flag, but the mask still applies; with no mask
				// set, uint.MaxValue is used.
				if (entry.Visible || this.showAllItems)
				{
					if (entry.IsContainedIn(this.mask ?? uint.MaxValue))
					{
						Bitmap selectedImage;
						Bitmap unselectedImage;
						// Images depend on enumImageVisibility and may both be null.
						GetStatusListItemImages(entry, out selectedImage, out unselectedImage);

						this.statusListValue.Items.Add(new StatusListItem(
							resourceManager.GetString(entry.Label.Value), 
							entry.Selectable, 
							false, 
							entry, 
							selectedImage,
							unselectedImage,
							(object)entry.Help == null ? null : resourceManager.GetString(entry.Help.Value)));
					}
				}
			}

      this.statusListValue.ResumeLayout(true);
    }

    /// <summary>
    /// The change check compares the unmasked incoming value with the value built from the old
    /// rawValue and current checks, so it must run before rawValue is overwritten.
    /// </summary>
    private void SetStatusListValue(U32Value newStatusValue, bool suppressChangedEvent = false)
    {
      // OriginalValue != new value -> value really changed
      bool valueChanged = !suppressChangedEvent && !(newStatusValue.Value == ((U32Value)this.GetCurrentValue()).Value);

      this.rawValue = new U32Value(newStatusValue.Value);
      // Example: mask 0x0F and incoming 0x31 keep 0x31 in rawValue but check items against 0x01;
      // with no mask the value passes unchanged.
      newStatusValue = new U32Value(newStatusValue.Value & (this.mask ?? uint.MaxValue));

      for (int i = 0; i < this.statusListValue.Items.Count; i++)
        this.statusListValue.Items[i].Checked = (this.statusListValue.Items[i].Tag as BitEnumerationListEntry).IsContainedIn(newStatusValue);

      // Entries matching the value but lacking an item, because they are hidden or fail the mask
      // test, are inserted as checked items.
      if (this.showInvisibleCheckedItems)
      {
        // check all checked items which may not be shown
        for (int i = 0; i < this.bitEnumEntries.Count; i++)
        {
          if (this.bitEnumEntries[i].IsContainedIn(newStatusValue))
          {
            if (this.statusListValue.Items.GetItemIndexByTag(this.bitEnumEntries[i]) < 0) // there is no item showing that tag
            {
              // find best position
              int index = this.statusListValue.Items.Count;
              // Inserted just before the item of the next entry in list order that has one, or
              // appended if none follows, so the items keep the entry order.
              for (int j = i+1 ; j < this.bitEnumEntries.Count; j++)
              {
                int index2 = this.statusListValue.Items.GetItemIndexByTag(this.bitEnumEntries[j]);
                if (index2 >= 0)
                {
                  index = index2;
                  break;
                }
              }

							Bitmap selectedImage = null;
							Bitmap unselectedImage = null;
							GetStatusListItemImages(this.bitEnumEntries[i], out selectedImage, out unselectedImage);

              // The third argument is true here and false in BuildStatusList, so inserted items
              // start checked.
              this.statusListValue.Items.Insert(index, new StatusListItem(
								resourceManager.GetString(this.bitEnumEntries[i].Label.Value), 
								this.bitEnumEntries[i].Selectable, 
								true, 
								this.bitEnumEntries[i], 
								selectedImage, 
								unselectedImage,
								(object)this.bitEnumEntries[i].Help == null ? null : resourceManager.GetString(this.bitEnumEntries[i].Help.Value)));
            }
          }
        }
      }

      if (valueChanged)
        this.OnControlValueChanged(this, EventArgs.Empty);
    }

		/// <summary>
		/// Loads the entry's image through resourceManager and assigns it to the slots named by
		/// enumImageVisibility; both outputs stay null for Never, for an entry without Image, or
		/// when no image is found.
		/// </summary>
		private void GetStatusListItemImages(BitEnumerationListEntry bitEnumListEntry, out Bitmap selectedImage, out Bitmap unselectedImage)
		{
			selectedImage = null;
			unselectedImage = null;

			if (this.enumImageVisibility != FlagsStatusListEnumImageVisibility.Never)
			{
				if ((object)bitEnumListEntry.Image != null)
				{
					Bitmap image = resourceManager.GetImage(bitEnumListEntry.Image.Value);
					if (image != null)
					{
						if (this.enumImageVisibility == FlagsStatusListEnumImageVisibility.Checked)
						{
							selectedImage = image;
							return;
						}
						if (this.enumImageVisibility == FlagsStatusListEnumImageVisibility.Unchecked)
						{
							unselectedImage = image;
							return;
						}
						// Any value not matched by these three tests reaches DbC.Fail below.
						if (this.enumImageVisibility == FlagsStatusListEnumImageVisibility.CheckedAndUnchecked)
						{
							selectedImage = image;
							// The unchecked slot gets the result of
							// ImageProcessing.ConvertToDisabledR on the image, while the checked
							// slot shows the image as loaded.
							unselectedImage = ImageProcessing.ConvertToDisabledR(image);
							return;
						}
						// Unhandled enum type!
						DbC.Fail(this, "Unhandled enumeration type!");
					}
				}
			}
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
