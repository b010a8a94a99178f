using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.Xceed.Grid;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using Xceed.Grid;
using DesignByContract = BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Grid
{
  /// <summary>
  /// Panel hosting a CodiaGridControl. Data state and data path handling are delegated to
  /// aggregated provider objects, rows are registered with the control manager once one is given,
  /// and the status column, grouping and deferred column auto-sizing are managed here.
  /// </summary>
  [ToolboxItem(true)]
  public class CodiaGrid : AdvancedPanel, IManagedControlContainer, IManageableControl,
    IDataStateProvider, IDataPathProvider, ISupportInitialize, ITooltipProxy
  {
    /// <summary>
    /// The name (= fieldname) the internal status check is added to the StateColumnCollection to
    /// identify it.
    /// </summary>
    internal const string STATUS_COLUMN_NAME = "InternalStatusColumn";

    private CodiaGridControl gridControl;
    private ColumnManagerRow columnManagerRow;
    private CodiaRow dataRowTemplate;
    private IContainer components;
    private IControlManager controlManager;
    private IResourceManager resourceManager;
    private ITooltipManager tooltipManager;
    private DataStateProvider dataStateProviderImpl;
    private DataPathProvider dataPathProviderImpl;
    private Group groupManager;
    private GroupManagerRow groupManagerRow;
    private Column autoWidthColumn;
    private StateColumn statusColumn;

    #region Control Initialization Code
    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode mit dem Codeeditor nicht geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.gridControl = new PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaGridControl();
      this.dataRowTemplate = new PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaRow();
      this.columnManagerRow = new Xceed.Grid.ColumnManagerRow();
      ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.columnManagerRow)).BeginInit();
      this.SuspendLayout();
      // 
      // gridControl
      // 
      this.gridControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.gridControl.DataRowTemplate = this.dataRowTemplate;
      this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridControl.FixedColumnSplitter.Visible = false;
      this.gridControl.FixedHeaderRows.Add(this.columnManagerRow);
      this.gridControl.ForwardReturnKey = true;
      this.gridControl.Location = new System.Drawing.Point(0, 0);
      this.gridControl.Margin = new System.Windows.Forms.Padding(0);
      this.gridControl.Name = "gridControl";
      this.gridControl.RowSelectorPane.Visible = false;
      this.gridControl.SelectionBackColor = System.Drawing.SystemColors.ControlLight;
      this.gridControl.SelectionMode = System.Windows.Forms.SelectionMode.None;
      this.gridControl.SingleClickEdit = true;
      this.gridControl.Size = new System.Drawing.Size(470, 80);
      this.gridControl.TabIndex = 0;
      // 
      // dataRowTemplate
      // 
      this.dataRowTemplate.AutoHeightMode = Xceed.Grid.AutoHeightMode.Word;
      this.dataRowTemplate.VerticalAlignment = Xceed.Grid.VerticalAlignment.Stretch;
      // 
      // columnManagerRow
      // 
      this.columnManagerRow.AllowColumnReorder = false;
      this.columnManagerRow.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Left;
      this.columnManagerRow.ShowFixedColumnSplitter = Xceed.Grid.ShowFixedColumnSplitter.None;
      this.columnManagerRow.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
      // 
      // CodiaGrid
      // 
      this.Controls.Add(this.gridControl);
      this.Name = "CodiaGrid";
      this.Size = new System.Drawing.Size(656, 88);
      ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.columnManagerRow)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    #region Standard Methods
    /// <summary> 
    /// Die verwendeten Ressourcen bereinigen.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Public Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CodiaGrid"/> class.
    /// </summary>
    public CodiaGrid()
    {
      // Initialize the aggregated classes to avoid errors in the designer.
      dataPathProviderImpl = new DataPathProvider(this);
      // Both providers are created before InitializeComponent, so the data path and data state
      // members can be used while the designer builds the control.
      dataStateProviderImpl = new DataStateProvider(this);

      // Initialize the controls
      InitializeComponent();

      // And register the controls
      gridControl.Host = this;

      // Create the status column -- but do not add it to the gridControl.Columns collection;
      // it is added when StatusColumnVisible is set.
      statusColumn = new StateColumn(STATUS_COLUMN_NAME, 25);

      // Configure the panel to fit the size of the grid child control
      AutoSizeDirection = AutoSizeDirection.Horizontal;
      // GrowAndShrink together with horizontal sizing lets the panel follow the width of the grid
      // child. The overrides below hide these two properties so callers cannot change them.
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      BorderStyle = BorderStyle.Fixed3D;
    }
    #endregion

    #region Protected Properties
    /// <summary>
    /// Gets the resource manager given to the <see cref="CodiaGrid"/> at initialization time.
    /// </summary>
    /// <value>The current resource manager or null if the control has not been initialized yet or
    /// the resource manager is not needed.</value>
    protected IResourceManager ResourceManager
    {
      get
      {
        return resourceManager;
      }
    }

    /// <summary>
    /// Gets the control manager given to the <see cref="CodiaGrid"/> at initialization time.
    /// </summary>
    /// <value>The current control manager or null if the control has not been initialized yet or
    /// the control manager is not needed.</value>
    protected IControlManager ControlManager
    {
      get
      {
        return controlManager;
      }
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Gets or sets a value indicating whether <see cref="CodiaGrid"/> automatically provides a StateColumn!
    /// </summary>
    /// <value><c>true</c> if status column is visible; otherwise, <c>false</c>.</value>
    [Category("Appearance")]
    [DefaultValue(false)]
    public bool StatusColumnVisible
    {
      get
      {
        return gridControl.Columns.Contains(statusColumn);
      }
      set
      {
        // The status column may only be added before Initialize has stored a control manager, so
        // it has to be switched on first. Removing it is allowed at any time.
        if (value && !gridControl.Columns.Contains(statusColumn))
        {
          DesignByContract.DbC.Assert(
            this,
            controlManager == null,
            "Status Column may only be added as long as Grid is not registered to GuiManager!");
          // Add the column
          gridControl.Columns.Add(statusColumn);
        }
        else if (!value && gridControl.Columns.Contains(statusColumn))
        {
          // Remove the column from the grid
          gridControl.Columns.Remove(statusColumn);
        }
      }
    }
    
    /// <summary>
    /// Gets the <see cref="StateColumn"/> provided by the <see cref="CodiaGrid"/>.
    /// </summary>
    /// <value>The <see cref="StateColumn"/> or null if the <see cref="CodiaGrid"/> does not
    /// provide one.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public StateColumn StatusColumn
    {
      get
      {
        // Check if the column is currently visible
        if (!StatusColumnVisible)
        {
          // A status column that is not in the grid's column collection is reported as null. Use
          // StatusColumnInternal to reach it anyway.
          return null;
        }
        // StatusColumn is readonly
        return statusColumn;
      }
    }

    /// <summary>
    /// Gets the StateColumn of this <see cref="CodiaGridControl"/> -- even if it is not visible
    /// (and thus not returned by <see cref="StatusColumn"/>).
    /// </summary>
    /// <value>The <see cref="StateColumn"/> used by this <see cref="CodiaGridControl"/>.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public StateColumn StatusColumnInternal
    {
      get
      {
        return statusColumn;
      }
    }

    /// <summary>
    /// Gets the inner <see cref="CodiaGridControl"/>.
    /// </summary>
    /// <value>The inner <see cref="CodiaGridControl"/>.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ExtendedGridControl InnerGridControl
    {
      get
      {
        return gridControl;
      }
    }

    /// <summary>
    /// Gets an array containing currently selected rows.
    /// </summary>
    /// <value>An array with selected <see cref="CodiaRow"/> objects.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CodiaRow[] SelectedRows
    {
      get
      {
        // The copy is sized from the current selection, so an empty selection gives an empty array
        // rather than null.
        CodiaRow[] selectedRows = new CodiaRow[gridControl.SelectedRows.Count];
        gridControl.SelectedRows.CopyTo(selectedRows, 0);
        return selectedRows;
      }
    }

    /// <summary>
    /// Gets the <see cref="ColumnManagerRow"/> this <see cref="CodiaGrid"/> is using.
    /// </summary>
    /// <value>The <see cref="ColumnManagerRow"/>.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ColumnManagerRow HeaderRow
    {
      get
      {
        return columnManagerRow;
      }
    }

    /// <summary>
    /// Gets the group manager row. It is created by <see cref="EnableGrouping(string)"/> and
    /// kept until <see cref="DisableGrouping()"/> releases it.
    /// </summary>
    /// <value>The group manager row.</value>
    public GroupManagerRow GroupManagerRow
    {
      get
      {
        return groupManagerRow;
      }
    }

    /// <summary>
    /// Gets the group manager object. If grouping is not enabled, this property will return null.
    /// </summary>
    /// <value>The group manager object.</value>
    public Group GroupManager
    {
      get
      {
        return groupManager;
      }
    }

    /// <summary>
    /// Gets or sets the border style.
    /// </summary>
    /// <value>
    /// The border style for this control. The default is <see cref="F:System.Windows.Forms.BorderStyle.Fixed3D"/>.
    /// </value>
    /// <exception cref="T:System.ComponentModel.InvalidEnumArgumentException">
    /// The value assigned is not one of the <see cref="T:System.Windows.Forms.BorderStyle"/> values.
    /// </exception>
    [DefaultValue(BorderStyle.Fixed3D)]
    public new BorderStyle BorderStyle
    {
      get
      {
        return base.BorderStyle;
      }
      set
      {
        base.BorderStyle = value;
      }
    }

    /// <summary>
    /// Hidden because modifying not allowed!
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override AutoSizeMode AutoSizeMode
    {
      get
      {
        return base.AutoSizeMode;
      }
      set
      {
        base.AutoSizeMode = value;
      }
    }

    /// <summary>
    /// Hidden because modifying not allowed!
    /// </summary>
    /// <value>because modifying not allowed!</value>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new AutoSizeDirection AutoSizeDirection
    {
      get
      {
        return base.AutoSizeDirection;
      }
      set
      {
        base.AutoSizeDirection = value;
      }
    }
    #endregion

    #region IManagedControlContainer Members
    /// <summary>
    /// Initializes the <see cref="CodiaGrid"/>.
    /// </summary>
    /// <param name="controlManager">The control manager to use.</param>
    /// <param name="interactionManager">The interaction manager to use.</param>
    /// <param name="informationManager">The information manager to use.</param>
    /// <param name="resourceManager">The resource manager to use.</param>
    /// <remarks>controlManager and resourceManager must not be null.</remarks>
    /// <seealso cref="Release"/>
    public void Initialize(IControlManager controlManager,
                           IInteractionManager interactionManager,
                           IInformationManager informationManager,
                           IResourceManager resourceManager)
    {
      // Both managers are required. Release sets them back to null, and AddNewRow uses a null
      // control manager to mean that the grid has not been initialized yet.
      DesignByContract.DbC.RequireParameterNotNull(this, controlManager);
      DesignByContract.DbC.RequireParameterNotNull(this, resourceManager);

      this.controlManager = controlManager;
      this.resourceManager = resourceManager;

      // Register all data rows to the controlmanager
      foreach (DataRow dataRow in gridControl.DataRows)
      {
        // Only rows that implement IManageableControl can be registered. Any other kind of row is
        // skipped.
        if (dataRow is IManageableControl)
        {
          this.controlManager.RegisterManageableControl(dataRow as IManageableControl);
        }
      }

      // Call derived classes
      OnInitialize();
    }

    /// <summary>
    /// Gets called when the <see cref="CodiaGrid"/> has to perform all releasing operations.
    /// </summary>
    /// <param name="reason">The reason for the release</param>
    public void Release(ReleaseReason reason)
    {
      // This method gets called after the ControlManager has released us.
      // This way we can guarantee that no events will be fired and
      // subscribers and references are properly removed
      OnRelease(reason);

      // OnRelease runs first so that derived classes can still use both managers. After that, the
      // managers are cleared and AddNewRow no longer registers rows.
      this.controlManager = null;
      this.resourceManager = null;
    }

    #endregion
    #region IDataProvider implementation
    /// <summary>
    /// This event gets raised whenever the overall <see cref="DataState"/> changes!
    /// </summary>
    [Category("Codia Events")]
    public event DataStateChangedEventHandler DataStateChanged
    {
      add
      {
        dataStateProviderImpl.DataStateChanged += value;
      }
      remove
      {
        dataStateProviderImpl.DataStateChanged -= value;
      }
    }

    /// <summary>
    /// Gets the summarized datastate of the <see cref="CodiaGrid"/>.
    /// </summary>
    /// <value>A <see cref="DataState"/> object describing the summarized datastate.</value>
    [Browsable(false)]
    public DataState DataState
    {
      get
      {
        return dataStateProviderImpl.DataState;
      }
    }

    /// <summary>
    /// Gets or sets the state summarizer given to an <see cref="IDataStateProvider"/>.
    /// </summary>
    /// <value>The state summarizer.</value>
    [Category("Codia Data")]
    [DefaultValue(null)]
    public IDataStateProvider StateSummarizer
    {
      get
      {
        return dataStateProviderImpl.StateSummarizer;
      }
      set
      {
        dataStateProviderImpl.StateSummarizer = value;
      }
    }

    /// <summary>
    /// Registers a <see cref="DataState"/> provider containing a state which should contribute
    /// to the <see cref="DataState"/> of the <see cref="CodiaGrid"/>.
    /// </summary>
    /// <param name="stateProvider">The state provider.</param>
    public void RegisterStateProvider(IDataStateProvider stateProvider)
    {
      dataStateProviderImpl.RegisterStateProvider(stateProvider);
    }


    /// <summary>
    /// Unregisters a <see cref="DataState"/> provider whose state should no longer
    /// be used for the summarized <see cref="DataState"/> of the <see cref="CodiaGrid"/>.
    /// </summary>
    /// <param name="stateProvider">The state provider.</param>
    public void UnregisterStateProvider(IDataStateProvider stateProvider)
    {
      dataStateProviderImpl.UnregisterStateProvider(stateProvider);
    }
    #endregion
    #region IDataPathProvider Members
    /// <summary>
    /// Gets or sets the data path under which the grid observes data.
    /// </summary>
    /// <value>The data path of the grid.</value>
    [RefreshProperties(RefreshProperties.All)]
    [Category("Codia Data")]
    public DataPath DataPath
    {
      get
      {
        return dataPathProviderImpl.DataPath;
      }
      set
      {
        dataPathProviderImpl.DataPath = value;
      }
    }

    private void ResetDataPath()
    {
      DataPath = PrireLin.Frameworks.GUIBase.DataPath.Empty;
    }

    private bool ShouldSerializeDataPath()
    {
      return dataPathProviderImpl.DataPath.Length > 0;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the currently set <see cref="DataPath"/> is valid.
    /// </summary>
    /// <value><c>true</c> if set <see cref="DataPath"/> is valid;
    /// otherwise, <c>false</c>.</value>
    [DefaultValue(false)]
    [Category("Codia Data")]
    public bool DataPathValid
    {
      get
      {
        return dataPathProviderImpl.DataPathValid;
      }
      set
      {
        dataPathProviderImpl.DataPathValid = value;
      }
    }
    /// <summary>
    /// Gets a value indicating whether the <see cref="FullDataPath"/>
    /// is valid.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if <see cref="FullDataPath"/> is valid; otherwise, <c>false</c>.
    /// </value>
    [Browsable(false)]
    public bool FullDataPathValid
    {
      get
      {
        return dataPathProviderImpl.FullDataPathValid;
      }
    }

    /// <summary>
    /// Gets the full data path considering the local <see cref="DataPath"/> and 
    /// all <see cref="IDataPathProvider"/> classes present in the [visual (!)] parent chain! 
    /// </summary>
    /// <value>The full data path or null if <see cref="DataPath"/> or any
    /// traversed parent <see cref="IDataPathProvider.DataPath"/> is null.</value>
    [Browsable(false)]
    public DataPath FullDataPath
    {
      get
      {
        return dataPathProviderImpl.FullDataPath;
      }
    }

    /// <summary>
    /// Gets or sets the root path provider to use in the complete data path. Usually this
    /// is null, which means it is not used. Set this e.g. in a dialog in order to allow the 
    /// control to use the full data path without knowing the exact dialog target.
    /// </summary>
    /// <value>The root path provider.</value>
    [Category("Codia Data")]
    [DefaultValue(null)]
    public IDataPathProvider RootPathProvider
    {
      get
      {
        return dataPathProviderImpl.RootPathProvider;
      }
      set
      {
        dataPathProviderImpl.RootPathProvider = value;
      }
    }

    /// <summary>
    /// Occurs when the <see cref="FullDataPath"/> property changed.
    /// </summary>
    [Category("Codia Events")]
    public event DataPathChangedEventHandler FullDataPathChanged
    {
      add
      {
        dataPathProviderImpl.FullDataPathChanged += value;
      }
      remove
      {
        dataPathProviderImpl.FullDataPathChanged -= value;
      }
    }
    #endregion
    #region ISupportInitialize Members
    /// <summary>
    /// Signals the object that initialization is starting.
    /// </summary>
    public virtual void BeginInit()
    {
      // Initialization is nested. The data path provider begins before the grid, and EndInit
      // closes the grid before the provider.
      dataPathProviderImpl.BeginInit();

      gridControl.BeginInit();
    }

    /// <summary>
    /// Signals the object that initialization is complete.
    /// </summary>
    public virtual void EndInit()
    {
      gridControl.EndInit();

      dataPathProviderImpl.EndInit();
    }

    #endregion
    #region ITooltipProxy Members

    /// <summary>
    /// Initializes the <see cref="ITooltipProxy"/> implementation.
    /// </summary>
    /// <param name="tooltipManager">The tooltip manager.</param>
    /// <remarks>Gets called by the framework. No need to call it ones own.</remarks>
    public void InitializeTooltipProxy(ITooltipManager tooltipManager)
    {
      // The grid control is the client registered with the tooltip manager. ReleaseTooltipProxy
      // unregisters the same instance through the manager stored here.
      this.tooltipManager = tooltipManager;

      // Register the ControlContainer
      this.tooltipManager.RegisterTooltipClient((this.gridControl));
    }

    /// <summary>
    /// Releases the tooltip proxy.
    /// </summary>
    /// <remarks>Gets called by the framework. No need to call it ones own.</remarks>
    public void ReleaseTooltipProxy()
    {
      this.tooltipManager.UnregisterTooltipClient(gridControl);
      this.tooltipManager = null;
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// Adds the given columns to the <see cref="CodiaGridControl"/>.
    /// </summary>
    /// <param name="columns">Any number of <see cref="CodiaColumn"/> objects.</param>
    public void AddColumns(params Column[] columns)
    {
      // New columns are inserted just before the status column, which stays last. For example,
      // with 3 columns where the last one is the status column, the first new column gets index 2
      // and the status column moves to index 3.
      int columnIndex = gridControl.Columns.Count;
      if (StatusColumnVisible)
      {
        // Don't take status column into account.
        columnIndex--;
      }

      foreach (Column column in columns)
      {
        // Field names must be unique. A duplicate fails the contract check, and any columns added
        // earlier in the same call stay in the grid.
        DesignByContract.DbC.Require(this, gridControl.Columns[column.FieldName] == null,
          "Duplicated Column Fieldname (must be unique): " + column.FieldName);

        // Set index
        column.VisibleIndex = columnIndex;

        // Insert in front of the status column
        gridControl.Columns.Insert(columnIndex, column);

        columnIndex++;
      }
    }

    /// <summary>
    /// Adds a <see cref="CodiaRow"/> at the end of the current <see cref="CodiaRow"/> list and
    /// returns the newly added <see cref="CodiaRow"/>.
    /// </summary>
    /// <returns>The newly added <see cref="CodiaRow"/></returns>
    public CodiaRow AddNewRow()
    {
      // This cast yields null if the row template does not produce a CodiaRow.
      CodiaRow row = gridControl.DataRows.AddNew() as CodiaRow;

      if (controlManager != null)
      {
        controlManager.RegisterManageableControl(row);
      }

      return row;
    }

    /// <summary>
    /// Removes all <see cref="CodiaRow"/> objects from the <see cref="CodiaGridControl"/>.
    /// </summary>
    public void ClearRows()
    {
      // The loop runs backwards so that removing a row does not shift the indices of rows that
      // have not been visited yet.
      for (int i = gridControl.DataRows.Count - 1; i >= 0; i--)
      {
        gridControl.DataRows[i].Remove();
      }
    }

    /// <summary>
    /// Enables grouping of rows within the given column and updates the view.
    /// </summary>
    /// <param name="groupColumnFieldName">The column fieldname to group by.</param>
    public void EnableGrouping(string groupColumnFieldName)
    {
      EnableGrouping(groupColumnFieldName, true);
    }

    /// <summary>
    /// Enables grouping of rows within the given column.
    /// </summary>
    /// <param name="groupColumnFieldName">The column fieldname to group by.</param>
    /// <param name="applyGrouping">if set to <c>true</c> groupings are applied to the grid immediately.</param>
    public void EnableGrouping(string groupColumnFieldName, bool applyGrouping)
    {
      if (groupManager != null)
      {
        // Asking again for the same group column does nothing, and applyGrouping is not honoured
        // in that case.
        if (groupManager.GroupBy == groupColumnFieldName)
        {
          return;
        }

        // Disable old grouping first
        DisableGrouping();
      }

      // Create a new group row if none exists so far
      if (groupManagerRow == null)
      {
        // A row kept by DisableGrouping(false) is reused for the new group.
        groupManagerRow = new GroupManagerRow();
      }

      // Create grouping functionality
      groupManager = new Group();
      groupManager.GroupBy = groupColumnFieldName;
      groupManager.HeaderRows.Add(groupManagerRow);

      // Add to list of grid templates and apply everything
      gridControl.GroupTemplates.Add(groupManager);

      // Passing false lets several changes be batched before a single UpdateGrouping call.
      if (applyGrouping)
      {
        // Apply the group manager template only if desired
        gridControl.UpdateGrouping();
      }
    }

    /// <summary>
    /// Disables grouping and updates the view.
    /// </summary>
    public void DisableGrouping()
    {
      DisableGrouping(true);
    }

    /// <summary>
    /// Disables grouping and updates the view.
    /// </summary>
    /// <param name="disposeGroupManagerRow">if set to true, the <see cref="GroupManagerRow"/> object is
    /// being disposed</param>
    public void DisableGrouping(bool disposeGroupManagerRow)
    {
      // The template is removed and the rows are ungrouped before the header row is detached from
      // the group manager.
      if (groupManager != null)
      {
        // Remove the group manager from the grid control
        gridControl.GroupTemplates.Remove(groupManager);

        // Update the grouping to ungroup the rows
        gridControl.UpdateGrouping();

        // And finally remove the group manager row from the group manager (to be safe)
        groupManager.HeaderRows.Remove(groupManagerRow);

        // With false, the row reference is kept so that the next EnableGrouping reuses it. The row
        // is not disposed, only dereferenced.
        if (disposeGroupManagerRow)
        {
          groupManagerRow = null;
        }

        groupManager = null;
      }
    }

    /// <summary>
    /// Updates the grouping.
    /// </summary>
    public void UpdateGrouping()
    {
      gridControl.UpdateGrouping();
    }

    /// <summary>
    /// Sets an image to the header of the given <see cref="CodiaColumn"/>.
    /// </summary>
    /// <param name="column">The <see cref="CodiaColumn"/> to set the image to.</param>
    /// <param name="image">The image of the <see cref="CodiaColumn"/> header.</param>
    public void SetColumnImage(CodiaColumn column, Image image)
    {
      SetColumnImage(column, image, ContentAlignment.MiddleCenter);
    }

    /// <summary>
    /// Sets an image to the header of the given <see cref="CodiaColumn"/>.
    /// </summary>
    /// <param name="column">The <see cref="CodiaColumn"/> to set the image to.</param>
    /// <param name="image">The image of the <see cref="CodiaColumn"/> header.</param>
    /// <param name="align">The alignment of the image within the column header.</param>
    public void SetColumnImage(CodiaColumn column, Image image, ContentAlignment align)
    {
      // The header cell is found by column.Index, so the index must match the column's position in
      // the column manager row.
      int columnIndex = column.Index;
      columnManagerRow.Cells[columnIndex].BackgroundImageStyle = ImageStyle.Normal;
      columnManagerRow.Cells[columnIndex].BackgroundImageAlignment = align;
      columnManagerRow.Cells[columnIndex].BackgroundImage = image;
    }

    /// <summary>
    /// Workaround for Problem with column auto size when grid is not visible!
    /// </summary>
    /// <param name="sizableColumn">The sizable column.</param>
    public void PerformColumnAutoSize(Column sizableColumn)
    {
      // While the grid is hidden, the column is remembered and sized later from OnVisibleChanged.
      // A second call replaces the pending column.
      if (!Visible)
      {
        autoWidthColumn = sizableColumn;
        return;
      }
      autoWidthColumn = null;
      InnerGridControl.PerformColumnAutoSize(sizableColumn);
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Raises the VisibleChanged event.
    /// </summary>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected override void OnVisibleChanged(System.EventArgs e)
    {
      base.OnVisibleChanged (e);
      // This catches up on a sizing request that was deferred while the grid was hidden.
      if (null != autoWidthColumn)
      {
        if (Visible)
        {
          PerformColumnAutoSize(autoWidthColumn);
        }
      }
    }
    protected override void OnAutoSizeChanged(System.EventArgs e)
    {
      base.OnAutoSizeChanged(e);
      // When the panel auto-sizes, the grid docks to the top and takes its own height. Filling the
      // panel in that case would make the grid size and the panel size depend on each other.
      if (AutoSize)
      {
        gridControl.Dock = DockStyle.Top;
        gridControl.AutoHeight = true;
      }
      else
      {
        gridControl.AutoHeight = false;
        gridControl.Dock = DockStyle.Fill;
      }
    }

    /// <summary>
    /// Gets called to perform <see cref="CodiaGrid"/> initialization
    /// (which happens after all observers are successfully registered).
    /// </summary>
    protected virtual void OnInitialize()
    {
      // Nothing to do here
    }

    /// <summary>
    /// Gets called to perform <see cref="CodiaGrid"/> release operations.
    /// </summary>
    protected virtual void OnRelease(ReleaseReason reason)
    {
      // Nothing to do here
    }
    #endregion
  }
}
