using System.ComponentModel;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Data associated with window closing events.
    /// 
    /// Contains a cancel flag and a function to use to specify the final result
    /// of the window closing action.
    /// </summary>
    public class DelayedCancelEventArgs : CancelEventArgs
    {
        /// <summary>
        /// The delegate is fixed at construction; the raiser supplies DelayedResult when the final
        /// outcome is known later than Cancel.
        /// </summary>
        SequenceResultDelegate  delayedResultDelegate = null;
        bool                    delayedResult         = false;


        /// <summary>
        /// Starts false and is independent of Cancel, so a handler may set both.
        /// </summary>
        public bool DelayedResult
        {
            get
            {
                return delayedResult;
            }
            set
            {
                delayedResult = value;
            }
        }

        public SequenceResultDelegate DelayedResultDelegate
        {
            get
            {
                return delayedResultDelegate;
            }
        }

        /// <summary>
        /// initialCancelValue seeds Cancel through the base class; the delegate may be null because
        /// it is stored without a check.
        /// </summary>
        public DelayedCancelEventArgs(bool initialCancelValue, SequenceResultDelegate delayedResultDelegate)
        : base(initialCancelValue)
        {
            this.delayedResultDelegate = delayedResultDelegate;
        }
    }
}
