/*
 * An action that opens a project file through the kernel's Action object rather than through its
 * Project. The file path, save mode and error mode are passed on unchanged, and End's result
 * becomes the action's success.
 */
using System;
using PWBaseAddin.BaseClasses;
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWBaseAddin.ActionClasses
{
    /// <summary>
    /// Opens a project file.
    /// </summary>
    public class clsActionLoadProject : clsBaseAction
    {
        public readonly string File;
        private readonly QuaneVelEnumSaveMode m_Mode;
        private readonly QuaneVelEnumErrorMode m_ErrorMode;

        public clsActionLoadProject(clsPWBaseAddin addin, string file, QuaneVelEnumSaveMode mode, QuaneVelEnumErrorMode errormode)
            : base(addin)
        {
            File = file;
            m_Mode = mode;
            m_ErrorMode = errormode;
        }

        /// <summary>
        /// File is not checked here. Any handling of a missing or invalid path is left to the
        /// kernel.
        /// </summary>
        protected override bool DoAction()
        {
            IQuaneVelAction action = Addin.UIKernel.QuaneVelKernel.Action;
            return action.EndOpenProject(action.BeginOpenProject("", File, m_Mode, m_ErrorMode, null, null));
        }
    }
}
