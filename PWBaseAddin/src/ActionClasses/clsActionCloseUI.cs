using System;
using PWBaseAddin.BaseClasses;
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWBaseAddin.ActionClasses
{
    /// <summary>
    /// Closes (unloads) a user interface: a control such as a DTM window, or a window of the frame.
    /// </summary>
    public class clsActionCloseUI : clsBaseAction
    {
        public readonly IQuaneVelControl Control;
        public readonly IQuaneVelWindow Window;

        public clsActionCloseUI(clsPWBaseAddin addin, IQuaneVelControl control, bool verbose)
            : base(addin)
        {
            Control = control;
        }

        public clsActionCloseUI(clsPWBaseAddin addin, IQuaneVelWindow window, bool verbose)
            : base(addin)
        {
            Window = window;
        }

        protected override bool DoAction()
        {
            if (Window != null)
            {
                return Window.EndUnload(Window.BeginUnload(""));
            }
            return Control.EndUnload(Control.BeginUnload(null, null));
        }
    }
}
