/*
 * Stores byte arrays by project name and id in a two-level tree under the persistent data item:
 * one ContainerData child, then one child per project name, then one item per id.
 * SetPersistentDataItem must be called before any read, write or delete, or those calls throw
 * InvalidOperationException. Every access to the tree takes one shared lock. Dispose only drops
 * references.
 */
using System;
using IxmeLix5;
using OEMFDTContainer.Runtime;
using PWID.Interfaces;

namespace WELMELOR.DbAdapter
{
    /// <summary>
    /// The project database that PWDO hands to the FDT container runtime (IEnvironment.Database):
    /// the runtime's streams (project index, DTM instance data) are kept as items of PWDO's
    /// persistent data item, so they are saved and loaded with the frame's project.
    /// </summary>
    internal class DBAdapter2 : IDBAdapter2
    {
        /// <summary>
        /// Name of the child item that groups all project items.
        /// </summary>
        private const string CCONTAINERDATA = "ContainerData";

        private IRuntimeFrame m_RuntimeFrame;
        private IQuaneVelKernel m_Kernel;
        private clsLanguage m_Language;
        private string m_CatalogueFile;
        private IQuaneVelPersistentDataItem m_PersistentDataItem;
        /// <summary>
        /// Guards m_PersistentDataItem and the tree below it; SetPersistentDataItem and the three
        /// interface methods all take it.
        /// </summary>
        private readonly object m_LockObject = new object();

        internal DBAdapter2(IRuntimeFrame runtimeframe, IQuaneVelKernel kernel, clsLanguage language, string cataloguefile)
        {
            m_RuntimeFrame = runtimeframe;
            m_Kernel = kernel;
            m_Language = language;
            m_CatalogueFile = cataloguefile;
        }

        /// <summary>The catalogue file of the container (PWFDTCONTAINER.CAT under the common settings).</summary>
        public string CatalogueFile
        {
            get { return m_CatalogueFile; }
        }

        /// <summary>
        /// May be called again to switch to another tree; later calls then work on the new one.
        /// </summary>
        internal void SetPersistentDataItem(IQuaneVelPersistentDataItem persistentdataitem)
        {
            lock (m_LockObject)
            {
                m_PersistentDataItem = persistentdataitem;
            }
        }

        /// <summary>
        /// Walks from ContainerData to the project. With create false it returns null if either
        /// level is missing. With create true it adds each missing level with a null value. Callers
        /// already hold the lock.
        /// </summary>
        private IQuaneVelPersistentDataItem GetProjectItem(string projectname, bool create)
        {
            if (m_PersistentDataItem == null)
            {
                throw new InvalidOperationException("No persistent data item set");
            }
            IQuaneVelPersistentDataItem container = m_PersistentDataItem.GetItem(CCONTAINERDATA);
            if (container == null)
            {
                if (!create)
                {
                    return null;
                }
                container = m_PersistentDataItem.AddItem(CCONTAINERDATA, null);
            }
            IQuaneVelPersistentDataItem project = container.GetItem(projectname);
            if (project == null && create)
            {
                project = container.AddItem(projectname, null);
            }
            return project;
        }

        byte[] IDBAdapter2.ReadData(string projectName, string id)
        {
            lock (m_LockObject)
            {
                // A missing container, project or id each yield null rather than an exception.
                IQuaneVelPersistentDataItem item = GetProjectItem(projectName, false)?.GetItem(id);
                // A stored value that is not a byte array also reads as null.
                return item?.Value as byte[];
            }
        }

        void IDBAdapter2.WriteData(string projectName, string id, byte[] data)
        {
            lock (m_LockObject)
            {
                // The first write for a new project creates both the container and the project
                // level.
                IQuaneVelPersistentDataItem project = GetProjectItem(projectName, true);
                IQuaneVelPersistentDataItem item = project.GetItem(id);
                // The first write adds the item and later writes overwrite its value, so a project
                // holds one item per id.
                if (item == null)
                {
                    project.AddItem(id, data);
                }
                else
                {
                    item.Value = data;
                }
            }
        }

        void IDBAdapter2.DeleteData(string projectName, string id)
        {
            lock (m_LockObject)
            {
                // If the project is missing, this does nothing and creates no levels.
                GetProjectItem(projectName, false)?.RemoveItem(id);
            }
        }

        /// <summary>
        /// After this, reads, writes and deletes throw InvalidOperationException because the
        /// persistent data item is null.
        /// </summary>
        public void Dispose()
        {
            m_PersistentDataItem = null;
            m_RuntimeFrame = null;
            m_Kernel = null;
            m_Language = null;
        }
    }
}
