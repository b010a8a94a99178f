/*
 * Gathers the module's constant strings and one enum: a settings key path under Software (given
 * twice), a window-position file name, three GUID strings, and names for filter, message-class,
 * date-range, length and column settings. The enum lists message classes, each with German display
 * text in a Description attribute. Everything is compile-time constant, so nothing needs
 * initializing and call order does not matter.
 */
using Microsoft.VisualBasic;
using System;

namespace PWMonitor
{
	internal static class modGlobalConsts
	{

		public const string REG_QUANEVEL = "Software\\QuaneVel\\QuaneVel 4.0\\";

		/// <summary>
		/// Values follow declaration order, MSG_UNKNOWN 0 through MSG_COM 5, so inserting or
		/// reordering members changes the number each member maps to.
		/// </summary>
		public enum MESSAGE_CLASS
		{

			[System.ComponentModel.Description("Unbekannt")]
			MSG_UNKNOWN = 0,
			[System.ComponentModel.Description("Debug")]
			MSG_DEBUG,
			[System.ComponentModel.Description("Trace")]
			MSG_TRACE,
			[System.ComponentModel.Description("Fehler")]
			MSG_ERROR,
			[System.ComponentModel.Description("FDT-Aufruf")]
			MSG_FDTCALL,
			[System.ComponentModel.Description("Komm-Ausgabe")]
			MSG_COM
		}

		/// <summary>
		/// Holds the same text as REG_QUANEVEL.
		/// </summary>
		public const string CREGPATH = "Software\\QuaneVel\\QuaneVel 4.0\\";

		public const string CWINDOWDEFAULT = @"QUANEVELWNDPOS.DEF";

		/// <summary>
		/// Joined at compile time: "Settings\" followed by the braced CCLASSID_ADDIN text, so
		/// changing that GUID also changes this name.
		/// </summary>
		public const string CSETTINGS = "Settings\\" + modGlobalConsts.CCLASSID_ADDIN;

		// GUIDs
		public const string CCLASSID_DEBUG = "{BB6F4B39-B911-4bfa-9C1E-2ED259490283}";
		public const string CCLASSID_ADDIN = "{F6B6122F-C519-435b-97BB-0A88F5E0FC44}";
		public const string CCLASSID_CTRL_MONITOR = "{9D188F36-B1E5-410b-A9A1-FA683F5B9236}";
		/// <summary>
		/// Source, destination and message-text pattern names come in two sets, one prefixed Rec
		/// and one prefixed Disp.
		/// </summary>
		public const string CRECREGEXSOURCE = "RecRegExSource";
		public const string CRECREGEXDEST = "RecRegExDestination";
		public const string CDISPREGEXSOURCE = "DispRegExSource";
		public const string CDISPREGEXDEST = "DispRegExDest";
		/// <summary>
		/// Each set has one flag name for every MESSAGE_CLASS member except MSG_UNKNOWN.
		/// </summary>
		public const string CRECMSGDEBUG = "RecMsgDebug";
		public const string CRECMSGTRACE = "RecMsgTrace";
		public const string CRECMSGERROR = "RecMsgError";
		public const string CRECMSGFDTCALL = "RecMsgFDTCall";
		public const string CRECMSGCOMM = "RecMsgCom";
		public const string CDISPMSGDEBUG = "DispMsgDebug";
		public const string CDISPMSGTRACE = "DispMsgTrace";
		public const string CDISPMSGERROR = "DispMsgError";
		public const string CDISPMSGFDTCALL = "DispMsgFDTCall";
		public const string CDISPMSGCOMM = "DispMsgCom";

		public const string CRECREGEXMSGTEXT = "RecRegExMsgText";
		public const string CDISPREGEXMSGTEXT = "DispRegExMsgText";
		public const string CDISPTIMESTAMP = "DispFilterTimeStamp";
		public const string CDISPSTARTDATE = "DispStartDate";
		public const string CDISPSTARTTIME = "DispStartTime";
		public const string CDISPENDDATE = "DispEndDate";
		public const string CDISPENDTIME = "DispEndTime";
		public const string CRECMAXLOGLEN = "RecMaxLogLen";

		/// <summary>
		/// A prefix and three suffixes; nothing here joins them, so any combined column name is
		/// built elsewhere.
		/// </summary>
		public const string CCOLUMNPREFIX = "Column";
		public const string CCOLUMNWIDTHSUFFIX = "Width";
		public const string CCOLUMNVISSUFFIX = "Visible";
		public const string CCOLUMNINDEXSUFFIX = "Index";
	}
}
