namespace PrireLin.Components.GUI.Xceed.Grid.CellAdapters
{
	/// <summary>
	/// Represents the method that will handle the Changed event on a CellAdapter.
	/// </summary>
	public delegate void CellAdapterChangedEventHandler( object sender, CellAdapterChangedEventArgs e );
}
