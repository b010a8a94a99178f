/*
 * An action that asks the kernel's project to add a node from the catalogue, then looks the new
 * node up by the id the add returned. The handle from Begin is passed straight into End, and
 * DoAction reports success only when a node could be found under that id.
 */
using System;
using PWBaseAddin.BaseClasses;
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWBaseAddin.ActionClasses
{
    /// <summary>
    /// Adds a device from the device catalogue below a project node (at the top when the parent is
    /// null); NewDevice is the added node.
    /// </summary>
    public class clsActionAddDevice : clsBaseAction
    {
        public readonly IQuaneVelProjectNode ParentNode;
        public readonly IQuaneVelCatalogueNode CatalogueNode;
        private readonly bool m_TriggerSetDeviceAddress;
        private readonly bool m_Verbose;
        /// <summary>
        /// Stays null until a DoAction call has found the added node.
        /// </summary>
        private IQuaneVelProjectNode m_NewDevice;

        public IQuaneVelProjectNode NewDevice
        {
            get { return m_NewDevice; }
        }

        public clsActionAddDevice(clsPWBaseAddin addin, IQuaneVelProjectNode parent, IQuaneVelCatalogueNode cataloguenode, bool triggersetdeviceaddress, bool verbose)
            : base(addin)
        {
            ParentNode = parent;
            CatalogueNode = cataloguenode;
            m_TriggerSetDeviceAddress = triggersetdeviceaddress;
            m_Verbose = verbose;
        }

        protected override bool DoAction()
        {
            IQuaneVelProject project = Addin.UIKernel.QuaneVelKernel.Project;
            // A null ParentNode is passed as an empty parent id, which places the device at the
            // top. CatalogueNode must not be null.
            string id = project.EndAddProjectNodeFromCatalogue(project.BeginAddProjectNodeFromCatalogue("", ParentNode != null ? ParentNode.Id : "", CatalogueNode.Id, m_TriggerSetDeviceAddress, m_Verbose, null, null));
            // A null or empty id means the add gave no node. The method then returns false and
            // leaves NewDevice as it was.
            if (string.IsNullOrEmpty(id))
            {
                return false;
            }
            m_NewDevice = project.GetProjectNode(id);
            // Also returns false when the id cannot be resolved to a node.
            return m_NewDevice != null;
        }
    }
}
