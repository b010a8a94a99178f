namespace PrireLin.Frameworks.GUIBase.Design
{
	/// <summary>
	/// The designer of the DataPathPanel: a panel that holds child controls and sets its DataPathValid when
	/// a first data path is assigned, as every scrollable data path provider does.
	/// </summary>
	public class DataPathPanelDesigner : ScrollableControlDataPathProviderDesigner
	{
	}
}
