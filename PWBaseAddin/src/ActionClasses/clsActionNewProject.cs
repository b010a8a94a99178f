/*
 * An action that starts a new project through the kernel's Action object. The save mode and error
 * mode are passed on unchanged, the Begin handle goes straight into End, and End's result becomes
 * the action's success.
 */
using System;
using PWBaseAddin.BaseClasses;
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWBaseAddin.ActionClasses
{
    /// <summary>
    /// Starts a new, empty project.
    /// </summary>
    public class clsActionNewProject : clsBaseAction
    {
        private readonly QuaneVelEnumSaveMode m_Mode;
        private readonly QuaneVelEnumErrorMode m_ErrorMode;

        public clsActionNewProject(clsPWBaseAddin addin, QuaneVelEnumSaveMode mode, QuaneVelEnumErrorMode errormode)
            : base(addin)
        {
            m_Mode = mode;
            m_ErrorMode = errormode;
        }

        protected override bool DoAction()
        {
            IQuaneVelAction action = Addin.UIKernel.QuaneVelKernel.Action;
            return action.EndNewProject(action.BeginNewProject("", "", m_Mode, m_ErrorMode, null, null));
        }
    }
}
