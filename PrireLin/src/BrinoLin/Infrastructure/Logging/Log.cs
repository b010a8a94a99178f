using System;
using System.IO;
using log4net;
using log4net.Config;
using log4net.Core;
using BrinoLin.Infrastructure.Text;

namespace BrinoLin.Infrastructure.Logging
{
	/// <summary>
	/// Static front of log4net. The first parameter of each method names the writer: an object
	/// (logger of its type), a type, or a logger name given as string. An object that implements
	/// <see cref="IInstanceInfo"/> adds its instance name to the entry.
	/// </summary>
	public static class Log
	{
		private static bool _initialized;

		#region Initialization

		/// <summary>
		/// Configures log4net from the given configuration file.
		/// </summary>
		public static void Initialize(string configurationFile)
		{
			FileInfo file = new FileInfo(configurationFile);
			if (file.Exists)
				XmlConfigurator.ConfigureAndWatch(file);
			else
				BasicConfigurator.Configure();
			_initialized = true;
		}

		public static bool IsInitialized()
		{
			return _initialized || LogManager.GetRepository().Configured;
		}

		/// <summary>
		/// Sets a property of the calling thread that the log layouts can show.
		/// </summary>
		public static void SetThreadContext(string key, object value)
		{
			ThreadContext.Properties[key] = value;
		}

		#endregion

		#region Writing

		public static void Debug(object o, string message)
		{
			DoLog(Level.Debug, o, message, null);
		}

		public static void Debug(object o, string message, object details)
		{
			write(Level.Debug, o, message, details);
		}

		public static void Info(object o, string message)
		{
			DoLog(Level.Info, o, message, null);
		}

		public static void Info(object o, string message, object details)
		{
			write(Level.Info, o, message, details);
		}

		/// <summary>
		/// The message is only built when the entry is written.
		/// </summary>
		public static void Info(object o, LazyString message)
		{
			if (IsEnabledFor.Info(o))
				DoLog(Level.Info, o, message == null ? null : message.ToString(), null);
		}

		public static void Info(string message)
		{
			DoLog(Level.Info, typeof(Log), message, null);
		}

		public static void Warn(object o, string message)
		{
			DoLog(Level.Warn, o, message, null);
		}

		public static void Warn(object o, string message, object details)
		{
			write(Level.Warn, o, message, details);
		}

		public static void Error(object o, string message)
		{
			DoLog(Level.Error, o, message, null);
		}

		public static void Error(object o, string message, object details)
		{
			write(Level.Error, o, message, details);
		}

		public static void Error(string message)
		{
			DoLog(Level.Error, typeof(Log), message, null);
		}

		public static void Error(string message, Exception exception)
		{
			DoLog(Level.Error, typeof(Log), message, exception);
		}

		public static void Fatal(object o, string message)
		{
			DoLog(Level.Fatal, o, message, null);
		}

		public static void Fatal(object o, string message, object details)
		{
			write(Level.Fatal, o, message, details);
		}

		/// <summary>
		/// Writes one entry on the given level.
		/// </summary>
		public static void DoLog(Level level, object o, string message, Exception exception)
		{
			ILogger logger = LogManager.GetLogger(typeof(Log).Assembly, GetLog4NetLogHierarchy(o)).Logger;
			if (!logger.IsEnabledFor(level))
				return;

			IInstanceInfo instance = o as IInstanceInfo;
			if (instance != null)
			{
				string context = null;
				string name = null;
				try
				{
					name = instance.InstanceName();
					context = instance.ContextInfo();
				}
				catch (Exception)
				{
					// An instance that cannot name itself (e.g. already disposed) is logged without its name.
				}
				if (name != null)
					message = "[" + name + (context != null ? " " + context : "") + "] " + message;
			}
			logger.Log(typeof(Log), level, message, exception);
		}

		/// <summary>
		/// The name of the logger that writes for o.
		/// </summary>
		public static string GetLog4NetLogHierarchy(object o)
		{
			if (o == null)
				return typeof(Log).FullName;
			string name = o as string;
			if (name != null)
				return name;
			Type type = o as Type ?? o.GetType();
			return (type.FullName ?? type.Name).Replace('+', '.');
		}

		private static void write(Level level, object o, string message, object details)
		{
			Exception exception = details as Exception;
			if (details != null && exception == null)
				message = message + " (" + details + ")";
			DoLog(level, o, message, exception);
		}

		#endregion

		/// <summary>
		/// Tells whether entries of a level would be written for o, to spare building costly messages.
		/// </summary>
		public static class IsEnabledFor
		{
			public static bool Level(object o, Level level)
			{
				return LogManager.GetLogger(typeof(Log).Assembly, GetLog4NetLogHierarchy(o)).Logger.IsEnabledFor(level);
			}

			public static bool Trace(object o)
			{
				return Level(o, log4net.Core.Level.Trace);
			}

			public static bool Debug(object o)
			{
				return Level(o, log4net.Core.Level.Debug);
			}

			public static bool Info(object o)
			{
				return Level(o, log4net.Core.Level.Info);
			}

			public static bool Warn(object o)
			{
				return Level(o, log4net.Core.Level.Warn);
			}

			public static bool Error(object o)
			{
				return Level(o, log4net.Core.Level.Error);
			}
		}
	}
}
