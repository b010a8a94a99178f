using System.ComponentModel;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Infrastructure.AsynchronousExecution.Implementation
{
    /// <summary>
    /// class with all testable context information
    /// </summary>
    public class SequenceContextInformation
    {
        /// <summary>
        /// indicates if context should be auto disposed when end of operation
        /// </summary>
        private readonly bool _AutoDispose;

        /// <summary>
        /// function pointer to function where sequence was started
        /// </summary>
        private SequenceFunction _SequenceFunction;


        /// <summary>
        /// Parent context.
        /// </summary>
        private readonly SequenceContext _ParentSequenceContext;

        /// <summary>
        /// Shows whether context is totally synchronized or not
        /// </summary>
        private bool _Synchronized;

        /// <summary>
        /// Indicates whether synchronous continue is allowed or not.
        /// </summary>
        private bool _SynchronousContinueAllowed;

        /// <summary>
        /// Sequence domain name.
        /// </summary>
        private readonly string _SequenceDomainName;

        /// <summary>
        /// automatic (default) or manual local variables storage
        /// </summary>
        private bool _ManualLocalVariables = false;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="autoDispose">auto dispose after end of operation</param>
        /// <param name="sequenceDomainName">sequence domain the sequence should be executed</param>
        /// <param name="parentContext">parent context</param>
        /// <param name="syncType">synchronization type of the context</param>
        internal SequenceContextInformation(bool autoDispose, string sequenceDomainName, SequenceContext parentContext,
                                            SequenceSynchronizationType syncType)
        {
            // Every constructor in SequenceContext passes autoDispose as true.
            this._AutoDispose = autoDispose;
            this._SequenceFunction = null;
            this._ParentSequenceContext = parentContext;

            // if we have a parent, don't care about the user setting, synchronize always
            this._Synchronized = (syncType != SequenceSynchronizationType.Required);
            // A child copies the parent's synchronization flags, but the final assignments below
            // reset the continue flag to false.
            if (parentContext != null)
            {
                // child contexts are always synchronized with their parent
                this._Synchronized = parentContext.ContextInformation._Synchronized;
                this._SynchronousContinueAllowed = parentContext.ContextInformation._SynchronousContinueAllowed;

                // m_SynchronousContinueAllowed will be set inside SequenceFunction set accessor -> checkEntryPoint()
            }

            this._SequenceDomainName = sequenceDomainName;
            this._ManualLocalVariables = false;
            // This overwrites the value copied from the parent. The SequenceFunction setter can
            // raise it again through checkEntryPoint.
            this._SynchronousContinueAllowed = false;
        }

        #region Properties

        /// <summary>
        /// checks whether we have a parent context or not
        /// </summary>
        public bool IsChildContext
        {
            get { return _ParentSequenceContext != null; }
        }

        /// <summary>
        /// Checks whether stack is automatically managed by system (default) or programmer - with push/pop operations.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsManualLocalVariables
        {
            get { return _ManualLocalVariables; }
        }

        /// <summary>
        /// retrieve a pointer to the parent sequence context
        /// </summary>
        internal SequenceContext ParentSequenceContext
        {
            get { return _ParentSequenceContext; }
        }

        /// <summary>
        /// fastlock construct
        /// </summary>
        internal object SyncRoot
        {
            // The object itself serves as the lock target.
            get { return this; }
        }

        /// <summary>
        /// Indicates whether context is totally synchronized or not.
        /// </summary>
        public bool IsSynchronized
        {
            get { return _Synchronized; }
        }

        /// <summary>
        /// indicates whether we don't need to stop before breakpoint
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsSynchronousContinueAllowed
        {
            get { return _SynchronousContinueAllowed; }
        }

        /// <summary>
        /// Indicates whether we should dispose context within a final stage or not.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsAutoDispose
        {
            get { return _AutoDispose; }
        }

        /// <summary>
        /// stores the initial function implementing the sequence
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SequenceFunction SequenceFunction
        {
            get { return _SequenceFunction; }
            // Applies the attributes found on the entry point. The value must not be null, and the
            // method must carry one of the sequence attributes.
            set
            {
                DbC.RequireParameterNotNull(this, value);
                bool bSynchronized;
                checkEntryPoint(value, out bSynchronized);

                // The synchronization flag can only change from true to false. A child must then
                // match its parent's synchronization.
                if (_Synchronized)
                {
                    if (ParentSequenceContext != null)
                        DbC.Assert(this,
                                   ParentSequenceContext.ContextInformation.IsSynchronized == bSynchronized,
                                   "Parent and child sequence must have same synchronization type");
                    _Synchronized = bSynchronized;
                }

                _SequenceFunction = value;
            }
        }

        /// <summary>
        /// thread used for sequence diagnosis for each context. will act as helper thread for 
        /// debug threads.for release version, this thread will not be used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SequenceDiagnosticThread DiagnosticThread { get; set; }

        /// <summary>
        /// Sequence domain to be used for execution.
        /// </summary>
        public string SequenceDomainName
        {
            get { return _SequenceDomainName; }
        }

        #endregion Properties

        #region helper
        /// <summary>
        /// Looks for the specific function attribute in the MethodInfo of the entry point
        /// object
        /// </summary>
        /// <param name="entryPoint">entry point, the sequence function</param>
        /// <param name="bSynchronized">true if synchronized sequence found</param>
        private void checkEntryPoint(SequenceFunction entryPoint, out bool bSynchronized)
        {
            // The ManualLocalVariablesStorage and SynchronousExecutionAllowed attributes are
            // honoured only when SequenceImplementationFound is present. A plain [Sequence] sets
            // neither flag.
            bool found = false;
            bSynchronized = true;
            object[] entryPointAttrib =
                entryPoint.Method.GetCustomAttributes(typeof (SequenceImplementationFoundAttribute), false);
            if (entryPointAttrib.Length > 0)
            {
                SequenceImplementationFoundAttribute attribute =
                    entryPointAttrib[0] as SequenceImplementationFoundAttribute;
                // The Required synchronization type produces false here, so a Required sequence is
                // reported as not synchronized.
                if (attribute.SequenceSynchronizationType == SequenceSynchronizationType.Required || attribute.SequenceSynchronizationType == SequenceSynchronizationType.AsynchronousAllowed
                    || attribute.SequenceSynchronizationType == SequenceSynchronizationType.Synchronous || attribute.SequenceSynchronizationType == SequenceSynchronizationType.AllowCallingCoDIAThread)
                    bSynchronized = false;

                found = true;
            
                // These flags are only ever set to true. Assigning the function again never clears
                // them.
                entryPointAttrib =
                    entryPoint.Method.GetCustomAttributes(typeof (ManualLocalVariablesStorageAttribute), false);
                if (entryPointAttrib.Length > 0)
                    _ManualLocalVariables = true;

                entryPointAttrib =
                    entryPoint.Method.GetCustomAttributes(typeof (SynchronousExecutionAllowedAttribute), false);
                if (entryPointAttrib.Length > 0)
                    _SynchronousContinueAllowed = true;
            }
            else
            {
                entryPointAttrib = entryPoint.Method.GetCustomAttributes(typeof (SequenceAttribute), false);
                if (entryPointAttrib.Length > 0)
                    found = true;
            }

            DbC.Assert(this, found,
                       "The attribute [Sequence] should be applied to ExecutionEntryPoint function.");
        }
        #endregion
    }
}
