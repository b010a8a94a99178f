using System;
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Infrastructure.Exceptions
{
    /// <summary>
    /// Writes exceptions that no code catches to the log before the process goes down, so that at
    /// least these leave a trace when the DTM runs inside a frame that does not report them.
    /// </summary>
    public static class UnhandledExceptionLogger
    {
        private static readonly object _lock = new object();
        private static bool _initialized;

        /// <summary>
        /// Hooks the logger to the application domain; further calls do nothing.
        /// </summary>
        public static void Initialize()
        {
            lock (_lock)
            {
                if (_initialized)
                    return;
                AppDomain.CurrentDomain.UnhandledException += onUnhandledException;
                _initialized = true;
            }
        }

        private static void onUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Log.Fatal(typeof(UnhandledExceptionLogger),
                      "Unhandled exception" + (e.IsTerminating ? " (process terminates)" : ""),
                      e.ExceptionObject);
        }
    }
}
