using System;
using System.Collections;
using System.ComponentModel;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Infrastructure.AsynchronousExecution.Implementation
{
    public sealed class SequenceDiagnostic
    {
        AutomaticSequenceBreakpoints _AutomaticBreakpoints;
        internal SequenceDiagnostic()
        {
            _AutomaticBreakpoints = new AutomaticSequenceBreakpoints();
        }

        /// <summary>Gets automatic sequence breakpoints object.</summary>
        public AutomaticSequenceBreakpoints AutomaticBreakpoints
        {
            get { return _AutomaticBreakpoints; }
        }
        /// <summary>Returns sequence and it's parent stack for given context - with additional 
        /// sequence internal information</summary>
        public string GetSequenceStackInfo(SequenceContext context)
        {
            // Id and state are read before the disposed check so that a disposed context still
            // gets a header line.
            int requestID = context.RequestIdentifier;
            int position = context.ExecutionPosition;

            string stackInfo = "Id: " + requestID + ", " + context.ExecutionState + ",\t ";
            if (context.IsDisposed()) return "Disposed context: " + stackInfo; 

            stackInfo += " Yield(" + position + "), " + context.ToString(true);

            string parentInfo = String.Empty;
            // Recurses up the parent chain, so the output lists the sequence first and its
            // outermost parent last, one per line.
            if (!context.IsDisposed() && context.ContextInformation.ParentSequenceContext != null)
                parentInfo = GetSequenceStackInfo(context.ContextInformation.ParentSequenceContext);

            return stackInfo + "\r\n" + parentInfo;
        }

        public string GetSequenceStacks(out int sequencesCount)
        {
            // Works on a copy of the registry, so removing entries here does not touch the live
            // contexts.
            Hashtable contextStackBases = CoRoutine.GetClonedSequenceContextHashtable();

            int totalSequences = contextStackBases.Count;

            // A second clone is iterated because removing keys from a Hashtable while enumerating
            // it throws.
            Hashtable clonedContextStackBases = (Hashtable)contextStackBases.Clone();
            foreach (DictionaryEntry entry in clonedContextStackBases)
            {
                SequenceContext context = (SequenceContext)entry.Value;
                // Every ancestor of any context is removed, leaving only the innermost sequences
                // as stack bases. Each remaining entry prints one full chain.
                while (!context.IsDisposed() && context.ContextInformation.ParentSequenceContext != null)
                {
                    context = context.ContextInformation.ParentSequenceContext;
                    // Ancestors are removed by request id, which assumes the hashtable keys are
                    // request identifiers.
                    contextStackBases.Remove(context.RequestIdentifier);
                }
            }

            int[] requestIDs = new int[contextStackBases.Count];
            contextStackBases.Keys.CopyTo(requestIDs, 0);
            Array.Sort(requestIDs);

            // The first count covers every registered context and the second covers chains only.
            // For example, 5 contexts in 2 chains prints "Sequences: 5 in 2 Stacks".
            string info = "\nSequences: " + totalSequences + " in " + contextStackBases.Count + " Stacks\n";

            // Highest request id is printed first, assuming ids are issued in rising order.
            for (int i = requestIDs.Length - 1; i >= 0; i--)
            {
                int requestID = requestIDs[i];
                SequenceContext context = (SequenceContext)contextStackBases[requestID];

                string contextInfo = GetSequenceStackInfo(context);

                info += "Sequence Stack\n" + 
                    contextInfo + "\n";
            }

            sequencesCount = totalSequences;
            return info;
        }

        public string GetSequenceStacks()
        {
            int sequenceCount;
            string stackInfo = this.GetSequenceStacks(out sequenceCount);
            // Nothing is reported when no sequences exist, not even the header line.
            if (sequenceCount == 0) return String.Empty;
            return stackInfo;
        }

        /// <summary>Logs all sequence stacks to log.</summary>
        public void LogSequenceStacks()
        {
            int sequenceCount;
            string stackInfo = this.GetSequenceStacks(out sequenceCount);
            // Logged even when there are no sequences, in which case only the header appears.
            Log.Warn(typeof(CoRoutine), stackInfo);
        }
    }

    public sealed class AutomaticSequenceBreakpoints
    {
        private bool _ActivateAllBreakpoints = false;
        private bool _IsDebugMode;

        public AutomaticSequenceBreakpoints()
            : base()
        {
#if DEBUG
            _IsDebugMode = true;
#else
            _IsDebugMode = false;
#endif
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ProcessAtomaticBreak(SequenceContext context)
        {
            bool process = false;
            // A per-context counter takes priority over the global flag. Int32.MaxValue is never
            // decremented, so it means break at every step.
            if (context.BreakpointsCounter > 0)
            {
                // Each break uses one count; a counter of 3 gives three breaks, then only the
                // global flag applies.
                if (context.BreakpointsCounter != Int32.MaxValue) context.BreakpointsCounter--;
                process = true;
            } else if (_ActivateAllBreakpoints) 
                process = true;
            return process;
        }

        public void Activate(int sequenceRequestId, int numberOfBreaks)
        {
            // The debug-mode flag is set only in DEBUG builds, so elsewhere every Activate and
            // Deactivate call fails this assertion unless DbC.Assert is non-fatal.
            DbC.Assert(this, _IsDebugMode, "Automatic breakpoints functionality is available only in debug mode");
            SequenceContext context = CoRoutine.GetSequenceContext(sequenceRequestId);
            context.BreakpointsCounter = numberOfBreaks;
        }
        public void Activate(int sequenceRequestId)
        {
            DbC.Assert(this, _IsDebugMode, "Automatic breakpoints functionality is available only in debug mode");
            SequenceContext context = CoRoutine.GetSequenceContext(sequenceRequestId);
            context.BreakpointsCounter = Int32.MaxValue;
        }

        public void Activate()
        {
            DbC.Assert(this, _IsDebugMode, "Automatic breakpoints functionality is available only in debug mode");
            _ActivateAllBreakpoints = true;
        }

        public void Deactivate(int sequenceRequestId)
        {
            DbC.Assert(this, _IsDebugMode, "Automatic breakpoints functionality is available only in debug mode");
            SequenceContext context = CoRoutine.GetSequenceContext(sequenceRequestId);
            context.BreakpointsCounter = 0;
        }

        public void Deactivate()
        {
            DbC.Assert(this, _IsDebugMode, "Automatic breakpoints functionality is available only in debug mode");
            _ActivateAllBreakpoints = false;
            // Per-context counters are cleared too, so no break remains after a global deactivate.
            SequenceContext[] contexts = CoRoutine.GetSequenceContexts();
            foreach (SequenceContext contex in contexts)
                if (contex != null) contex.BreakpointsCounter = 0;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SequenceImplementationFoundAttribute : Attribute
    {
        public readonly SequenceSynchronizationType SequenceSynchronizationType;
        public SequenceImplementationFoundAttribute() 
        {
            // The default constructor marks the sequence as needing no synchronization.
            this.SequenceSynchronizationType = SequenceSynchronizationType.NotRequired;
        }
        public SequenceImplementationFoundAttribute(SequenceSynchronizationType sequenceSynchronizationType) 
        {
            this.SequenceSynchronizationType = sequenceSynchronizationType;
        }
    }
}
