using PWBaseAddin.BaseClasses;
using PWID.Interfaces;

namespace PWBaseAddin.BaseControls
{
    /// <summary>
    /// Base of an add-in's WinForms window control. The frame creates the control for its add-in
    /// (the source object) and initialises, shows and unloads it through IxmeLix5.ctrlPWBase; this
    /// class hands the add-in on as SourceObject and the steps on to OnControlInitialise and
    /// OnControlUnload, as the WPF base ctrlPWBaseWPFControl does.
    /// </summary>
    public class ctrlPWBaseAddinControl : IxmeLix5.ctrlPWBase
    {
        public ctrlPWBaseAddinControl() : base()
        {
        }

        /// <summary>
        /// The add-in this window belongs to.
        /// </summary>
        public clsPWBaseAddin SourceObject
        {
            get { return this.Source as clsPWBaseAddin; }
        }

        /// <summary>
        /// The frame window that hosts this control.
        /// </summary>
        protected IQuaneVelWindow ControlParent
        {
            get { return this.Wnd; }
        }

        private string m_Caption = "";
        private string m_Id = null;

        /// <summary>
        /// The caption of the frame window that shows this control; set before the control is
        /// initialised, it goes to the window when the window hands itself over.
        /// </summary>
        public string Caption
        {
            get { return m_Caption; }
            set
            {
                m_Caption = value ?? "";
                if (this.Wnd != null)
                {
                    this.Wnd.BeginSetCaption(IxmeLix5.clsGuid.GetGuid(), m_Caption, null, null);
                }
            }
        }

        /// <summary>
        /// Sets the id this control reports as IQuaneVelDescriptor (the version stays the base's).
        /// </summary>
        protected void SetQuaneVelDescriptor(string id, string version)
        {
            m_Id = id;
        }

        protected override string IQuaneVelDescriptor_Id
        {
            get { return m_Id ?? base.IQuaneVelDescriptor_Id; }
        }

        protected virtual bool OnControlInitialise()
        {
            return true;
        }

        protected virtual bool OnControlUnload()
        {
            return true;
        }

        protected override bool OnInitialized()
        {
            if (m_Caption != "" && this.Wnd != null)
            {
                this.Wnd.BeginSetCaption(IxmeLix5.clsGuid.GetGuid(), m_Caption, null, null);
            }
            return base.OnInitialized() && OnControlInitialise();
        }

        protected override bool OnUnload()
        {
            return OnControlUnload() && base.OnUnload();
        }
    }
}
