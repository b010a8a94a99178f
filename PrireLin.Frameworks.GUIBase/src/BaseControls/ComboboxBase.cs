/*
 * Shows a parameter's value as a choice in a drop-down-list ComboBox, and swaps in a read-only
 * text box while the control is enabled but read-only. A subclass supplies the data path of the
 * entries. AddObserver subscribes to that path, and each entries update fills allEnumItems and
 * visibleEnumItems through ComboboxEntriesValueChanged, then reloads the combobox with the visible
 * ones. Value updates go through SetComboboxValue, which selects the matching item or inserts a
 * hidden entry at its ordered position. ObserverUpdateStarted and ObserverUpdateFinished must
 * bracket the value-change calls: they pair BeginUpdate/EndUpdate and restore the selection that a
 * reload clears.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using SubscriptionData = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.SubscriptionData;

namespace PrireLin.Frameworks.GUIBase.BaseControls
{
    /// <summary>
    /// Summary description for ComboboxBase.
    /// </summary>
    [ToolboxItem(false)]
    public class ComboboxBase : ParameterControlBase
    {
        /// <summary>
        /// Used as the client reference when the entries path is subscribed in AddObserver;
        /// ObserverValueChanged switches on the same value to recognise entries updates.
        /// </summary>
        protected enum SubscriptionID
        {
            // Subscriptions
            ComboboxEntriesSubscriptionId = unchecked((int)0x80000100)

        }


        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The list is DropDownList, so only existing items can be picked, and every item must be a
        /// ComboboxItem because GetCurrentValue and SetComboboxValue cast to it.
        /// </summary>
        protected System.Windows.Forms.ComboBox comboboxValue;
        /// <summary>
        /// Stays null until ControlStateChanged first sees enabled and read-only, so every use
        /// checks for null first.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.AdvancedTextBox readonlyTextbox;
        private PrireLin.Components.GUI.NativeControls.ComboboxOptions comboboxOptions;
        /// <summary>
        /// Set when a Value update arrives during an observer update, so ObserverUpdateFinished
        /// knows not to restore the older cached selection.
        /// </summary>
        private bool enumValueChanged;
        /// <summary>
        /// Selection captured by ObserverUpdateStarted and cleared again by ObserverUpdateFinished.
        /// </summary>
        private BrinoLin.BasicDataTypes.CoDIAValue cachedEnumValue;

        private void InitializeComponent()
        {
            this.comboboxValue = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // comboboxValue
            // 
            this.comboboxValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboboxValue.Location = new System.Drawing.Point(182, 0);
            this.comboboxValue.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.comboboxValue.Name = "comboboxValue";
            this.comboboxValue.Size = new System.Drawing.Size(370, 21);
            this.comboboxValue.TabIndex = 0;
            this.Controls.Add(this.comboboxValue);
            this.Name = "ComboboxBase";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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

        /// <summary>
        /// Every entry, hidden or not, in source order; SetComboboxValue searches it for values
        /// that are not shown and uses its order to place them.
        /// </summary>
        protected ComboboxItemCollection allEnumItems = new ComboboxItemCollection();

        /// <summary>
        /// Entries meant to be shown; the combobox can hold more than these while a hidden entry is
        /// selected.
        /// </summary>
        protected ComboboxItemCollection visibleEnumItems = new ComboboxItemCollection();

        public ComboboxBase() : base()
        {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            this.comboboxOptions = new PrireLin.Components.GUI.NativeControls.ComboboxOptions(this.comboboxValue);
            // The KeyDown, LostFocus and GotFocus handlers are moved to the read-only text box and
            // back in ControlStateChanged, so any change here must be mirrored there.
            this.comboboxValue.SelectedIndexChanged += new EventHandler(
                OnControlValueChanged );
            this.comboboxValue.KeyDown += new KeyEventHandler(
                OnControlKeyDown );
            this.comboboxValue.LostFocus += new EventHandler(
                OnControlLeave );
            this.comboboxValue.GotFocus += new EventHandler(
                OnControlEnter );
            // These three handlers keep DropDownWidth in step with the item labels, the control
            // width and the font.
            this.comboboxValue.HandleCreated += new System.EventHandler(this.comboboxValue_HandleCreated);
            this.comboboxValue.SizeChanged += new System.EventHandler(this.comboboxValue_SizeChanged);
            this.comboboxValue.FontChanged += new System.EventHandler(this.comboboxValue_FontChanged);

            this.tooltipControlClient.AddTooltipControl(comboboxValue);
            // validation doesn't apply to enumcombobox
            this.ValidationEnabled = false;
            // disabled control is always displayed as a combobox and not as textport,
            // using the inherited featured of the disabled controls is not really applicable
            // because a disabled combobox tells that some other from this control is preventing
            // the user from changing the data
            this.parameterState.TreatLockedAsDisabled = true;
        }

        /// <summary>
        /// The <see cref="PrireLin.Components.GUI.NativeControls.ComboboxOptions"/> instance
        /// that defines the visual appearance of the combobox that sets the value.
        /// </summary>
        [Category("Codia Appearance"),
        DesignerSerializationVisibility(
             DesignerSerializationVisibility.Content)]
        public ComboboxOptions ComboboxOptions
        {
            get
            {
                return this.comboboxOptions;
            }
        }

        /// <summary>
        /// The string value of the current combobox entry.
        /// </summary>
        /// <value>
        /// The returned object should be treated read-only.
        /// If <see cref="System.String.Empty"/> is returned,
        /// the combo did not contain a value.</value>
        /// The value is read from
        /// <see cref="System.Windows.Forms.ComboBox.Text"/> property.
        [Browsable(false),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public string StringValue
        {
            get
            {
                // SelectedItem is null after ResetControl, after an entries reload, or when no
                // item matched, and then an empty string is returned instead of a label.
                if(this.comboboxValue.SelectedItem == null)
                {
                    return string.Empty;
                }
                return this.comboboxValue.SelectedItem.ToString();
            }
        }

        public override object Value
        {
            get
            {
                return base.Value; 
            }
            set
            {
                base.Value = value;
            }
        }


        /// <summary>
        /// Null means no entries subscription, and AddObserver then adds none, so the list stays
        /// empty unless a subclass overrides this.
        /// </summary>
        virtual protected DataPath ComboboxEntriesDataPath 
        {
            get { return null; }
        }


        
        /// <summary>
        /// Both collections are cleared before this is called. The subclass adds items to them, and
        /// the base then loads only visibleItems into the combobox. allAvailableItems is where
        /// SetComboboxValue finds entries that are not shown. The default adds nothing.
        /// </summary>
        virtual protected void ComboboxEntriesValueChanged( SubscriptionData updateEvent, 
            ComboboxItemCollection visibleItems, ComboboxItemCollection allAvailableItems )
        {
        }

        //
        // ---- implementation of base class abstract method ----
        // 

        protected override Control  GetEditControl()
        {
            return this.comboboxValue;
        }

        protected override CoDIAValue GetCurrentValue()
        {
            // Returns the item's ListEntry data value, not its label; null means nothing is
            // selected.
            if (this.comboboxValue.SelectedItem == null)
            {
                return null;
            }

            return ((ComboboxItem)this.comboboxValue.SelectedItem).ListEntry;
        }


        protected override void AddObserver( Observer parameterObserver )
        {
            DataPath dataPath = ComboboxEntriesDataPath;
            if (dataPath != null)
            {
                parameterObserver.AddSubscription((int)SubscriptionID.ComboboxEntriesSubscriptionId,
                    dataPath );
            }
        }

        protected override ParameterControlType GetEditControlType()
        {
            return ParameterControlType.UserChangeable;
        }

        /// <summary>
        /// Clears every item list and the text, which also drops the selection.
        /// </summary>
        protected override void ResetControl()
        {
            this.allEnumItems.Clear();
            this.visibleEnumItems.Clear();
            this.comboboxValue.Items.Clear();
            this.comboboxValue.Text = "";
        }

        /// <summary>
        /// Enabled and read-only shows the read-only text box in place of the combobox. Every other
        /// state sets Enabled on the combobox and shows it again, so a disabled parameter still
        /// appears as a combobox.
        /// </summary>
        protected override void ControlStateChanged(bool enabled, bool readOnly)
        {
            if (enabled && readOnly == true)
            {
                // create on demand
                if (this.readonlyTextbox == null)
                {
                    this.readonlyTextbox = new AdvancedTextBox();
                    this.readonlyTextbox.ReadOnly = true;
                    this.readonlyTextbox.Dock = DockStyle.Top;
                    this.readonlyTextbox.Visible = false;
                    this.readonlyTextbox.Parent = this;
                    this.tooltipControlClient.AddTooltipControl(this.readonlyTextbox);
                }

                // Swapping only when the text box is hidden keeps repeated calls from attaching
                // its handlers twice.
                if (!DotNetEnvironment.IsControlVisible(this.readonlyTextbox))
                {
                    this.readonlyTextbox.Text = this.comboboxValue.Text;

                    // Removing with a new delegate works because delegates compare by target and
                    // method; after this, key and focus events come only from the visible control.
                    this.comboboxValue.KeyDown -= new KeyEventHandler(OnControlKeyDown);
                    this.comboboxValue.LostFocus -= new EventHandler(OnControlLeave);
                    this.comboboxValue.GotFocus -= new EventHandler(OnControlEnter);

                    // Layout is suspended so the swap is laid out once, and focus moves before the
                    // combobox is hidden so the focused control does not vanish.
                    SuspendLayout();
                    this.readonlyTextbox.Visible = true;
                    if (this.comboboxValue.Focused)
                    {
                        this.readonlyTextbox.Focus();
                    }
                    this.comboboxValue.Visible = false;
                    ResumeLayout(true);

                    this.readonlyTextbox.KeyDown += new KeyEventHandler(OnControlKeyDown);
                    this.readonlyTextbox.LostFocus += new EventHandler(OnControlLeave);
                    this.readonlyTextbox.GotFocus += new EventHandler(OnControlEnter);
                }
            }
            else
            {
                this.comboboxValue.Enabled = enabled;
                if (this.readonlyTextbox != null && DotNetEnvironment.IsControlVisible(this.readonlyTextbox))
                {
                    this.readonlyTextbox.KeyDown -= new KeyEventHandler(OnControlKeyDown);
                    this.readonlyTextbox.LostFocus -= new EventHandler(OnControlLeave);
                    this.readonlyTextbox.GotFocus -= new EventHandler(OnControlEnter);
                    SuspendLayout();
                    this.comboboxValue.Visible = true;
                    // Focus returns to the combobox only when it is enabled, since a disabled
                    // control cannot take focus.
                    if (this.readonlyTextbox.Focused && this.comboboxValue.Enabled)
                    {
                        this.comboboxValue.Focus();
                    }
                    this.readonlyTextbox.Visible = false;
                    ResumeLayout(true);

                    this.comboboxValue.KeyDown += new KeyEventHandler(OnControlKeyDown);
                    this.comboboxValue.LostFocus += new EventHandler(OnControlLeave);
                    this.comboboxValue.GotFocus += new EventHandler(OnControlEnter);
                }
            }
        }

        /// <summary>
        /// BeginUpdate holds off redraws while items are reloaded. The selection is cached because
        /// an entries update clears Items, and SelectedItem with it.
        /// </summary>
        protected override void ObserverUpdateStarted(int updateEventCount)
        {
            this.comboboxValue.BeginUpdate();
            this.cachedEnumValue = GetCurrentValue();
            this.enumValueChanged = false;
        }

        protected override void ObserverValueChanged( SubscriptionData updateEvent,
            out bool validationParamaterChanged )
        {
            validationParamaterChanged = false;
            // Other client references are ignored here, and this level never reports a validation
            // parameter change.
            switch (updateEvent.ClientReference)
            {
                case (int)SubscriptionID.ComboboxEntriesSubscriptionId:
                    
                    this.allEnumItems.Clear();
                    this.visibleEnumItems.Clear();

                    ComboboxEntriesValueChanged(updateEvent, this.visibleEnumItems, this.allEnumItems);

                    // Reloading the items clears the selection; either a Value update in the same
                    // batch or ObserverUpdateFinished selects a value again.
                    this.comboboxValue.Items.Clear();
                    foreach( ComboboxItem item in this.visibleEnumItems )
                    {
                        this.comboboxValue.Items.Add( item );
                    }
                    

                    SetDropDownWidth();
                    break;

                case (int)BaseSubscriptionID.Value:
                    // Marks that a fresh value arrived, so the cached one is not applied on top of
                    // it.
                    this.enumValueChanged = true;
                    SetComboboxValue( updateEvent.Value );
                    break;
            }
        }


        protected override void ObserverUpdateFinished()
        {
            // If only the entries changed, the old value is selected again among the new items.
            // Example: 2 was selected, the entries reload empties the list, no Value update
            // follows, and SetComboboxValue(2) selects or inserts the entry whose ListEntry equals
            // 2. Nothing is restored if nothing was selected.
            if (!this.enumValueChanged && this.cachedEnumValue != null)
            {
                SetComboboxValue(this.cachedEnumValue);
            }

            this.cachedEnumValue = null;
            this.comboboxValue.EndUpdate();
        }


        protected override void ValidateContent( out bool isValid, out bool isDataTypeCompliant )
        {
            // Always valid, matching ValidationEnabled being set to false in the constructor.
            isValid = true;
            isDataTypeCompliant = true;
        }

        /// <summary>
        /// Looks for the value among the shown items first and selects it, pruning any extra hidden
        /// items. Otherwise it looks in allEnumItems and inserts that entry. If the value is in
        /// neither, the selection is left as it was, which after a reload means nothing is
        /// selected.
        /// </summary>
        virtual protected void SetComboboxValue( CoDIAValue selectedValue )
        {
            bool foundInVisibleItems = false;
            foreach (ComboboxItem item in this.comboboxValue.Items)
            {
                if (item.ListEntry.Equals(selectedValue))
                {
                    foundInVisibleItems = true;
                    this.comboboxValue.SelectedItem = item;
                    // Keeps the read-only text box showing the same label as the combobox.
                    if (this.readonlyTextbox != null && DotNetEnvironment.IsControlVisible(this.readonlyTextbox))
                    {
                        this.readonlyTextbox.Text = this.comboboxValue.Text;
                    }
                    break;
                }
            }
                        
            if (foundInVisibleItems)
            {
                //found value in currently visible items

                if (!this.parameterState.IsCurrentlyModified && 
                    this.comboboxValue.Items.Count > this.visibleEnumItems.Count)
                {
                    // There are presently more items than we want to display, remove the invisible ones.
                    // but only if the user is not currently interacting with the control.
                    for (int indx = this.comboboxValue.Items.Count - 1; indx >= 0; indx--)
                    {
                        // Walking backwards means RemoveAt never shifts an index that has not been
                        // checked yet.
                        ComboboxItem item = (ComboboxItem)this.comboboxValue.Items[indx];
                        if (!item.ListEntry.Equals(selectedValue) && !this.visibleEnumItems.Contains(item))
                        {
                            // only remove a element if it is not the currently selected one and
                            // it is also not contained in our desired items.
                            this.comboboxValue.Items.RemoveAt(indx);
                        }
                    }
                }


                return;
            }

            // Only reached when the value is not in the combobox; the first matching entry in
            // allEnumItems is used.
            for (int allIndex = 0; allIndex < this.allEnumItems.Count; allIndex++)
            {
                if (this.allEnumItems[allIndex].ListEntry.Equals(selectedValue))
                {
                    // found value not in currently visible items, need to add

                    //by default add at end...
                    int targetIndex = this.comboboxValue.Items.Count;

                    // add in the first item that has higher index in all items
                    for (int indexInner = (allIndex + 1); 
                        indexInner < this.allEnumItems.Count; indexInner++)
                    {
                        // The new entry goes before the first later entry of allEnumItems that is
                        // already shown. Example: all A,B,C,D and shown A,C,D; selecting B finds C
                        // at index 1 and inserts there, giving A,B,C,D. If no later entry is
                        // shown, it is appended. IndexOf only finds these because the combobox
                        // holds the same item instances as the collections.
                        int indx = this.comboboxValue.Items.IndexOf( this.allEnumItems[indexInner] );
                        if (indx >= 0)
                        {
                            targetIndex = indx;
                            break;
                        }
                    }

                    this.comboboxValue.Items.Insert(targetIndex, this.allEnumItems[allIndex] );
                    this.comboboxValue.SelectedItem = this.allEnumItems[allIndex];
                    if (this.readonlyTextbox != null && DotNetEnvironment.IsControlVisible(this.readonlyTextbox))
                    {
                        this.readonlyTextbox.Text = this.comboboxValue.Text;
                    }

                    // The inserted label may be the widest, so the drop-down width is measured
                    // again.
                    SetDropDownWidth();

                    break;
                }
            }

        }

        private void comboboxValue_HandleCreated(object sender, System.EventArgs e)
        {
            // SetDropDownWidth does nothing without a handle, so items loaded before the handle
            // existed are measured here; -1 means no measurement has happened yet.
            if ((this.desiredDropDownWidth < 0) && (this.comboboxValue.Items.Count > 0))
            {
                SetDropDownWidth();
            }
        }


        private void comboboxValue_SizeChanged(object sender, System.EventArgs e)
        {
            // The outer Math.Max keeps the value at least 1, which covers both the unmeasured -1
            // and a zero width.
            if (this.comboboxValue.IsHandleCreated)
            {
                // the drop down width should always be greater than the actual width of the control,
                // this is throubleshooting if user programmatically changes dropdown width
                this.comboboxValue.DropDownWidth = Math.Max(1, Math.Max(this.desiredDropDownWidth, this.comboboxValue.Width));
            }
        }


        private void comboboxValue_FontChanged(object sender, System.EventArgs e)
        {
            // update the width (down) for the new font (and over height)
            if (this.comboboxValue.Items.Count > 0)
            {
                SetDropDownWidth();
            }
        }


        /// <summary>
        /// -1 until the first measurement; afterwards the widest label of the last measurement, in
        /// pixels.
        /// </summary>
        private int desiredDropDownWidth = -1;
        private void SetDropDownWidth()
        {
            // Skipped while disposing or before the handle exists, since CreateGraphics needs a
            // live handle. Each label is measured with the combobox font, and the drop-down gets
            // the larger of the widest label and the control width. Example: labels 120 and 310
            // pixels wide, control 370 gives 370; control 200 gives 310.
            if (!this.Disposing && !this.IsDisposed && this.comboboxValue.IsHandleCreated)
            {
                this.desiredDropDownWidth = 0;
                using (System.Drawing.Graphics g = this.comboboxValue.CreateGraphics())
                {
                    foreach (ComboboxItem comboboxItem in this.comboboxValue.Items)
                    {
                        this.desiredDropDownWidth = Math.Max(this.desiredDropDownWidth, 
                            (int)(g.MeasureString(comboboxItem.ToString(), this.comboboxValue.Font, 0).Width));
                    }
                }
                this.comboboxValue.DropDownWidth = Math.Max(this.desiredDropDownWidth, this.comboboxValue.Width);
            }
        }
    }
}
