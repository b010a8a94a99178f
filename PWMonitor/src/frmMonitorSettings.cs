/*
 * A settings dialog built entirely in code. The constructor sets up a fixed-size, auto-sizing form
 * holding a two-column table. The ShowDialog overload fills the table row by row from stored
 * settings and shows it modally. The displaymode flag chooses which set of keys is read and later
 * written. btOK_Click checks the three pattern boxes first, then writes every value back and sets
 * DialogResult to OK. Cancel writes nothing. Each call to the overload appends rows to the same
 * table, so it is meant to be called once per instance.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace PWMonitor
{
	/// <summary>
	/// The monitor's filter settings, stored under the add-in's settings key of the current user:
	/// in record mode the Rec* values (message classes, regular expressions, maximum log length),
	/// in display mode the Disp* values (message classes, regular expressions, time range).
	/// ctrlMonitor reads them again after the dialog was closed with OK.
	/// </summary>
	internal class frmMonitorSettings : Form
	{
		/// <summary>
		/// This section name is used only for the language lookups; the stored settings live under
		/// CSETTINGS.
		/// </summary>
		private const string CSECTION = "frmMonitorSettings";

		private readonly TableLayoutPanel m_Table = new TableLayoutPanel();
		private readonly CheckBox chkDebug = new CheckBox();
		private readonly CheckBox chkTrace = new CheckBox();
		private readonly CheckBox chkError = new CheckBox();
		private readonly CheckBox chkFDTCall = new CheckBox();
		private readonly CheckBox chkCom = new CheckBox();
		private readonly TextBox txtRegExSource = new TextBox();
		private readonly TextBox txtRegExDest = new TextBox();
		private readonly TextBox txtRegExMsgText = new TextBox();
		/// <summary>
		/// The arrows step by 1000 within 0 to 100,000,000. Setting Value outside this range
		/// throws, which is why ShowDialog clamps it first.
		/// </summary>
		private readonly NumericUpDown numMaxLogLen = new NumericUpDown { Minimum = 0, Maximum = 100000000, Increment = 1000 };
		private readonly CheckBox chkTimeStamp = new CheckBox();
		/// <summary>
		/// Built once from the culture current when the type is first used; for en-US it gives
		/// "M/d/yyyy h:mm:ss tt".
		/// </summary>
		private static readonly string CPICKERFORMAT = DateTimeFormatInfo.CurrentInfo.ShortDatePattern + " " + DateTimeFormatInfo.CurrentInfo.LongTimePattern;
		private readonly DateTimePicker dtpStart = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = CPICKERFORMAT };
		private readonly DateTimePicker dtpEnd = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = CPICKERFORMAT };
		private IxmeLix5.clsLanguage m_Language;
		/// <summary>
		/// Set by ShowDialog and read again in btOK_Click, so values are saved under the same keys
		/// they were loaded from.
		/// </summary>
		private bool m_DisplayMode;

		public frmMonitorSettings()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			m_Table.AutoSize = true;
			// Column 0 holds captions and column 1 the inputs; check boxes and the button row span
			// both columns.
			m_Table.ColumnCount = 2;
			m_Table.Padding = new Padding(8);
			Controls.Add(m_Table);
		}

		/// <summary>
		/// Shows the settings of the given mode; starttime and endtime (the span of the stored
		/// entries) are offered as time range. True when saved with OK.
		/// </summary>
		public bool ShowDialog(IxmeLix5.clsLanguage language, bool displaymode, DateTime starttime, DateTime endtime)
		{
			m_Language = language;
			m_DisplayMode = displaymode;
			Text = GetString(CSECTION, "Monitor-Einstellungen");

			// When a key is missing, Trace and Error start checked and Debug, FDT call and Com
			// start unchecked.
			AddRow(chkDebug, "MsgDebug", "Debug", Get(displaymode ? modGlobalConsts.CDISPMSGDEBUG : modGlobalConsts.CRECMSGDEBUG, "0"));
			AddRow(chkTrace, "MsgTrace", "Trace", Get(displaymode ? modGlobalConsts.CDISPMSGTRACE : modGlobalConsts.CRECMSGTRACE, "1"));
			AddRow(chkError, "MsgError", "Fehler", Get(displaymode ? modGlobalConsts.CDISPMSGERROR : modGlobalConsts.CRECMSGERROR, "1"));
			AddRow(chkFDTCall, "MsgFDTCall", "FDT-Aufruf", Get(displaymode ? modGlobalConsts.CDISPMSGFDTCALL : modGlobalConsts.CRECMSGFDTCALL, "0"));
			AddRow(chkCom, "MsgCom", "Komm-Ausgabe", Get(displaymode ? modGlobalConsts.CDISPMSGCOMM : modGlobalConsts.CRECMSGCOMM, "0"));
			AddRow(txtRegExSource, "RegExSource", "Quelle (regulärer Ausdruck)", Get(displaymode ? modGlobalConsts.CDISPREGEXSOURCE : modGlobalConsts.CRECREGEXSOURCE, ""));
			AddRow(txtRegExDest, "RegExDest", "Ziel (regulärer Ausdruck)", Get(displaymode ? modGlobalConsts.CDISPREGEXDEST : modGlobalConsts.CRECREGEXDEST, ""));
			AddRow(txtRegExMsgText, "RegExMsgText", "Nachricht (regulärer Ausdruck)", Get(displaymode ? modGlobalConsts.CDISPREGEXMSGTEXT : modGlobalConsts.CRECREGEXMSGTEXT, ""));
			if (displaymode)
			{
				// Only display mode offers the time range; record mode offers the maximum log
				// length instead.
				AddRow(chkTimeStamp, "FilterTimeStamp", "Zeitraum filtern", Get(modGlobalConsts.CDISPTIMESTAMP, "0"));
				dtpStart.Value = ClampDate(starttime);
				// An end before the start is replaced by the start. Both values are clamped
				// because setting a DateTimePicker value outside its range throws; for example,
				// DateTime.MinValue becomes the picker minimum.
				dtpEnd.Value = ClampDate(endtime < starttime ? starttime : endtime);
				// A null value leaves the control untouched in AddRow; the pickers were already
				// set above.
				AddRow(dtpStart, "StartTime", "Von", null);
				AddRow(dtpEnd, "EndTime", "Bis", null);
			}
			else
			{
				// Val reads the leading number and ignores what follows, so "25000abc" gives 25000
				// and "abc" gives 0. The result is then held between 0 and the control's maximum.
				numMaxLogLen.Value = Math.Min(numMaxLogLen.Maximum, Math.Max(0, (decimal)Conversion.Val(Get(modGlobalConsts.CRECMAXLOGLEN, "10000"))));
				AddRow(numMaxLogLen, "MaxLogLen", "Maximale Protokolllänge", null);
			}

			FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
			// Cancel closes the form through its DialogResult. OK has no DialogResult, so
			// btOK_Click can keep the dialog open on bad input.
			Button btCancel = new Button { Text = GetString("btCancel", "Abbrechen"), DialogResult = DialogResult.Cancel };
			Button btOK = new Button { Text = GetString("btOK", "OK") };
			btOK.Click += btOK_Click;
			buttons.Controls.Add(btCancel);
			buttons.Controls.Add(btOK);
			// The button row goes into the next free row, after every row added by AddRow.
			m_Table.Controls.Add(buttons, 0, m_Table.RowCount);
			m_Table.SetColumnSpan(buttons, 2);
			m_Table.RowCount += 1;
			// Enter runs the OK check and Escape cancels.
			AcceptButton = btOK;
			CancelButton = btCancel;

			// Returns true only when btOK_Click got past validation and set DialogResult to OK.
			return ShowDialog() == DialogResult.OK;
		}

		private void btOK_Click(object sender, EventArgs e)
		{
			// Empty boxes skip the check and are saved as empty text.
			foreach (TextBox txt in new[] { txtRegExSource, txtRegExDest, txtRegExMsgText })
			{
				if (txt.Text.Length > 0 && !modRegEx.IsValidRegExPattern(txt.Text))
				{
					MessageBox.Show(this, GetString("InvalidRegEx", "Ungültiger regulärer Ausdruck") + ": " + txt.Text, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					txt.Focus();
					// Leaves the dialog open with focus on the bad box. All checks run before any
					// save, so nothing is stored when one pattern fails.
					return;
				}
			}
			// Must use the mode given to ShowDialog, so values return to the keys they were read
			// from.
			bool d = m_DisplayMode;
			Set(d ? modGlobalConsts.CDISPMSGDEBUG : modGlobalConsts.CRECMSGDEBUG, chkDebug.Checked);
			Set(d ? modGlobalConsts.CDISPMSGTRACE : modGlobalConsts.CRECMSGTRACE, chkTrace.Checked);
			Set(d ? modGlobalConsts.CDISPMSGERROR : modGlobalConsts.CRECMSGERROR, chkError.Checked);
			Set(d ? modGlobalConsts.CDISPMSGFDTCALL : modGlobalConsts.CRECMSGFDTCALL, chkFDTCall.Checked);
			Set(d ? modGlobalConsts.CDISPMSGCOMM : modGlobalConsts.CRECMSGCOMM, chkCom.Checked);
			Save(d ? modGlobalConsts.CDISPREGEXSOURCE : modGlobalConsts.CRECREGEXSOURCE, txtRegExSource.Text);
			Save(d ? modGlobalConsts.CDISPREGEXDEST : modGlobalConsts.CRECREGEXDEST, txtRegExDest.Text);
			Save(d ? modGlobalConsts.CDISPREGEXMSGTEXT : modGlobalConsts.CRECREGEXMSGTEXT, txtRegExMsgText.Text);
			if (d)
			{
				Set(modGlobalConsts.CDISPTIMESTAMP, chkTimeStamp.Checked);
				// Date and time are stored as separate strings in the current culture's short date
				// and long time formats, so the stored text differs between cultures.
				Save(modGlobalConsts.CDISPSTARTDATE, Strings.FormatDateTime(dtpStart.Value, DateFormat.ShortDate));
				Save(modGlobalConsts.CDISPSTARTTIME, Strings.FormatDateTime(dtpStart.Value, DateFormat.LongTime));
				Save(modGlobalConsts.CDISPENDDATE, Strings.FormatDateTime(dtpEnd.Value, DateFormat.ShortDate));
				Save(modGlobalConsts.CDISPENDTIME, Strings.FormatDateTime(dtpEnd.Value, DateFormat.LongTime));
			}
			else
			{
				// Stored as whole-number text, which Val reads back when the dialog next opens.
				Save(modGlobalConsts.CRECMAXLOGLEN, ((long)numMaxLogLen.Value).ToString());
			}
			// Setting DialogResult on a modal form closes it and ends ShowDialog with OK.
			DialogResult = DialogResult.OK;
		}

		private void AddRow(Control control, string key, string defcaption, string value)
		{
			// RowCount serves as the next free row index, and each call raises it by one.
			int row = m_Table.RowCount;
			string caption = GetString(key, defcaption);
			if (control is CheckBox chk)
			{
				chk.Text = caption;
				chk.AutoSize = true;
				// Val gives 1 for "1", so the box is checked; "0", empty or non-numeric text gives
				// 0 and leaves it unchecked.
				chk.Checked = Conversion.Val(value) != 0;
				m_Table.Controls.Add(chk, 0, row);
				m_Table.SetColumnSpan(chk, 2);
			}
			else
			{
				if (control is TextBox txt)
				{
					txt.Text = value;
				}
				// Every input control gets the same fixed width, so column 1 lines up.
				control.Width = 240;
				m_Table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
				m_Table.Controls.Add(control, 1, row);
			}
			m_Table.RowCount = row + 1;
		}

		private string GetString(string key, string defvalue)
		{
			// Without a language object the German default text is shown as it stands.
			return m_Language != null ? m_Language.GetString(CSECTION, key, defvalue) : defvalue;
		}

		private static DateTime ClampDate(DateTime value)
		{
			// Holds a date within the picker's range: a value below the minimum becomes the
			// minimum and one above the maximum becomes the maximum.
			return value < DateTimePicker.MinimumDateTime ? DateTimePicker.MinimumDateTime : value > DateTimePicker.MaximumDateTime ? DateTimePicker.MaximumDateTime : value;
		}

		private static string Get(string key, string defvalue)
		{
			// Every read and write in this dialog uses the same path and section, so the record
			// and display keys must stay distinct.
			return IxmeLix5.clsRegistry.GetSettingExt(modGlobalConsts.CREGPATH, modGlobalConsts.CSETTINGS, key, defvalue);
		}

		private static void Save(string key, string value)
		{
			IxmeLix5.clsRegistry.SaveSettingExt(modGlobalConsts.CREGPATH, modGlobalConsts.CSETTINGS, key, value);
		}

		private static void Set(string key, bool value)
		{
			// Booleans are stored as "1" or "0", which AddRow reads back through Val.
			Save(key, value ? "1" : "0");
		}
	}
}
