/*
 * Raised before a window is shown. It carries the source descriptor, the user interface type and a
 * type info string. The invoke id goes to the cancel base class, which supplies the Cancel flag.
 */
using PWID.Enumerations;
using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Raised before a window is shown. Handlers set Cancel to keep the window from being shown.
    /// </summary>
    public class QuaneVelEventShowWindowValidArgs : QuaneVelEventCancelBaseArgs
    {
        protected IQuaneVelDescriptor m_Source;
        protected QuaneVelEnumUserinterfaceType m_UiTyp;
        /// <summary>
        /// Always overwritten by the constructor, so a null typinfo stays null.
        /// </summary>
        protected string m_TypInfo = "";


        public QuaneVelEventShowWindowValidArgs(string invokeid, IQuaneVelDescriptor source, QuaneVelEnumUserinterfaceType uityp, string typinfo) : base(invokeid)
        {
            m_Source = source;
            m_UiTyp = uityp;
            m_TypInfo = typinfo;
        }

        public IQuaneVelDescriptor Source
        {
            get { return m_Source; }
        }

        public QuaneVelEnumUserinterfaceType UiTyp
        {
            get { return m_UiTyp; }
        }

        public string TypInfo
        {
            get { return m_TypInfo; }
        }
    }
}
