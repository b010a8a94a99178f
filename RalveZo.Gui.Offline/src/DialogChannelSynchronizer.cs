/*
 * Lets the user pick one source channel out of eight and check any of the other seven as targets.
 * The constructor stores the eight channel tags and the channel to preselect. OnInitialize builds
 * the combo box items and the checkbox items from those tags, then selects a source; that
 * selection raises the combo box handler, which fills the target list without the source channel.
 * When at least one target is checked, the OK handler copies the choice into SourceChannel and
 * TargetChannels and sets DialogResult to OK. OnDockChanged makes the target list either fill the
 * dialog or size itself at the top.
 */
using System;
using System.Windows.Forms;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.BaseControls;

namespace RalveZo.Gui.Offline
{
	/// <summary>
	/// Dialog to select a source channel and the target channels to copy acquisition parameters to 
	/// </summary>
	public class DialogChannelSynchronizer : CustomManagedDialogTemplate
    {
        #region Fields
        /// <summary>
        /// Checkbox group items for all 8 channels
        /// </summary>
        private CheckBoxGroupItem[] checkBoxGroupItems;

        /// <summary>
        /// Target channels
        /// </summary>
        private int[] targetChannels;

        /// <summary>
        /// Source channel
        /// </summary>
        private int sourceChannel;

        /// <summary>
        /// Display texts for channels 0 to 7, indexed by channel number and used for both the combo
        /// box items and the checkbox items.
        /// </summary>
        private string[] channelTags;
        /// <summary>
        /// Channel to preselect in the combo box; OnInitialize falls back to channel 0 for any
        /// value outside 0 to 7.
        /// </summary>
        private int initialSourceChannel;
        #endregion

        #region Designer Code
        /// <summary>
        /// Only ever read by Dispose; InitializeComponent never assigns it, so it stays null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the items of checkBoxGroupItems, minus the one whose Tag equals the current source
        /// channel.
        /// </summary>
        private PrireLin.Components.GUI.NativeControls.CheckBoxGroup checkboxgroupTargetChannel;
        private PrireLin.Components.GUI.NativeControls.Seperator seperator1;
        private PrireLin.Components.GUI.NativeControls.AdvancedButton buttonCancel;
        private PrireLin.Components.GUI.NativeControls.AdvancedButton buttonOk;
        /// <summary>
        /// Set to DropDownList in InitializeComponent, so the user can only choose one of the eight
        /// channel items.
        /// </summary>
        private System.Windows.Forms.ComboBox comboboxSourceChannel;
        private PrireLin.Components.GUI.NativeControls.AdvancedLabel labelSourceChannel;
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelSpacer;
        private PrireLin.Components.GUI.NativeControls.AdvancedLabel labelTargetChannel;


        /// <summary>
        /// Constructor
        /// </summary>
        public DialogChannelSynchronizer(int initialSourceChannel, string[] channelTags)
		{
			//
			// Windows-Formular-Designer-Unterstützung
			//
			InitializeComponent();
            // The tags are checked only after InitializeComponent, so the controls already exist
            // if the contract fails.
            DbC.RequireParameterNotNull(this, channelTags);
            // OnInitialize reads indexes 0 to 7 directly, so any other length would break there.
            DbC.Require(this, channelTags.Length == 8, "8 channel tags expected");
            this.initialSourceChannel = initialSourceChannel;
            this.channelTags = channelTags;
            // The same item objects are removed from the group and inserted again when the source
            // changes, so removing an item must not dispose it.
            this.checkboxgroupTargetChannel.DisposeItemsOnRemove = false;

		}

		#endregion


        #region Properties

        /// <summary>
        /// Specifies whether the dialog is resizable
        /// </summary>
        protected override bool IsSizeable
        {
            // Returning true lets the user resize the dialog.
            get { return true; }
        }


        /// <summary>
        /// Channel the user selected as source channel
        /// </summary>
        public int SourceChannel
        {
            // Holds 0 until OK is accepted with at least one target, because the combo box value
            // is copied only in buttonOk_Click.
            get { return this.sourceChannel; }
        }


        /// <summary>
        /// Channels the user selected as target channels
        /// </summary>
        public int[] TargetChannels
        {
            // Null until OK is accepted with at least one target; it never contains SourceChannel,
            // since that channel's checkbox is not in the list.
            get { return this.targetChannels; }
        }

        #endregion

        #region Initialization & Resource Management
        
        /// <summary>
        /// Initializes the control
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();


            // Initialize list of checkbox group items
            this.checkBoxGroupItems = new CheckBoxGroupItem[8]
            {
                new CheckBoxGroupItem(this.channelTags[0], true, 0),
                new CheckBoxGroupItem(this.channelTags[1], true, 1),
                new CheckBoxGroupItem(this.channelTags[2], true, 2),
                new CheckBoxGroupItem(this.channelTags[3], true, 3),
                new CheckBoxGroupItem(this.channelTags[4], true, 4),
                new CheckBoxGroupItem(this.channelTags[5], true, 5),
                new CheckBoxGroupItem(this.channelTags[6], true, 6),
                new CheckBoxGroupItem(this.channelTags[7], true, 7)
            };


            // Setup combo box items
            this.comboboxSourceChannel.Items.Add(new ChannelComboBoxItem(0, channelTags[0]));
            // Each combo item's index equals its channel number, which the preselection below
            // relies on when it indexes Items with initialSourceChannel.
            this.comboboxSourceChannel.Items.Add(new ChannelComboBoxItem(1, channelTags[1]));
            this.comboboxSourceChannel.Items.Add(new ChannelComboBoxItem(2, channelTags[2]));
            this.comboboxSourceChannel.Items.Add(new ChannelComboBoxItem(3, channelTags[3]));
            this.comboboxSourceChannel.Items.Add(new ChannelComboBoxItem(4, channelTags[4]));
            this.comboboxSourceChannel.Items.Add(new ChannelComboBoxItem(5, channelTags[5]));
            this.comboboxSourceChannel.Items.Add(new ChannelComboBoxItem(6, channelTags[6]));
            this.comboboxSourceChannel.Items.Add(new ChannelComboBoxItem(7, channelTags[7]));


            // Preselect channel the user is currently working on
            if (this.initialSourceChannel >= 0 && this.initialSourceChannel < this.comboboxSourceChannel.Items.Count)
            {
                // Setting SelectedItem raises SelectedIndexChanged, so checkBoxGroupItems must
                // already exist at this point; the handler is also what fills the target list for
                // the first time.
                this.comboboxSourceChannel.SelectedItem = this.comboboxSourceChannel.Items[this.initialSourceChannel];
            }
            else
            {
                // Example: an initial channel of 9 or -1 selects channel 0.
                this.comboboxSourceChannel.SelectedItem = this.comboboxSourceChannel.Items[0];
            }

            
            // Activate execution buttons
            this.buttonOk.Enabled = true;
            // Both buttons are disabled in InitializeComponent and are enabled only once the lists
            // have been built.
            this.buttonCancel.Enabled = true;


            // Retrieve localized strings
			this.labelSourceChannel.Text			        = this.ResourceManager.GetString( "RalveZo.Gui.Offline.Strings", "SynchronizeChannelDialog.LabelSourceChannel.Text", 
                                                                 "c6535ff8-756c-4e83-b4fb-4cb1ebe5da26", "Please select the segment whose settings shall be copied.", ".", null );
            // Each call passes a resource set, a key, an identifier and an English default text.
            this.labelTargetChannel.Text			        = this.ResourceManager.GetString( "RalveZo.Gui.Offline.Strings", "SynchronizeChannelDialog.LabelTargetChannel.Text", 
                                                                 "d3f82f27-a226-4c8f-a447-7f1776f4b2db", "Please select the channel to which the settings shall be copied.", ".", null );
            // The button texts come from the shared common string set, not from the dialog's own
            // set.
            this.buttonOk.Text                               = this.ResourceManager.GetString( "Resources.PrireLin.CommonStrings", "MessageboxButton.Ok", 
                                                                 "bf081298-6743-4bdb-8011-62c77e109043", "OK", ".", null );
            this.buttonCancel.Text			                = this.ResourceManager.GetString( "Resources.PrireLin.CommonStrings", "SessionAction.Cancel", 
                                                                 "6019eac8-c1c4-4c86-ace6-7a807a2717da", "Cancel", ".", null );
        }

        
        /// <summary>
        /// Master embedd control changed. Update window's look & feel accordingly
        /// </summary>
        /// <param name="e">Event parameter</param>
        protected override void OnDockChanged(EventArgs e)
        {
            // When docked to fill a host, the target list gives up auto sizing and takes all the
            // space the other controls leave free.
            if (this.Dock == DockStyle.Fill)
            {
                this.checkboxgroupTargetChannel.AutoSize = false;
                this.checkboxgroupTargetChannel.Dock = DockStyle.Fill;
            }
            else
            {
                // Otherwise the list sizes itself vertically and stays at the top, as set in
                // InitializeComponent.
                this.checkboxgroupTargetChannel.AutoSize = true;
                this.checkboxgroupTargetChannel.Dock = DockStyle.Top;
            }
            // The base call runs after the list layout has been switched.
            base.OnDockChanged(e);
        }
        #endregion

        #region User Interface Events

        /// <summary>
        /// The user changed the source channel
        /// </summary>
        private void comboboxSourceChannel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Combo items are only ChannelComboBoxItem objects, so the cast returns the chosen
            // channel.
            ChannelComboBoxItem selectedChannelItem = this.comboboxSourceChannel.SelectedItem as ChannelComboBoxItem;


            // Add previously hidden channel item 
            for (int i = 0; i < this.checkBoxGroupItems.Length; i++)
            {
                // The first time this runs the group is empty. Inserting in ascending channel
                // order keeps each insert index valid: channel 3 goes in at index 3 once 0 to 2
                // are present.
                if (!this.checkboxgroupTargetChannel.Items.Contains(this.checkBoxGroupItems[i]))
                {
                    // Afterwards at most one item is missing (the old source), so inserting it at
                    // its channel number restores the order. Example: with source 3 the list is
                    // 0,1,2,4,5,6,7; changing to 5 puts 3 back at index 3, and then 5 is removed.
                    this.checkboxgroupTargetChannel.Items.Insert((int) this.checkBoxGroupItems[i].Tag, this.checkBoxGroupItems[i]);
                }
            }


            // Hide the currently selected channel item by index
            for (int i = this.checkboxgroupTargetChannel.Items.Count - 1; i >= 0; i--)
            {
                // The loop runs backwards so that RemoveAt does not shift items that have not been
                // checked yet.
                if ((int) this.checkboxgroupTargetChannel.Items[i].Tag == selectedChannelItem.Channel)
                {
                    this.checkboxgroupTargetChannel.Items.RemoveAt(i);
                }
            }
        }



        /// <summary>
        /// The user clicked the ok button
        /// </summary>
        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            // The user did not select any target channel
            IFramedListItemCollection selectedChannelItems = this.checkboxgroupTargetChannel.SelectedItems;
			// SelectedItems holds only the visible items, so the source channel can never be a
			// target.
			if ( selectedChannelItems.Count == 0 )
			{
                // The message box is shown, but DialogResult is not set, so the dialog stays open.
                InteractionManager.ShowFdtMessageBoxSure( new LocalizedString("RalveZo.Gui.Offline.Strings", 
                                                              "SynchronizeChannelDialog.NothingSelected.MessageboxCaption", "e4f8a15c-e5e4-4c57-b735-5d4e9237f631", 
                                                              "Synchronize Error", "Caption of messagebox shown when the user clicks synchronize in dialog although not a single target channel was selected." ), 
                                                              new LocalizedString("RalveZo.Gui.Offline.Strings", 
                                                              "SynchronizeChannelDialog.NothingSelected.MessageboxText", "ff707f5a-26a3-4b36-bed8-64bffd76c6d2", 
                                                              "At least one target channel has to be selected", "Text of messagebox shown when the user clicks synchronize in dialog although not a single target channel was selceted." ), 
                                                              null );
				// On this path SourceChannel and TargetChannels keep their earlier values.
				return;
			}
            

            // Determine source channel (number) ...
            this.sourceChannel = (this.comboboxSourceChannel.SelectedItem as ChannelComboBoxItem).Channel;
            

            // ... and list of target channels (number)
            this.targetChannels = new int[selectedChannelItems.Count];
            // Example: with channels 0 and 5 checked, the array has length 2 and holds 0 and 5,
            // each taken from the item's Tag.
            for (int i = 0; i < selectedChannelItems.Count; i++)
            {
                // The Tag of each checkbox item is its channel number, as set when
                // checkBoxGroupItems was built.
                this.targetChannels[i] = (int) selectedChannelItems[i].Tag;
            }


            // Closedialog, storing this value in parent control
            this.DialogResult = DialogResult.OK;
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Releases the resources used by the dialog
        /// </summary>
        /// <param name="disposing">true to release managed resources</param>
        protected override void Dispose(bool disposing)
        {
            // The null check keeps Dispose from failing, because components is never assigned.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base class is released whether or not disposing is true.
            base.Dispose(disposing);
        }


        /// <summary>
        /// Creates and lays out the dialog's controls
        /// </summary>
        private void InitializeComponent()
        {
            this.checkboxgroupTargetChannel = new PrireLin.Components.GUI.NativeControls.CheckBoxGroup();
            this.seperator1 = new PrireLin.Components.GUI.NativeControls.Seperator();
            this.buttonCancel = new PrireLin.Components.GUI.NativeControls.AdvancedButton();
            this.buttonOk = new PrireLin.Components.GUI.NativeControls.AdvancedButton();
            this.comboboxSourceChannel = new System.Windows.Forms.ComboBox();
            this.labelSourceChannel = new PrireLin.Components.GUI.NativeControls.AdvancedLabel();
            this.panelSpacer = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.labelTargetChannel = new PrireLin.Components.GUI.NativeControls.AdvancedLabel();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxgroupTargetChannel)).BeginInit();
            this.seperator1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkboxgroupTargetChannel
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.checkboxgroupTargetChannel, true);
            this.checkboxgroupTargetChannel.AutoSize = true;
            this.checkboxgroupTargetChannel.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.checkboxgroupTargetChannel.BackColor = System.Drawing.SystemColors.Window;
            this.checkboxgroupTargetChannel.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxgroupTargetChannel.FrameStyle = PrireLin.Components.GUI.NativeControls.FrameStyle.Fixed3D;
            this.checkboxgroupTargetChannel.Location = new System.Drawing.Point(8, 51);
            this.checkboxgroupTargetChannel.Name = "checkboxgroupTargetChannel";
            this.checkboxgroupTargetChannel.Size = new System.Drawing.Size(472, 6);
            this.checkboxgroupTargetChannel.TabIndex = 4;
            // 
            // seperator1
            // 
            this.seperator1.AutoSize = true;
            this.seperator1.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.seperator1.Controls.Add(this.buttonCancel);
            this.seperator1.Controls.Add(this.buttonOk);
            this.seperator1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.seperator1.Location = new System.Drawing.Point(8, 270);
            this.seperator1.Name = "seperator1";
            this.seperator1.SeperatorAlign = System.Windows.Forms.AnchorStyles.None;
            this.seperator1.Size = new System.Drawing.Size(472, 22);
            this.seperator1.TabIndex = 5;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Enabled = false;
            this.buttonCancel.Location = new System.Drawing.Point(372, 16);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 6);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.AutoSize = true;
            this.buttonOk.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.buttonOk.Enabled = false;
            this.buttonOk.Location = new System.Drawing.Point(260, 16);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(100, 6);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // comboboxSourceChannel
            // 
            this.comboboxSourceChannel.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxSourceChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboboxSourceChannel.Location = new System.Drawing.Point(8, 11);
            this.comboboxSourceChannel.Margin = new System.Windows.Forms.Padding(0);
            this.comboboxSourceChannel.Name = "comboboxSourceChannel";
            this.comboboxSourceChannel.Size = new System.Drawing.Size(472, 21);
            this.comboboxSourceChannel.TabIndex = 1;
            this.comboboxSourceChannel.SelectedIndexChanged += new System.EventHandler(this.comboboxSourceChannel_SelectedIndexChanged);
            // 
            // labelSourceChannel
            // 
            this.tooltipProxy.SetAdvancedTooltipClientDetected(this.labelSourceChannel, true);
            this.labelSourceChannel.AutoSize = true;
            this.labelSourceChannel.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.labelSourceChannel.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSourceChannel.Location = new System.Drawing.Point(8, 8);
            this.labelSourceChannel.Name = "labelSourceChannel";
            this.labelSourceChannel.Size = new System.Drawing.Size(472, 3);
            this.labelSourceChannel.TabIndex = 0;
            // 
            // panelSpacer
            // 
            this.panelSpacer.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSpacer.Location = new System.Drawing.Point(8, 32);
            this.panelSpacer.Name = "panelSpacer";
            this.panelSpacer.Size = new System.Drawing.Size(472, 16);
            this.panelSpacer.TabIndex = 2;
            // 
            // labelTargetChannel
            // 
            this.tooltipProxy.SetAdvancedTooltipClientDetected(this.labelTargetChannel, true);
            this.labelTargetChannel.AutoSize = true;
            this.labelTargetChannel.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.labelTargetChannel.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTargetChannel.Location = new System.Drawing.Point(8, 48);
            this.labelTargetChannel.Name = "labelTargetChannel";
            this.labelTargetChannel.Size = new System.Drawing.Size(472, 3);
            this.labelTargetChannel.TabIndex = 3;
            // 
            // DialogChannelSynchronizer
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoSize = true;
            this.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.checkboxgroupTargetChannel);
            this.Controls.Add(this.seperator1);
            this.Controls.Add(this.labelTargetChannel);
            this.Controls.Add(this.panelSpacer);
            this.Controls.Add(this.comboboxSourceChannel);
            this.Controls.Add(this.labelSourceChannel);
            this.Name = "DialogChannelSynchronizer";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(488, 300);
            this.Title = "Synchronize Channel";
            ((System.ComponentModel.ISupportInitialize)(this.checkboxgroupTargetChannel)).EndInit();
            this.seperator1.ResumeLayout(false);
            this.seperator1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Embedded Classes
        /// <summary>
        /// Items to be used with the combobox object, containing a 
        /// channel id and a corresponding localized string
        /// </summary>
        private class ChannelComboBoxItem
        {
            /// <summary>
            /// Channel id (0 to 7)
            /// </summary>
            private int channel;
            
            /// <summary>
            /// Text corresponding to channel id
            /// </summary>
            private string text;

            /// <summary>
            /// Constructs a new combobox item applied to a channel
            /// </summary>
            /// <param name="channel">Channel to which the combobox item is applied</param>
            /// <param name="text">Channel's text</param>
            public ChannelComboBoxItem(int channel, string text)
            {
                // The text is one of the constructor's channel tags; the channel number is also
                // the item's index in the combo box.
                this.channel = channel;
                this.text = text;
            }


            /// <summary>
            /// Returns the channel represented by this combobox item
            /// </summary>
            public int Channel
            {
                get { return this.channel; }
            }


            /// <summary>
            /// Returns the channel's text
            /// </summary>
            public string Text
            {
                get { return this.text; }
            }


            /// <summary>
            /// Returns the channel's string representation as shown in combo box
            /// </summary>
            /// <returns>Channels string representation</returns>
            public override string ToString()
            {
                // The combo box has no DisplayMember set, so it shows each item through ToString,
                // which here is the channel tag.
                return this.text;
            }
        }
        #endregion
	}
}
