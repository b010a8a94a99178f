namespace PrireLin.Components.GUI.Xceed.Grid.CellAdapters
{
	/// <summary>
	/// Provides specialized behaviors when there is no cell adapter assigned
	/// </summary>
	public class EmptyCellAdapter : CellAdapterBase
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the EmptyCellAdapter class
		/// </summary>
		public EmptyCellAdapter() : base()
		{
		}
		#endregion //Constructors
		
		#region Public Members
		/// <summary>
		/// Gets or sets the cell to which the adapter is assigned
		/// </summary>
		/// <remarks>
		/// This member overrides CellAdapterBase.AssignedCell
		/// </remarks>
		public override ExtendedDataCell AssignedCell
		{
			get
			{
				return base.AssignedCell;
			}
			set
			{
				base.AssignedCell = value;

				// Clearing the viewer, editor and value, and then making the cell read-only and
				// not current, leaves a blank cell that cannot be edited or focused while no real
				// adapter is assigned.
				AssignedCell.CellViewerManager = null;
				AssignedCell.CellEditorManager = null;
				AssignedCell.Value = null;
				AssignedCell.ReadOnly = true;
				AssignedCell.CanBeCurrent = false;
				// The base assignment must run first, because every line below reaches the cell
				// through AssignedCell.
				this.SetCellAdapterBackColor( false, true, false );
			}
		}
		#endregion //Public Members
	}
}
