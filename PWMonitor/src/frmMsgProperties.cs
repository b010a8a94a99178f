/*
 * Builds and shows a modal, resizable dialog that lists one monitor entry's fields as read-only
 * caption/value rows. The private constructor fills a two-column TableLayoutPanel through
 * AddField, one row per field, and then adds the close button in the next free row.
 * FactoryShowDialog is the only way to create the form, and it disposes the form when the dialog
 * closes. Captions come from the language object under this form's section.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace PWMonitor
{
	/// <summary>
	/// Shows all fields of one monitor entry (opened by a double click on its row).
	/// </summary>
	internal class frmMsgProperties : Form
	{
		/// <summary>
		/// Section name for every caption lookup, and also the key of the window title.
		/// </summary>
		private const string CSECTION = "frmMsgProperties";

		/// <summary>
		/// Rows are only appended; RowCount is kept as the index of the next free row by AddField
		/// and by the close-button code.
		/// </summary>
		private readonly TableLayoutPanel m_Table = new TableLayoutPanel();

		private frmMsgProperties(IxmeLix5.clsLanguage language, clsLogItem item)
		{
			Text = language.GetString(CSECTION, CSECTION, "Eigenschaften");
			FormBorderStyle = FormBorderStyle.Sizable;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(520, 360);

			m_Table.Dock = DockStyle.Fill;
			m_Table.ColumnCount = 2;
			// The caption column is as wide as its longest label, and the value column takes the
			// remaining width.
			m_Table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			m_Table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			AddField(language.GetString(CSECTION, "EntryNr", "Eintrag-Nr."), item.EntryNr.ToString(), false);
			// Source and destination show the name followed by the type in parentheses, for
			// example "Name (Type)".
			AddField(language.GetString(CSECTION, "Source", "Quelle"), item.Source + " (" + item.SourceType.ToString() + ")", false);
			AddField(language.GetString(CSECTION, "Destination", "Ziel"), item.Destination + " (" + item.DestinationType.ToString() + ")", false);
			AddField(language.GetString(CSECTION, "TimeStamp", "Zeitstempel"), Strings.Format(item.TimeStamp, ctrlMonitor.TimeStampFormat), false);
			AddField(language.GetString(CSECTION, "MsgClass", "Klasse"), item.MsgClass, false);
			// Only the message text is multiline; its row gets a 100 percent row style, so it
			// takes all height the auto-sized rows leave.
			AddField(language.GetString(CSECTION, "MsgText", "Nachricht"), item.MsgText, true);

			Button btClose = new Button { Text = language.GetString(CSECTION, "btClose", "Schließen"), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };
			// The button goes into the value column of the next free row, and RowCount is raised
			// by hand because AddField is not used here. No RowStyle is added for this row.
			m_Table.Controls.Add(btClose, 1, m_Table.RowCount);
			m_Table.RowCount += 1;
			// Both Enter and Esc press the same button, which closes the dialog with OK.
			AcceptButton = btClose;
			CancelButton = btClose;
			Controls.Add(m_Table);
		}

		/// <summary>
		/// Shows the entry modally over the owner.
		/// </summary>
		public static void FactoryShowDialog(IWin32Window owner, IxmeLix5.clsLanguage language, clsLogItem item)
		{
			// A form shown with ShowDialog is only hidden when it closes, so the using block is
			// what releases it.
			using (frmMsgProperties frm = new frmMsgProperties(language, item))
			{
				frm.ShowDialog(owner);
			}
		}

		/// <summary>
		/// Appends one row at index RowCount: the row style first, then the label in column 0 and a
		/// read-only text box in column 1, and only then RowCount + 1. A multiline value gets both
		/// scroll bars and no word wrap, so long lines scroll instead of folding.
		/// </summary>
		private void AddField(string caption, string value, bool multiline)
		{
			int row = m_Table.RowCount;
			m_Table.RowStyles.Add(multiline ? new RowStyle(SizeType.Percent, 100) : new RowStyle(SizeType.AutoSize));
			m_Table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Top }, 0, row);
			m_Table.Controls.Add(new TextBox { Text = value, ReadOnly = true, Multiline = multiline, ScrollBars = multiline ? ScrollBars.Both : ScrollBars.None, WordWrap = false, Dock = DockStyle.Fill }, 1, row);
			m_Table.RowCount = row + 1;
		}
	}
}
