/*
 * An action that copies a project node to the kernel's clipboard, then fetches the new clipboard
 * node by the id the copy returned. Success requires both a non-empty id and a clipboard node
 * found under it.
 */
using System;
using PWBaseAddin.BaseClasses;
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWBaseAddin.ActionClasses
{
    /// <summary>
    /// Copies a project node to the kernel's clipboard; NewClipboardNode is the copy.
    /// </summary>
    public class clsActionCopyToClipboard : clsBaseAction
    {
        public readonly IQuaneVelProjectNode ProjectNode;
        /// <summary>
        /// Stays null until a DoAction call has found the copy.
        /// </summary>
        private IQuaneVelClipboardNode m_NewClipboardNode;

        public IQuaneVelClipboardNode NewClipboardNode
        {
            get { return m_NewClipboardNode; }
        }

        public clsActionCopyToClipboard(clsPWBaseAddin addin, IQuaneVelProjectNode node)
            : base(addin)
        {
            ProjectNode = node;
        }

        protected override bool DoAction()
        {
            string id = Addin.UIKernel.Action.ClipboardAddProjectNode("", ProjectNode);
            // A null or empty id ends the action with false before the clipboard is asked.
            if (string.IsNullOrEmpty(id))
            {
                return false;
            }
            m_NewClipboardNode = Addin.UIKernel.QuaneVelKernel.Clipboard.GetClipboardNode(id);
            return m_NewClipboardNode != null;
        }
    }
}
