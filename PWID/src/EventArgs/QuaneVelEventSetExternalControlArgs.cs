/*
 * Offers a control, along with the descriptor it comes from, to event handlers. Source and control
 * are fixed at construction; Handled is the only value a handler can change.
 */
using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Offers a control to the handlers. A handler that takes it sets Handled.
    /// </summary>
    public class QuaneVelEventSetExternalControlArgs : QuaneVelEventBaseArgs
    {
        protected IQuaneVelDescriptor m_Source;
        protected IQuaneVelControl m_QuaneVelControl;
        /// <summary>
        /// Starts false and becomes true only when a handler sets it.
        /// </summary>
        protected bool m_Handled;


        public QuaneVelEventSetExternalControlArgs(IQuaneVelDescriptor source, IQuaneVelControl quanevelcontrol)
        {
            m_Source = source;
            m_QuaneVelControl = quanevelcontrol;
        }

        public IQuaneVelDescriptor Source
        {
            get { return m_Source; }
        }

        public IQuaneVelControl QuaneVelControl
        {
            get { return m_QuaneVelControl; }
        }

        public bool Handled
        {
            get { return m_Handled; }
            set { m_Handled = value; }
        }
    }
}
