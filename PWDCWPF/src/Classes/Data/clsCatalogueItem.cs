/*
 * Wraps a catalogue node with its data-file info for display, exposing the node name as caption
 * and the node icon as a WPF image. The communication subclass also decides, at construction,
 * whether the node can be scanned. On first read it builds the list of catalogue devices that can
 * sit below the node. A device fits when one of this node's supported protocol ids equals one of
 * the device's required protocol ids, taken from the state machine model.
 */
using PWDCWPF.Classes.Data.DataFile;
using PWDCWPF.Classes.Extensions;
using PWID.Classes;
using PWID.Interfaces;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media;

namespace PWDCWPF.Classes.Data
{
    public class clsCatalogueItem
    {
        public readonly IQuaneVelCatalogueNode CatalogueNode;
        public readonly clsDataFileCatalogueItem PWDCInfo;
        public clsCatalogueItem(IQuaneVelCatalogueNode catnod, clsDataFileCatalogueItem pwdcinfo)
        {
            CatalogueNode = catnod;
            PWDCInfo = pwdcinfo;

        }



        public string Caption
        {
            get
            {
                return CatalogueNode.Name;
            }
        }

        /// <summary>
        /// The GDI icon is converted again on each read, so every call creates a new image; a node
        /// without an icon yields null.
        /// </summary>
        public ImageSource DeviceIcon
        {
            get
            {
                ImageSource imgsrc = null;
                Icon icon = CatalogueNode.Icon;
                if (icon != null)
                {
                    imgsrc = icon.ToImageSource();
                }
                return imgsrc;
            }
        }
    }


    public class clsCatalogueItemCommunication : clsCatalogueItem
    {
        /// <summary>
        /// Starts as true; the constructor clears it only when the node has no DTM root path.
        /// </summary>
        public readonly bool Scanable = true;

        private clsStateMachine m_StateMachine;
        /// <summary>
        /// Null until DeviceList is first read, then cached and never rebuilt, so later changes to
        /// the model's device list do not show up here.
        /// </summary>
        private List<clsCatalogueItem> m_DeviceList = null;
        public clsCatalogueItemCommunication(IQuaneVelCatalogueNode catnod, clsDataFileCatalogueItem pwdcinfo, IQuaneVelSystemInformation pwinf, clsStateMachine statemachine)
            : base(catnod, pwdcinfo)
        {
            m_StateMachine = statemachine;
            // A node with a DTM root path stays scanable. Otherwise it becomes scanable only if
            // either transformation-file lookup returns a non-empty path for at least one
            // supported protocol.
            if (string.IsNullOrEmpty(catnod.DtmRootPath))
            {
                Scanable = false;
                foreach (QuaneVelProtocol protocol in catnod.SupportedProtocols)
                {
                    // check if there is an FDT121 xsl transformation file on the PC -> device is scanable
                    if (!string.IsNullOrEmpty(PWBaseAddin.TopologyScan.Classes.Actions.clsActionScanFDT121.GetFDT121XslTransformationFile(protocol.Id, pwinf)) || !string.IsNullOrEmpty(PWBaseAddin.TopologyScan.Classes.Actions.clsActionScanFDT121.GetFDT12XslTransformationFile(protocol.Id, pwinf)))
                    {
                        Scanable = true;
                        break;
                    }
                }
            }
        }
        public List<clsCatalogueItem> DeviceList
        {
            get
            {
                if (m_DeviceList == null)
                {
                    // A SortedList keeps its entries ordered by key, so the final list is ordered
                    // by the composite name-vendor-version-DTMId string.
                    SortedList<string, clsCatalogueItem> unsortedlist = new SortedList<string, clsCatalogueItem>();
                    foreach (clsCatalogueItem cat in m_StateMachine.Model.CatalogueDeviceList)
                    {
                        bool found = false;
                        // Both loops break at the first pair of equal protocol ids, so one shared
                        // protocol is enough for a device to qualify.
                        foreach (QuaneVelProtocol protocol1 in CatalogueNode.SupportedProtocols)
                        {
                            foreach (QuaneVelProtocol protocol2 in cat.CatalogueNode.RequiredProtocols)
                            {
                                if (protocol1.Id == protocol2.Id)
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (found)
                            {
                                break;
                            }
                        }
                        if (found)
                        {
                            // Devices with identical name, vendor, version and DTMId collapse into
                            // the first one met; e.g. two entries both keyed "Sensor V 1.0 D1"
                            // leave only the first in the list.
                            string name = cat.CatalogueNode.Name + " " + cat.CatalogueNode.Vendor + " " + cat.CatalogueNode.Version + " " + cat.CatalogueNode.DTMId;
                            if (!unsortedlist.ContainsKey(name))
                            {
                                unsortedlist.Add(name, cat);
                            }
                        }
                    }
                    m_DeviceList = new List<clsCatalogueItem>(unsortedlist.Values);
                }
                return m_DeviceList;
            }
        }
    }
}
