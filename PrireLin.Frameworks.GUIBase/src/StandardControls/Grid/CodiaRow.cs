using System;
using System.ComponentModel;
using Xceed.Grid;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Components.GUI.Xceed.Grid;
using PrireLin.Components.GUI.Xceed.Grid.CellAdapters;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.StandardControls.Grid.CellAdapters;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Grid {
  /// <summary>
  /// CodiaRow extends the Xceed Grid's <see cref="ExtendedDataRow"/> with interfaces needed
  /// by CoDIA Framework 3.0's Control Managers to provide automatic visibility and authorization control.
  /// It is for important use with <see cref="CodiaGridControl"/> and <see cref="CodiaColumn"/>.
  /// </summary>
  /// <seealso cref="IManagedControlContainer"/>
  /// <seealso cref="ExtendedDataRow"/>
  /// <seealso cref="CodiaGridControl"/>
  /// <seealso cref="CodiaColumn"/>
  public class CodiaRow : ExtendedDataRow, IManagedControlContainer, IManageableControl, IDataStateProvider, IDataPathProvider,
    ISupportInitialize {

    private IControlManager controlManager;

    private DataPathProvider dataPathProviderImpl;

    /// <summary>
    /// Holds all children <see cref="IDataStateProvider"/> instances and a possible
    /// super provider instance and updates and propagates state changes.
    /// </summary>
    private DataStateProvider dataStateProviderImpl;

    /// <summary>
    /// The <see cref="GridElementVisibilityController"/> that controls, if this row is visible or not.
    /// </summary>
    private GridElementVisibilityController rowController;

    private int cachedLabelColumnIndex = -1;

    public CodiaRow() { }
    public CodiaRow(RowSelector rowSelector) : base(rowSelector) { }

    /// <summary>
    /// Only this constructor creates the state and path providers; rows built with the public
    /// constructors leave them null, so DataState, DataPath and their events would throw there.
    /// CreateInstance always goes through this constructor, which is why grid-created rows work.
    /// </summary>
    protected CodiaRow(CodiaRow template) : base(template) {
      dataStateProviderImpl = new DataStateProvider(this);
      dataStateProviderImpl.DataStateChanged += DataStateProvider_DataStateChanged;
      dataPathProviderImpl = new DataPathProvider(this);
    }

    public new CodiaCell this[CodiaColumn column] {
      get {
        DbC.Require(this, Cells[column.Index] != null, "Column '" + column.Title + "' not in Grid!");
        return Cells[column.Index] as CodiaCell;
      }
    }

    public new CodiaCell this[string name] {
      get {
        DbC.Require(this, Cells[name] != null, "Column '" + name + "' not in Grid!");
        return Cells[name] as CodiaCell;
      }
    }

    private int LabelColumnIndex {
      get {
        DetailGrid grid = ParentGrid;
        // The cache is checked again on every read because columns can be added, removed or
        // reordered after the index was stored. If the stored slot no longer holds a LabelColumn,
        // the index is searched again.
        if ((cachedLabelColumnIndex < 0) || (cachedLabelColumnIndex >= grid.Columns.Count) ||
            !(grid.Columns[cachedLabelColumnIndex] is LabelColumn)) {
          cachedLabelColumnIndex = -1;
          // The first LabelColumn wins, and -1 stays when none exists. Example: with columns
          // [Text, Label, Label], the index becomes 1.
          for (int index = 0; index < grid.Columns.Count; index++) {
            if (grid.Columns[index] is LabelColumn) {
              cachedLabelColumnIndex = index;
              break;
            }
          }
        }
        return cachedLabelColumnIndex;
      }
    }

    /// <summary>
    /// Gets or sets the label of this row.
    /// </summary>
    /// <returns>The label stored in this row's column with the type <see cref="LabelColumn"/>.</returns>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public string Label {
      get {
        if (LabelColumnIndex >= 0) {
          // This reads cachedLabelColumnIndex directly because the LabelColumnIndex getter above
          // has just refreshed it. A null cell value yields a null label.
          object labelValue = Cells[cachedLabelColumnIndex].Value;
          return (labelValue == null) ? null : labelValue.ToString();
        } else {
          return null;
        }
      }
      set {
        // After DbC.Fail the assignment still runs with index -1, so writing the label with no
        // LabelColumn is never silently accepted.
        if (LabelColumnIndex < 0) DbC.Fail(this, "No LabelColumn found to write to.");
        Cells[cachedLabelColumnIndex].Value = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="GridElementVisibilityController"/> that controls, if this row is visible or not.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public GridElementVisibilityController RowController {
      get { return rowController; }
      set {
        // Assigning the same instance again is a no-op, so the controller is never registered
        // twice.
        if (value != rowController) {
          if (rowController != null) {

            // unregister old instance, if necessary
            if (controlManager != null) {
              controlManager.UnregisterManageableControl(rowController);
            }
            // The controller is detached only if it still points at this row, so a controller
            // already handed to another element is left alone.
            if (rowController.AssignedGridElement == this) {
              rowController.AssignedGridElement = null;
            }
          }

          // assign new instance
          rowController = value;

          if (rowController != null) {

            // assign self, if necessary
            if (rowController.AssignedGridElement != this) {
              rowController.AssignedGridElement = this;
            }

            // register new instance, if necessary
            if (controlManager != null) {
              controlManager.RegisterManageableControl(rowController);
            }
          }
        }
      }
    }

    protected override Cell CreateCell(Column parentColumn) {
      if (parentColumn is CodiaColumn) {
        return new CodiaCell(parentColumn as CodiaColumn);
      } else {
        return new ExtendedDataCell(parentColumn);
      }
    }

    protected override Row CreateInstance() {
      // The copy inherits the path root and state summary from the grid's host, so the cells'
      // paths and states reach the form.
      CodiaRow instance = new CodiaRow(this);

      CodiaGridControl gridControl = GridControl as CodiaGridControl;
      if (gridControl != null) {
        instance.RootPathProvider = gridControl.Host;
        instance.StateSummarizer = gridControl.Host;
      }

      return instance;
    }

    /// <summary>
    /// This method takes care of performing all needed clean-up
    /// before deletion.
    /// </summary>
    protected override void OnRemoving(EventArgs e) {
      // The path is invalidated and the links are dropped before unregistering, so no path or
      // state change is propagated from a row that is leaving the grid.
      DataPathValid = false;
      RootPathProvider = null;
      StateSummarizer = null;

      // the cells let go of their columns, which outlive the row
      foreach (Cell child in this.Cells) {
        if (child is CodiaCell) {
          (child as CodiaCell).ReleaseParentColumn();
        }
      }

      // unregister myself
      if (controlManager != null) {
        controlManager.UnregisterManageableControl(this);
      }

      base.OnRemoving(e);
    }

    #region EVENT HANDLING

    /// <summary>
    /// <p>
    /// This event handler's task is to update the InternalDataState cell every time the DataState
    /// of this <see cref="CodiaRow"/> changes in order to display proper images using
    /// the <see cref="DataStateCellAdapter"/> instance assigned to this column.
    /// </p>
    /// </summary>
    private void DataStateProvider_DataStateChanged(object sender, DataStateChangedEventArgs e) {
      // put state into internal state column, if it is contained in the GridControl
      if (GridControl.Columns.IndexOf("InternalStatusColumn") >= 0) {
        Cells["InternalStatusColumn"].Value = e.DataState;
      }
    }

    #endregion

    #region IManageableControl INTERFACE IMPLEMENTATION

    public void Initialize(IControlManager controlManager, IInteractionManager interactionManager, IInformationManager informationManager, IResourceManager resourceManager) {

      // register the rowController in the control manager
      this.controlManager = controlManager;
      if (rowController != null) {
        this.controlManager.RegisterManageableControl(rowController);
      }

      // hand the manager over to the children
      ExtendedDataCell codiaCell;
      CodiaCell cell;
      CodiaCellAdapterBase cellAdapter;
      foreach (Cell child in this.Cells) {
        codiaCell = child as ExtendedDataCell;
        if (codiaCell != null) {
          // State cells get an image adapter instead of taking part in path and state handling.
          // They are not registered at the manager and are not subscribed for adapter changes.
          if (codiaCell.ParentColumn is StateColumn) {

            // special handling for DataStateColumns
            codiaCell.CellAdapter = new DataStateCellAdapter(resourceManager);
          } else {
            cell = child as CodiaCell;
            if (cell != null) {

              // hand important stuff over to the newly created codiaCell
              cell.StateSummarizer = this;
              cell.RootPathProvider = this;
              cell.DataPathValid = true;

              // Observe change events of CellAdapter instances so we can add the new instance to the ControlManager
              cell.CellAdapterChanged += CodiaCell_CellAdapterChanged;

              // register all CellAdapter instances assigned to an arbitrary cell
              // at the controlManager
              cellAdapter = cell.CellAdapter as CodiaCellAdapterBase;
              if (cellAdapter != null) {
                this.controlManager.RegisterManageableControl(cellAdapter);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// When the CellAdapter instance of a <see cref="CodiaCell"/> contained in this row, unregister the old and
    /// register the new instance.
    /// </summary>
    private void CodiaCell_CellAdapterChanged(object sender, CellAdapterChangedEventArgs e) {
      // Adapter swaps that happen before Initialize or after Release are ignored here. The current
      // adapter is registered when Initialize runs.
      if (controlManager != null) {
        CodiaCellAdapterBase oldCellAdapter = e.OldCellAdapter as CodiaCellAdapterBase;
        if (oldCellAdapter != null) {
          controlManager.UnregisterManageableControl(oldCellAdapter);
        }

        CodiaCellAdapterBase newCellAdapter = e.NewCellAdapter as CodiaCellAdapterBase;
        if (newCellAdapter != null) {
          controlManager.RegisterManageableControl(newCellAdapter);
        }
      }
    }

    /// <summary>
    /// Unregister all objects registered at the control manager before destruction.
    /// </summary>
    public void Release(ReleaseReason reason) {
      // Only destruction undoes the registrations and cell links. For any other reason the row
      // merely forgets its manager, and those registrations stay with it.
      if (reason == ReleaseReason.Destruction) {

        // myself
        if (rowController != null) {
          // This assumes Initialize has run, because controlManager is used without a null check
          // on destruction.
          controlManager.UnregisterManageableControl(rowController);
        }

        // each child
        CodiaCell cell;
        CodiaCellAdapterBase cellAdapter;
        foreach (Cell child in this.Cells) {
          cell = child as CodiaCell;
          if (cell != null) {
            // This mirrors Initialize in reverse: the cell links are cut and the handler is
            // removed, so a released row no longer keeps its cells tied to it.
            cell.DataPathValid = false;
            cell.RootPathProvider = null;
            cell.StateSummarizer = null;
            cell.CellAdapterChanged -= CodiaCell_CellAdapterChanged;

            // unregister all CellAdapter instances assigned to an arbitrary cell
            // at the controlManager
            cellAdapter = cell.CellAdapter as CodiaCellAdapterBase;
            if (cellAdapter != null) {
              controlManager.UnregisterManageableControl(cellAdapter);
            }
          }
        }
      }

      // forget the control manager
      controlManager = null;
    }

    #endregion

    #region IDataStateProvider INTERFACE IMPLEMENTATION

    [Browsable(false)]
    public event DataStateChangedEventHandler DataStateChanged {
      // The event is forwarded to the shared provider, so subscribers see the same changes that
      // update InternalStatusColumn.
      add { dataStateProviderImpl.DataStateChanged += value; }
      remove { dataStateProviderImpl.DataStateChanged -= value; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public DataState DataState {
      get { return dataStateProviderImpl.DataState; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public IDataStateProvider StateSummarizer {
      get { return dataStateProviderImpl.StateSummarizer; }
      set { dataStateProviderImpl.StateSummarizer = value; }
    }

    public void RegisterStateProvider(IDataStateProvider stateProvider) {
      dataStateProviderImpl.RegisterStateProvider(stateProvider);
    }

    public void UnregisterStateProvider(IDataStateProvider stateProvider) {
      dataStateProviderImpl.UnregisterStateProvider(stateProvider);
    }

    #endregion

    #region IDataPathProvider INTERFACE IMPLEMENTATION

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public DataPath DataPath {
      get { return dataPathProviderImpl.DataPath; }
      set { dataPathProviderImpl.DataPath = value; }
    }

    private void ResetDataPath() {
      DataPath = DataPath.Empty;
    }

    /// <summary>
    /// The designer writes DataPath only when it is non-empty. Empty is the default that
    /// ResetDataPath restores.
    /// </summary>
    private bool ShouldSerializeDataPath() {
      return dataPathProviderImpl.DataPath.Length > 0;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public bool DataPathValid {
      get { return dataPathProviderImpl.DataPathValid; }
      set { dataPathProviderImpl.DataPathValid = value; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public bool FullDataPathValid {
      get { return dataPathProviderImpl.FullDataPathValid; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public DataPath FullDataPath {
      get { return dataPathProviderImpl.FullDataPath; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public IDataPathProvider RootPathProvider {
      get { return dataPathProviderImpl.RootPathProvider; }
      set { dataPathProviderImpl.RootPathProvider = value; }
    }

    [Browsable(false)]
    public event DataPathChangedEventHandler FullDataPathChanged {
      add { dataPathProviderImpl.FullDataPathChanged += value; }
      remove { dataPathProviderImpl.FullDataPathChanged -= value; }
    }

    #endregion

    #region ISupportInitialize INTERFACE IMPLEMENTATION

    public void BeginInit() {
      // The null check is needed because the public constructors never create the path provider.
      if (dataPathProviderImpl != null) {
        dataPathProviderImpl.BeginInit();
      }
    }

    public void EndInit() {
      if (dataPathProviderImpl != null) {
        dataPathProviderImpl.EndInit();
      }
    }

    #endregion
  }
}
