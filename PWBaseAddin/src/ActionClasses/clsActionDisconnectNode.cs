/*
 * An action that disconnects one project node through the kernel's project. The Begin handle goes
 * straight into End, and End's result becomes the action's success.
 */
using System;
using PWBaseAddin.BaseClasses;
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWBaseAddin.ActionClasses
{
    /// <summary>
    /// Disconnects a project node through the kernel's project.
    /// </summary>
    public class clsActionDisconnectNode : clsBaseAction
    {
        public readonly IQuaneVelProjectNode ProjectNode;
        private readonly bool m_Verbose;

        /// <summary>
        /// Unlike the other node actions, verbose is optional and defaults to false.
        /// </summary>
        public clsActionDisconnectNode(clsPWBaseAddin addin, IQuaneVelProjectNode node, bool verbose = false)
            : base(addin)
        {
            ProjectNode = node;
            m_Verbose = verbose;
        }

        protected override bool DoAction()
        {
            IQuaneVelProject project = Addin.UIKernel.QuaneVelKernel.Project;
            return project.EndDisconnectNode(project.BeginDisconnectNode("", ProjectNode.Id, m_Verbose));
        }
    }
}
