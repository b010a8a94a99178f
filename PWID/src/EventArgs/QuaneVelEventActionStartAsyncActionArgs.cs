/*
 * Carries the result of running a set of async action providers under a title. The invoke id,
 * success flag and exception go to the base class, and the title and provider collection are
 * exposed read-only.
 */
using System.Collections.ObjectModel;
using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Event data after a set of async action providers was run under a title.
    /// </summary>
    public class QuaneVelEventActionStartAsyncActionArgs : QuaneVelEventActionBaseArgs
    {
        /// <summary>
        /// The empty initial value is always overwritten by the constructor, so a null title passed
        /// in stays null.
        /// </summary>
        protected string m_Title = "";
        protected ReadOnlyCollection<IQuaneVelAsyncActionProvider> m_ActionCollection;


        public QuaneVelEventActionStartAsyncActionArgs(string invokeid, bool success, System.Exception exception, string title, ReadOnlyCollection<IQuaneVelAsyncActionProvider> actioncollection) : base(invokeid, success, exception)
        {
            m_Title = title;
            m_ActionCollection = actioncollection;
        }

        public string Title
        {
            get { return m_Title; }
        }

        public ReadOnlyCollection<IQuaneVelAsyncActionProvider> ActionCollection
        {
            get { return m_ActionCollection; }
        }
    }
}
