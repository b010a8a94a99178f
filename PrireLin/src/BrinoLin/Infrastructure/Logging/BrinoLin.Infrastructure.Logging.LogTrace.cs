/*
 * Builds log4net trace text for method entry, calls, exits, state-machine signals, queued
 * executions, assertions and unexpected exceptions, and hands each finished message to Log.DoLog.
 * Most trace-level entry points check one cached flag, computed once for the LogTrace type, before
 * formatting anything. The nested IsEnabledFor class instead checks the level for the given object
 * on every call. ArgsToStringBuilder is the shared formatter that renders argument arrays.
 * Communication prefixes a "Communication." logger name and forwards to the Method helpers.
 */
using System;
using System.Reflection;
using System.Text;
using System.Runtime.Remoting;

using log4net;
using log4net.Core;

using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Text;

namespace BrinoLin.Infrastructure.Logging
{
	/// <summary>
	/// Provides fascades to log useful trace information.
	/// </summary>
	/// <remarks>
	/// LogTrace uses the log4net facility to trace useful information.
	/// </remarks>
	public static partial class LogTrace
	{
		/// <summary>
		/// Read once when the class is initialized and checked against the LogTrace type rather
		/// than against each caller, so a level change made later in the log4net configuration is
		/// not seen here.
		/// </summary>
		private static readonly bool _LogLevelTraceEnabled = Log.IsEnabledFor.Level(typeof(LogTrace), Level.Trace);

		public static void Trace(object o, string message)
		{
			if (_LogLevelTraceEnabled)
				Log.DoLog(Level.Trace, o, message, null);
		}

		public static void Trace(object o, string message, System.Exception exception)
		{
			if (_LogLevelTraceEnabled)
				Log.DoLog(Level.Trace, o, message, exception);
		}

		public static partial class Method
		{
			private const string _LoggerRoot = "InterComponentMessages.";

			public static void Enter(object o, string MethodName, params object[] args)
			{
				Enter(o, null, MethodName, args);
			}

			/// <summary>
			/// The context is turned into a string only when tracing is enabled and it is non-null;
			/// it then appears before the method name, as in "Entering method: ctx: Foo( 1 )".
			/// </summary>
			public static void Enter(object o, LazyString context, string MethodName, params object[] args)
			{
				if (_LogLevelTraceEnabled)
				{
					Level lv = Level.Trace;
					StringBuilder logEntry = new StringBuilder();

					logEntry.Append("Entering method: ");
					if (context != null)
					{
						logEntry.Append(context.ToString());
						logEntry.Append(": ");
					}
					logEntry.Append(MethodName);
					ArgsToStringBuilder(logEntry, args);

					Log.DoLog(lv, o, logEntry.ToString(), null);
				}
			}

			/// <summary>
			/// No method name is written, so the arguments follow the prefix directly, as in
			/// "Invoking method: ( 1, 2 )".
			/// </summary>
			public static void Invoke(object o, params object[] args)
			{
				if (_LogLevelTraceEnabled)
				{
					Level lv = Level.Trace;
					StringBuilder logEntry = new StringBuilder();

					logEntry.Append("Invoking method: ");
					ArgsToStringBuilder(logEntry, args);

					Log.DoLog(lv, o, logEntry.ToString(), null);
				}
			}

			public static void Invoke(object o, string MethodName, params object[] args)
			{
				Invoke(o, null, MethodName, args);
			}

			public static void Invoke(object o, LazyString context, string MethodName, params object[] args)
			{
				if (_LogLevelTraceEnabled)
				{
					Level lv = Level.Trace;
					StringBuilder logEntry = new StringBuilder();

					logEntry.Append("Invoking method: ");
					if (context != null)
					{
						logEntry.Append(context.ToString());
						logEntry.Append(": ");
					}
					logEntry.Append(MethodName);
					ArgsToStringBuilder(logEntry, args);

					Log.DoLog(lv, o, logEntry.ToString(), null);
				}
			}

			public static void Call(object o, string MethodName, params object[] args)
			{
				Call(o, null, MethodName, args);
			}

			public static void Call(object o, LazyString context, string MethodName, params object[] args)
			{
				if (_LogLevelTraceEnabled)
				{
					Level lv = Level.Trace;
					StringBuilder logEntry = new StringBuilder();

					logEntry.Append("Calling method: ");
					if (context != null)
					{
						logEntry.Append(context.ToString());
						logEntry.Append(": ");
					}
					logEntry.Append(MethodName);
					ArgsToStringBuilder(logEntry, args);

					Log.DoLog(lv, o, logEntry.ToString(), null);
				}
			}

			#region <-StateMachine>
			/// <summary>
			/// Unlike the trace methods, this checks Info for the given object on every call
			/// instead of using the cached flag.
			/// </summary>
			public static void StateMachineSignalEnter(object o, string curState, string signal, params object[] args)
			{
				if (Log.IsEnabledFor.Level(o, Level.Info))
				{
					Level lv = Level.Info;
					StringBuilder logEntry = new StringBuilder();

					logEntry.Append("Begin Execute signal: ");
					logEntry.Append(signal);
					ArgsToStringBuilder(logEntry, args);

					Log.DoLog(lv, o, logEntry.ToString(), null);
				}
			}

			public static void StateMachineSignalExit(object o, string signal, params object[] args)
			{
				if (Log.IsEnabledFor.Level(o, Level.Info))
				{
					Level lv = Level.Info;
					StringBuilder logEntry = new StringBuilder();

					logEntry.Append("Finished signal execution: ");
					logEntry.Append(signal);
					// A cap of 1 writes only the first argument, then a " ... " marker if more
					// were passed.
					ArgsToStringBuilder(logEntry, args, 1);

					Log.DoLog(lv, o, logEntry.ToString(), null);
				}
			}
			#endregion

			/// <summary>
			/// MBRObj and CalleeMethodBase are dereferenced without checks, so a null for either
			/// throws NullReferenceException. The logger name is built per call: CalleeInfo "Svc"
			/// and an object of type Foo give "InterComponentMessages.Svc.Foo.Exec", and Debug is
			/// checked for that name.
			/// </summary>
			public static void EnterQueued(string CallerInfo, string CalleeInfo, MarshalByRefObject MBRObj, MethodBase CalleeMethodBase, params object[] args)
			{
				string objTypeString = MBRObj.GetType().Name;
				string loggerFullName = _LoggerRoot + CalleeInfo + "." + objTypeString + ".Exec";
				if (IsEnabledFor.EnterQueued(loggerFullName))
				{
					Level lv = Level.Debug;
					if (CallerInfo == null)
						CallerInfo = "<noModuleInfo>";

					StringBuilder logEntry = new StringBuilder();

					logEntry.Append("Execute call from : ");
					logEntry.Append(CallerInfo);
					logEntry.Append(" to: ");
					logEntry.Append(CalleeMethodBase.Name);
					ArgsToStringBuilder(logEntry, args);

					Log.DoLog(lv, loggerFullName, logEntry.ToString(), null);
				}
			}

			public static void TerminateNormally(object o, string methodName)
			{
				if (_LogLevelTraceEnabled)
				{
					StringBuilder logEntry = new StringBuilder();
					logEntry.Append("Exiting method: ");
					logEntry.Append(methodName);
					Log.DoLog(Level.Trace, o, logEntry.ToString(), null);
				}
			}

			public static void TerminateNormally(object o, string methodName, object result)
			{
				if (_LogLevelTraceEnabled)
				{
					StringBuilder logEntry = new StringBuilder();
					logEntry.Append("Exiting method: ");
					logEntry.Append(methodName);
					logEntry.Append("; Result: ");
					// Append(object) writes nothing for a null result, leaving "; Result: " with
					// nothing after it.
					logEntry.Append(result);
					Log.DoLog(Level.Trace, o, logEntry.ToString(), null);
				}
			}

			public static void TerminateNormally(object o, LazyString context, string MethodName, params object[] args)
			{
				if (_LogLevelTraceEnabled)
				{
					Level lv = Level.Trace;
					StringBuilder logEntry = new StringBuilder();

					logEntry.Append("Exiting method: ");
					if (context != null)
					{
						logEntry.Append(context.ToString());
						logEntry.Append(": ");
					}
					logEntry.Append(MethodName);
					ArgsToStringBuilder(logEntry, args);

					Log.DoLog(lv, o, logEntry.ToString(), null);
				}
			}

			/// <summary>
			/// There is no level check here, so the Warn entry is always handed to Log.DoLog. A
			/// null reason concatenates as an empty string.
			/// </summary>
			public static void TerminateAbnormal(object o, string reason)
			{
				Log.DoLog(Level.Warn, o, "Abnormal method termination: " + reason, null);
			}

			public static void TerminateAbnormal(object o, string reason, object result)
			{
				Log.DoLog(Level.Warn, o, "Abnormal method termination: " + reason + "; Result: " + result, null);
			}

			public static void TerminateAbnormal(object o, string methodName, string reason, object result)
			{
				Log.DoLog(Level.Warn, o, "Exiting method: " + methodName + "; abnormal termination: " + reason + "; Result: " + result, null);
			}

			#region <-Utilities>
			/// <summary>
			/// Lets callers test the level before building costly arguments. Each test checks the
			/// given object at the level its matching method logs at, while the trace methods
			/// themselves gate on the cached LogTrace flag.
			/// </summary>
			public static class IsEnabledFor
			{
				public static bool Call(object o)
				{
					return Log.IsEnabledFor.Level(o, Level.Trace);
				}

				public static bool Enter(object o)
				{
					return Log.IsEnabledFor.Level(o, Level.Trace);
				}

				public static bool StateMachineSignal(object o)
				{
					return Log.IsEnabledFor.Level(o, Level.Info);
				}

				public static bool Invoke(object o)
				{
					return Log.IsEnabledFor.Level(o, Level.Trace);
				}

				public static bool Enqueue(object o)
				{
					return Log.IsEnabledFor.Level(o, Level.Debug);
				}

				public static bool Enqueue(Type o)
				{
					return Log.IsEnabledFor.Level(o, Level.Debug);
				}

				public static bool EnterQueued(string o)
				{
					return Log.IsEnabledFor.Level(o, Level.Debug);
				}

				public static bool TerminateNormally(object o)
				{
					return Log.IsEnabledFor.Level(o, Level.Trace);
				}

				public static bool TerminateAbnormally(object o)
				{
					return Log.IsEnabledFor.Level(o, Level.Warn);
				}
			}
			#endregion

			/// <summary>
			/// Always handed to Log.DoLog at Trace, with no check of the cached flag.
			/// </summary>
			public static void Disposing(object o)
			{
				Log.DoLog(Level.Trace, o, "Disposing object", null);
			}

			private static void ArgsToStringBuilder(StringBuilder appendToThis, object[] args)
			{
				ArgsToStringBuilder(appendToThis, args, int.MaxValue);
			}

			/// <summary>
			/// A null args array writes nothing at all, not even parentheses, and an empty one
			/// gives "(  )". Example: { null, "ab", new int[] { 1, 2 } } becomes ( &lt;null&gt;,
			/// "ab", { 1; 2 } ).
			/// </summary>
			private static void ArgsToStringBuilder(StringBuilder appendToThis, object[] args, int argMaxEmitCount)
			{
				StringBuilder logEntry = appendToThis;

				if (args == null) return;

				logEntry.Append("( ");
				try
				{
					// With a cap of 1 and three arguments, the comma after the first is still
					// written, so the result reads "( a,  ...  )".
					for (int i = 0; i < args.Length && i < argMaxEmitCount; i++)
					{
						object arg = args[i];
						if (arg == null)
							logEntry.Append("<null>");
						else if (RemotingServices.IsTransparentProxy(arg))
							logEntry.Append("<Proxy>");
						else
						{
							if (arg is string)
							{
								logEntry.Append('"');
								logEntry.Append(arg);
								logEntry.Append('"');
							}
							else
							{
								// special handling for arrays - create a list of all the items
								// separated by semi-colons to avoid confusing the log function
								// SPECIAL CASE: byte arrays are not listed item by item, to avoid excess logging
								if (arg is Array && !(arg is byte[]))
								{
									System.Array arr = arg as System.Array;

									logEntry.Append("{ ");

									bool nextKeyIsFirst = true;
									foreach (object item in arr)
									{
										if (!nextKeyIsFirst)
											logEntry.Append("; ");
										else
											nextKeyIsFirst = false;

										if (item != null)
											logEntry.Append(item.ToString());
										else
											logEntry.Append("<null>");
									}

									logEntry.Append(" }");
								}
								else
									// default
									logEntry.Append(arg.ToString());
							}
						}

						if (i + 1 < args.Length)
							logEntry.Append(", ");
					}
				}
				catch (System.Exception) { }

				if(argMaxEmitCount < args.Length)
					logEntry.Append(" ... ");

				logEntry.Append(" )");
			}
		}

		public static class Assertion
		{
			public static void Fail(object o, string message)
			{
				Log.DoLog(Level.Fatal, o, "Assertion failed: " + message, null);
			}

			public static void Fail(object o, string message, System.Exception exception)
			{
				Log.DoLog(Level.Fatal, o, "Assertion failed: " + message, exception);
			}
		}

		public static class Exception
		{
			public static void Unexpected(object o, string message, System.Exception exception)
			{
				Log.DoLog(Level.Fatal, o, "Unexpected exception occurred: " + message, exception);
			}
		}

		public sealed class Communication
		{
			private const string CommunicationLoggerBase = "Communication";

			public static void Enter(object o, string MethodName, params object[] args)
			{
				if (_LogLevelTraceEnabled)
				{
					// The composed "Communication."-prefixed name is passed in place of the caller
					// object, so Method.Enter logs with that string as its first argument.
					string thisLogger = CommunicationLoggerBase + "." + Log.GetLog4NetLogHierarchy(o);
					LogTrace.Method.Enter(thisLogger, null, MethodName, args);
				}
			}

			public static void Enter(object o, LazyString context, string MethodName, params object[] args)
			{
				if (_LogLevelTraceEnabled)
				{
					string thisLogger = CommunicationLoggerBase + "." + Log.GetLog4NetLogHierarchy(o);
					LogTrace.Method.Enter(thisLogger, context, MethodName, args);
				}
			}

			public static void TerminateNormally(object o, string methodName)
			{
				if (_LogLevelTraceEnabled)
				{
					string thisLogger = CommunicationLoggerBase + "." + Log.GetLog4NetLogHierarchy(o);
					LogTrace.Method.TerminateNormally(thisLogger, methodName);
				}
			}

			public static void TerminateNormally(object o, string methodName, object result)
			{
				if (_LogLevelTraceEnabled)
				{
					string thisLogger = CommunicationLoggerBase + "." + Log.GetLog4NetLogHierarchy(o);
					LogTrace.Method.TerminateNormally(thisLogger, methodName, result);
				}
			}

			public static void TerminateNormally(object o, LazyString context, string methodName, params object[] args)
			{
				if (_LogLevelTraceEnabled)
				{
					string thisLogger = CommunicationLoggerBase + "." + Log.GetLog4NetLogHierarchy(o);
					LogTrace.Method.TerminateNormally(thisLogger, context, methodName, args);
				}
			}

			public static void TerminateAbnormal(object o, string reason)
			{
				// This is gated on the cached trace flag, so the Warn entry is written only when
				// trace is enabled for LogTrace.
				if (_LogLevelTraceEnabled)
				{
					string thisLogger = CommunicationLoggerBase + "." + Log.GetLog4NetLogHierarchy(o);
					LogTrace.Method.TerminateAbnormal(thisLogger, reason);
				}
			}

			public static void TerminateAbnormal(object o, string reason, object result)
			{
				if (_LogLevelTraceEnabled)
				{
					string thisLogger = CommunicationLoggerBase + "." + Log.GetLog4NetLogHierarchy(o);
					LogTrace.Method.TerminateAbnormal(thisLogger, reason, result);
				}
			}

			public static void TerminateAbnormal(object o, string methodName, string reason, object result)
			{
				if (_LogLevelTraceEnabled)
				{
					string thisLogger = CommunicationLoggerBase + "." + Log.GetLog4NetLogHierarchy(o);
					LogTrace.Method.TerminateAbnormal(thisLogger, methodName, reason, result);
				}
			}

			public static void Call(object o, string MethodName, params object[] args)
			{
				if (_LogLevelTraceEnabled)
				{
					string thisLogger = CommunicationLoggerBase + "." + Log.GetLog4NetLogHierarchy(o);
					LogTrace.Method.Call(thisLogger, null, MethodName, args);
				}
			}

			public static void Call(object o, LazyString context, string MethodName, params object[] args)
			{
				if (_LogLevelTraceEnabled)
				{
					string thisLogger = CommunicationLoggerBase + "." + Log.GetLog4NetLogHierarchy(o);
					LogTrace.Method.Call(thisLogger, context, MethodName, args);
				}
			}
		}
	}
}
