using PWBaseAddin.TopologyScan.Classes;

namespace PWTopologyScan.Classes
{
	/// <summary>A row of the scan tree grid (ctrlScanTree): a topology node under the grid's field names.</summary>
	public class clsNodeItem
	{
		public clsNodeItem(clsTopologyNode node)
		{
			Node = node;
		}

		public clsTopologyNode Node { get; private set; }

		public string TAG => Node.DeviceTag;

		public string STATE => Node.ScanState.ToString();

		public string ADDRESS => Node.DeviceAddress;

		public string DEVICEDTM => Node.DeviceName;

		public string ISSUE => Node.IssueList.Count > 0 ? Node.IssueList[0].Title : "";
	}
}
