/*
 * An action that downloads one node's parameters through the kernel's project. The Begin handle
 * goes straight into End, and End's result becomes the action's success. ProjectNode must not be
 * null, because its Id is read in DoAction.
 */
using System;
using PWBaseAddin.BaseClasses;
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWBaseAddin.ActionClasses
{
    /// <summary>
    /// Downloads the parameters of a project node (without its children) to the device.
    /// </summary>
    public class clsActionDownloadNode : clsBaseAction
    {
        public readonly IQuaneVelProjectNode ProjectNode;
        private readonly bool m_Verbose;

        public clsActionDownloadNode(clsPWBaseAddin addin, IQuaneVelProjectNode node, bool verbose)
            : base(addin)
        {
            ProjectNode = node;
            m_Verbose = verbose;
        }

        protected override bool DoAction()
        {
            IQuaneVelProject project = Addin.UIKernel.QuaneVelKernel.Project;
            return project.EndDownloadNode(project.BeginDownloadNode("", ProjectNode.Id, false, m_Verbose));
        }
    }
}
