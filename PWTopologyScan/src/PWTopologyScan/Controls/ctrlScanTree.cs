/*
 * Lists the scan engine's topology nodes as rows of a grid whose data source is a
 * List<clsNodeItem>, one item wrapping each node. OnSetScanEngine loads the nodes the engine
 * already has and subscribes to its add and remove events. Those handlers, like the per-node scan
 * state handler, run the matching Do method directly on the UI thread or queue it there with
 * BeginInvoke. Adding a row subscribes to the node's OnScanState, removing it unsubscribes, and
 * each change refreshes the grid. A change of focused row raises OnNodeSelected with that row's
 * node.
 */
using PWBaseAddin;
using PWBaseAddin.TopologyScan;
using PWBaseAddin.TopologyScan.Classes;
using PWBaseAddin.TopologyScan.Classes.Issues;
using PWBaseAddin.TopologyScan.Interfaces;
using PWTopologyScan.Classes;
using IxmeLix5;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxmeLix.GridControl.Controls.Grid;
using IxmeLix.GridControl.Classes;




namespace PWTopologyScan.Controls
{
	public class ctrlScanTree : ctrlScanBase
	{
		private const string CCOL_TAG = "TAG";
		private const string CCOL_STATE = "STATE";
		private const string CCOL_ADDRESS = "ADDRESS";
		private const string CCOL_DEVICEDTM = "DEVICEDTM";
		private const string CCOL_ISSUE = "ISSUE";

		private const int CCOL_ID_TAG = 0;
		private const int CCOL_ID_STATE = 1;
		private const int CCOL_ID_ADDRESS = 2;
		private const int CCOL_ID_DEVICEDTM = 3;
		private const int CCOL_ID_ISSUE = 4;


		private const string CSTYLE_NORMAL = "NORMAL";
		private const string CSTYLE_PLACEHOLDER = "PLACEHOLDER";

		private const int CIMG_ROOTNODE = 0;
		private const int CIMG_DATACHANGED = 1;
		private const int CIMG_DEVICECHANGED = 2;
		private const int CIMG_CONNECT = 3;
		private const int CIMG_EMPTY = 4;
		private const int CIMG_CONNECTED = 5;
		private const int CIMG_NOTCONNECTED = 6;
		private const int CIMG_CHANGED = 7;
		private const int CIMG_UNKNOWN = 8;
		private const int CIMG_CONNECTEDONLINE = 9;
		private const int CIMG_CHANNEL = 10;
		private const int CIMG_DEVICE = 11;


		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox frameScanTree;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ImageList imglstData;
		private System.Windows.Forms.ImageList imglstScanState;
		private IxmeLix.GridControl.Controls.Grid.DataGridControl gridData;

		private string[] m_HeaderToolTip = new string[5];




		public event DelegateOnNodeSelected OnNodeSelected;




		public ctrlScanTree()
		{
			DataGridControlColumnDescription colDesc;


			InitializeComponent();
			colDesc = new DataGridControlColumnDescription(CCOL_TAG); colDesc.Width = 100; colDesc.Caption = "Device tag";
			gridData.AddColumn(colDesc);
			colDesc = new DataGridControlColumnDescription(CCOL_STATE);
			gridData.AddColumn(colDesc);
			colDesc = new DataGridControlColumnDescription(CCOL_ADDRESS); colDesc.Width = 50; colDesc.Caption = "Address";
			gridData.AddColumn(colDesc);
			colDesc = new DataGridControlColumnDescription(CCOL_DEVICEDTM); colDesc.Caption = "Device type (DTM)";
			gridData.AddColumn(colDesc);
			colDesc = new DataGridControlColumnDescription(CCOL_ISSUE); colDesc.Width = 77; colDesc.Caption = "Issue+Solution";
			gridData.AddColumn(colDesc);


			// AddRowData, DoRemoveNode and SetSelectedNode cast DataSource to List<clsNodeItem>,
			// so it must stay that type and must never be null.
			gridData.DataSource = new List<clsNodeItem>();


			imglstData.Images.Add(DtmIcons.GetIcon(enumDtmIconType.gatewaydtm));
			imglstData.Images.Add(DtmIcons.GetIcon(enumDtmIconType.configureddevice));

			gridData.FocusedRowChanged += gridData_RowColChange;
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				// Detaches from the engine so that its later add and remove events no longer reach
				// this control. ScanEngine is null if SetScanEngine never ran.
				if (this.ScanEngine != null)
				{
					this.ScanEngine.OnNodeAdded -= ScanEngine_OnNodeAdded;
					this.ScanEngine.OnNodeRemoved -= ScanEngine_OnNodeRemoved;
				}

				components.Dispose();
			}

			base.Dispose(disposing);
		}




		private void AddRowData(clsTopologyNode node, int position)
		{
			List<clsNodeItem> cc;


			cc = (List<clsNodeItem>)gridData.DataSource;
			// Row 1 is the list's first item; a position past the end appends.
			cc.Insert(Math.Min(position - 1, cc.Count), new clsNodeItem(node));
			// Lets scan state changes refresh the grid. DoRemoveNode removes this subscription
			// together with the row.
			node.OnScanState += Node_OnScanState;
			gridData.RefreshDatasource();
		}




		/// <summary>
		/// Maps a CCOL_ID_ index from 0 to 4 to its column field name; any other index gives an
		/// empty string.
		/// </summary>
		private string GetColnameFromIndex(int index)
		{
			string ret = "";

			switch (index)
			{
				case CCOL_ID_TAG: ret = CCOL_TAG; break;
				case CCOL_ID_STATE: ret = CCOL_STATE; break;
				case CCOL_ID_ADDRESS: ret = CCOL_ADDRESS; break;
				case CCOL_ID_DEVICEDTM: ret = CCOL_DEVICEDTM; break;
				case CCOL_ID_ISSUE: ret = CCOL_ISSUE; break;
				default: ret = ""; break;
			}

			return ret;
		}




		private string GetHeaderTooltip(string name)
		{
			return "";
		}




		private int GetDefColWidth(string name)
		{
			return 0;
		}




		#region "Scan tree overrides"

		protected override void OnSetScanEngine()
		{
			List<clsTopologyNode> nodes = this.ScanEngine.NodeList;


			// The engine's nodes so far, each in the row one past its position, then the nodes
			// that scans add and remove.
			for (int i = 0; i < nodes.Count; i++)
			{
				AddRowData(nodes[i], i + 1);
			}
			this.ScanEngine.OnNodeAdded += ScanEngine_OnNodeAdded;
			this.ScanEngine.OnNodeRemoved += ScanEngine_OnNodeRemoved;
		}


		public override void OnControlUnload()
		{
		}


		protected override void OnUpdateLanguage()
		{
		}


		private void gridData_MouseDown(object sender, MouseEventArgs e)
		{
		}


		private void gridData_RowColChange(object sender, EventArgs e)
		{
			clsTopologyNode node = this.SelectedNode;


			// Leaving all rows (as SelectRow does first) selects no node.
			if (node != null && OnNodeSelected != null)
			{
				OnNodeSelected(this, node);
			}
		}


		private void mnHeaderColumn_Click(object sender, EventArgs e)
		{
			try
			{
				PWDebug.TraceIn();


				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				PWDebug.ShowException(ex);
			}
		}

		#endregion



		#region "Scan event handlers"

		private void Node_OnScanState(object source)
		{
			// BeginInvoke queues the update on the UI thread without making the calling thread
			// wait. Because the control can be disposed before the queued call runs, each Do
			// method checks IsDisposed and Disposing first. source must be a clsTopologyNode, both
			// for the cast and for the delegate's parameter.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new DelegateNodeUpdate(DoNodeScanState), source);
			}
			else
			{
				DoNodeScanState((clsTopologyNode)source);
			}
		}




		private void Node_OnDeviceAddressChange(object source)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new DelegateNodeUpdate(DoNodeAddressChange), source);
			}
			else
			{
				DoNodeAddressChange((clsTopologyNode)source);
			}
		}




		private void Node_OnDeviceTagChange(object source)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new DelegateNodeUpdate(DoNodeTagChange), source);
			}
			else
			{
				DoNodeTagChange((clsTopologyNode)source);
			}
		}




		private void ScanEngine_OnNodeRemoved(object source, clsTopologyNode node)
		{
			if (this.InvokeRequired)
			{
				// Passes the node argument, not the sender, to the Do method.
				this.BeginInvoke(new DelegateNodeUpdate(DoRemoveNode), node);
			}
			else
			{
				DoRemoveNode(node);
			}
		}




		private void ScanEngine_OnNodeAdded(object source, clsTopologyNode node)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new DelegateNodeUpdate(DoAddNode), node);
			}
			else
			{
				DoAddNode(node);
			}
		}

		#endregion



		#region Node process methods


		private void DoNodeScanState(clsTopologyNode node)
		{
			if (this.IsDisposed || this.Disposing)
			{
				return;
			}
			gridData.RefreshDatasource();
		}




		private void DoNodeAddressChange(clsTopologyNode node)
		{
		}




		private void DoNodeTagChange(clsTopologyNode node)
		{
		}




		private void DoRemoveNode(clsTopologyNode node)
		{
			List<clsNodeItem> cc;
			int i;


			if (this.IsDisposed || this.Disposing)
			{
				return;
			}

			cc = (List<clsNodeItem>)gridData.DataSource;
			// Matches the node by reference; a node without a row changes nothing.
			i = cc.FindIndex(item => item.Node == node);
			if (i >= 0)
			{
				node.OnScanState -= Node_OnScanState;
				cc.RemoveAt(i);
				gridData.RefreshDatasource();
			}
		}




		private void DoAddNode(clsTopologyNode node)
		{
			int nodePosition;


			if (this.IsDisposed || this.Disposing)
			{
				return;
			}

			// AddRowData's 1-based position turns the engine's position p into list index p,
			// clamped to the end. With two rows, p = 1 inserts between them and p = 5 appends.
			nodePosition = this.ScanEngine.GetNodePosition(node);
			AddRowData(node, nodePosition + 1);
		}

		#endregion




		#region "Public  Procedures"

		/// <summary>
		/// Null when no row is selected or when the selected row is not a clsNodeItem.
		/// </summary>
		public clsTopologyNode SelectedNode
		{
			get
			{
				clsNodeItem item = gridData.SelectedRow as clsNodeItem;
				return item != null ? item.Node : null;
			}
		}




		/// <summary>
		/// Selects the node's row and tells OnNodeSelected, also when the row was selected already.
		/// </summary>
		public void SetSelectedNode(clsTopologyNode node)
		{
			int i = ((List<clsNodeItem>)gridData.DataSource).FindIndex(item => item.Node == node);


			// A node with no row leaves the selection unchanged and raises no event. Otherwise the
			// list index is passed as the row to select.
			if (i >= 0)
			{
				gridData.SelectRow(i);
			}
		}

		#endregion




		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlScanTree));
			this.frameScanTree = new System.Windows.Forms.GroupBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.imglstData = new System.Windows.Forms.ImageList(this.components);
			this.imglstScanState = new System.Windows.Forms.ImageList(this.components);
			this.gridData = new IxmeLix.GridControl.Controls.Grid.DataGridControl();
			this.frameScanTree.SuspendLayout();
			this.SuspendLayout();
			// 
			// frameScanTree
			// 
			this.frameScanTree.Controls.Add(this.gridData);
			this.frameScanTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.frameScanTree.Location = new System.Drawing.Point(0, 0);
			this.frameScanTree.Name = "frameScanTree";
			this.frameScanTree.Size = new System.Drawing.Size(416, 484);
			this.frameScanTree.TabIndex = 0;
			this.frameScanTree.TabStop = false;
			this.frameScanTree.Text = "Scan Tree";
			// 
			// imglstData
			// 
			this.imglstData.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstData.ImageStream")));
			this.imglstData.TransparentColor = System.Drawing.Color.Transparent;
			this.imglstData.Images.SetKeyName(0, "");
			this.imglstData.Images.SetKeyName(1, "");
			this.imglstData.Images.SetKeyName(2, "");
			this.imglstData.Images.SetKeyName(3, "");
			this.imglstData.Images.SetKeyName(4, "");
			this.imglstData.Images.SetKeyName(5, "");
			this.imglstData.Images.SetKeyName(6, "");
			this.imglstData.Images.SetKeyName(7, "");
			this.imglstData.Images.SetKeyName(8, "");
			this.imglstData.Images.SetKeyName(9, "");
			// 
			// imglstScanState
			// 
			this.imglstScanState.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstScanState.ImageStream")));
			this.imglstScanState.TransparentColor = System.Drawing.Color.Transparent;
			this.imglstScanState.Images.SetKeyName(0, "NODE_SCANNED.png");
			this.imglstScanState.Images.SetKeyName(1, "NODE_ISSUE.png");
			this.imglstScanState.Images.SetKeyName(2, "NODE_CHANGED.png");
			this.imglstScanState.Images.SetKeyName(3, "NODE_NOTSCANNED.png");
			this.imglstScanState.Images.SetKeyName(4, "NODE_SCANACTIVE.png");
			this.imglstScanState.Images.SetKeyName(5, "NODE_SCANACTIVE1.png");
			this.imglstScanState.Images.SetKeyName(6, "NODE_SCANACTIVE2.png");
			this.imglstScanState.Images.SetKeyName(7, "NODE_SCANACTIVE3.png");
			// 
			// gridData
			// 
			this.gridData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gridData.DataSource = null;
			this.gridData.FindPanelVisible = false;
			this.gridData.HeaderRowHeight = 20;
			this.gridData.HeaderVisible = true;
			this.gridData.Location = new System.Drawing.Point(6, 19);
			this.gridData.Name = "gridData";
			this.gridData.ReadOnly = false;
			this.gridData.RowHeight = 20;
			this.gridData.Size = new System.Drawing.Size(404, 459);
			this.gridData.TabIndex = 1;
			// 
			// ctrlScanTree
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.frameScanTree);
			this.Name = "ctrlScanTree";
			this.Size = new System.Drawing.Size(416, 484);
			this.frameScanTree.ResumeLayout(false);
			this.ResumeLayout(false);
		}




		/// <summary>
		/// One signature shared by the Do methods, so BeginInvoke can queue any of them with a
		/// single node argument.
		/// </summary>
		private delegate void DelegateNodeUpdate(clsTopologyNode node);
	}
}
