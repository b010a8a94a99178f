using System;
using System.ComponentModel;
using System.Threading;
using Microsoft.Win32;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Infrastructure.Win32;


namespace BrinoLin.Infrastructure.AsynchronousExecution.Implementation
{
    /// <summary>
    /// this class is used to run Yield() sequences step by step inside sequences
    /// started with Invoke(...). Normally called Yield() sequences execute all
    /// breakpoints starting from the first to the last, with this class is 
    /// possible that one debug thread declared here passes only one breakpoint
    /// and waits for the next breakpoint to be allowed to go on. this behaviour
    /// is very handy for debugging purposes
    /// </summary>
    public sealed class SequenceDiagnosticThread
    {
        /// <summary>
        /// flag to indicate this object was to close
        /// </summary>
        private bool _closeCalled;

        #region Public Members

        /// <summary>
        /// decides if we use or not the diagnostic thread.
        /// </summary>
        public static bool AreDiagThreadsEnabled
        {
            // Computed once, when the static field initializer at the end of the class runs.
            get { return _areDiagThreadsEnabled; }
        }

        /// <summary>
        /// function to do the diagnosis.
        /// </summary>
        private readonly SequenceFunction _diagnosticFunction;

        private readonly SequenceContext _context;

        /// <summary>
        /// temporary stack....
        /// </summary>
        public object[] TempLocals { get; set; }
        #endregion

        #region Private Members

        /// <summary>
        /// class to wait for the next invoke toggle
        /// </summary>
        private AutoResetEvent _waitEvent = new AutoResetEvent(false);

        /// <summary>
        /// class to wait for the start of the sequence.
        /// </summary>
        private readonly AutoResetEvent _waitSettledEvent = new AutoResetEvent(false);

        /// <summary>
        /// flag to indicate that we are in the diagnostic thread an stop there on every
        /// key
        /// </summary>
        private volatile bool _threadAction;

        /// <summary>
        /// the thread we use for breakpoint by breakpoint in sequence diagnosis
        /// </summary>
        private Thread _diagnosticThread;
        #endregion


        #region Public
        /// <summary>
        /// retrieve flag telling whether we are in the diag thread or not...
        /// this is to be used in fcts like Yield..
        /// </summary>
        public bool IsDiagThreadContext
        {
            get { return _threadAction; }
        }

        /// <summary>
        /// retrieve the toggle value whether we should close
        /// </summary>
        public bool GoOn
        {
            get { return !_closeCalled; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="name">name of diagnostic thread. will be prepended
        /// by the request ID</param>
        /// <param name="diagFunction">function we invoke for diagnosis
        /// it must contain a Yield () to do breakpoint diagnosis</param>
        /// <param name="context">sequence context</param>
        public SequenceDiagnosticThread(string name, SequenceFunction diagFunction, SequenceContext context)
        {
            DbC.RequireParameterNotNull(this, diagFunction);
            DbC.RequireParameterNotNull(this, context);
            DbC.RequireParameterNotNull(this, name);
            DbC.Assert(this, name != String.Empty, "Diagnostic thread name cannot be empty");

            // The thread is a background thread, so it does not keep the process alive on exit.
            // Its name begins with the request identifier.
            _diagnosticThread = new Thread(Run);
            _diagnosticThread.IsBackground = true;
            _diagnosticThread.Name = context.RequestIdentifier + ": " + name;
            _context = context;
            _diagnosticFunction = diagFunction;
        }
        #endregion

        #region Internal or Private Methods and Properties

        /// <summary>
        /// thread function - runs the diagnostic function with the sequence context
        /// </summary>
        private void Run()
        {
            // The diagnostic function is expected to call DiagThreadReady at each pause. Otherwise
            // Start and GotoNextYield block forever.
            _diagnosticFunction(_context);
        }

        /// <summary>
        /// retrieves if we want to have diagnostic threads, will consult the registry
        /// this is not performance friendly so don't call it too often. when activated this
        /// class will start diagnostic threads and CoRoutine will start to wait for it on 
        /// each Yield ()...
        /// to enable this you will have to set the registry key RuntimeDeactivateDiagnosticThread 
        /// to FALSE
        /// </summary>
        /// <returns>true if registry key AreDiagThreadsEnabled is set and to FALSE</returns>
        private static bool GetDiagThreadsEnabled()
        {
            // do not deactivate -> activate it
            bool returnValue = false;

            // Returns true only when the value exists and is not "TRUE", ignoring case and
            // surrounding spaces. A missing key, a missing value or a registry error all give
            // false.
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\ZenbeFen\\CoRoutineCompiler");

                if (key != null)
                {
                    // A non-string value makes the cast throw, and the catch turns that into
                    // false.
                    string deactivate = (string) key.GetValue("RuntimeDeactivateDiagnosticThreads");

                    if (deactivate != null &&
                        deactivate.Trim().ToUpper() != "TRUE")
                        returnValue = true;
                    key.Close();
                }
            }
            catch (Exception)
            {
                //Registry may not be accessible
            }

            return returnValue;
        }

        /// <summary>
        /// helper to start thread
        /// </summary>
        public void Start()
        {
            // _threadAction stays true while the caller blocks without a timeout until the
            // diagnostic function signals its first pause.
            _threadAction = true;
            _diagnosticThread.Start();
            Win32Api.WaitForSingleObject(_waitSettledEvent.SafeWaitHandle.DangerousGetHandle(), -1);
            _threadAction = false;
        }

        /// <summary>
        /// allow debug thread to go to the next Yield()
        /// </summary>
        public void GotoNextYield()
        {
            // This releases one pause and then blocks until the thread reports that it has reached
            // the next one.
            _threadAction = true;
            _waitEvent.Set();

            // wait that diagnostic function is ready!
            Win32Api.WaitForSingleObject(_waitSettledEvent.SafeWaitHandle.DangerousGetHandle(), -1);
            _threadAction = false;
        }

        /// <summary>
        /// flag that inside wait function - so helper thread can go on!
        /// </summary>
        public void DiagThreadReady()
        {
            _waitSettledEvent.Set();
        }

        /// <summary>
        /// return the reference of the wait event.
        /// </summary>
        /// <returns>reference</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AutoResetEvent GetWaitEvent()
        {
            return _waitEvent;
        }

        /// <summary>
        /// cleanup thread resources.
        /// </summary>
        public void Close()
        {
            // GoOn turns false before the thread is released, so the resumed function can see that
            // it should leave.
            _closeCalled = true;
            // to get the thread closed, signal it to go on and exit...
            _threadAction = true;
            if (_diagnosticThread.IsAlive)
            {
                _waitEvent.Set();
                // Join has no timeout. If the function waits again without checking GoOn, this
                // call never returns.
                _diagnosticThread.Join();
            }
            _threadAction = false;
            // The wait event is closed and set to null, so calling GetWaitEvent afterwards returns
            // null. _waitSettledEvent is not closed here.
            _waitEvent.Close();
            _waitEvent = null;
            _diagnosticThread = null;
        }
        /// <summary>
        /// helper function to start the diag threads after CoRoutine has booted on the first Invoke ().
        /// Normally you should use SEQUENCE_DEACTIVATE_DIAGNOSTIC_THREADS define to avoid 
        /// lazy Yield() debugging but if you want to debug your first Yield only, you need this
        /// function.
        /// </summary>
        /// <param name="contexts">contexts array</param>
        public static void LateStartDiagThreads(SequenceContext[] contexts)
        {
            // This may run only while diagnostic threads are disabled. Afterwards the flag is set,
            // so a second call fails.
            DbC.Assert(typeof(SequenceDiagnosticThread), !AreDiagThreadsEnabled, "DiagThreads are already enabled!");

            // Contexts that already have a diagnostic thread are skipped. Each new thread is
            // started and runs to its first pause before the loop moves on.
            foreach (SequenceContext context in contexts)
                if (context.ContextInformation != null && context.ContextInformation.DiagnosticThread == null)
                {
                    context.ContextInformation.DiagnosticThread = new SequenceDiagnosticThread(context.ToString(),
                                                                                               context.ContextInformation
                                                                                                   .SequenceFunction,
                                                                                               context);
                    context.ContextInformation.DiagnosticThread.Start();
                }
            _areDiagThreadsEnabled = true;
        }
        #endregion

        /// <summary>
        /// This initializer runs when the class is first used and reads the registry once.
        /// </summary>
        private static bool _areDiagThreadsEnabled = GetDiagThreadsEnabled();
    }
}
