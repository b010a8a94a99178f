using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;
using System.Diagnostics;

namespace PWFdt12BaseDtm.Classes.General
{
    /// <summary>
    /// Base class for grobal use of all PWFDT classes
    /// </summary>
    [ComVisible(true)]
    public abstract class BaseClass : IDisposable
    {
        /// <summary>
        /// Dispose sets this to 1 with an atomic exchange, so only the first of several concurrent
        /// calls runs the dispose logic.
        /// </summary>
        private int m_Disposed;

        /// <summary>
        /// Lock for derived classes to share; the base class never takes it itself.
        /// </summary>
        protected readonly object LockObject = new object();
       

        /// <summary>
        ///     Initializes a new instance of the <see cref="BaseClass"/> class.
        /// </summary>
        public BaseClass()
        {

        }

        /// <summary>
        /// The finalizer calls Dispose(false) whether or not the flag is set. It only runs when
        /// SuppressFinalize was skipped, that is when Dispose was never called or Dispose(true)
        /// returned false.
        /// </summary>
        ~BaseClass()
        {
            DoDispose(false);
        }

        /// <summary>
        ///     Releases all resources (triggers dispose).
        /// </summary>
        public void Dispose()
        {
            // Exchange returns the old value, so a second call sees 1 and does nothing, even if
            // the first call's Dispose(true) returned false.
            if (Interlocked.Exchange(ref m_Disposed, 1) == 0)
            {
                // When Dispose(true) reports failure the finalizer stays registered, so
                // Dispose(false) runs later from the finalizer thread.
                if (DoDispose(true))
                {
                    GC.SuppressFinalize(this);
                }
            }
        }



        /// <summary>
        ///     Releases all resources (default: does nothing).
        /// </summary>
        /// <param name="disposing">
        ///     Indicates whether or not dispose was explicitly invoked (<c>true</c>) or implicitly via the finalizer (<c>false</c>).
        /// </param>
        /// <returns>
        ///     <c>true</c> on success; otherwise <c>false</c>.
        /// </returns>
        protected virtual bool Dispose(bool disposing)
        {
            return true;
        }

        /// <summary>
        ///     Checks the dispose flag.
        /// </summary>
        /// <returns><c>true</c> if instance has been disposed already; otherwise <c>false</c>.</returns>
        internal bool IsDisposed { get => m_Disposed != 0; }  
        

        /// <summary>
        /// Single entry point for both the Dispose and finalizer paths.
        /// </summary>
        private bool DoDispose(bool disposing)
        {
            return Dispose(disposing);
        }
        
    }

    /// <summary>
    /// Class of log functionality
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Every write method is a no-op until Initialize has deleted the previous file
        /// successfully.
        /// </summary>
        private static string m_LogFile = "";
        private static bool m_LogAvailable = false;
        private static object m_LockObject = new object();
        /// <summary>
        /// Initializes the log instance with name of log file.
        /// </summary>
        /// <param name="filename">The filename of the log.</param>
        public static void Initialize(string filename)
        {
            // The path is assigned outside the lock, so a concurrent writer may already append to
            // the new file name.
            m_LogFile = filename;

            lock (m_LockObject)
            {
                try
                {
                    // File.Delete does not throw when the file is absent, so a fresh path still
                    // turns logging on; a bad path or locked file turns it off.
                    File.Delete(m_LogFile);
                    m_LogAvailable = true;
                }
                catch
                {
                    m_LogAvailable = false;
                }
            } // lock (m_Lockobject)
        }
        /// <summary>
        /// Writes trace information, this function will be called at the beginning of each use method
        /// (the information will be used classname and invoked method name)
        /// </summary>
        public static void TraceIn()
        {

            // The flag is read before the lock, so a call that races with a failing write may
            // still try to append once.
            if (m_LogAvailable)
            {
                lock (m_LockObject)
                {
                    string methodname = "";
                    try
                    {
                        // Frame 1 is the caller of TraceIn; inlining can change which method is
                        // reported.
                        var st = new StackFrame(1);
                        var method = st.GetMethod();

                        methodname = method.ReflectedType.Name + "->" + method.Name;
                    }
                    catch
                    {
                        // avoid to disturb main thread for any exception happens here
                    }


                    try
                    {
                        // Each line holds a millisecond timestamp and the thread id padded to
                        // three digits, for example "2024-01-05 09:03:07.042-007: ->Foo->Bar". Any
                        // write error disables logging for the rest of the process.
                        File.AppendAllText(m_LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "-" + Thread.CurrentThread.ManagedThreadId.ToString("000") + ": ->" + methodname + Environment.NewLine);
                    }
                    catch
                    {
                        m_LogAvailable = false;
                    }
                } // lock (m_Lockobject)
            }
        }
        /// <summary>
        /// Writes trace information, this function will be called at the end of each use method with possible parameter input
        /// </summary>
        /// <param name="pars">parameter list</param>
        public static void TraceOut(params string[] pars)
        {

            if (m_LogAvailable)
            {
                lock (m_LockObject)
                {
                    string methodname = "";
                    try
                    {
                        var st = new StackFrame(1);
                        var method = st.GetMethod();

                        methodname = method.ReflectedType.Name + "->" + method.Name;
                    }
                    catch
                    {
                        // avoid to disturb main thread for any exception happens here
                    }


                    try
                    {
                        string parameters = "";
                        if (pars != null)
                        {
                            foreach (string arg in pars)
                            {
                                // Each argument is prefixed with " / ", so ("a","b") gives " / a /
                                // b" and null entries leave an empty segment.
                                parameters =  parameters + " / " + arg;
                            }
                        }
                        File.AppendAllText(m_LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "-" + Thread.CurrentThread.ManagedThreadId.ToString("000") + ": <- " + methodname + parameters + Environment.NewLine);
                    }
                    catch
                    {
                        // Any I/O failure turns logging off permanently until Initialize is called
                        // again.
                        m_LogAvailable = false;
                    }
                } // lock (m_Lockobject)
            }
        }

        /// <summary>
        /// Write a string to log file
        /// </summary>
        /// <param name="text">string</param>
        public static void WriteLine(string text)
        {
            if (m_LogAvailable)
            {
                lock (m_LockObject)
                {
                    try
                    {
                        // Free text is indented with four spaces after the thread id, so it stands
                        // apart from the "->" and "<-" trace lines.
                        File.AppendAllText(m_LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "-" + Thread.CurrentThread.ManagedThreadId.ToString("000") + ":    " + text + Environment.NewLine);
                    }
                    catch
                    {
                        m_LogAvailable = false;
                    }
                } // lock (m_Lockobject)
            }
        }
        /// <summary>
        /// Writes an exception to log file
        /// </summary>
        /// <param name="ex">Exception</param>
        public static void TraceException(Exception ex)
        {

            if (m_LogAvailable)
            {
                lock (m_LockObject)
                {
                    string methodname = "";
                    try
                    {
                        var st = new StackFrame(1);
                        var method = st.GetMethod();

                        methodname = method.ReflectedType.Name + "-> " + method.Name + ": ";
                    }
                    catch
                    {
                        // avoid to disturb main thread for any exception happens here
                    }


                    try
                    {
                        // A null ex throws here, and the catch then turns logging off.
                        File.AppendAllText(m_LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "-" + Thread.CurrentThread.ManagedThreadId.ToString("000") + ": EXCEPTION " + methodname + " " + ex.Message + Environment.NewLine);
                    }
                    catch
                    {
                        m_LogAvailable = false;
                    }
                } // lock (m_Lockobject)
            }
        }
    }
}
