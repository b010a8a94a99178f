/*
 * Holds the pieces for running background actions and showing their state. AsyncResultFactory
 * wraps each caller's parameter and callback in an observe item and adds it to a shared list under
 * a lock. It then queues the item on the thread pool or through a GUI-thread invoker. The executer
 * records state on the item, bumps a wrapping change counter and drops the item from the list when
 * its callback returns. Around it sit readonly carriers for up to seven typed results, icon tables
 * loaded from embedded resources, lenient parsing helpers and a ListView that sorts by the clicked
 * column.
 */
using Microsoft.VisualBasic.CompilerServices;
using PWID.Enumerations;
using PWID.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace IxmeLix5
{
	/// <summary>
	/// Carries three results next to the IAsyncResult and invoke id that the base stores; the
	/// fields are readonly, so the values are fixed once constructed, as in the other result
	/// carriers here.
	/// </summary>
	public class ActionParameterResult3<TResult1, TResult2, TResult3> : ActionParameter
	{
		public readonly TResult1 Result1;

		public readonly TResult2 Result2;

		public readonly TResult3 Result3;

		public ActionParameterResult3(IAsyncResult asyncresult, string invokeid, TResult1 result1, TResult2 result2, TResult3 result3) : base(asyncresult, invokeid)
		{
			Result1 = result1;
			Result2 = result2;
			Result3 = result3;
		}
	}

	public class ActionParameterResult1<TResult1> : ActionParameter
	{
		public readonly TResult1 Result1;

		public ActionParameterResult1(IAsyncResult asyncresult, string invokeid, TResult1 result1) : base(asyncresult, invokeid)
		{
			Result1 = result1;
		}
	}

	public class ActionParameterResult4<TResult1, TResult2, TResult3, TResult4> : ActionParameter
	{
		public readonly TResult1 Result1;

		public readonly TResult2 Result2;

		public readonly TResult3 Result3;

		public readonly TResult4 Result4;

		public ActionParameterResult4(IAsyncResult asyncresult, string invokeid, TResult1 result1, TResult2 result2, TResult3 result3, TResult4 result4) : base(asyncresult, invokeid)
		{
			Result1 = result1;
			Result2 = result2;
			Result3 = result3;
			Result4 = result4;
		}
	}

	public class ActionParameterResult5<TResult1, TResult2, TResult3, TResult4, TResult5> : ActionParameter
	{
		public readonly TResult1 Result1;

		public readonly TResult2 Result2;

		public readonly TResult3 Result3;

		public readonly TResult4 Result4;

		public readonly TResult5 Result5;

		public ActionParameterResult5(IAsyncResult asyncresult, string invokeid, TResult1 result1, TResult2 result2, TResult3 result3, TResult4 result4, TResult5 result5) : base(asyncresult, invokeid)
		{
			Result1 = result1;
			Result2 = result2;
			Result3 = result3;
			Result4 = result4;
			Result5 = result5;
		}
	}

	public class AsyncResultFactory
	{
		/// <summary>
		/// Guards every change to m_ActionList and m_ChangeCount; the ChangeCount getter reads
		/// without it.
		/// </summary>
		private static object m_LockObject = new object();

		private static List<ActionParameterObserveItem> m_ActionList = new List<ActionParameterObserveItem>();

		/// <summary>
		/// Goes up by one on each add, start, removal or failure of an action, so a reader can
		/// compare two readings to see whether anything changed. It is 0 only before the first
		/// change, because it wraps from 30000 back to 1.
		/// </summary>
		private static int m_ChangeCount = 0;

		/// <summary>
		/// Copies the list under the lock and returns the copy, so a caller can enumerate it while
		/// executers on other threads remove finished items.
		/// </summary>
		internal static ReadOnlyCollection<ActionParameterObserveItem> ActionList
		{
			get
			{
				ReadOnlyCollection<ActionParameterObserveItem> result;
				lock (m_LockObject)
				{
					List<ActionParameterObserveItem> list = new List<ActionParameterObserveItem>();
					foreach (ActionParameterObserveItem current in m_ActionList)
					{
						list.Add(current);
					}
					result = list.AsReadOnly();
				}
				return result;
			}
		}

		internal static int ChangeCount
		{
			get
			{
				return m_ChangeCount;
			}
		}

		/// <summary>
		/// The cap keeps the checked increment from overflowing: at 29999 it becomes 30000, and the
		/// next call sets it to 1.
		/// </summary>
		private static void SetChangeCount()
		{
			lock (m_LockObject)
			{
				if (m_ChangeCount < 30000)
				{
					checked
					{
						m_ChangeCount++;
					}
				}
				else
				{
					m_ChangeCount = 1;
				}
			}
		}

		/// <summary>
		/// Runs on a pool thread or the GUI thread with the observe item as state and calls the
		/// wrapped callback with the item's Parameter. An item leaves the list only when the
		/// callback returns. On an exception it stays in the list in the Exception state with the
		/// exception attached, so observers can still see failed actions.
		/// </summary>
		private static void ActionObserveExecuter(object state)
		{
			ActionParameterObserveItem actionParameterObserveItem = null;
			try
			{
				// If state is not an observe item, this cast throws, the item stays null and
				// nothing is recorded; the exception is only shown.
				actionParameterObserveItem = (ActionParameterObserveItem)state;
				actionParameterObserveItem.Thread = Thread.CurrentThread;
				actionParameterObserveItem.ActionState = enumActionState.Active;
				AsyncResultFactory.SetChangeCount();
				actionParameterObserveItem.ActionFunction(actionParameterObserveItem.Parameter);
				lock (m_LockObject)
				{
					if (m_ActionList.Contains(actionParameterObserveItem))
					{
						m_ActionList.Remove(actionParameterObserveItem);
						AsyncResultFactory.SetChangeCount();
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				if (actionParameterObserveItem != null)
				{
					actionParameterObserveItem.Exception = ex;
					actionParameterObserveItem.ActionState = enumActionState.Exception;
					AsyncResultFactory.SetChangeCount();
				}
				// The runtime aborting the thread as the program ends is no fault of the action.
				if (!(ex is ThreadAbortException))
				{
					PWDebug.ShowException(ex);
				}
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Returns the AsyncResult of the caller's parameter, read before par is replaced by its
		/// wrapper; with a null par it returns null. The item is added to the list before it is
		/// queued. If the order were reversed, a fast executer could find nothing to remove, and
		/// the later Add would leave a finished action in the list forever.
		/// </summary>
		public static IAsyncResult StartAction(ActionParameter par, WaitCallback threadcallback, IQuaneVelGUIThreadInvoker guithreadinvoker)
		{
			IAsyncResult AsyncResult = null;
			try
			{
				if (par != null)
				{
					AsyncResult = par.AsyncResult;
				}
				par = new ActionParameterObserveItem(par, threadcallback, null);
				threadcallback = AsyncResultFactory.ActionObserveExecuter;
				lock (m_LockObject)
				{
					m_ActionList.Add((ActionParameterObserveItem)par);
					AsyncResultFactory.SetChangeCount();
				}
				if (guithreadinvoker == null)
				{
					ThreadPool.QueueUserWorkItem(threadcallback, par);
				}
				else
				{
					// With an invoker the executer runs through BeginInvoke on the GUI thread,
					// with the item as its single argument.
					guithreadinvoker.BeginInvoke(threadcallback, new object[1] { par });
				}
			}
			catch (Exception ex)
			{
				// Queuing failed, so the item is taken back out of the list, where it would
				// otherwise stay as an action that never runs. The exception is then passed on to
				// the caller.
				ProjectData.SetProjectError(ex);
				lock (m_LockObject)
				{
					if (m_ActionList.Contains((ActionParameterObserveItem)par))
					{
						m_ActionList.Remove((ActionParameterObserveItem)par);
						AsyncResultFactory.SetChangeCount();
					}
				}
				throw ex;
			}
			return AsyncResult;
		}

		/// <summary>
		/// Initialises the shared variables (GUI thread invoker, tracing) from the kernel; only the
		/// first call takes effect.
		/// </summary>
		public static void Initialize(IQuaneVelKernel kernel)
		{
			SharedVariables.Initialize(kernel);
		}

		/// <summary>
		/// Drops the GUI thread invoker; actions started later run on the thread pool.
		/// </summary>
		public static void Terminate()
		{
			SharedVariables.Terminate();
		}

		/// <summary>
		/// Passes no invoker, so the action is queued on the thread pool.
		/// </summary>
		public static IAsyncResult StartAction(ActionParameter par, WaitCallback threadcallback)
		{
			return AsyncResultFactory.StartAction(par, threadcallback, null);
		}

		/// <summary>
		/// There is no parameter, so there is no IAsyncResult to hand back or end later.
		/// </summary>
		public static void StartAction(WaitCallback threadcallback)
		{
			AsyncResultFactory.StartAction(null, threadcallback);
		}

		/// <summary>
		/// The result must be an AsyncResultNoResult; any other type throws InvalidCastException
		/// here.
		/// </summary>
		public static void EndAction(IAsyncResult result)
		{
			((AsyncResultNoResult)result).EndInvoke();
		}

		/// <summary>
		/// The class constraint rules out value types, which is why bool has its own EndActionBool;
		/// EndActionString does the same as EndAction&lt;string&gt;.
		/// </summary>
		public static T EndAction<T>(IAsyncResult result) where T : class
		{
			return ((AsyncResult<T>)result).EndInvoke();
		}

		public static string EndActionString(IAsyncResult result)
		{
			return ((AsyncResult<string>)result).EndInvoke();
		}

		public static bool EndActionBool(IAsyncResult result)
		{
			return ((AsyncResult<bool>)result).EndInvoke();
		}
	}

	public class ActionParameterResult6<TResult1, TResult2, TResult3, TResult4, TResult5, TResult6> : ActionParameter
	{
		public readonly TResult1 Result1;

		public readonly TResult2 Result2;

		public readonly TResult3 Result3;

		public readonly TResult4 Result4;

		public readonly TResult5 Result5;

		public readonly TResult6 Result6;

		public ActionParameterResult6(IAsyncResult asyncresult, string invokeid, TResult1 result1, TResult2 result2, TResult3 result3, TResult4 result4, TResult5 result5, TResult6 result6) : base(asyncresult, invokeid)
		{
			Result1 = result1;
			Result2 = result2;
			Result3 = result3;
			Result4 = result4;
			Result5 = result5;
			Result6 = result6;
		}
	}

	/// <summary>
	/// A concrete subclass of clsPWBase that only passes through the parameterless and id
	/// constructors.
	/// </summary>
	public class clsPWBaseCls : clsPWBase
	{
		public clsPWBaseCls() : base()
		{
		}

		public clsPWBaseCls(string id) : base(id)
		{
		}
	}

	public class ActionParameterResult7<TResult1, TResult2, TResult3, TResult4, TResult5, TResult6, TResult7> : ActionParameter
	{
		public readonly TResult1 Result1;

		public readonly TResult2 Result2;

		public readonly TResult3 Result3;

		public readonly TResult4 Result4;

		public readonly TResult5 Result5;

		public readonly TResult6 Result6;

		public readonly TResult7 Result7;

		public ActionParameterResult7(IAsyncResult asyncresult, string invokeid, TResult1 result1, TResult2 result2, TResult3 result3, TResult4 result4, TResult5 result5, TResult6 result6, TResult7 result7) : base(asyncresult, invokeid)
		{
			Result1 = result1;
			Result2 = result2;
			Result3 = result3;
			Result4 = result4;
			Result5 = result5;
			Result6 = result6;
			Result7 = result7;
		}
	}

	public sealed class DtmIcons
	{
		/// <summary>
		/// Filled once by the static constructor and only read afterwards. Each enum member has an
		/// entry, so a missing key can come only from a value outside the enum.
		/// </summary>
		private static Dictionary<enumDtmIconType, Icon> m_DtmIcons;

		public DtmIcons()
		{
		}

		static DtmIcons()
		{
			DtmIcons.m_DtmIcons = null;
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			DtmIcons.m_DtmIcons = new Dictionary<enumDtmIconType, Icon>();
			// Every member of enumDtmIconType needs an embedded resource named
			// "IxmeLix5.<member>.ico". A missing one makes this static constructor fail, and every
			// later use of the class then throws TypeInitializationException.
			foreach (object value in Enum.GetValues(typeof(enumDtmIconType)))
			{
				// Converts through an integer, which assumes the enum's values fit in an int.
				enumDtmIconType enumDtmIconType = (enumDtmIconType)Conversions.ToInteger(value);
				using (Stream manifestResourceStream = executingAssembly.GetManifestResourceStream("IxmeLix5." + enumDtmIconType.ToString() + ".ico"))
				{
					DtmIcons.m_DtmIcons.Add(enumDtmIconType, new Icon(manifestResourceStream));
				}
			}
		}

		/// <summary>
		/// Returns the same Icon object to every caller, so a caller that disposes it breaks later
		/// uses.
		/// </summary>
		public static Icon GetIcon(enumDtmIconType icontype)
		{
			return DtmIcons.m_DtmIcons[icontype];
		}
	}

	public sealed class DiagnosisInfo
	{
		private static Dictionary<QuaneVelEnumProjectNodeDiagnosisState, Icon> m_StateIcons;

		/// <summary>
		/// Stays null until SetLanguage is called, and GetText throws NullReferenceException before
		/// that.
		/// </summary>
		private static Dictionary<QuaneVelEnumProjectNodeDiagnosisState, string> m_StateDesc;

		public DiagnosisInfo()
		{
		}

		static DiagnosisInfo()
		{
			DiagnosisInfo.m_StateIcons = null;
			DiagnosisInfo.m_StateDesc = null;
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			DiagnosisInfo.m_StateIcons = new Dictionary<QuaneVelEnumProjectNodeDiagnosisState, Icon>();
			// Same rule as for device icons: each diagnosis state needs a "IxmeLix5.<state>.ico"
			// resource.
			foreach (object value in Enum.GetValues(typeof(QuaneVelEnumProjectNodeDiagnosisState)))
			{
				QuaneVelEnumProjectNodeDiagnosisState diagnosisState = (QuaneVelEnumProjectNodeDiagnosisState)Conversions.ToInteger(value);
				using (Stream manifestResourceStream = executingAssembly.GetManifestResourceStream("IxmeLix5." + diagnosisState.ToString() + ".ico"))
				{
					DiagnosisInfo.m_StateIcons.Add(diagnosisState, new Icon(manifestResourceStream));
				}
			}
		}

		/// <summary>
		/// Builds a fresh table for the given language, so a second call replaces every text. Each
		/// text is asked for under the "DiagnosisState" section, with the state's name passed as
		/// both the key and the third argument.
		/// </summary>
		public static void SetLanguage(clsLanguage language)
		{
			DiagnosisInfo.m_StateDesc = new Dictionary<QuaneVelEnumProjectNodeDiagnosisState, string>();
			foreach (object value in Enum.GetValues(typeof(QuaneVelEnumProjectNodeDiagnosisState)))
			{
				QuaneVelEnumProjectNodeDiagnosisState diagnosisState = (QuaneVelEnumProjectNodeDiagnosisState)Conversions.ToInteger(value);
				DiagnosisInfo.m_StateDesc.Add(diagnosisState, language.GetString("DiagnosisState", diagnosisState.ToString(), diagnosisState.ToString()));
			}
		}

		public static Icon GetIcon(QuaneVelEnumProjectNodeDiagnosisState state)
		{
			return DiagnosisInfo.m_StateIcons[state];
		}

		public static string GetText(QuaneVelEnumProjectNodeDiagnosisState state)
		{
			return DiagnosisInfo.m_StateDesc[state];
		}
	}

	public sealed class ProgramParameterConsts
	{
		public const string CPAR_PROJECTVIEWSORT = "ProjectViewSort";

		private ProgramParameterConsts()
		{
		}
	}

	public sealed class ToolFunctions
	{
		private ToolFunctions()
		{
		}

		/// <summary>
		/// Returns defvalue for null or empty input and for anything Enum.Parse rejects, including
		/// a T that is not an enum. A value Enum.Parse accepts but that is not exactly one defined
		/// name, ignoring case, also gives defvalue. For example, "3", "A, B" and " A " all parse
		/// in Enum.Parse but fail the name check.
		/// </summary>
		public static T ParseEnum<T>(string value, T defvalue)
		{
			T result = defvalue;
			if (!string.IsNullOrEmpty(value))
			{
				try
				{
					result = (T)Enum.Parse(typeof(T), value, true);
					if (Array.FindIndex(Enum.GetNames(typeof(T)), n => string.Equals(n, value, StringComparison.OrdinalIgnoreCase)) < 0)
					{
						result = defvalue;
					}
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					ProjectData.ClearProjectError();
				}
			}
			return result;
		}

		/// <summary>
		/// Gives 0 on any failure, such as "abc" or a value beyond int range. Convert.ToInt32
		/// returns 0 for null and rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
		/// </summary>
		public static int ToInt(object data)
		{
			int value = 0;
			try
			{
				value = Convert.ToInt32(RuntimeHelpers.GetObjectValue(data));
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
			return value;
		}

		/// <summary>
		/// On success exception is reset to null; on failure it holds the caught exception and
		/// defval is returned, so a caller can tell a real defval from a failure.
		/// </summary>
		public static int ToInt(object data, [Optional][DefaultParameterValue(0)] int defval, [Optional][DefaultParameterValue(null)] ref Exception exception)
		{
			int result = defval;
			exception = null;
			try
			{
				result = Convert.ToInt32(RuntimeHelpers.GetObjectValue(data));
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				exception = ex;
				ProjectData.ClearProjectError();
			}
			return result;
		}
	}

	public class ctrlListView : ListView
	{
		/// <summary>
		/// Compares the text of one column. An item with too few subitems counts as "", and the
		/// Sorting of x's ListView decides the direction, so x must belong to a ListView.
		/// </summary>
		public class ListViewItemComparer : IComparer
		{
			private int col;

			public ListViewItemComparer()
			{
				this.col = 0;
			}

			public ListViewItemComparer(int column)
			{
				this.col = column;
			}

			public int Compare(object x, object y)
			{
				checked
				{
					string xText = "";
					string yText = "";
					ListViewItem xItem = (ListViewItem)x;
					if (xItem.SubItems.Count > this.col)
					{
						xText = xItem.SubItems[this.col].Text;
					}
					xItem = null;
					ListViewItem yItem = (ListViewItem)y;
					if (yItem.SubItems.Count > this.col)
					{
						yText = yItem.SubItems[this.col].Text;
					}
					yItem = null;
					int result;
					if (((ListViewItem)x).ListView.Sorting == SortOrder.Descending)
					{
						result = 0 - string.Compare(xText, yText);
					}
					else
					{
						result = string.Compare(xText, yText);
					}
					return result;
				}
			}
		}

		/// <summary>
		/// -1 means no column has been sorted yet.
		/// </summary>
		private int m_SortedColumn;

		private IContainer components;

		/// <summary>
		/// Sorting the same column with SortOrder.None flips the order, while a different column
		/// starts ascending. For example, clicking column 2 twice gives Ascending and then
		/// Descending. A fresh comparer for the column is set before Sort runs.
		/// </summary>
		public void Sorter(int column, SortOrder newsort = SortOrder.None)
		{
			if (column == m_SortedColumn)
			{
				if (newsort == SortOrder.None)
				{
					if (Sorting == SortOrder.Ascending)
					{
						Sorting = SortOrder.Descending;
					}
					else
					{
						Sorting = SortOrder.Ascending;
					}
				}
				else
				{
					Sorting = newsort;
				}
			}
			else
			{
				m_SortedColumn = column;
				if (newsort == SortOrder.None)
				{
					Sorting = SortOrder.Ascending;
				}
				else
				{
					Sorting = newsort;
				}
			}
			base.ListViewItemSorter = new ListViewItemComparer(column);
			Sort();
		}

		/// <summary>
		/// Hides the base method rather than overriding it, so it runs only through a ctrlListView
		/// reference. Removing the sorter stops items added during the batch from being re-sorted
		/// one at a time.
		/// </summary>
		public void SuspendLayout()
		{
			base.SuspendLayout();
			base.ListViewItemSorter = null;
		}

		/// <summary>
		/// Clears m_SortedColumn first so Sorter treats the remembered column as new, and the list
		/// comes back sorted ascending on it.
		/// </summary>
		public void ResumeLayout(bool performlayout)
		{
			base.ResumeLayout(performlayout);
			if (m_SortedColumn >= 0)
			{
				int column = m_SortedColumn;
				m_SortedColumn = -1;
				Sorter(column, SortOrder.None);
			}
		}

		public ctrlListView()
		{
			m_SortedColumn = -1;
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			components = new Container();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			checked
			{
				if (Columns.Count > 0)
				{
					// A width of -2 makes the last column fill the remaining width of the control.
					Columns[Columns.Count - 1].Width = -2;
				}
			}
		}

		protected override void OnColumnClick(ColumnClickEventArgs e)
		{
			// Sorts before raising the event, so handlers already see the new Sorting value.
			Sorter(e.Column, SortOrder.None);
			base.OnColumnClick(e);
		}
	}
}
