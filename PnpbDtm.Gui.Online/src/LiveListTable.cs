using BaseSubscriptionService = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.DataAccess;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.Xceed;
using PrireLin.Components.GUI.Xceed.Grid;
using PrireLin.Components.GUI.Xceed.Grid.CellAdapters;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Frameworks.GUIBase.StandardControls.Grid;
using PrireLin.Frameworks.GUIBase.StandardControls.Grid.CellAdapters;
using PnpbDtm.Shared;
using Xceed.Grid;
using Xceed.Grid.Collections;
using GridHorizontalAlignment = Xceed.Grid.HorizontalAlignment;
using GridSortDirection = Xceed.Grid.SortDirection;

namespace PnpbDtm.Gui.Online
{
    /// <summary>
    /// Represents the live list of all detected devices
    /// </summary>
    [System.ComponentModel.ToolboxItem(true)]
    public class LiveListTable : ParameterControlBase, IManagedControlContainer, IManageableControl
    {
        #region Data members

        private IContainer components = null;

        private CodiaGrid gridLiveList;
        private IControlManager controlManager;

        private ExtendedColumn columnState;
        private ExtendedColumn columnAddress;
        private CodiaColumn columnTag;

        private int selectedDeviceChangedEventSuspended;
        private bool selectedDeviceChangedEventTriggered;

        #endregion

        #region Construction

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.gridLiveList = new PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaGrid();
            ((System.ComponentModel.ISupportInitialize)(this.gridLiveList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // gridLiveList
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.gridLiveList, true);
            this.gridLiveList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridLiveList.Location = new System.Drawing.Point(182, 0);
            this.gridLiveList.Name = "gridLiveList";
            this.gridLiveList.Size = new System.Drawing.Size(370, 212);
            this.gridLiveList.TabIndex = 0;
            // 
            // LiveListTable
            // 
            this.Controls.Add(this.gridLiveList);
            this.Name = "LiveListTable";
            this.Size = new System.Drawing.Size(552, 212);
            ((System.ComponentModel.ISupportInitialize)(this.gridLiveList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        #region Events

        /// <summary>
        /// Event argument class containing information of a SelectedDeviceChanged event
        /// </summary>
        public class SelectedDeviceChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Gets the device address
            /// </summary>
            public int DeviceAddress { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="T:PnpbDtm.Gui.Online.LiveListTable.SelectedDeviceChangedEventArgs"/> class.
            /// </summary>
            /// <param name="deviceAddress">Address of the device</param>
            public SelectedDeviceChangedEventArgs(int deviceAddress)
            {
                this.DeviceAddress = deviceAddress;
            }
        }

        #region SelectedDeviceChanged

        private EventHandler<SelectedDeviceChangedEventArgs> selectedDeviceChanged;

        /// <summary>
        /// Occurs when the selected device has been changed
        /// </summary>
        public event EventHandler<SelectedDeviceChangedEventArgs> SelectedDeviceChanged
        {
            add
            {
                // Lock-free add: the combined delegate is published with CompareExchange and
                // retried if another thread changed the field in between, so no concurrent
                // subscription is lost.
                EventHandler<SelectedDeviceChangedEventArgs> receivedClickHandler = this.selectedDeviceChanged;
                EventHandler<SelectedDeviceChangedEventArgs> localClickHandler;
                do
                {
                    localClickHandler = receivedClickHandler;
                    EventHandler<SelectedDeviceChangedEventArgs> combinedHandler = (EventHandler<SelectedDeviceChangedEventArgs>)System.Delegate.Combine(localClickHandler, value);
                    receivedClickHandler = System.Threading.Interlocked.CompareExchange(ref this.selectedDeviceChanged, combinedHandler, localClickHandler);
                }
                while (receivedClickHandler != localClickHandler);
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove; removing a handler that is not
                // subscribed leaves the list unchanged.
                EventHandler<SelectedDeviceChangedEventArgs> receivedClickHandler = this.selectedDeviceChanged;
                EventHandler<SelectedDeviceChangedEventArgs> localClickHandler;
                do
                {
                    localClickHandler = receivedClickHandler;
                    EventHandler<SelectedDeviceChangedEventArgs> combinedHandler = (EventHandler<SelectedDeviceChangedEventArgs>)System.Delegate.Remove(localClickHandler, value);
                    receivedClickHandler = System.Threading.Interlocked.CompareExchange(ref this.selectedDeviceChanged, combinedHandler, localClickHandler);
                }
                while (receivedClickHandler != localClickHandler);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="T:PnpbDtm.Gui.Online.LiveListTable"/> class.
        /// </summary>
        public LiveListTable()
        {
            // The Xceed license key is set before InitializeComponent creates the grid.
            Xceed.Grid.Licenser.LicenseKey = Licenses.GetLicense(typeof(Xceed.Grid.Licenser));

            InitializeComponent();

            // Build the grid itself
            this.BuildGrid();
        }

        /// <summary>
        /// Initializes the localized string resources
        /// </summary>
        /// <param name="resourceManager">Resource manager for the string table</param>
        protected override void InitializeResourceManager(BrinoLin.Infrastructure.Localization.IResourceManager resourceManager)
        {
            base.InitializeResourceManager(resourceManager);

            // The empty default keeps the state column header blank when no localized text is
            // found.
            this.columnState.Title = 
                this.resourceManager.GetString(
                    "PnpbDtm.Gui.Online.Strings",
                    "Grid.Segment.LiveList.ColumnState.Caption",
                    "69d52e9d-4362-49d5-a63e-d3c60ca52d16",
                    "",
                    "na");

            this.columnAddress.Title = 
                this.resourceManager.GetString(
                    "PnpbDtm.Gui.Online.Strings",
                    "Grid.Segment.LiveList.ColumnAddress.Caption",
                    "d95e9c5a-c9cc-42ba-b6c3-b43860667e3c",
                    "Address",
                    "na");

            this.columnTag.Title = 
                this.resourceManager.GetString(
                    "PnpbDtm.Gui.Online.Strings",
                    "Grid.Segment.LiveList.ColumnTag.Caption",
                    "b7c63411-efb4-45e9-b230-f3729fe0390c",
                    "Tag",
                    "na");
        }

        #region Overridden properties

        /// <summary>
        /// Gets the default caption label settings.
        /// </summary>
        /// <value>
        /// The default caption label settings.
        /// </value>
        protected override CaptionLabelOptions DefaultLabelSettings
        {
            get
            {
                CaptionLabelOptions localLabelSettings = base.DefaultLabelSettings;
                // The caption label is hidden; the grid column titles carry the labels.
                localLabelSettings.Visible = false;
                return localLabelSettings;
            }
        }

        /// <summary>
        /// Gets the default line alignment.
        /// </summary>
        /// <value>
        /// The default line alignment.
        /// </value>
        protected override PrireLin.Components.GUI.NativeControls.VerticalAlignment DefaultLineAlignment
        {
            get
            {
                return PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        /// <exception cref="T:System.InvalidOperationException">Setting value is not allowed!</exception>
        public override object Value
        {
            get
            {
                // The list is driven only by subscription updates, so Value has no meaning here
                // and always reads as null.
                return null;
            }

            set
            {
                throw new InvalidOperationException("Setting value is not allowed!");
            }
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Gets the edit control.
        /// </summary>
        /// <returns>returns the grid control</returns>
        protected override System.Windows.Forms.Control GetEditControl()
        {
            return gridLiveList;
        }

        /// <summary>
        /// Gets the type of the edit control.
        /// </summary>
        /// <returns>Returns the type of the grid control</returns>
        protected override ParameterControlType GetEditControlType()
        {
            return ParameterControlType.ReadOnly;
        }

        /// <summary>
        /// Resets the control.
        /// </summary>
        protected override void ResetControl()
        {
            gridLiveList.ClearRows();
        }

        /// <summary>
        /// Called when [control state changed].
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        /// <param name="readOnly">if set to <c>true</c> [read only].</param>
        protected override void ControlStateChanged(bool enabled, bool readOnly)
        {
            this.gridLiveList.InnerGridControl.Enabled = enabled;
            this.gridLiveList.InnerGridControl.ReadOnly = readOnly;
        }

        /// <summary>
        /// Adds the observer.
        /// </summary>
        /// <param name="paramObserver">The param observer.</param>
        protected override void AddObserver(Observer paramObserver)
        {
            // Add observer to base class.
            base.AddObserver(paramObserver);

            // We don't need this services
            paramObserver.RemoveSubscription(-2147483645);
            // Only the live list subscription handled in ObserverValueChanged is kept; these two
            // client references are dropped after the base class adds them.
            paramObserver.RemoveSubscription(-2147483643);
        }

        /// <summary>
        /// Observers the value changed.
        /// </summary>
        /// <param name="updateEvent">The update event.</param>
        /// <param name="validationParamaterChanged">if set to <c>true</c> [validation paramater changed].</param>
        protected override void ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
        {
            // No update of this control affects validation of other parameters.
            validationParamaterChanged = false;

            // Check for data update from our subscription service with the specific client reference
            //
            if (updateEvent.ClientReference == -2147483647)
            {
                // Catch the data from the container
                // that should be a generic list value contain generic list items
                GenericListValue<LiveListItem> valueArray =
                    updateEvent.Value as GenericListValue<LiveListItem>;
                // The live list update must carry a GenericListValue of LiveListItem; anything
                // else is a contract violation.
                DbC.Assert(this, valueArray != null, "updateEvent has wrong datatype!");

                CodiaRow liveListRow;

                // The current row is captured before the update so the selection can be restored
                // even if removing or adding rows moves the grid's current row.
                DataRow currentRow = this.gridLiveList.InnerGridControl.CurrentRow as DataRow;

                List<DataRow> newRowCollection = new List<DataRow>();

                // Suspend the selected device change event
                this.SuspendSelectedDeviceChangedEvent();

                // Add sync live list with detected device list
                this.gridLiveList.BeginInit();
                // Rows are matched to incoming devices by bus address, not by position, so a
                // device that keeps its address keeps its row object and with it the current
                // selection.
                foreach (LiveListItem detectedDevice in valueArray.Value)
                {
                    liveListRow = null;
                    // The item's hash is stored in the row Tag and compared on the next update;
                    // only a changed hash rewrites the state image, so unchanged devices cost no
                    // grid edit.
                    int hash = detectedDevice.GetHashCode();

                    // Check if we already have the device in the live list,
                    // we use the address as the identifier
                    foreach (CodiaRow item in gridLiveList.InnerGridControl.DataRows)
                    {
                        // The address cell is typed ushort by its column, so the unboxing cast
                        // must stay ushort; casting to int here would throw InvalidCastException.
                        if ((ushort)item.Cells[this.columnAddress.Index].Value == detectedDevice.Address)
                        {
                            liveListRow = item;
                            break;
                        }
                    }

                    // If we don't have the one in the live list or this row isn't the same as the one from the server
                    if ((liveListRow == null) || ((int)liveListRow.Tag != hash))
                    {
                        // To prevent flickering lock this row for editing in case of existing row
                        if (liveListRow == null)
                        {
                            // New rows get their data path, address and tag adapter once; later
                            // updates of the same address only refresh the state image.
                            liveListRow = gridLiveList.AddNewRow();

                            #region Setup both cells default

                            // Initialize the data path by the pattern ^.Slaves[{0}]  
                            // {0} => Device address
                            liveListRow.DataPath = new DataPath(string.Format("^.Slaves[{0}]", detectedDevice.Address));
                            liveListRow.DataPathValid = true;

                            // The address cell is the lookup key for every later update and the
                            // source of the address reported in SelectedDeviceChanged.
                            liveListRow.Cells[this.columnAddress.Index].Value = detectedDevice.Address;

                            liveListRow[this.columnTag].CellAdapter =
                                new TextCellAdapter(
                                    new LocalizedStringAdapter(),
                                    false);

                            liveListRow[this.columnTag].BackColor = this.gridLiveList.InnerGridControl.BackColor;

                            #endregion
                        }
                        else
                        {
                            // Begin table edit
                            liveListRow.BeginEdit();
                        }

                        // Grab the state image by name from the resources
                        liveListRow.Cells[this.columnState.Index].Value = 
                            this.resourceManager.GetImage(detectedDevice.DiagImage);

                        // Tag must be set on both the new and the existing path, because the
                        // comparison above unboxes it as int and a row without it would fail the
                        // cast.
                        liveListRow.Tag = hash;
                        // EndEdit closes either the BeginEdit of an existing row or the edit
                        // opened by AddNewRow.
                        liveListRow.EndEdit();
                    }

                    // Add one of the new version rows to this collection
                    // Used for removing outdated rows later on
                    newRowCollection.Add(liveListRow);
                }

                // Remove the devices which are not contained in the last update loop
                for (int i = this.gridLiveList.InnerGridControl.DataRows.Count - 1; i >= 0; i--)
                {
                    // Iterating backwards keeps the remaining indices valid while rows are
                    // removed. An empty update removes every row.
                    if (!newRowCollection.Contains(this.gridLiveList.InnerGridControl.DataRows[i]))
                    {
                        // Early invalidate the datapath before removing
                        (this.gridLiveList.InnerGridControl.DataRows[i] as CodiaRow).DataPathValid = false;
                        // The data path is invalidated before Remove so nothing resolves it
                        // against a row that is no longer in the grid.
                        this.gridLiveList.InnerGridControl.DataRows[i].Remove();
                    }
                }

                // End UI update
                this.gridLiveList.EndInit();
                
                // Use old row if it's not empty and still contained in the list
                if ((currentRow != null) && this.gridLiveList.InnerGridControl.DataRows.Contains(currentRow))
                {
                    // Selection and current row are restored only when they moved, avoiding
                    // needless redraws and scrolling.
                    if (this.gridLiveList.InnerGridControl.CurrentRow != currentRow)
                    {
                        this.gridLiveList.InnerGridControl.SelectedRows.Clear();
                        this.gridLiveList.InnerGridControl.SelectedRows.Add(currentRow);
                        this.gridLiveList.InnerGridControl.CurrentRow = currentRow;

                        if (this.gridLiveList.Visible)
                        {
                            // BringIntoView is skipped while hidden, where scrolling has no
                            // visible effect.
                            currentRow.BringIntoView();
                        }
                    }

                    // Resume the selected device change event without triggering the event
                    this.ResumeSelectedDeviceChangedEvent(false);
                }
                else
                {
                    // Resume the selected device change event and trigger the event if required
                    this.ResumeSelectedDeviceChangedEvent();
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Builds the grid.
        /// </summary>
        private void BuildGrid()
        {
            //
            // Setup of the live list grid
            //
            this.gridLiveList.BeginInit();

            #region Columns

            // Diagnosis Images
            this.columnState = new ExtendedColumn("State", typeof(System.Drawing.Bitmap));
            // State, address and tag cells cannot become current, so selection stays row-based.
            this.columnState.CanBeCurrent = false;
            this.columnState.HorizontalAlignment = GridHorizontalAlignment.Center;
            this.columnState.Title = " ";
            this.columnState.Width = 32;

            // Address
            this.columnAddress = new ExtendedColumn("Address", typeof(ushort));
            this.columnAddress.CanBeCurrent = false;
            this.columnAddress.HorizontalAlignment = GridHorizontalAlignment.Center;
            // Ascending address order keeps the list sorted by bus address whatever order devices
            // arrive in.
            this.columnAddress.SortDirection = GridSortDirection.Ascending;
            this.columnAddress.Title = " ";
            this.columnAddress.Width = 32;

            // Tag description of the device
            this.columnTag = new CodiaColumn("Tag", TextCellAdapter.ColumnDataType);
            this.columnTag.CanBeCurrent = false;
            // The tag cell resolves through each row's ^.Slaves[address] path, so a row's tag
            // follows the device at that address.
            this.columnTag.DataPath = new DataPath("Tag");
            this.columnTag.DataPathValid = true;
            this.columnTag.Title = " ";

            // Column configuration
            //
            this.gridLiveList.StatusColumnVisible = true;

            #endregion

            #region Grid setup

            this.gridLiveList.AddColumns(
                this.columnState, this.columnAddress, this.columnTag);

            // The tag column absorbs remaining width, never below 100 pixels; state and address
            // stay at 32.
            this.gridLiveList.InnerGridControl.AutoSizeColumn = this.columnTag;
            this.gridLiveList.InnerGridControl.AutoSizeColumnMinWidth = 100;
            this.gridLiveList.InnerGridControl.AutoSizeColumnMode = ColumnAutoSizeMode.Always;
            // One selected row matches the single address reported by SelectedDeviceChanged.
            this.gridLiveList.InnerGridControl.SelectionMode = System.Windows.Forms.SelectionMode.One;

            // Relative row paths such as ^.Slaves[n] are resolved against this control.
            this.gridLiveList.RootPathProvider = this;
            this.gridLiveList.DataPathValid = true;

            #endregion

            // Register event handler for selected device changed event
            this.gridLiveList.InnerGridControl.CurrentRowChanged += new EventHandler(gridLiveList_CurrentRowChanged);

            this.gridLiveList.EndInit();
        }

        protected override void OnAutoSizeChanged(EventArgs e)
        {
            base.OnAutoSizeChanged(e);

            if (this.AutoSize)
            {
                // With AutoSize the grid grows vertically with its rows and docks to the top;
                // otherwise it fills the control.
                this.gridLiveList.AutoSizeDirection = AutoSizeDirection.Vertical;
                this.gridLiveList.AutoSize = true;

                this.gridLiveList.Dock = System.Windows.Forms.DockStyle.Top;
            }
            else
            {
                this.gridLiveList.AutoSize = false;
                this.gridLiveList.Dock = System.Windows.Forms.DockStyle.Fill;
            }
        }

        /// <summary>
        /// Suspends the selected device changed event until ResumeSelectedDeviceChangedEvent is called
        /// </summary>
        private void SuspendSelectedDeviceChangedEvent()
        {
            // A counter rather than a flag, so nested suspend and resume pairs balance; the event
            // resumes only when it returns to zero.
            this.selectedDeviceChangedEventSuspended++;
        }

        /// <summary>
        /// Resumes the selected device changed event.
        /// </summary>
        /// <param name="eventForced">If set to <c>true</c> [event forced].</param>
        private void ResumeSelectedDeviceChangedEvent(bool? eventForced = null)
        {
            DbC.Assert(this, this.selectedDeviceChangedEventSuspended > 0, "Cannot resume an operation that is not suspended!");

            this.selectedDeviceChangedEventSuspended--;
            
            if (this.selectedDeviceChangedEventSuspended == 0)
            {
                // A null argument fires only if a row change was recorded while suspended; true
                // always fires; false never fires.
                if (((!eventForced.HasValue) && this.selectedDeviceChangedEventTriggered) 
                    || (eventForced.HasValue && eventForced.Value))
                {
                    this.gridLiveList_CurrentRowChanged(this, EventArgs.Empty);
                }

                // The pending flag is cleared whatever was decided, so a suppressed change is not
                // delivered on a later resume.
                this.selectedDeviceChangedEventTriggered = false;
            }
        }

        /// <summary>
        /// Handles the CurrentRowChanged event of the gridLiveList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void gridLiveList_CurrentRowChanged(object sender, EventArgs e)
        {
            // Don't fire event while suspended
            if (this.selectedDeviceChangedEventSuspended > 0)
            {
                // The change is remembered so the outermost resume can deliver it once.
                this.selectedDeviceChangedEventTriggered = true;
                return;
            }

            // Fire device changed event
            if (this.selectedDeviceChanged != null)
            {
                // -1 is reported when there is no current data row, e.g. after the selected device
                // was removed and the list is empty.
                int deviceAddress = -1;

                CellRow cellRow = this.gridLiveList.InnerGridControl.CurrentRow as CellRow;
                if (cellRow != null)
                {
                    if (cellRow.Cells[this.columnAddress.Index] != null)
                    {
                        // Convert.ToInt32 widens the stored ushort address to the int carried by
                        // the event arguments.
                        deviceAddress = Convert.ToInt32(cellRow.Cells[this.columnAddress.Index].Value);
                    }
                }

                this.selectedDeviceChanged(this, new SelectedDeviceChangedEventArgs(deviceAddress));
            }
        }

        /// <summary>
        /// Initializes the specified control manager.
        /// </summary>
        /// <param name="controlManager">The control manager.</param>
        /// <param name="interactionManager">The interaction manager.</param>
        /// <param name="informationManager">The information manager.</param>
        /// <param name="resourceManager">The resource manager.</param>
        /// <exception cref="T:System.ArgumentNullException">controlManager is null.</exception>
        void IManagedControlContainer.Initialize(IControlManager controlManager, IInteractionManager interactionManager, IInformationManager informationManager, BrinoLin.Infrastructure.Localization.IResourceManager resourceManager)
        {
            DbC.RequireParameterNotNull(this, controlManager);

            this.controlManager = controlManager;

            // The grid, not this container, is registered with the control manager.
            this.controlManager.RegisterManageableControl(this.gridLiveList);
        }

        /// <summary>
        /// Releases the specified reason.
        /// </summary>
        /// <param name="reason">The reason.</param>
        void IManagedControlContainer.Release(ReleaseReason reason)
        {
            // Only the reference is dropped; the grid is not unregistered here.
            this.controlManager = null;
        }

        #endregion
    }
}
