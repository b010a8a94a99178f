/*
 * Wraps a scanned topology node for display. The constructor takes the node's first device-match
 * issue. It keeps only those catalogue matches the model can map to a catalogue item. The device
 * information text uses the first full match with the node tag appended, and otherwise the node's
 * extended device name.
 */
using PWID.Interfaces;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PWBaseAddin.TopologyScan.Classes;
using PWBaseAddin.TopologyScan.Classes.Issues;

namespace PWDCWPF.Classes.Data
{
    public class clsTopologyNodeItem
    {
        private clsIssueDeviceMatch m_DeviceMatch = null;
        private clsTopologyNode m_Node = null;
        private List<clsCatalogueMatch> m_MatchList = null;

        public clsTopologyNodeItem(clsModel model, clsTopologyNode node)
        {
            m_Node = node;
            m_MatchList = new List<clsCatalogueMatch>();
            // The issue list may be null; only the first clsIssueDeviceMatch found is used.
            if (m_Node.IssueList != null)
            {
                foreach (clsIssueBase issue in m_Node.IssueList)
                {
                    if (issue is clsIssueDeviceMatch dm)
                    {
                        m_DeviceMatch = dm;
                        break;
                    }
                }
            }
            if ((m_DeviceMatch != null) && (m_DeviceMatch.CatalogueMatchList.Count > 0))
            {
                foreach (clsCatalogueMatch match in m_DeviceMatch.CatalogueMatchList)
                {
                    // Matches whose catalogue node has no catalogue item in the model are dropped,
                    // so MatchList can be shorter than the issue's list.
                    if (model.GetCatalogueItem(match.CatalogueNode) != null)
                    {
                        m_MatchList.Add(match);
                    }
                }
            }

        }

        private string GetDeviceInformation(string tagseparator)
        {
            string match = "";
            foreach (clsCatalogueMatch m in m_MatchList)
            {
                // Only a value of 100 or more counts, and the loop stops at the first one.
                // Example: tag "TT101", name "Sensor", vendor "V" and separator "\n" give "Sensor
                // / V" with "Tag: TT101" on a second line.
                if (m.MatchValue >= 100)
                {
                    string tag = m_Node.Tag;
                    match = m.CatalogueNode.Name + " / " + m.CatalogueNode.Vendor;
                    if (string.IsNullOrEmpty(tag))
                    {
                        break;
                    }
                    match += tagseparator + "Tag: " + tag;
                    break;
                }
            }
            // With no match of 100 or more the text is still empty, so the node's extended device
            // name is shown.
            if(string.IsNullOrEmpty(match))
            {
                match = m_Node.ExtendedDeviceName;
            }

            return match;
        }

        public string DeviceAddress => m_Node.DeviceAddress;
        public string DeviceInformationMultiline => GetDeviceInformation("\n");

        public string DeviceInformationSingleline => GetDeviceInformation(" ");

        public clsIssueDeviceMatch DeviceMatch => m_DeviceMatch;
        public ReadOnlyCollection<clsIssueBase> IssueList => m_Node.IssueList;
        public List<clsCatalogueMatch> MatchList => m_MatchList;

        /// <summary>
        /// Requires the node to have a parent, since its project node is read directly.
        /// </summary>
        public IQuaneVelProjectNode ParentProjectNode => m_Node.Parent.ProjectNode;

        public clsTopologyNode TopologyNode => m_Node;
    }
}
