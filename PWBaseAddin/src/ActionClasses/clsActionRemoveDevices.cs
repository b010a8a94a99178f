using System;
using PWBaseAddin.BaseClasses;
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWBaseAddin.ActionClasses
{
    /// <summary>
    /// Removes the project nodes of the given ids; ends with false at the first node not removed.
    /// </summary>
    public class clsActionRemoveDevices : clsBaseAction
    {
        private readonly string[] m_IdList;

        public clsActionRemoveDevices(clsPWBaseAddin addin, string[] idlist)
            : base(addin)
        {
            m_IdList = idlist;
        }

        protected override bool DoAction()
        {
            IQuaneVelProject project = Addin.UIKernel.QuaneVelKernel.Project;
            foreach (string id in m_IdList)
            {
                if (!project.EndRemoveProjectNode(project.BeginRemoveProjectNode("", id)))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
