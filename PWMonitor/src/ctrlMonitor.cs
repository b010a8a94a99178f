/*
 * Shows trace log entries from the shared log modGlobalVariables.SOLRIRELLog in a grid. When the
 * window handle is created, the control subscribes to the log's LogEvent and ClearEvent and
 * replays the entries already in the log. Each entry runs through IsFilteredLog, and AddLog then
 * AddGridEntry for every entry that passes. The control has two modes. In recording mode
 * (m_DisplayMode false), incoming entries are filtered by the Rec* settings and the oldest are
 * evicted so the total text length stays within m_RecMaxLogLen. In display mode, new entries are
 * ignored and m_LogListAll is filtered again into the grid's m_LogList using the Disp* settings.
 * Filter settings and column layout are read from the registry, and layout is written back on
 * unload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using IxmeLix.GridControl.Controls.Grid;
using IxmeLix5;
using PWID;

namespace PWMonitor
{
/// ////////////////////////////////////////////////////////////////////////////////
/// <summary>
/// Monitor control
/// </summary>
/// <remarks></remarks>
/// ////////////////////////////////////////////////////////////////////////////////
public partial class ctrlMonitor : IxmeLix5.ctrlPWBase
{
	#region "Class variables"

	// Constants  /////////////////////////////////////////////////////
	private const int CROWSYNTAXLEN = 6;
	private const string CCSVDELIMITER = ",";
	private const string CDELIMREPLACER = ".";
	private const string CCSVTIMESTAMPFORMAT = "dd-MM-yyyy HH:mm:ss.fff";
	private const string CCOLENTRYNUMBER = "EntryNr";
	private const string CCOLSOURCE = "Source";
	private const string CCOLDESTINATION = "Destination";
	private const string CCOLTIMESTAMP = "TimeStamp";
	private const string CCOLMSGCLASS = "MsgClass";
	private const string CCOLMSGTEXT = "MsgText";
	/// <summary>
	/// Minimum width for every sized column, and also the starting width of the entry-number
	/// column.
	/// </summary>
	private const int COL_MINWIDTH = 50;
	/// <summary>
	/// Add-in host taken from Source in OnInitialized and set to null in OnUnload; SetLanguage, the
	/// dialogs and the window-id handshake read MainLanguage and MonitorWndId through it.
	/// </summary>
	private clsAddin m_Source;
	/// <summary>
	/// The Rec* filters apply to incoming entries while recording, and the Disp* filters apply when
	/// ApplyFilter rebuilds the view in display mode. An empty pattern turns that filter off.
	/// </summary>
	private string m_RecFilterRegExSource;
	private string m_RecFilterRegExDest;
	private string m_DispFilterRegExSource;
	private string m_DispFilterRegExDest;
	/// <summary>
	/// Per-class switches: true keeps entries of that message class and false drops them. The Rec*
	/// and Disp* sets are chosen by m_DisplayMode.
	/// </summary>
	private bool m_RecMsgDebug;
	private bool m_RecMsgTrace;
	private bool m_RecMsgError;
	private bool m_RecMsgFDTCall;
	private bool m_RecMsgCom;
	private bool m_DispMsgDebug;
	private bool m_DispMsgTrace;
	private bool m_DispMsgError;
	private bool m_DispMsgFDTCall;
	private bool m_DispMsgCom;
	private string m_RecFilterRegExMsgText;
	private string m_DispFilterRegExMsgText;
	/// <summary>
	/// Enables the start/end range check, which IsFilteredGridEntry applies only in display mode.
	/// </summary>
	private bool m_DispFilterTimeStamp;
	private DateTime m_DispFilterStartDateTime;
	private DateTime m_DispFilterEndDateTime;
	/// <summary>
	/// Budget for m_LogLen in recording mode; LimitLogLen evicts the oldest entries while it is
	/// exceeded.
	/// </summary>
	private long m_RecMaxLogLen;
	/// <summary>
	/// false means recording mode, which takes new log entries; true means display mode, which only
	/// filters what is already held.
	/// </summary>
	private bool m_DisplayMode = false;
	/// <summary>
	/// Indentation level driven by "-" and "+" at the start of message texts; see AddGridEntry.
	/// </summary>
	private int m_StackDepth;
	/// <summary>
	/// Running text-length total of the retained entries: AddGridEntry adds to it and
	/// ClearGridEntry subtracts from it.
	/// </summary>
	private long m_LogLen;
	private long m_nFiltered;
	private long m_nDeleted;
	/// <summary>
	/// Held in a field so BeginInvoke can marshal AddLog onto the UI thread; Dispose sets it to
	/// null.
	/// </summary>
	private AddLogDelegate m_AddLogDelegate;
	private delegate void AddLogDelegate(PWID.Classes.QuaneVelLogDescriptor desc, string Source, PWID.Enumerations.QuaneVelEnumObjectTyp SourceType, string Destination, PWID.Enumerations.QuaneVelEnumObjectTyp DestinationType, modGlobalConsts.MESSAGE_CLASS MsgClass, DateTime TimeStamp);
	private ClearLogsDelegate m_ClearLogsDelegate;
	private delegate void ClearLogsDelegate();
	private IxmeLix5.clsControlLanguageHelper m_Language;
	/// <summary>
	/// Display text for each message class, handed to every clsLogItem and refreshed by
	/// SetLanguage.
	/// </summary>
	private Dictionary<modGlobalConsts.MESSAGE_CLASS, string> m_MsgClassNameList;
	/// <summary>
	/// Only debug, error and FDT-call classes get a colour; rows of other classes keep the grid's
	/// default fore colour.
	/// </summary>
	private Dictionary<modGlobalConsts.MESSAGE_CLASS, System.Drawing.Color> m_MsgClassColorList;
	/// <summary>
	/// Maps each column field name to its default caption. SetLanguage uses the keys to translate
	/// captions and ClearGridEntry uses them to measure an entry.
	/// </summary>
	private Dictionary<string, string> m_GridColDefaultNameList;
	/// <summary>
	/// Every retained entry in arrival order; ClearGridEntry evicts from index 0.
	/// </summary>
	private List<clsLogItem> m_LogListAll = new List<clsLogItem>();
	/// <summary>
	/// The grid's DataSource. It equals m_LogListAll in recording mode and holds the filtered
	/// subset in display mode.
	/// </summary>
	private ObservableCollection<clsLogItem> m_LogList = new ObservableCollection<clsLogItem>();
	/// <summary>
	/// Maps each column to the menu item that toggles it. The entry-number column maps to null, so
	/// its visibility is never toggled or stored, only its width.
	/// </summary>
	private Dictionary<string, MenuItem> m_GridColMenuList;

	/// <summary>
	/// Culture-dependent format for timestamps with milliseconds, used for the grid column and for
	/// length accounting in ClearGridEntry.
	/// </summary>
	internal static readonly string TimeStampFormat;

	#endregion

	#region "Constructors and initialization"


	/// <summary>
	/// Builds TimeStampFormat once from the current culture. Example: long time "HH:mm:ss" contains
	/// "mm", so it becomes "HH:mm:ss.fff", and with short date "dd.MM.yyyy" the result is
	/// "dd.MM.yyyy  HH:mm:ss.fff".
	/// </summary>
	static ctrlMonitor()
	{
		string Splitter;

		// Build time stamp format from the system settings
		TimeStampFormat = DateTimeFormatInfo.CurrentInfo.LongTimePattern;
		// If we have minutes, then seconds
		if (Strings.InStr(TimeStampFormat, "mm", CompareMethod.Binary) > 0)
		{
			// Replace changes every "ss" occurrence, so "h:mm:ss tt" becomes "h:mm:ss.fff tt".
			Splitter = "ss";
			TimeStampFormat = TimeStampFormat.Replace(Splitter, Splitter + ".fff");
		}
		else if (Strings.InStr(TimeStampFormat, "m", CompareMethod.Binary) > 0)
		{
			// Used only for patterns with single-letter minutes such as "H:m:s", which becomes
			// "H:m:s.fff"; a pattern without minutes gets no milliseconds.
			Splitter = "s";
			TimeStampFormat = TimeStampFormat.Replace(Splitter, Splitter + ".fff");
		}
		// Two spaces separate the date part from the time part.
		TimeStampFormat = DateTimeFormatInfo.CurrentInfo.ShortDatePattern + "  " + TimeStampFormat;

	}

	//////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Initialize this user control
	/// </summary>
	/// <remarks></remarks>
	//////////////////////////////////////////////////////////////////////////////////
	public ctrlMonitor() : base()
	{
		// This call is required by the Windows user control Designer.
		InitializeComponent();

		// Reads the filter settings first; it needs nothing from the grid, which is set up below.
		GetMonitorSettings();
		m_MsgClassNameList = new Dictionary<modGlobalConsts.MESSAGE_CLASS, string>();
		// Initial class names come from the enum descriptions; SetLanguage later replaces them
		// with translated text.
		foreach (modGlobalConsts.MESSAGE_CLASS MsgClass in Enum.GetValues(typeof(modGlobalConsts.MESSAGE_CLASS)))
			m_MsgClassNameList[MsgClass] = MsgClass.GetDescription();
		m_MsgClassColorList = new Dictionary<modGlobalConsts.MESSAGE_CLASS, Color>();
		m_MsgClassColorList.Add(modGlobalConsts.MESSAGE_CLASS.MSG_DEBUG, Color.Green);
		m_MsgClassColorList.Add(modGlobalConsts.MESSAGE_CLASS.MSG_ERROR, Color.Red);
		m_MsgClassColorList.Add(modGlobalConsts.MESSAGE_CLASS.MSG_FDTCALL, Color.Blue);
		// Setup grid ..............
		IxmeLix.GridControl.Classes.DataGridControlColumnDescription ColumnDescription;
		m_GridColDefaultNameList = new Dictionary<string, string>();
		m_GridColMenuList = new Dictionary<string, MenuItem>();
		// Each column follows the same three steps: record its default caption, map it to its menu
		// item, and add it to the grid. The order of the AddColumn calls sets the column order.
		ColumnDescription = new IxmeLix.GridControl.Classes.DataGridControlColumnDescription(CCOLENTRYNUMBER)
		{
			Width = COL_MINWIDTH,
			MinWidth = COL_MINWIDTH,
			Caption = "Eintrag-Nr."
		};
		m_GridColDefaultNameList.Add(ColumnDescription.FieldName, ColumnDescription.Caption);
		m_GridColMenuList.Add(ColumnDescription.FieldName, null);
		gridData.AddColumn(ColumnDescription);
		ColumnDescription = new IxmeLix.GridControl.Classes.DataGridControlColumnDescription(CCOLSOURCE)
		{
			Width = 100,
			MinWidth = COL_MINWIDTH,
			Caption = "Quelle"
		};
		m_GridColDefaultNameList.Add(ColumnDescription.FieldName, ColumnDescription.Caption);
		m_GridColMenuList.Add(ColumnDescription.FieldName, mnColumnSource);
		gridData.AddColumn(ColumnDescription);
		ColumnDescription = new IxmeLix.GridControl.Classes.DataGridControlColumnDescription(CCOLDESTINATION)
		{
			Width = 100,
			MinWidth = COL_MINWIDTH,
			Caption = "Ziel"
		};
		m_GridColDefaultNameList.Add(ColumnDescription.FieldName, ColumnDescription.Caption);
		m_GridColMenuList.Add(ColumnDescription.FieldName, mnColumnDestination);
		gridData.AddColumn(ColumnDescription);
		ColumnDescription = new IxmeLix.GridControl.Classes.DataGridControlColumnDescription(CCOLTIMESTAMP)
		{
			Width = 150,
			MinWidth = COL_MINWIDTH,
			Caption = "Zeitstempel",
			FormatType = IxmeLix.GridControl.Classes.enumCellFormatType.DateTime,
			Format = TimeStampFormat
		};
		m_GridColDefaultNameList.Add(ColumnDescription.FieldName, ColumnDescription.Caption);
		m_GridColMenuList.Add(ColumnDescription.FieldName, mnColumnTimeStamp);
		gridData.AddColumn(ColumnDescription);
		ColumnDescription = new IxmeLix.GridControl.Classes.DataGridControlColumnDescription(CCOLMSGCLASS)
		{
			Width = 80,
			MinWidth = COL_MINWIDTH,
			Caption = "Klasse"
		};
		m_GridColDefaultNameList.Add(ColumnDescription.FieldName, ColumnDescription.Caption);
		m_GridColMenuList.Add(ColumnDescription.FieldName, mnColumnMsgClass);
		gridData.AddColumn(ColumnDescription);
		// The message-text column sets no width, so it keeps the grid's defaults.
		ColumnDescription = new IxmeLix.GridControl.Classes.DataGridControlColumnDescription(CCOLMSGTEXT)
		{
			Caption = "Nachricht"
		};
		m_GridColDefaultNameList.Add(ColumnDescription.FieldName, ColumnDescription.Caption);
		m_GridColMenuList.Add(ColumnDescription.FieldName, mnColumnMsgText);
		gridData.AddColumn(ColumnDescription);

		// Bound to the observable collection so that Add, Remove and Clear on m_LogList show up in
		// the grid.
		this.gridData.DataSource = this.m_LogList;
		this.gridData.DoubleClick += gridData_DoubleClick;
		this.gridData.RowStyle += gridData_RowStyle;
		this.gridData.MouseDown += gridData_MouseDown;

		// Delegates for cross-thread marshalling in Log_Log and Log_Clear.
		this.m_AddLogDelegate = AddLog;
		this.m_ClearLogsDelegate = ClearLogs;

		// Buttonbar setup
		ButtonBar.UseMaxLeftOffset = true;
		// Keeps the mode panel at least its designed width within the button bar.
		ButtonBar.SetMinWidth(panelMode, panelMode.Width);
		ButtonBar.SetMaxWidth(panelMode, 0);

	}

	//////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Set language
	/// </summary>
	/// <remarks></remarks>
	//////////////////////////////////////////////////////////////////////////////////
	private void SetLanguage()
	{
		// The type name is the section under which every language string of this control is looked
		// up.
		string CompName = Versioned.TypeName(this);
		string ColumnName;

		// Requires m_Language, which OnInitialized creates before calling this method.
		m_Language.Update();

		foreach (modGlobalConsts.MESSAGE_CLASS MsgClass in Enum.GetValues(typeof(modGlobalConsts.MESSAGE_CLASS)))
			m_MsgClassNameList[MsgClass] = m_Source.MainLanguage.GetString(CompName, MsgClass.ToString(), MsgClass.GetDescription());
		foreach (KeyValuePair<string, string> kvp in m_GridColDefaultNameList)
		{
			// Caption keys are "gridData" plus the field name, for example "gridDataSource".
			ColumnName = m_Source.MainLanguage.GetString(CompName, "gridData" + kvp.Key, kvp.Value);
			gridData.SetColumnCaption(kvp.Key, ColumnName);
		}

		// Items already logged keep their old class text until updated here; RefreshDatasource
		// then redraws them.
		foreach (clsLogItem LogItem in this.m_LogListAll)
			LogItem.UpdateMessageClassText(this.m_MsgClassNameList);
		this.gridData.RefreshDatasource();

		base.Wnd.BeginSetCaption(IxmeLix5.clsGuid.GetGuid(), m_Source.MainLanguage.GetString(CompName, CompName, "Trace-Monitor"), null, null);
	}

	private void GetMonitorSettings()
	{
		// Every value lives under one registry key. The boolean settings go through Val and a
		// non-zero test, so "1" or "-1" means on, and "0" or non-numeric text means off. Out of
		// the box only the trace and error classes are on.
		m_RecFilterRegExSource = IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "RecRegExSource", "");
		m_RecFilterRegExDest = IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "RecRegExDestination", "");
		m_DispFilterRegExSource = IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "DispRegExSource", "");
		m_DispFilterRegExDest = IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "DispRegExDest", "");
		m_RecMsgDebug = !(Conversion.Val(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "RecMsgDebug", "0")) == 0);
		m_RecMsgTrace = !(Conversion.Val(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "RecMsgTrace", "1")) == 0);
		m_RecMsgError = !(Conversion.Val(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "RecMsgError", "1")) == 0);
		m_RecMsgFDTCall = !(Conversion.Val(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "RecMsgFDTCall", "0")) == 0);
		m_RecMsgCom = !(Conversion.Val(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "RecMsgCom", "0")) == 0);
		m_DispMsgDebug = !(Conversion.Val(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "DispMsgDebug", "0")) == 0);
		m_DispMsgTrace = !(Conversion.Val(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "DispMsgTrace", "1")) == 0);
		m_DispMsgError = !(Conversion.Val(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "DispMsgError", "1")) == 0);
		m_DispMsgFDTCall = !(Conversion.Val(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "DispMsgFDTCall", "0")) == 0);
		m_DispMsgCom = !(Conversion.Val(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "DispMsgCom", "0")) == 0);
		m_RecFilterRegExMsgText = IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "RecRegExMsgText", "");
		m_DispFilterRegExMsgText = IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "DispRegExMsgText", "");
		m_DispFilterTimeStamp = !(Conversion.Val(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "DispFilterTimeStamp", "0")) == 0);
		// Missing dates and times default to the current moment. Only whole seconds are kept, so
		// entries within the start second but after its zero milliseconds still fall inside the
		// range; the end takes in its whole second, the milliseconds of its last entry too.
		DateTime StartDate = DateAndTime.DateValue(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "DispStartDate", Strings.FormatDateTime(DateTime.Now, DateFormat.ShortDate)));
		DateTime StartTime = DateAndTime.TimeValue(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "DispStartTime", Strings.FormatDateTime(DateTime.Now, DateFormat.LongTime)));
		// Combines the date part and time part to whole-second precision.
		m_DispFilterStartDateTime = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day, StartTime.Hour, StartTime.Minute, StartTime.Second);
		DateTime EndDate = DateAndTime.DateValue(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "DispEndDate", Strings.FormatDateTime(DateTime.Now, DateFormat.ShortDate)));
		DateTime EndTime = DateAndTime.TimeValue(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "DispEndTime", Strings.FormatDateTime(DateTime.Now, DateFormat.LongTime)));
		// Adding one second minus one tick makes the end inclusive: an end of 12:00:05 becomes
		// 12:00:05.9999999.
		m_DispFilterEndDateTime = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, EndTime.Hour, EndTime.Minute, EndTime.Second).AddSeconds(1).AddTicks(-1);
		// Default budget is 10000. A value of 0 makes LimitLogLen evict everything before each
		// add, which leaves only the newest entry.
		m_RecMaxLogLen = (long)System.Math.Round(Conversion.Val(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "RecMaxLogLen", "10000")));
	}

	//////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Helper for clear all logs
	/// </summary>
	/// <remarks></remarks>
	//////////////////////////////////////////////////////////////////////////////////
	private void ClearLogs()
	{
		// Clearing m_LogList empties the grid. The counters and stack depth restart, so entry
		// numbers begin again at 1.
		m_LogList.Clear();
		m_LogListAll.Clear();
		m_StackDepth = 0;
		m_LogLen = 0;
		m_nFiltered = 0;
		m_nDeleted = 0;
	}

	//////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Helper for thread update control
	/// </summary>
	/// <remarks></remarks>
	//////////////////////////////////////////////////////////////////////////////////
	private void AddLog(QuaneVelLogDescriptor desc, string Source, QuaneVelEnumObjectTyp SourceType, string Destination, QuaneVelEnumObjectTyp DestinationType, modGlobalConsts.MESSAGE_CLASS MsgClass, DateTime TimeStamp)
	{
		// The entry number is one more than the last visible entry's number, or 1 when the grid is
		// empty. Numbering continues after evictions: if entries 1–50 are evicted while 51–60
		// remain, the next entry is 61.
		int EntryNr = default;

		if (GetEntryNr(false, ref EntryNr))
			EntryNr += 1;
		else
			EntryNr = 1;

		AddGridEntry(EntryNr, Source, SourceType, Destination, DestinationType, TimeStamp, MsgClass, desc.Description);
	}

	//////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Add grid entry
	/// </summary>
	/// <remarks></remarks>
	//////////////////////////////////////////////////////////////////////////////////
	private void AddGridEntry(int EntryNr, string Source, QuaneVelEnumObjectTyp SourceType, string Destination, QuaneVelEnumObjectTyp DestinationType, DateTime TimeStamp, modGlobalConsts.MESSAGE_CLASS MsgClass, string MsgText)
	{
		try
		{
			// Message text is capped at 10000 characters before it is indented or stored.
			if (MsgText.Length > 10000)
				MsgText = MsgText.Substring(0, 10000);
			// A leading "-" lowers the depth before the indentation is applied, so the closing
			// line sits one level left of the lines before it. The depth never goes below 0.
			if (Operators.CompareString(Strings.Mid(MsgText, 1, 1), "-", false) == 0)
			{
				m_StackDepth -= 1;
				if (m_StackDepth < 0)
					m_StackDepth = 0;
			}
			// Indents by one space per level: at depth 3, "x" becomes "   x".
			if (m_StackDepth > 0)
				MsgText = Strings.Space(this.m_StackDepth) + MsgText;
			if (Operators.CompareString(Strings.Mid(MsgText, 1, 1), "+", false) == 0)
				m_StackDepth += 1;

			// Eviction runs before the new item is added, so the budget is checked against the old
			// total.
			if (!m_DisplayMode)
				LimitLogLen();

			// The item receives the class-name dictionary so it can render its class text.
			clsLogItem LogItem = new clsLogItem(m_MsgClassNameList)
			{
				EntryNr = EntryNr,
				Source = Source,
				SourceType = SourceType,
				Destination = Destination,
				DestinationType = DestinationType,
				TimeStamp = TimeStamp,
				MessageClass = MsgClass,
				MsgText = MsgText
			};
			this.m_LogList.Add(LogItem);
			this.m_LogListAll.Add(LogItem);
			// Only entries that reach this point count toward the budget.
			m_LogLen += GetLogItemLen(LogItem);
		}
		catch (Exception ex)
		{
			// On any exception the entry is not stored and the error is shown.
			PWDebug.ShowException(ex);
		}
	}

	//////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Evaluate whether the log is filtered
	/// </summary>
	/// <returns></returns>
	/// <remarks></remarks>
	//////////////////////////////////////////////////////////////////////////////////
	private bool IsFilteredLog(QuaneVelLogDescriptor desc, ref string Source, ref QuaneVelEnumObjectTyp SourceType, ref string Destination, ref QuaneVelEnumObjectTyp DestinationType, ref modGlobalConsts.MESSAGE_CLASS MsgClass, ref DateTime TimeStamp)
	{
		// Converts a raw descriptor into the row fields through the ref parameters, then decides
		// whether it is filtered. Classes not assigned below stay MSG_UNKNOWN.
		MsgClass = modGlobalConsts.MESSAGE_CLASS.MSG_UNKNOWN;
		SourceType = 0;
		Source = "";
		if (desc.Source != null)
		{
			// The name comes from IQuaneVelInfomation.Name when the cast succeeds; otherwise the
			// runtime type name is used.
			SourceType = desc.Source.ObjectTyp;
			try
			{
				IQuaneVelInfomation pi = (IQuaneVelInfomation)desc.Source;
				Source = pi.Name;
			}
			catch (Exception ex)
			{
				Source = Versioned.TypeName(desc.Source);
			}
		}
		DestinationType = 0;
		Destination = "";
		if (desc.Destination != null)
		{
			// Having any destination makes the entry an FDT call, whatever its log type.
			MsgClass = modGlobalConsts.MESSAGE_CLASS.MSG_FDTCALL;
			DestinationType = desc.Destination.ObjectTyp;
			try
			{
				IQuaneVelInfomation di = (IQuaneVelInfomation)desc.Destination;
				Destination = di.Name;
			}
			catch (Exception ex)
			{
				Destination = Versioned.TypeName(desc.Destination);
			}
		}
		if (MsgClass != modGlobalConsts.MESSAGE_CLASS.MSG_FDTCALL)
		{
			// Warning and error share the error class. Log types not listed here stay MSG_UNKNOWN,
			// which the class switch in IsFilteredGridEntry never drops.
			switch (desc.Typ)
			{
				case QuaneVelEnumLogTyp.ToolDebug:
					MsgClass = modGlobalConsts.MESSAGE_CLASS.MSG_DEBUG;
					break;
				case QuaneVelEnumLogTyp.ToolInformation:
					MsgClass = modGlobalConsts.MESSAGE_CLASS.MSG_TRACE;
					break;
				case QuaneVelEnumLogTyp.ToolWarning:
				case QuaneVelEnumLogTyp.ToolError:
					MsgClass = modGlobalConsts.MESSAGE_CLASS.MSG_ERROR;
					break;
				case QuaneVelEnumLogTyp.ToolCOMEvent:
					MsgClass = modGlobalConsts.MESSAGE_CLASS.MSG_COM;
					break;
			}
		}
		// The timestamp is the moment of processing, so entries replayed in OnHandleCreated all
		// carry the replay time.
		TimeStamp = DateTime.Now;
		return IsFilteredGridEntry(Source, Destination, TimeStamp, MsgClass, desc.Description);
	}

	//////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Evaluate filter
	/// </summary>
	/// <param name="Source"></param>
	/// <param name="Destination"></param>
	/// <param name="TimeStamp"></param>
	/// <param name="MsgClass"></param>
	/// <param name="MsgText"></param>
	/// <returns></returns>
	/// <remarks></remarks>
	//////////////////////////////////////////////////////////////////////////////////
	private bool IsFilteredGridEntry(string Source, string Destination, DateTime TimeStamp, modGlobalConsts.MESSAGE_CLASS MsgClass, string MsgText)
	{
		// Evaluate filter .........
		if (!m_DisplayMode)
		{
			// Returns true when the entry must be dropped. The tests run in this order: source,
			// destination, class, text, then the time range; the first failing test decides.
			// Example: with pattern "^Dev" and source "Host", the entry is dropped here.
			if (Strings.Len(m_RecFilterRegExSource) > 0 && !modRegEx.IsRegExMatch(m_RecFilterRegExSource, Source))
				return true;
			else if (Strings.Len(m_RecFilterRegExDest) > 0 && !modRegEx.IsRegExMatch(m_RecFilterRegExDest, Destination))
				return true;
		}
		else
		{
			if (Strings.Len(m_DispFilterRegExSource) > 0 && !modRegEx.IsRegExMatch(m_DispFilterRegExSource, Source))
				return true;
			else if (Strings.Len(m_DispFilterRegExDest) > 0 && !modRegEx.IsRegExMatch(m_DispFilterRegExDest, Destination))
				return true;
		}
		switch (MsgClass)
		{
			case modGlobalConsts.MESSAGE_CLASS.MSG_FDTCALL:
				// IIf evaluates both negations and picks the display-mode or recording-mode
				// switch; a true result means the class is turned off.
				if (Conversions.ToBoolean(Interaction.IIf(m_DisplayMode, !m_DispMsgFDTCall, !m_RecMsgFDTCall)))
					return true;
				break;
			case modGlobalConsts.MESSAGE_CLASS.MSG_DEBUG:
				if (Conversions.ToBoolean(Interaction.IIf(m_DisplayMode, !m_DispMsgDebug, !m_RecMsgDebug)))
					return true;
				break;
			case modGlobalConsts.MESSAGE_CLASS.MSG_TRACE:
				if (Conversions.ToBoolean(Interaction.IIf(m_DisplayMode, !m_DispMsgTrace, !m_RecMsgTrace)))
					return true;
				break;
			case modGlobalConsts.MESSAGE_CLASS.MSG_ERROR:
				if (Conversions.ToBoolean(Interaction.IIf(m_DisplayMode, !m_DispMsgError, !m_RecMsgError)))
					return true;
				break;
			case modGlobalConsts.MESSAGE_CLASS.MSG_COM:
				if (Conversions.ToBoolean(Interaction.IIf(m_DisplayMode, !m_DispMsgCom, !m_RecMsgCom)))
					return true;
				break;
		}
		if (!m_DisplayMode)
		{
			if (Strings.Len(m_RecFilterRegExMsgText) > 0 && !modRegEx.IsRegExMatch(m_RecFilterRegExMsgText, MsgText))
				return true;
		}
		else
		{
			if (Strings.Len(m_DispFilterRegExMsgText) > 0 && !modRegEx.IsRegExMatch(m_DispFilterRegExMsgText, MsgText))
				return true;
		}
		// The time range applies only in display mode. Both ends are inclusive, because only times
		// strictly before the start or after the end are dropped.
		if (m_DispFilterTimeStamp && m_DisplayMode)
		{
			if (DateTime.Compare(TimeStamp, m_DispFilterStartDateTime) < 0)
				return true;
			else if (DateTime.Compare(TimeStamp, m_DispFilterEndDateTime) > 0)
				return true;
		}
		return false;
	}

	//////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Limit grid len
	/// </summary>
	/// <remarks></remarks>
	//////////////////////////////////////////////////////////////////////////////////
	private void LimitLogLen()
	{
		if (m_DisplayMode)
			return;

		// Evicts the oldest entry until the total fits the budget or nothing is left.
		while (m_LogLen > m_RecMaxLogLen && m_LogListAll.Count > 0)
		{
			ClearGridEntry(0);
			m_nDeleted += m_nDeleted;
		}
	}

	private void ApplyFilter()
	{
		if (!m_DisplayMode)
			return;

		// Rebuilds the visible list from all retained entries using the display-mode filters; it
		// does nothing in recording mode.
		m_nFiltered = 0L;
		this.m_LogList.Clear();
		foreach (clsLogItem LogItem in this.m_LogListAll)
		{
			if (!this.IsFilteredGridEntry(LogItem.Source, LogItem.Destination, LogItem.TimeStamp, LogItem.MessageClass, LogItem.MsgText))
				this.m_LogList.Add(LogItem);
		}
	}

	/// <summary>
	/// Recording mode shows every retained entry again and resets the indentation depth.
	/// </summary>
	private void ResetFilter()
	{
		if (m_DisplayMode)
			return;

		this.m_LogList.Clear();
		foreach (clsLogItem LogItem in this.m_LogListAll)
			this.m_LogList.Add(LogItem);
		this.m_StackDepth = 0;
		this.m_nFiltered = 0L;
	}

	private void ClearGridEntry(int index)
	{
		// Subtracts the same kinds of lengths that are counted per entry: the text of each named
		// column plus CROWSYNTAXLEN plus 1. The entry-number key matches no case and adds 0.
		// Example: source "Dev1" (4), empty destination (0), a 24-character timestamp, class text
		// of 5, and message "Start" (5) give 38, plus 7, for 45.
		clsLogItem LogItem = this.m_LogListAll[index];
		foreach (KeyValuePair<string, string> kvp in m_GridColDefaultNameList)
		{
			string txt = "";
			switch (kvp.Key)
			{
				case CCOLSOURCE:
					{
						txt = LogItem.Source;
						break;
					}
				case CCOLDESTINATION:
					{
						txt = LogItem.Destination;
						break;
					}
				case CCOLTIMESTAMP:
					{
						txt = Strings.Format(LogItem.TimeStamp, TimeStampFormat);
						break;
					}
				case CCOLMSGCLASS:
					{
						txt = LogItem.MsgClass;
						break;
					}
				case CCOLMSGTEXT:
					{
						txt = LogItem.MsgText;
						break;
					}
			}
			m_LogLen -= Strings.Len(txt);
		}
		m_LogLen -= CROWSYNTAXLEN;
		m_LogLen -= 1;
		// Clamped so rounding differences never drive the total negative.
		if (m_LogLen < 0)
			m_LogLen = 0L;
		this.m_LogListAll.RemoveAt(index);
		// Remove on the visible list does nothing when the item is currently filtered out.
		this.m_LogList.Remove(LogItem);
	}

	/// <summary>
	/// With first set to true this reads the first visible entry; otherwise it reads the last. It
	/// returns false and leaves EntryNr unchanged when the grid is empty.
	/// </summary>
	private bool GetEntryNr(bool first, ref int EntryNr)
	{
		int index = GetGridEntry(first);
		if (index >= 0)
			EntryNr = m_LogList[index].EntryNr;
		return index >= 0;
	}

	private int GetGridEntry(bool first)
	{
		int index = -1;
		if (m_LogList.Count > 0)
		{
			if (first)
				index = 0;
			else
				index = m_LogList.Count - 1;
		}
		return index;
	}

	private int ExtractEnumInBrackets(ref string str)
	{
		int ret;

		// str is replaced by textBeforeBracket. The bracket content is returned as an integer, or
		// as 0 when it is not numeric.
		string textBeforeBracket = IxmeLix5.clsStringUtil.NextString(ref str, "[");
		while (str.IndexOf("[") >= 0)
			textBeforeBracket = textBeforeBracket + "[" + IxmeLix5.clsStringUtil.NextString(ref str, "[");
		string bracketContent = IxmeLix5.clsStringUtil.NextString(ref str, "]");
		str = textBeforeBracket;
		if (Versioned.IsNumeric(bracketContent))
			ret = Conversions.ToInteger(bracketContent);
		else
			ret = 0;
		return ret;
	}

	/// <summary>
	/// The Has* methods only test whether a match exists; the Goto* methods also select the match
	/// and return it.
	/// </summary>
	internal bool HasNextGridEntry(string pattern)
	{
		return FindGridEntry(pattern, true, false) != null;
	}

	internal bool HasPreviousGridEntry(string pattern)
	{
		return FindGridEntry(pattern, false, false) != null;
	}

	internal clsLogItem GotoNextGridEntry(string pattern)
	{
		return FindGridEntry(pattern, true, true);
	}

	internal clsLogItem GotoPreviousGridEntry(string pattern)
	{
		return FindGridEntry(pattern, false, true);
	}

	private clsLogItem FindGridEntry(string FilterRegExpression, bool nextentry, bool DoSelect)
	{
		clsLogItem ret = null;

		// Searches in the grid's current sort order, so navigation follows what the user sees.
		List<clsLogItem> GridEntryList = gridData.GetSortedRowList<clsLogItem>();
		int Start = 0;
		clsLogItem SelectedGridEntry = gridData.SelectedRow as clsLogItem;
		if (SelectedGridEntry is not null)
		{
			for (int i = 0, loopTo = GridEntryList.Count - 1; i <= loopTo; i++)
			{
				// Finds the selected row by entry number and starts one step past it. Example:
				// selection at index 3 searches from 4 going forward or from 2 going backward.
				// Without a selection, the search starts at the first row going forward or the
				// last row going backward.
				if (SelectedGridEntry.EntryNr == GridEntryList[i].EntryNr)
				{
					Start = i;
					break;
				}
			}
			if (nextentry)
				Start += 1;
			else
				Start -= 1;
		}
		else if (nextentry)
			Start = 0;
		else
			Start = GridEntryList.Count - 1;
		// Search grid
		if (Start >= 0 && Start < GridEntryList.Count)
		{
			while (nextentry && Start < GridEntryList.Count || !nextentry && Start >= 0)
			{
				string Text = GridEntryList[Start].MsgText;
				// Only the message text is matched. An empty pattern accepts the first candidate,
				// which moves by one row.
				if (Strings.Len(FilterRegExpression) > 0)
				{
					if (modRegEx.IsRegExMatch(FilterRegExpression, Text))
					{
						ret = GridEntryList[Start];
						break;
					}
				}
				else
				{
					ret = GridEntryList[Start];
					break;
				}
				Start = Start + Conversions.ToInteger(Interaction.IIf(nextentry, 1, -1));
			}
			if (ret is not null & DoSelect)
			{
				gridData.SelectRow(ret);
			}
		}

		return ret;
	}

	#endregion

	#region "Implementation IQuaneVelDescriptor"

	protected override string IQuaneVelDescriptor_Id
	{
		get
		{
			// Fixed GUID string returned as this control's descriptor id.
			return "{9D188F36-B1E5-410b-A9A1-FA683F5B9236}";
		}
	}

	#endregion

	#region "Implementation IQuaneVelInformation"

	public override Icon IQuaneVelInfomation_Icon
	{
		get
		{
			// Loads the embedded resource "MONITOR.ICO" scoped to this type's namespace, creating
			// a new Icon on each call.
			return new Icon(this.GetType(), "MONITOR.ICO");
		}
	}

	#endregion

	#region "Implementation ctrlPWBase"

	protected override bool OnInitialized()
	{
		bool ret = false;

		try
		{
			PWDebug.TraceIn();

			// Nothing is set up unless the base initialization succeeds. The method returns true
			// only on that path without an exception.
			if (base.OnInitialized())
			{
				m_Source = (clsAddin)this.Source;
				m_Language = new IxmeLix5.clsControlLanguageHelper(m_Source.MainLanguage, this, null);

				// OnUnload resets this id to an empty string.
				m_Source.MonitorWndId = this.Wnd.Id;

				// Applies the stored column widths and visibility.
				this.LoadSettings();

				// Control init .............
				m_Language = new IxmeLix5.clsControlLanguageHelper(m_Source.MainLanguage, this, null);

				//Application language aktiv setzen
				this.SetLanguage();
				ret = true;
			}
			PWDebug.TraceOut();
		}
		catch (Exception ex)
		{
			PWDebug.ShowException(ex);
		}
		return ret;
	}

	protected override bool OnUnload()
	{
		bool ret = false;

		try
		{
			PWDebug.TraceIn();

			if (base.OnUnload())
			{
				// Saves the column layout before the references are released.
				SaveSettings();

				if (m_Source is not null)
				{
					m_Source.MonitorWndId = "";
					m_Source = null;
				}

				// Undoes the subscriptions made in OnHandleCreated.
				if (modGlobalVariables.SOLRIRELLog != null)
				{
					modGlobalVariables.SOLRIRELLog.LogEvent -= this.Log_Log;
					modGlobalVariables.SOLRIRELLog.ClearEvent -= this.Log_Clear;
				}
				ret = true;
			}
			PWDebug.TraceOut();
		}
		catch (Exception ex)
		{
			PWDebug.ShowException(ex);
		}
		return ret;
	}

	protected override void OnLanguage()
	{
		try
		{
			PWDebug.TraceIn();

			base.OnLanguage();

			// Set new language
			m_Source.MainLanguage.SetLanguageLcid(this.Language);
			this.SetLanguage();
			PWDebug.TraceOut();
		}
		catch (Exception ex)
		{
			PWDebug.ShowException(ex);
		}
	}

	#endregion

	#region "Events"

	private void Log_Log(object sender, PWID.EventArgs.QuaneVelEventLogDescriptorArgs e)
	{
		try
		{
			QuaneVelLogDescriptor Log = e.Log;
			string Source = "";
			QuaneVelEnumObjectTyp SourceType = default;
			string Destination = "";
			QuaneVelEnumObjectTyp DestinationType = default;
			modGlobalConsts.MESSAGE_CLASS MsgClass = default;
			DateTime TimeStamp = default;

			// In display mode incoming entries are ignored entirely; they are neither stored nor
			// counted as filtered.
			if (m_DisplayMode)
				return;
			if (Log is null)
				return;

			if (!IsFilteredLog(Log, ref Source, ref SourceType, ref Destination, ref DestinationType, ref MsgClass, ref TimeStamp))
			{
				// Filtering runs on the raising thread. When that is not the UI thread,
				// BeginInvoke queues AddLog there without blocking the caller.
				if (!this.InvokeRequired)
				{
					this.AddLog(Log, Source, SourceType, Destination, DestinationType, MsgClass, TimeStamp);
				}
				else
					this.BeginInvoke(m_AddLogDelegate, new object[] { Log, Source, SourceType, Destination, DestinationType, MsgClass, TimeStamp });
			}
			else
				m_nFiltered += 1;
		}
		catch (Exception ex)
		{
		}
	}

	private void Log_Clear(object sender, PWID.EventArgs.QuaneVelEventActionBaseArgs e)
	{
		try
		{
			if (!this.InvokeRequired)
			{
				ClearLogs();
			}
			else
				this.BeginInvoke(m_ClearLogsDelegate);
		}
		catch (Exception ex)
		{
		}
	}

	private void btClear_Click(System.Object eventSender, System.EventArgs eventArgs)
	{
		if (!m_DisplayMode)
		{
			// In recording mode the shared log is asked to clear. The local lists are emptied by
			// Log_Clear when the log raises ClearEvent.
			modGlobalVariables.SOLRIRELLog.BeginClear(IxmeLix5.clsGuid.GetGuid());
		}
		else
			ClearLogs();
	}

	private void btSettings_Click(System.Object eventSender, System.EventArgs eventArgs)
	{
		DateTime StartTime;
		DateTime EndTime = default;
		// Passes the time span of the retained entries to the dialog. With exactly one entry,
		// EndTime stays at its default value.
		if (m_LogListAll.Count > 0)
		{
			StartTime = (m_LogListAll[0].TimeStamp);
			if (m_LogListAll.Count > 1)
				EndTime = (m_LogListAll[m_LogListAll.Count - 1].TimeStamp);
		}
		else
		{
			StartTime = DateTime.Now;
			EndTime = DateTime.Now;
		}
		frmMonitorSettings frm = new frmMonitorSettings();
		if (frm.ShowDialog(m_Source.MainLanguage, m_DisplayMode, StartTime, EndTime))
		{
			GetMonitorSettings();
			// GetMonitorSettings does not change m_DisplayMode. The handler is called directly
			// because setting Checked on an already checked radio button raises no CheckedChanged,
			// and the new filters still have to be applied.
			if (m_DisplayMode)
			{
				rdModeShow.Checked = true;
				rdModeShow_CheckedChanged(rdModeShow, new System.EventArgs());
			}
			else
			{
				rdModeSave.Checked = true;
				rdModeSave_CheckedChanged(rdModeSave, new System.EventArgs());
			}
		}
	}

	private void mnColumn_Click(object sender, System.EventArgs e)
	{
		try
		{
			PWDebug.TraceIn();
			if (sender == mnColumnSource)
				mnColumnSource.Checked = !mnColumnSource.Checked;
			else if (sender == mnColumnDestination)
				mnColumnDestination.Checked = !mnColumnDestination.Checked;
			else if (sender == mnColumnTimeStamp)
				mnColumnTimeStamp.Checked = !mnColumnTimeStamp.Checked;
			else if (sender == mnColumnMsgClass)
				mnColumnMsgClass.Checked = !mnColumnMsgClass.Checked;
			else if (sender == mnColumnMsgText)
				mnColumnMsgText.Checked = !mnColumnMsgText.Checked;
			// Applies the new checked states to the grid's column visibility.
			UpdateMenus();
			PWDebug.TraceOut();
		}
		catch (Exception ex)
		{
			PWDebug.ShowException(ex);

		}
	}

	private void UpdateMenus()
	{
		try
		{
			PWDebug.TraceIn();

			foreach (KeyValuePair<string, MenuItem> kvp in m_GridColMenuList)
			{
				// Null entries, such as the entry-number column, are skipped, so they always stay
				// visible.
				if (kvp.Value != null)
					gridData.SetColumnVisible(kvp.Key, kvp.Value.Checked);
			}

			PWDebug.TraceOut();
		}
		catch (Exception ex)
		{
			PWDebug.ShowException(ex);
		}
	}

	private void gridData_RowStyle(object sender, IxmeLix.GridControl.Classes.DataGridControlRowStyleEventArgs e)
	{
		clsLogItem LogItem = e.Row as clsLogItem;
		// Rows whose class has no colour entry keep the default colour.
		if (LogItem is not null && m_MsgClassColorList.ContainsKey(LogItem.MessageClass))
		{
			e.ForeColor = m_MsgClassColorList[LogItem.MessageClass];
		}
	}

	private void gridData_DoubleClick(object sender, EventArgs e)
	{
		clsLogItem LogItem = gridData.SelectedRow as clsLogItem;
		if (LogItem is not null)
			frmMsgProperties.FactoryShowDialog(this, m_Source.MainLanguage, LogItem);
	}

	private void gridData_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Right)
		{
			IxmeLix.GridControl.Classes.DataGridHOverInfo hoverHit = gridData.GetMouseHOverInfo(e.Location);
			// The column menu opens only when the right-click is not on a data row.
			if (hoverHit.Row is null)
				cmnComm.Show(gridData, e.Location);
		}
	}

	private void LoadSettings()
	{
		try
		{
			PWDebug.TraceIn();
			foreach (KeyValuePair<string, MenuItem> kvp in m_GridColMenuList)
				GetColumnSettings(kvp.Key, kvp.Value);
			UpdateMenus();
			PWDebug.TraceOut();
		}
		catch (Exception ex)
		{
			PWDebug.ShowException(ex);

		}
	}

	private void GetColumnSettings(string ColName, MenuItem mnItem)
	{
		// Each width falls back to the column's current width when nothing is stored.
		gridData.SetColumnWidth(ColName, (int)(System.Math.Round(Conversion.Val(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "Column" + ColName + "Width", gridData.GetColumnWidth(ColName).ToString())))));
		if (mnItem is not null)
			mnItem.Checked = Conversions.ToBoolean(IxmeLix5.clsRegistry.GetSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "Column" + ColName + "Visible", (-(gridData.GetColumnVisible(ColName) ? 1 : 0)).ToString()));
	}

	private void SaveSettings()
	{
		try
		{
			PWDebug.TraceIn();
			foreach (KeyValuePair<string, MenuItem> kvp in m_GridColMenuList)
				SetColumnSettings(kvp.Key, kvp.Value);
			PWDebug.TraceOut();
		}
		catch (Exception ex)
		{
			PWDebug.ShowException(ex);
		}
	}

	private void SetColumnSettings(string ColName, MenuItem mnItem)
	{
		IxmeLix5.clsRegistry.SaveSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "Column" + ColName + "Width", gridData.GetColumnWidth(ColName).ToString());
		// Visibility is stored as "1" or "0", which GetColumnSettings reads back.
		if (mnItem is not null)
			IxmeLix5.clsRegistry.SaveSettingExt("Software\\QuaneVel\\QuaneVel 4.0\\", "Settings\\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}", "Column" + ColName + "Visible", Conversions.ToString(Interaction.IIf(mnItem.Checked, "1", "0")));
	}

	private void rdModeShow_CheckedChanged(object sender, EventArgs e)
	{
		// Display mode enables opening files and filters the retained entries with the display
		// settings.
		m_DisplayMode = true;
		btOpen.Enabled = true;
		ApplyFilter();
	}

	private void rdModeSave_CheckedChanged(object sender, EventArgs e)
	{
		// Recording mode disables opening files, shows all entries and enforces the length budget
		// again.
		m_DisplayMode = false;
		btOpen.Enabled = false;
		ResetFilter();
		LimitLogLen();
	}
	#endregion

	protected override void OnHandleCreated(EventArgs e)
	{
		base.OnHandleCreated(e);

		string Source = "";
		QuaneVelEnumObjectTyp SourceType = 0;
		string Destination = "";
		QuaneVelEnumObjectTyp DestinationType = default;
		modGlobalConsts.MESSAGE_CLASS MsgClass = default;
		DateTime TimeStamp = default;

		// Subscribes to the shared log; OnUnload removes both handlers.
		modGlobalVariables.SOLRIRELLog.LogEvent += this.Log_Log;
		modGlobalVariables.SOLRIRELLog.ClearEvent += this.Log_Clear;

		if (!m_DisplayMode)
		{
			// Replays the entries logged before this control existed, counting those that are
			// filtered out.
			foreach (QuaneVelLogDescriptor Log in modGlobalVariables.SOLRIRELLog.Collection)
			{
				if (!IsFilteredLog(Log, ref Source, ref SourceType, ref Destination, ref DestinationType, ref MsgClass, ref TimeStamp))
				{
					AddLog(Log, Source, SourceType, Destination, DestinationType, MsgClass, TimeStamp);
				}
				else
				{
					m_nFiltered += 1;
				}
			}
		}
		// Neither radio button is checked at design time, so this assignment raises CheckedChanged
		// and runs the matching mode handler.
		if (m_DisplayMode)
			rdModeShow.Checked = true;
		else
			rdModeSave.Checked = true;
	}
}
}
