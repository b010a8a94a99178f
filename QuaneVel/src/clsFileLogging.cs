/*
 * Writes log events from an IQuaneVelLog source to a text file, one timestamped line per entry.
 * The constructor first creates or empties the file to test that it can be written. If that fails,
 * m_Filename stays empty and nothing is subscribed. Otherwise it writes a version header and
 * subscribes Event_Add to LogEvent. PrintLog serializes writes through a lock, and Dispose removes
 * the subscription.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PWID.Interfaces;
using IxmeLix5;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace QuaneVel
{
    public partial class clsFileLogging : clsPWBase
	{
		private object m_LockObject;
		private PWID.Interfaces.IQuaneVelLog m_Log;
		private string m_Filename;
		protected override System.String IQuaneVelDescriptor_id
		{
			get
			{
				System.String id = "{534F8A86-459D-4d24-BD9D-C498288590A1}";
				return id;
			}
		}
		protected override PWID.Enumerations.QuaneVelEnumObjectTyp IQuaneVelDescriptor_ObjectTyp
		{
			get
			{
				return PWID.Enumerations.QuaneVelEnumObjectTyp.Utility;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		public clsFileLogging(PWID.Interfaces.IQuaneVelLog log, string filename)
		{
			// Serializes PrintLog calls so that two events never have the file open at the same
			// time.
			m_LockObject = RuntimeHelpers.GetObjectValue(new object());
			m_Log = null;
			m_Filename = "";
			if (Operators.CompareString(filename, "", false) == 0)
			{
				// An empty filename means QUANEVEL.LOG in the application folder.
				filename = System.IO.Path.Combine(Application.StartupPath, "QUANEVEL.LOG");
			}
			try
			{
				int fileNumber = FileSystem.FreeFile();
				// OpenMode.Output empties an existing file, so each instance starts a fresh log.
				// The open and close also serve as the writability test.
				FileSystem.FileOpen(fileNumber, filename, OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
				FileSystem.FileClose(new int[]
				{
					fileNumber
				});
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				// An empty filename marks failure, so the next check skips the header and the
				// subscription, and m_Log stays null.
				filename = "";
				ProjectData.ClearProjectError();
			}
			if (Operators.CompareString(filename, "", false) != 0)
			{
				m_Filename = filename;
				try
				{
					modVersion.QuaneVelVersion quaneVelVersion = default(modVersion.QuaneVelVersion);
					modVersion.LoadVersion(ref quaneVelVersion, "");
					// Joins the assembly name, the version, the type, the first line of the patch
					// text (up to CRLF) and a fixed version label. Exceptions from loading the
					// version are swallowed so that logging still starts.
					string header = Assembly.GetExecutingAssembly().GetName().Name + quaneVelVersion.version + " " + quaneVelVersion.typ + " " + clsStringUtil.NextString(ref quaneVelVersion.patch, "\r\n") + " Version 6.3.0.29";
					PrintLog(ref header);
				}
				catch (Exception ex2)
				{
					ProjectData.SetProjectError(ex2);
					ProjectData.ClearProjectError();
				}
				m_Log = log;
				m_Log.LogEvent += new EventHandler<PWID.EventArgs.QuaneVelEventLogDescriptorArgs>(Event_Add);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		private void PrintLog(ref string text)
		{
			try
			{
				lock (m_LockObject)
				{
					int f_FileNr = FileSystem.FreeFile();
					// The file is opened and closed for every line, so each entry is on disk once
					// the call returns. Write errors are swallowed silently.
					FileSystem.FileOpen(f_FileNr, m_Filename, OpenMode.Append, OpenAccess.Default, OpenShare.Default, -1);
					FileSystem.PrintLine(f_FileNr, new object[]
					{
						Strings.Format(DateAndTime.Now, "yyyy-MM-dd HH:mm:ss") + ": " + text
					});
					FileSystem.FileClose(new int[]
					{
						f_FileNr
					});
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}
		/// <summary>
		/// Unsubscribing keeps the log source from holding on to this object. The method always
		/// returns true.
		/// </summary>
		protected override bool Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					if (m_Log != null)
					{
						m_Log.LogEvent -= new EventHandler<PWID.EventArgs.QuaneVelEventLogDescriptorArgs>(Event_Add);
					}
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					PWDebug.ShowException(ex);
					ProjectData.ClearProjectError();
				}
			}
			m_Log = null;
			return true;
		}
	}
}
