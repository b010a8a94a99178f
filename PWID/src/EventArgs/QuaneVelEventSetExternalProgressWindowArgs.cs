/*
 * Lets an event handler supply the progress window for an invocation. Invoke id, source, title and
 * loaded callback are fixed at construction. Handled and ProgressWindow are the values a handler
 * writes back.
 */
using System;
using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Lets a handler provide its own progress window: it sets ProgressWindow (and Handled).
    /// When ProgressWindow stays null the environment shows its own.
    /// </summary>
    public class QuaneVelEventSetExternalProgressWindowArgs : QuaneVelEventBaseArgs
    {
        /// <summary>
        /// The empty initial values are always overwritten by the constructor, so a null passed in
        /// stays null.
        /// </summary>
        protected string m_InvokeId = "";
        protected IQuaneVelDescriptor m_Source;
        protected string m_Title = "";
        protected EventHandler<QuaneVelEventWindowArgs> m_WindowloadedCallback;
        /// <summary>
        /// Handled and ProgressWindow are independent. Setting one does not set the other, so a
        /// handler that supplies a window has to set both.
        /// </summary>
        protected bool m_Handled;
        protected IQuaneVelWindow m_ProgressWindow;


        public QuaneVelEventSetExternalProgressWindowArgs(string invokeid, IQuaneVelDescriptor source, string title, EventHandler<QuaneVelEventWindowArgs> windowloadedcallback)
        {
            m_InvokeId = invokeid;
            m_Source = source;
            m_Title = title;
            m_WindowloadedCallback = windowloadedcallback;
        }

        public string InvokeId
        {
            get { return m_InvokeId; }
        }

        public IQuaneVelDescriptor Source
        {
            get { return m_Source; }
        }

        public string Title
        {
            get { return m_Title; }
        }

        public EventHandler<QuaneVelEventWindowArgs> WindowloadedCallback
        {
            get { return m_WindowloadedCallback; }
        }

        public bool Handled
        {
            get { return m_Handled; }
            set { m_Handled = value; }
        }

        public IQuaneVelWindow ProgressWindow
        {
            get { return m_ProgressWindow; }
            set { m_ProgressWindow = value; }
        }
    }
}
