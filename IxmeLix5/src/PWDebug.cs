/*
 * Routes diagnostic text to up to three sinks: log4net configured from a file beside the assembly,
 * an external tracer object reached by late binding, and the kernel's log and error handler.
 * Initialize must run first; it takes the kernel's log and error handler, looks for the tracer
 * window, connects an outbound named pipe and configures log4net, and Terminate releases them.
 * Every trace path ends in the four-argument ShowData, which picks a descriptor by the calling
 * class from a reference-counted registry kept by AddDescriptorType and RemoveDescriptorType. A
 * timer also pushes the async action list down the pipe whenever its change count moves.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PWID.Enumerations;
using PWID.Exceptions;
using PWID.Interfaces;
using log4net;
using log4net.Config;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace IxmeLix5
{
	public static class PWDebug
  {
		/// <summary>
		/// Passing 0 as the class name makes the Win32 lookup match on the window title alone; a
		/// nonzero result means such a window exists.
		/// </summary>
		[DllImport("user32", EntryPoint = "FindWindow", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern int FindWindow(int lpClassName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpWindowName);

		/// <summary>
		/// Trace kinds: log4net maps 0 to Info, 1 to Error and any other value to Debug, while the
		/// kernel log maps 1 to error, 2 to function tracing and anything else to information, so a
		/// kind of 5 becomes Debug in one and information in the other.
		/// </summary>
		public const int PROT_INFO = 0;
		public const int PROT_ERROR = 1;
		public const int PROT_TRACE = 2;

		/// <summary>
		/// Trace types under the names WELMELOR passes to ShowData.
		/// </summary>
		public static class PWDebugInfoType
		{
			public const int Exception = PROT_ERROR;
		}

		/// <summary>
		/// Detail levels under the names WELMELOR passes to ShowData; a detail is traced.
		/// </summary>
		public static class ShowLevel
		{
			public const int Level1 = PROT_TRACE;
		}
		/// <summary>
		/// Late-bound tracer object; stays null when the tracer window is absent or creation fails,
		/// and is dropped after any failing call.
		/// </summary>
		private static object m_TracObj = null;
		private static bool m_Initialized = false;
		private static string m_Name;
		/// <summary>
		/// Indent depth for tracer text, raised by the In calls and lowered by the Out calls, never
		/// below zero.
		/// </summary>
		private static int m_StackDepth = 0;
		private static clsDebug m_DebugClass;
		private static bool m_DebugActive = false;
		private static IQuaneVelLog m_PWLog;
		private static IQuaneVelErrorHandler m_PWError;
		/// <summary>
		/// Keyed by full type name; each entry holds a descriptor and a reference count, and
		/// writers lock on the dictionary itself.
		/// </summary>
		private static Dictionary<string, clsTraceObject> m_DescriptorList = new Dictionary<string, clsTraceObject>();
		private static ILog m_Log4Net = null;
		private static bool m_Log4NetFlag = false;
		/// <summary>
		/// Last AsyncResultFactory.ChangeCount sent down the pipe; the timer only sends when the
		/// current count differs.
		/// </summary>
		private static int m_LastAsyncChangeCount;
		private static NamedPipeClientStream m_Pipe = null;
		private static System.Threading.Timer m_PipeTimer = null;

		/// <summary>
		/// Returns the descriptor registered for the method's reflected class, or the general
		/// QuaneVel descriptor when that class was never added.
		/// </summary>
		private static IQuaneVelDescriptor GetDescriptor(MethodBase meth)
		{
			IQuaneVelDescriptor descriptor = null;

			clsTraceObject trace = null;
			m_DescriptorList.TryGetValue(meth.ReflectedType.FullName, out trace);
			if (trace == null)
			{
				descriptor = m_DebugClass;
			}
			else
			{
				descriptor = trace.Descriptor;
			}
			return descriptor;
		}

		private static void PipeTimerCallback(object state)
		{
			string jsondata;
			byte[] datas;
			int ii;
			System.Collections.ObjectModel.ReadOnlyCollection<ActionParameterObserveItem> list;
			try
			{
				if (m_LastAsyncChangeCount != AsyncResultFactory.ChangeCount)
				{
					ii = 0;
					list = AsyncResultFactory.ActionList;
					m_LastAsyncChangeCount = AsyncResultFactory.ChangeCount;
					// Builds a JSON object by hand: a PWLogType field, an Item field with the CSV
					// header, then one ItemN field per action, so two actions give the keys Item,
					// Item0 and Item1.
					jsondata = "{\r\n\"PWLogType\":\"ActionList\"";
					jsondata += ",\r\n\"Item\":\"" + ActionParameterObserveItem.GetCSVHeader() + "\"";
					
					foreach(ActionParameterObserveItem item in list)
					{
						jsondata += ",\r\n\"Item" + ii.ToString() + "\":\"" + item.ToCSVString() + "\"";
						ii += 1;
					}
					
					jsondata = jsondata + "\r\n}";
					// ASCII encoding turns characters outside that range into '?' bytes.
					datas = System.Text.Encoding.ASCII.GetBytes(jsondata);
					m_Pipe.Write(datas, 0, datas.Length);
				}
			}
			catch (Exception ex)
			{
				// Any build or write failure is logged, then the timer and pipe are shut down so
				// no further updates are sent; errors while disposing are ignored.
				ShowData(PROT_ERROR, "Pipe Exception: " + ex.Message);
				try
				{
					m_PipeTimer.Dispose();
					m_Pipe.Close();
					m_Pipe.Dispose();
				}
				catch (Exception ex2)
				{
				}
			}
		}

		/// <summary>
		/// These three class-counter methods have empty bodies; calling them does nothing.
		/// </summary>
		public static void AddClassCounter(Type type)
		{
			
		}

		public static void RemoveClassCounter(Type type)
		{
			
		}

		public static void DebugWriteClassList(bool setinitial = false)
		{
			
			
		}

		/// <summary>
		/// Checks if Descriptor is in List. If not a new Entry is added otherwise Reference Count is incremented by 1.
		/// </summary>
		/// <param name="desc"></param>
		public static void AddDescriptorObject(object desc)
		{
			AddDescriptorType(desc.GetType());
		}

		/// <summary>
		/// Checks if Descriptor is in List. If not a new Entry is added otherwise Reference Count is incremented by 1.
		/// </summary>
		/// <param name="type">Descriptor Type</param>
		public static void AddDescriptorType(object type, string name = "")
		{
			// Walks from the given type up through each base type, so registering a derived class
			// also registers or counts every ancestor; the walk ends once BaseType returns null.
			lock (m_DescriptorList)
			{
				while (type != null)
				{
					// Members are read by late binding, so the argument is handled as any object
					// exposing FullName, Namespace and BaseType.
					string classname = Conversions.ToString(NewLateBinding.LateGet(type, null, "FullName", new object[0], null, null, null));
					if (!m_DescriptorList.ContainsKey(classname))
					{
						// The name comes from the namespace of the first class in the walk that is
						// not yet registered, via clsStringUtil.NextString with '.'; after that it
						// is no longer empty, so each further base type added in the same walk
						// gets that same name.
						if (string.IsNullOrEmpty(name))
						{
							string s = Conversions.ToString(NewLateBinding.LateGet(type, null, "Namespace", new object[0], null, null, null));
							string basename = clsStringUtil.NextString(ref s, ".");
							NewLateBinding.LateSetComplex(type, null, "Namespace", new object[] { s }, null, null, true, false);
							name = basename;
						}
						m_DescriptorList.Add(classname, new clsTraceObject(new clsDebug(name)));
					}
					else
					{
						// Already-registered classes only gain a count; their descriptor and name
						// stay as first created.
						m_DescriptorList[classname].IncReferenceCount();
					}
					type = NewLateBinding.LateGet(type, null, "BaseType", new object[0], null, null, null);
				}
			}
		}

		public static void InitializeLog4Net()
		{
			if (!m_Log4NetFlag)
			{
				// The configuration file is looked up in the folder of the assembly that called
				// this method; without the file log4net stays off.
				string filename = Path.Combine(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location), "QuaneVel.log4net.conf");
				if (File.Exists(filename))
				{
					try
					{
						XmlConfigurator.Configure(new FileInfo(filename));
						m_Log4Net = LogManager.GetLogger("QuaneVel");
						// Set only after Configure succeeds; a failure leaves the flag false so a
						// later call can try again.
						m_Log4NetFlag = true;
					}
					catch (Exception ex)
					{
						m_Log4Net = null;
						m_Log4NetFlag = false;
					}
				}
			}
		}

		/// <summary>
		/// Initializes the Tracer.
		/// </summary>
		/// <param name="kernel">Kernel providing log and error handler</param>
		public static void Initialize(IQuaneVelKernel kernel)
		{
			// Runs once; later calls are ignored until Terminate clears m_Initialized.
			if (!m_Initialized)
			{
				m_Initialized = true;

				m_Name = clsStringUtil.NextString(ref m_Name, ",");
				m_DebugClass = new clsDebug("QuaneVel General");

				m_PWLog = kernel.Log;
				m_PWError = kernel.ErrorHandler;
				int handle = 0;
				string name = "SELBERO Debug Tracer";

				// The external tracer object is created only while a window with this title is
				// open.
				handle = FindWindow(handle, ref name);

				if (handle != 0)
				{
					try
					{
						m_TracObj = Interaction.CreateObject("FSDebugTrace.clsDebugTrace");
					}
					catch (Exception ex)
					{
						m_TracObj = null;
					}
				}

				try
				{
					m_Pipe = new NamedPipeClientStream(".", "QuaneVel50LogClientPipe", PipeDirection.Out, PipeOptions.Asynchronous);
					// Waits at most 10 ms for the pipe server; a timeout or other failure is
					// caught below, leaving m_Pipe null and no timer started.
					m_Pipe.Connect(10);
					if (!m_Pipe.IsConnected)
					{
						m_Pipe = null;
					}
					if (m_Pipe != null)
					{
						// First tick after 500 ms, then every 500 ms, on a thread-pool thread.
						m_PipeTimer = new System.Threading.Timer(PipeTimerCallback, null, 500, 500);
					}
				}
				catch (Exception ex)
				{
					m_Pipe = null;
				}
				InitializeLog4Net();
			}
		}
		/// <summary>
		/// Terminate debugging.
		/// </summary>
		public static void Terminate()
		{
			// Log4net and the tracer object are not reset here, so log4net output keeps working
			// after Terminate.
			m_PWLog = null;
			m_PWError = null;
			m_DebugClass = null;
			m_Initialized = false;
			if (m_PipeTimer != null)
			{
				m_PipeTimer.Dispose();
			}
			if (m_Pipe != null)
			{
				m_Pipe.Close();
				m_Pipe.Dispose();
			}
		}

		/// <summary>
		/// Checks if Descriptor is no more in List. If Reference Count is less or equal to 0 the entry is removed.
		/// </summary>
		/// <param name="desc"></param>
		public static void RemoveDescriptorObject(object desc)
		{
			RemoveDescriptorType(desc.GetType());
		}

		/// <summary>
		/// Checks if Descriptor is no more in List. If Reference Count is less or equal to 0 the entry is removed.
		/// </summary>
		/// <param name="type"></param>
		public static void RemoveDescriptorType(Type type)
		{
			// Mirrors AddDescriptorType's walk so each class in the chain loses one count; an
			// entry is removed once its count reaches zero, and classes never added are skipped.
			lock (m_DescriptorList)
			{
				while (type != null)
				{
					string classname = type.FullName;
					if (m_DescriptorList.ContainsKey(classname))
					{
						if (m_DescriptorList[classname].DecReferenceCount() <= 0L)
						{
							m_DescriptorList.Remove(classname);
						}
					}
					type = type.BaseType;
				}
			}
		}

		/// <summary>
		/// Switches the tracer and kernel-log paths; log4net output depends only on its own flag.
		/// </summary>
		public static void SetDebugActiveState(bool active)
		{
			m_DebugActive = active;
		}

		/// <summary>
		/// Traces an exception if FDT Debug is turned on.
		/// </summary>
		/// <param name="exception">Exception</param>
		public static void ShowData(Exception exception)
		{
			if (exception != null)
			{
				if (m_DebugActive || m_Log4NetFlag)
				{
					// Frame 1 is the method that called ShowData, so the descriptor is chosen by
					// the caller's class.
					StackFrame frames = new StackFrame(1);
					string txt = exception.Message;
					string addText = "";
					// Inner messages are nested in parentheses: outer "A", inner "B" and innermost
					// "C" build "A(B" then "A(B(C", and the collected "))" gives "A(B(C))".
					while (exception.InnerException != null)
					{
						exception = exception.InnerException;
						txt += "(" + exception.Message;
						addText += ")";
					}
					txt += addText;

					ShowData(GetDescriptor(frames.GetMethod()), null, PROT_ERROR, txt);
				}
			}
		}

		/// <summary>
		/// Traces a Text if FDT Debug is turned on.
		/// </summary>
		/// <param name="datastr">Text</param>
		public static void ShowData(int typ, string datastr)
		{
			if ((m_DebugActive | m_Log4NetFlag))
			{
				ShowData(GetDescriptor((new StackFrame(1)).GetMethod()), null, typ, datastr);
			}
		}

		/// <summary>
		/// Traces a Text of the given kind if FDT Debug is turned on.
		/// </summary>
		public static void ShowData(enumDebugType typ, string datastr)
		{
			if ((m_DebugActive | m_Log4NetFlag))
			{
				ShowData(GetDescriptor((new StackFrame(1)).GetMethod()), null, (int)typ, datastr);
			}
		}

		/// <summary>
		/// Traces a Text if FDT Debug is turned on.
		/// </summary>
		/// <param name="datastr">Text</param>
		public static void ShowData(IQuaneVelDescriptor src, int typ, string datastr)
		{
			if ((m_DebugActive | m_Log4NetFlag))
			{
				ShowData(src, null, typ, datastr);
			}
		}

		/// <summary>
		/// Traces a Text if FDT Debug is turned on.
		/// </summary>
		/// <param name="datastr">Text</param>
		public static void ShowData(IQuaneVelDescriptor src, IQuaneVelDescriptor dst, int typ, string datastr)
		{
			// Every sink receives the managed thread id as a prefix, e.g. "<12> text".
			datastr = "<" + Thread.CurrentThread.ManagedThreadId.ToString() + "> " + datastr;

			try
			{
				if (m_Log4NetFlag)
				{
					switch (typ)
					{
						case PROT_INFO:
							m_Log4Net.Info(m_Name + ": " + datastr);
							break;
						case PROT_ERROR:
							m_Log4Net.Error(m_Name + ": " + datastr);
							break;
						default:
							m_Log4Net.Debug(m_Name + ": " + datastr);
							break;
					}
				}
			}
			catch (Exception ex)
			{
				// A log4net failure switches log4net off by clearing its flag; the other sinks
				// still run.
				m_Log4Net = null;
				m_Log4NetFlag = false;
			}

			if (m_DebugActive)
			{
				try
				{
					if (m_TracObj != null)
					{
						// The tracer gets the name, kind and text indented by the current stack
						// depth; log4net and the kernel log get the text without that indentation.
						object[] args = new object[] { m_Name, typ, Strings.Space(m_StackDepth) + datastr };
						// The first two arguments are copied back, so the tracer may change m_Name
						// and the kind used for the kernel-log mapping below.
						bool[] copyBack = new bool[] { true, true, false };
						NewLateBinding.LateCall(m_TracObj, null, "ShowData", args, null, null, copyBack, true);
						if (copyBack[0])
						{
							m_Name = (string)Conversions.ChangeType(args[0], typeof(string));
						}
						if (copyBack[1])
						{
							typ = (int)Conversions.ChangeType(args[1], typeof(int));
						}
					}
				}
				catch (Exception ex)
				{
					// Any tracer failure drops the object, disabling this sink from then on.
					m_TracObj = null;
				}
				
				if (m_PWLog != null)
				{
					QuaneVelEnumLogTyp logTyp;
					switch (typ)
					{
						case PROT_ERROR:
							logTyp = QuaneVelEnumLogTyp.QUANEVEL_LOGTYP_ERROR;
							break;
						case PROT_TRACE:
							logTyp = QuaneVelEnumLogTyp.QUANEVEL_LOGTYP_FUNCTIONTRACING;
							break;
						default:
							logTyp = QuaneVelEnumLogTyp.QUANEVEL_LOGTYP_INFORMATION;
							break;
					}
					try
					{
						if (src == null)
						{
							// Callers passing no source get the descriptor of the method one frame
							// up.
							src = GetDescriptor((new StackFrame(1)).GetMethod());
						}
						// Kernel-log failures are swallowed so tracing never throws to the caller.
						m_PWLog.BeginAdd(clsGuid.GetGuid(false), src, dst, logTyp, datastr, null, null);
					}
					catch (Exception ex)
					{
						
					}
				}
			}
		}

		public static void ShowError(IQuaneVelDescriptor src, string msg)
		{
			// Traces the message as an error, then hands it to the kernel error handler; a message
			// box appears only when there is no error handler or its BeginAdd throws, and every
			// exception here is swallowed.
			try
			{
				bool showmsgbox = true;
				ShowData(src, PROT_ERROR, Strings.Space(m_StackDepth) + "ERROR: " + msg);
				if (m_PWError != null)
				{
					try
					{
						m_PWError.BeginAdd(clsGuid.GetGuid(false), src, msg, null, null);
					}
					catch (Exception ex)
					{
						showmsgbox = false;
					}
				}
				else
				{
					showmsgbox = false;
				}
				if (!showmsgbox)
				{
					ShowMessage(msg);
				}
			}
			catch (Exception ex)
			{
				
			}
		}

		public static void ShowException(Exception exp)
		{
			// Frame 1 is captured here so the reported method is the public caller rather than the
			// private overload.
			var method = (new StackFrame(1)).GetMethod();
			ShowException(exp, "", method);
		}

		public static void ShowException(Exception exp, string errorpos)
		{
			var method = (new StackFrame(1)).GetMethod();
			ShowException(exp, errorpos, method);
		}

		private static void ShowException(Exception exp, string errorpos, MethodBase meth)
		{
			// User cancellations are not reported at all.
			if (!(exp is QuaneVelExceptionUserCancel))
			{
				try
				{
					bool showmsgbox = true;
					string info = "";

					string msg = exp.Message;
					string addmsg = "";
					while (exp.InnerException != null)
					{
						exp = exp.InnerException;
						msg += "(" + exp.Message;
						addmsg += ")";
					}
					msg += addmsg;

					// The loop above leaves exp at the innermost exception, so the ERROR line
					// holds that exception's ToString while the traced text holds the nested
					// message chain.
					info = "!!!!! Unhandled QuaneVel Exception !!!!\r\n\r\nMETHOD: " + meth.ReflectedType.Name + "->" + meth.Name + "\r\nERROR : " + exp.ToString();
					if (!string.IsNullOrEmpty(errorpos))
					{
						info += "\r\nERRPOS: " + errorpos;
					}

					ShowData(PROT_ERROR, Strings.Space(m_StackDepth) + "ERROR: " + msg);
					if (m_PWError != null)
					{
						try
						{
							// The error handler receives the full report, tagged with the
							// descriptor of the failing method's class.
							m_PWError.BeginAdd(clsGuid.GetGuid(false), GetDescriptor(meth), info, null, null);
						}
						catch (Exception ex)
						{
							showmsgbox = false;
						}
					}
					else
					{
						showmsgbox = false;
					}

					if (!showmsgbox)
					{
						ShowMessage(info);
					}
				}
				catch (Exception ex)
				{
				}
			}
		}

		public static void TraceActionException(IQuaneVelDescriptor src, Exception exp)
		{
			try
			{
				string info = "";
				var meth = (new StackFrame(1)).GetMethod();
				info = "QuaneVel Action Exception\r\nMETHOD: " + meth.ReflectedType.Name + "->" + meth.Name + "\r\nERROR : " + exp.ToString();
				// Only traces the report; it never reaches the error handler or a message box.
				ShowData(src, PROT_ERROR, info);
			}
			catch (Exception ex)
			{
				
			}
		}

		public static void TraceFdtIn(string text, IQuaneVelDescriptor dest)
		{
			if ((m_DebugActive | m_Log4NetFlag))
			{
				try
				{
					var meth = (new StackFrame(1)).GetMethod();
					ShowData(GetDescriptor(meth), dest, PROT_TRACE, "+FDT->" + text);
					// Logged before the depth rises, so the entry line sits at the caller's level.
					m_StackDepth += 1;
				}
				catch (Exception ex)
				{
					
				}
			}
		}

		public static void TraceFdtOut(string text, IQuaneVelDescriptor dest)
		{
			if ((m_DebugActive | m_Log4NetFlag))
			{
				try
				{
					var meth = (new StackFrame(1)).GetMethod();
					ShowData(GetDescriptor(meth), dest, PROT_TRACE, "-FDT->" + text);
					// Unlike TraceOut, the depth drops after logging, so this exit line is
					// indented one level deeper than its TraceFdtIn line.
					m_StackDepth -= 1;
					if (m_StackDepth < 0)
					{
						m_StackDepth = 0;
					}
				}
				catch (Exception ex)
				{
				}
			}
		}

		public static void TraceIn()
		{
			if ((m_DebugActive | m_Log4NetFlag))
			{
				try
				{
					var meth = (new StackFrame(1)).GetMethod();
					ShowData(GetDescriptor(meth), PROT_TRACE, "+" + meth.ReflectedType.Name + "->" + meth.Name);
					m_StackDepth += 1;
				}
				catch (Exception ex)
				{
					
				}
			}
		}

		public static void TraceOut(clsTimeMeasure debugtime = null)
		{
			if ((m_DebugActive | m_Log4NetFlag))
			{
				try
				{
					var meth = (new StackFrame(1)).GetMethod();
					// Decremented before logging so the exit line lines up with its TraceIn line;
					// clamped at zero when Out calls outnumber In calls.
					m_StackDepth -= 1;
					if (m_StackDepth < 0)
					{
						m_StackDepth = 0;
					}
					string txt = meth.ReflectedType.Name + "->" + meth.Name;
					if (debugtime != null)
					{
						// The elapsed time text from clsTimeMeasure is appended in parentheses.
						txt += " (" + debugtime.ToString() + ")";
					}
					ShowData(GetDescriptor(meth), PROT_TRACE, "-" + txt);
				}
				catch (Exception ex)
				{
				}
			}
		}

		public static void ShowMessage(string text)
		{
			// Turns literal backslash-n sequences in the text into line breaks before showing the
			// box.
			MessageBox.Show(text.Replace("\\n", "\r\n"), "QuaneVel", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
