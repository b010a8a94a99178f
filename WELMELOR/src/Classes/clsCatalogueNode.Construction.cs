using System.Collections.Generic;
using System.Xml;
using OEMFDTContainer.Runtime;
using PWID.Classes;

namespace WELMELOR.Classes
{
    /// <summary>
    /// Construction of a catalogue node from a device type of the container's DTM catalogue.
    /// </summary>
    public partial class clsCatalogueNode
    {
        /// <summary>
        /// A catalogue node for the device type devinfoentry under the catalogue id id (its CATID).
        /// </summary>
        public clsCatalogueNode(clsPWDO pwdo, IDeviceTypeInfoEntry devinfoentry, string id)
        {
            m_PWDO = pwdo;
            m_CCDeviceInfoEntry = devinfoentry;
            m_Id = id;
            m_LockObject = new object();
            m_PersDataCol = new Dictionary<string, string>();
            m_Visible = true;
            m_ClassificationDomain = "";
            m_Name = devinfoentry.Name;
            m_Vendor = devinfoentry.Vendor;
            m_DTMId = devinfoentry.DTM != null ? devinfoentry.DTM.Name : devinfoentry.Name;
            m_SupportedProtocollCol = new List<QuaneVelProtocol>();
            m_RequiredProtocollCol = new List<QuaneVelProtocol>();
            // The device type's bus categories (FDT DtmDeviceType): each one it supports or requires.
            XmlDocument fdtxml = new XmlDocument();
            if (!string.IsNullOrEmpty(devinfoentry.FDTXml))
            {
                fdtxml.LoadXml(devinfoentry.FDTXml);
            }
            foreach (XmlElement bus in fdtxml.SelectNodes("//*[local-name()='BusCategory']"))
            {
                foreach (XmlElement communication in bus.SelectNodes("*[local-name()='CommunicationTypeEntry']"))
                {
                    (communication.GetAttribute("communicationType") == "required" ? m_RequiredProtocollCol : m_SupportedProtocollCol).Add(new QuaneVelProtocol(bus.GetAttribute("busCategory"), bus.GetAttribute("busCategoryName")));
                }
            }
            m_ClassificationCol = new List<QuaneVelClassification>();
            foreach (IClassificationEntry classification in devinfoentry.Classifications)
            {
                m_ClassificationCol.Add(new QuaneVelClassification(classification.Classification));
            }
            m_DtmBehavior = pwdo.GetDtmBehavior(this);
        }

        /// <summary>
        /// A stand-in catalogue node for a stored device whose DTM is no longer installed: it
        /// carries name and vendor only, so the project node can still be created.
        /// </summary>
        public clsCatalogueNode(clsPWDO pwdo, string name, string vendor)
        {
            m_PWDO = pwdo;
            m_Id = IxmeLix5.clsGuid.GetGuid(false);
            m_LockObject = new object();
            m_PersDataCol = new Dictionary<string, string>();
            m_Visible = true;
            m_ClassificationDomain = "";
            m_Name = name;
            m_Vendor = vendor;
            m_DTMId = name;
            m_SupportedProtocollCol = new List<QuaneVelProtocol>();
            m_RequiredProtocollCol = new List<QuaneVelProtocol>();
            m_ClassificationCol = new List<QuaneVelClassification>();
            m_DtmBehavior = pwdo.GetDtmBehavior(this);
        }

        internal string Name
        {
            get { return m_Name; }
        }

        internal string DTMId
        {
            get { return m_DTMId; }
        }
    }
}
