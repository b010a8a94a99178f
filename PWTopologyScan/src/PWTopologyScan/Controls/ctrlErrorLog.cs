/*
 * Shows error log entries in a grid with three columns: text, class and timestamp. The constructor
 * adds the columns and records each field name with its English caption. UpdateLanguage later
 * replaces those captions through the language helper, which exists only after
 * InitilizeLanguageSupport. FillLogList wraps each entry in a clsLogItem that gets the same
 * helper, or null if language support was never set up.
 */
using PWBaseAddin;
using PWBaseAddin.TopologyScan;
using PWTopologyScan.Classes;
using IxmeLix.GridControl.Controls.Grid;
using IxmeLix.GridControl.Classes;
using IxmeLix5;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;




namespace PWTopologyScan.Controls
{
	public class ctrlErrorLog : System.Windows.Forms.UserControl
	{
		private const string CCOL_TEXT = "TEXT";
		private const string CCOL_CLASS = "CLASS";
		private const string CCOL_TIMESTAMP = "TIMESTAMP";



		clsControlLanguageHelper m_Language = null;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ToolTip toolTip;
		private IxmeLix.GridControl.Controls.Grid.DataGridControl gridData;
		/// <summary>
		/// Maps each column's field name to its default caption. The constructor fills it in column
		/// order, and UpdateLanguage uses the caption as fallback text.
		/// </summary>
		private Dictionary<string, string> m_GridDataColDefHeader = new Dictionary<string, string>();




		public ctrlErrorLog()
		{
			InitializeComponent();

			DataGridControlColumnDescription descr = new DataGridControlColumnDescription(CCOL_TEXT);
			descr.Caption = "Error Text";
			gridData.AddColumn(descr);
			m_GridDataColDefHeader.Add(descr.FieldName, descr.Caption);

			descr = new DataGridControlColumnDescription(CCOL_CLASS); descr.Width = 100;
			descr.Caption = "Class";
			gridData.AddColumn(descr);
			m_GridDataColDefHeader.Add(descr.FieldName, descr.Caption);

			descr = new DataGridControlColumnDescription(CCOL_TIMESTAMP); descr.Width = 100;
			descr.Caption = "Timestamp";
			gridData.AddColumn(descr);
			m_GridDataColDefHeader.Add(descr.FieldName, descr.Caption);
		}



		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
				if (m_Language != null)
				{
					m_Language.Dispose();
				}
			}
			m_Language = null;

			base.Dispose(disposing);
		}




		public void InitilizeLanguageSupport(clsLanguage mainlanguage)
		{
			m_Language = new clsControlLanguageHelper(mainlanguage, this);
		}




		public void UpdateLanguage()
		{
			int i;
			KeyValuePair<string, string> kvp;


			if (m_Language != null)
			{
				m_Language.Update();

				// i counts entries in the dictionary's enumeration order, which gives the lookup
				// keys "gridData0" to "gridData2" for the three columns. The stored caption is
				// used when a key has no translation.
				i = 0;
				foreach (KeyValuePair<string, string> kvp1 in m_GridDataColDefHeader)
				{
					kvp = kvp1;
					gridData.SetColumnCaption(kvp.Key, m_Language.GetString("gridData" + i.ToString(), kvp.Value));
					i++;
				}
			}
		}




		/// <summary>
		/// Builds a new list on each call and replaces the grid's whole data source, so earlier
		/// rows are dropped and an empty list clears the grid. A null list throws in the foreach.
		/// </summary>
		public void FillLogList(IList<clsErrorLogEntry> list)
		{
			List<clsLogItem> itms;

			itms = new List<clsLogItem>();
			foreach (clsErrorLogEntry entry in list)
			{
				itms.Add(new clsLogItem(m_Language, entry));
			}
			gridData.DataSource = itms;
		}




		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.gridData = new IxmeLix.GridControl.Controls.Grid.DataGridControl();
			this.SuspendLayout();
			// 
			// gridData
			// 
			this.gridData.DataSource = null;
			this.gridData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridData.FindPanelVisible = false;
			this.gridData.HeaderRowHeight = 20;
			this.gridData.HeaderVisible = true;
			this.gridData.Location = new System.Drawing.Point(0, 0);
			this.gridData.Name = "gridData";
			this.gridData.ReadOnly = false;
			this.gridData.RowHeight = 20;
			this.gridData.Size = new System.Drawing.Size(416, 243);
			this.gridData.TabIndex = 0;
			// 
			// ctrlErrorLog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridData);
			this.Name = "ctrlErrorLog";
			this.Size = new System.Drawing.Size(416, 243);
			this.ResumeLayout(false);
		}
	}
}
