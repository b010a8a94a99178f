/*
 * Shows neighbor entries from a subscribed list in a read-only grid, grouped and sorted by local
 * port and then by address. Each update for NeighborListClientReference is merged into the grid.
 * Rows are matched to list items by the item hash code stored in the row Tag. Unmatched items get
 * new rows, rows not in the new list are removed, and a footer hint appears when no rows remain.
 * Clicking an Address cell whose text parses as an IP address opens that address over HTTP in the
 * shell's default handler.
 */
using BaseSubscriptionService = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Xceed.Grid;
using Xceed.Grid.Editors;
using Xceed.Grid.Collections;
using PnpbDtm.Shared;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Components.GUI;
using PrireLin.Components.GUI.Xceed;
using PrireLin.Components.GUI.Xceed.Grid;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.BaseControls;

namespace PnpbDtm.Gui.Online
{
	[ToolboxItem(true)]
	public partial class LldpTable : ParameterControlBase
	{
		#region Constants

		/// <summary>
		/// ObserverValueChanged acts only on updates with this reference; the other two references
		/// are removed from every observer added in AddObserver.
		/// </summary>
		private const int NeighborListClientReference = -2147483647;
		private const int RemovedClientReferenceA = -2147483645;
		private const int RemovedClientReferenceB = -2147483643;
		/// <summary>
		/// Passed to ShellExecute as the show command, the Win32 SW_SHOWNORMAL value.
		/// </summary>
		private const int SW_SHOWNORMAL = 1;

		#endregion

		#region Construction
		
		public LldpTable() : base()
		{
			// The license key is assigned before InitializeComponent creates the grid components.
			Licenser.LicenseKey = Licenses.GetLicense(typeof(Licenser));

			InitializeComponent();

			// The hover color and the hand cursor handlers mark the Address cell as a link;
			// LldpTable_Click expects the sender to be a Cell.
			dataRowTemplate1.AutoHeightMode = AutoHeightMode.AllCellsEqualsMaxHeight;
			dataRowTemplate1.Cells[columnAddress.Index].HotVisualStyle.ForeColor = SystemColors.HotTrack;
			dataRowTemplate1.Cells[columnAddress.Index].Click += new EventHandler(LldpTable_Click);
			dataRowTemplate1.Cells[columnAddress.Index].MouseEnter += new EventHandler(LldpTable_MouseEnter);
			dataRowTemplate1.Cells[columnAddress.Index].MouseLeave += new EventHandler(LldpTable_MouseLeave);
			// The Details column takes the width the other columns leave over, but never less than
			// 100 pixels.
			gridLldp.AutoSizeColumn = columnDetails;
			gridLldp.AutoSizeColumnMinWidth = 100;
			gridLldp.AutoSizeColumnMode = ColumnAutoSizeMode.Always;
		}

		protected override void InitializeResourceManager(IResourceManager resourceManager)
		{
			base.InitializeResourceManager(resourceManager);

			// At display time %GroupTitle% becomes the Port value of the group and %DataRowCount%
			// its number of rows.
			groupManagerRowPort.TitleFormat = this.resourceManager.GetString("Online.Strings", "Grid.Device.Network.LldpList.LocalPortGroup.Caption", "81f0efdb-f3b0-45e1-a179-007a2c98c8e4", @"Local Port %GroupTitle% (%DataRowCount% device(s))", "%GroupTitle% is a placeholder for local port number and %DataRowCount% for the number of neighbor devices on this port");
			columnAddress.Title = this.resourceManager.GetString("Online.Strings", "Grid.Device.Network.LldpList.ColumnAddress.Caption", "782d8bee-2a3a-4c08-a7b6-0cc72b6607c3", "Address", "na");
			columnDetails.Title = this.resourceManager.GetString("Online.Strings", "Grid.Device.Network.LldpList.ColumnDetails.Caption", "5879df60-dd57-4a14-a22a-90472aba3285", "Details", "na");
			rowNoNeighbors.Text = this.resourceManager.GetString("Online.Strings", "Grid.Device.Network.LldpList.NoNeighborsHint", "1df4854c-4c41-43b9-95cf-1febfcc049b8", "No neighbors detected", "Hint shown in grid when no neighbors were detected");
		}
		
		#endregion
		
		#region ParameterControlBase overrides
        
		protected override CaptionLabelOptions DefaultLabelSettings
		{
			get
			{
				CaptionLabelOptions options = base.DefaultLabelSettings;
				options.Visible = false;
				return options;
			}
		}
        
		protected override PrireLin.Components.GUI.NativeControls.VerticalAlignment DefaultLineAlignment
		{
			get { return PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top; }
		}
        
		/// <summary>
		/// The grid is filled only by subscription updates, so there is no single value to read or
		/// write.
		/// </summary>
		public override object Value
		{
			get { return null; }
			set { throw new InvalidOperationException("Setting value is not allowed!"); }
		}
        
		protected override Control GetEditControl()
		{
			return gridLldp;
		}
        
		protected override ParameterControlType GetEditControlType()
		{
			return ParameterControlType.ReadOnly;
		}
        
		protected override void ResetControl()
		{
			// The hash tags are cleared along with the rows, so the next update adds every item as
			// a new row.
			gridLldp.DataRows.Clear();
		}

		protected override void ControlStateChanged(bool enabled, bool readOnly)
		{
			gridLldp.Enabled = enabled;
			gridLldp.ReadOnly = readOnly;
		}
        
		protected override void AddObserver(Observer paramObserver)
		{
			// The base registration runs first, and then the two references are removed from the
			// observer.
			base.AddObserver(paramObserver);
			paramObserver.RemoveSubscription(RemovedClientReferenceA);
			paramObserver.RemoveSubscription(RemovedClientReferenceB);
		}
        
		protected override void ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
		{
			validationParamaterChanged = false;
			// Updates for any other reference are ignored, and validationParamaterChanged stays
			// false.
			if (updateEvent.ClientReference == NeighborListClientReference)
			{
				GenericListValue<LldpNeighborInfo> asList = updateEvent.Value as GenericListValue<LldpNeighborInfo>;
				DbC.Assert(this, asList != null, "updateEvent has wrong datatype!");
				List<DataRow> validRows = new List<DataRow>();

				// BeginInit and EndInit batch all adds and removes into one grid update.
				gridLldp.BeginInit();

				foreach (LldpNeighborInfo item in asList.Value)
				{
					DataRow row = null;
					// An existing row is reused only if its Tag equals this hash, and its cells
					// are never rewritten. Example: a list of [A, B] against rows tagged hash(A)
					// and hash(C) keeps A's row, adds a row for B and removes C's row. Items with
					// equal hashes share one row.
					int itemHash = item.GetHashCode();

					// try to find existing row
					foreach (DataRow dataRow in gridLldp.DataRows)
					{
						// Rows with no Tag never match, so they fall into the removal pass.
						if (dataRow.Tag != null && (int)dataRow.Tag == itemHash)
						{
							row = dataRow;
							break;
						}
					}

					// add if no matching row was found
					if (row == null)
					{
						row = gridLldp.DataRows.AddNew();
						row.Cells[columnPort.Index].Value = item.LocalPort;
						row.Cells[columnAddress.Index].Value = item.RemoteDeviceAddress;
						row.Cells[columnDetails.Index].Value = string.Format
						    (
						        resourceManager.GetString
                                (
                                    "PnpbDtm.Gui.Online.Strings",
                                    "Grid.Device.Network.LldpList.DetailCell.ContentFormat",
                                    "b28b1305-e43a-4711-a756-0ba0b747ee28",
                                    "Name: {1}{0}Descr.: {2}{0}Port name: {3}{0}Port descr.: {4}{0}",
                                    "{0} is a linebreak placeholder and the other placehoders are for data"
                                ),
                                Environment.NewLine,
                                item.RemoteDeviceName,
                                item.RemoteDeviceDescription,
                                item.RemotePortName,
                                item.RemotePortDescription
                            );
						row.Tag = itemHash;
						// Commits the new row before it can be compared in the removal pass.
						row.EndEdit();
					}
					
					//add to valid rows
					validRows.Add(row);
				}

				// remove invalid rows
				for (int rowIndex = gridLldp.DataRows.Count - 1; rowIndex >= 0; rowIndex--)
				{
					// The pass runs from the last index down, so Remove does not shift rows that
					// have not been checked yet.
					if (!validRows.Contains(gridLldp.DataRows[rowIndex]))
					{
						gridLldp.DataRows[rowIndex].Remove();
					}
				}

				// show noNeighbors row as needed
				rowNoNeighbors.Visible = gridLldp.DataRows.Count == 0;

				// The footer hint was set just before this from the remaining row count, so an
				// empty list shows the hint.
				gridLldp.EndInit();
			}
		}
		
		protected override void OnAutoSizeChanged(EventArgs e)
		{
			base.OnAutoSizeChanged(e);

			// With AutoSize on, both the grid and the panel dock to the top and size to their
			// rows. With it off, they fill the control again.
			if (this.AutoSize)
			{
				gridLldp.Dock = DockStyle.Top;
				gridLldp.AutoHeight = true;
				panelLiveListBorder.Dock = DockStyle.Top;
				panelLiveListBorder.AutoSize = true;
			}
			else
			{
				gridLldp.AutoHeight = false;
				gridLldp.Dock = DockStyle.Fill;
				panelLiveListBorder.Dock = DockStyle.Fill;
				panelLiveListBorder.AutoSize = false;
			}
		}
		#endregion

		#region Events
		
		private void LldpTable_MouseEnter(object sender, EventArgs e)
		{
			gridLldp.Cursor = Cursors.Hand;
		}

		private void LldpTable_MouseLeave(object sender, EventArgs e)
		{
			gridLldp.Cursor = Cursors.Default;
		}

		private void LldpTable_Click(object sender, EventArgs e)
		{
			Cell cell = sender as Cell;
			IPAddress ipAddr;
			// Values that do not parse as an IP address, such as host names, do nothing when
			// clicked.
			if (cell != null && cell.Value != null && IPAddress.TryParse(cell.Value.ToString(), out ipAddr))
			{
				Win32API.ShellExecute(Handle, "open", string.Format("http://{0}/", ipAddr.ToString()), null, null, SW_SHOWNORMAL);
			}
		}
		#endregion

	}
}
