using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using PWID.Enumerations;
using IxmeLix5;

namespace PWMonitor
{
/// <summary>
/// Saving the shown entries to a CSV file and opening such a file in display mode. A row holds
/// entry number, source[type], destination[type], time stamp, class[number] and text, each field
/// with the delimiter replaced.
/// </summary>
public partial class ctrlMonitor
{
	private void btSave_Click(System.Object eventSender, System.EventArgs eventArgs)
	{
		try
		{
			PWDebug.TraceIn();
			comdlgSave.Filter = "CSV (*.csv)|*.csv|*.*|*.*";
			if (comdlgSave.ShowDialog(this) == DialogResult.OK)
				SaveLogFile(comdlgSave.FileName);
			PWDebug.TraceOut();
		}
		catch (Exception ex)
		{
			PWDebug.ShowException(ex);
		}
	}

	private void btOpen_Click(System.Object eventSender, System.EventArgs eventArgs)
	{
		try
		{
			PWDebug.TraceIn();
			comdlgOpen.Filter = "CSV (*.csv)|*.csv|*.*|*.*";
			if (m_DisplayMode && comdlgOpen.ShowDialog(this) == DialogResult.OK)
				OpenLogFile(comdlgOpen.FileName);
			PWDebug.TraceOut();
		}
		catch (Exception ex)
		{
			PWDebug.ShowException(ex);
		}
	}

	/// <summary>
	/// Writes the shown entries, in their shown order.
	/// </summary>
	internal void SaveLogFile(string filename)
	{
		using (StreamWriter writer = new StreamWriter(filename, false, Encoding.UTF8))
		{
			foreach (clsLogItem LogItem in gridData.GetSortedRowList<clsLogItem>())
			{
				writer.WriteLine(string.Join(CCSVDELIMITER, new string[] {
					LogItem.EntryNr.ToString(),
					CsvField(LogItem.Source) + "[" + ((int)LogItem.SourceType).ToString() + "]",
					CsvField(LogItem.Destination) + "[" + ((int)LogItem.DestinationType).ToString() + "]",
					LogItem.TimeStamp.ToString(CCSVTIMESTAMPFORMAT, CultureInfo.InvariantCulture),
					CsvField(LogItem.MsgClass) + "[" + ((int)LogItem.MessageClass).ToString() + "]",
					CsvField(LogItem.MsgText) }));
			}
		}
	}

	/// <summary>
	/// Replaces the entries by those of a saved file (display mode) and applies the display filter.
	/// </summary>
	internal void OpenLogFile(string filename)
	{
		List<clsLogItem> LogItems = new List<clsLogItem>();
		foreach (string line in File.ReadAllLines(filename, Encoding.UTF8))
		{
			string[] fields = line.Split(new string[] { CCSVDELIMITER }, CROWSYNTAXLEN, StringSplitOptions.None);
			if (fields.Length < CROWSYNTAXLEN)
				continue;
			string Source = fields[1];
			string Destination = fields[2];
			string MsgClass = fields[4];
			clsLogItem LogItem = new clsLogItem(m_MsgClassNameList)
			{
				EntryNr = (int)Conversion.Val(fields[0]),
				SourceType = (QuaneVelEnumObjectTyp)ExtractEnumInBrackets(ref Source),
				DestinationType = (QuaneVelEnumObjectTyp)ExtractEnumInBrackets(ref Destination),
				TimeStamp = DateTime.ParseExact(fields[3], CCSVTIMESTAMPFORMAT, CultureInfo.InvariantCulture),
				MessageClass = (modGlobalConsts.MESSAGE_CLASS)ExtractEnumInBrackets(ref MsgClass),
				MsgText = fields[5]
			};
			LogItem.Source = Source;
			LogItem.Destination = Destination;
			LogItems.Add(LogItem);
		}
		ClearLogs();
		foreach (clsLogItem LogItem in LogItems)
		{
			m_LogListAll.Add(LogItem);
			m_LogLen += GetLogItemLen(LogItem);
		}
		ApplyFilter();
	}

	/// <summary>
	/// The length an entry adds to the accounted log length (its column texts, the time stamp as
	/// shown, and the row overhead), as ClearGridEntry takes it off again.
	/// </summary>
	private long GetLogItemLen(clsLogItem LogItem)
	{
		return Strings.Len(LogItem.Source) + Strings.Len(LogItem.Destination) + Strings.Len(Strings.Format(LogItem.TimeStamp, TimeStampFormat))
			+ Strings.Len(LogItem.MsgClass) + Strings.Len(LogItem.MsgText) + CROWSYNTAXLEN + 1;
	}

	private static string CsvField(string text)
	{
		return (text ?? "").Replace(CCSVDELIMITER, CDELIMREPLACER).Replace("\r", " ").Replace("\n", " ");
	}
}
}
