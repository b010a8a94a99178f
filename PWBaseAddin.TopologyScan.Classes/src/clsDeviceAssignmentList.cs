using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using PWID.Classes;
using PWID.Interfaces;

namespace PWBaseAddin.TopologyScan.Classes
{
    /// <summary>
    /// One entry of the device assignment list: the identification (semantic id list) of a scanned
    /// device type and the catalogue DTM that the user assigned to it.
    /// </summary>
    public class clsDeviceAssignment : PWBaseAddin.BaseClasses.clsPWBaseClass
    {
        public clsDeviceAssignment(clsSemanticIdList idlist, IQuaneVelCatalogueNode cataloguenode)
        {
            IdList = idlist;
            CatalogueNode = cataloguenode;
        }

        public clsSemanticIdList IdList { get; private set; }

        public IQuaneVelCatalogueNode CatalogueNode { get; private set; }
    }

    /// <summary>
    /// The device assignment list of the topology scan: which catalogue DTM stands for a scanned
    /// device identification. It is kept in DeviceAssignmentList.xml in the common settings folder;
    /// entries whose DTM is no longer in the catalogue are dropped on reading.
    /// </summary>
    public class clsDeviceAssignmentList : PWBaseAddin.BaseClasses.clsPWBaseClass
    {
        public const string CFILENAME = "DeviceAssignmentList.xml";

        private readonly string m_FileName;
        private readonly ReadOnlyCollection<IQuaneVelCatalogueNode> m_Catalogue;
        private List<clsDeviceAssignment> m_List = new List<clsDeviceAssignment>();

        public clsDeviceAssignmentList(string path, ReadOnlyCollection<IQuaneVelCatalogueNode> catalogue)
        {
            m_FileName = Path.Combine(path ?? "", CFILENAME);
            m_Catalogue = catalogue;
            LoadList();
        }

        protected override bool Dispose(bool disposing)
        {
            if (disposing && m_List != null)
            {
                m_List.Clear();
            }
            m_List = null;
            return base.Dispose(disposing);
        }

        public List<clsDeviceAssignment> List
        {
            get { return m_List; }
        }

        /// <summary>
        /// Assigns the DTM to the device identification; an entry of the same device is replaced.
        /// </summary>
        public void Add(clsSemanticIdList idlist, IQuaneVelCatalogueNode cataloguenode)
        {
            Remove(idlist);
            m_List.Add(new clsDeviceAssignment(idlist, cataloguenode));
        }

        public void Remove(clsSemanticIdList idlist)
        {
            m_List.RemoveAll(item => item.IdList.IsEqualDevice(idlist));
        }

        /// <summary>
        /// The DTM assigned to the device identification, or null.
        /// </summary>
        public IQuaneVelCatalogueNode GetCatalogueNode(clsSemanticIdList idlist)
        {
            foreach (clsDeviceAssignment item in m_List)
            {
                if (item.IdList.IsEqualDevice(idlist))
                {
                    return item.CatalogueNode;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the list to its file: one Assignment element a device, naming the DTM by its
        /// catalogue id and the protocol, holding the device identification.
        /// </summary>
        public void SaveList()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("DeviceAssignmentList");
            doc.AppendChild(root);
            foreach (clsDeviceAssignment item in m_List)
            {
                XmlElement elem = doc.CreateElement("Assignment");
                elem.SetAttribute("Dtm", item.CatalogueNode.Id);
                if (item.IdList.ProtocolList.Count > 0)
                {
                    elem.SetAttribute("ProtocolId", item.IdList.ProtocolList[0].Id);
                    elem.SetAttribute("ProtocolName", item.IdList.ProtocolList[0].Name);
                }
                XmlDocument ident = new XmlDocument();
                ident.LoadXml(item.IdList.GetXml());
                elem.AppendChild(doc.ImportNode(ident.DocumentElement, true));
                root.AppendChild(elem);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(m_FileName));
            doc.Save(m_FileName);
        }

        private void LoadList()
        {
            if (!File.Exists(m_FileName))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(m_FileName);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                XmlElement elem = node as XmlElement;
                if (elem == null || elem.LocalName != "Assignment")
                {
                    continue;
                }
                IQuaneVelCatalogueNode cataloguenode = FindCatalogueNode(elem.GetAttribute("Dtm"));
                if (cataloguenode == null)
                {
                    continue;
                }
                QuaneVelProtocol protocol = elem.HasAttribute("ProtocolId") ? new QuaneVelProtocol(elem.GetAttribute("ProtocolId"), elem.GetAttribute("ProtocolName")) : null;
                m_List.Add(new clsDeviceAssignment(new clsSemanticIdList(elem, protocol), cataloguenode));
            }
        }

        private IQuaneVelCatalogueNode FindCatalogueNode(string id)
        {
            if (m_Catalogue != null)
            {
                foreach (IQuaneVelCatalogueNode item in m_Catalogue)
                {
                    if (string.Equals(item.Id, id, StringComparison.OrdinalIgnoreCase))
                    {
                        return item;
                    }
                }
            }
            return null;
        }
    }
}
