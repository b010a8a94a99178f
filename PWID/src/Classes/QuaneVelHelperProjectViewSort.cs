/*
 * Orders project nodes for a project view. It builds one text key per node from the fields the
 * sort type names, and a SortedList keeps the nodes in ascending key order. Each key puts the sort
 * field first and the node's Id last, joined with underscores. The result is the list's Values,
 * and an empty input gives an empty list.
 */
using System.Collections.Generic;
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWID.Classes
{
    public static class QuaneVelHelperProjectViewSort
    {
        public static IList<IQuaneVelProjectNode> GetSortedList(QuaneVelEnumProjectViewSort sorttype, IList<IQuaneVelProjectNode> nodelist)
        {
            var sortedlist = new SortedList<string, IQuaneVelProjectNode>();
            foreach (var node in nodelist)
            {
                string guid = "";
                switch (sorttype)
                {
                    case QuaneVelEnumProjectViewSort.Address:
                        guid = node.Address + "_" + node.Tagname + "_" + node.DeviceName + "_" + node.Id;
                        break;
                    case QuaneVelEnumProjectViewSort.Channel:
                        // A node with no parents gets an empty channel part, so its key starts
                        // with an underscore, for example "_TT1_Pump_7".
                        if (node.Parents.Count > 0)
                        {
                            guid = node.Parents[0].Caption;
                        }
                        guid = guid + "_" + node.Tagname + "_" + node.DeviceName + "_" + node.Id;
                        break;
                    case QuaneVelEnumProjectViewSort.DeviceName:
                        guid = node.DeviceName + "_" + node.Tagname + "_" + node.Id;
                        break;
                    // TopologyIndependent and any unlisted value sort like Tagname: Tagname "TT1",
                    // Address "5", DeviceName "Pump" and Id "7" give the key "TT1_5_Pump_7".
                    case QuaneVelEnumProjectViewSort.Tagname:
                    default:
                        guid = node.Tagname + "_" + node.Address + "_" + node.DeviceName + "_" + node.Id;
                        break;
                }
                // Keys compare as text, so address "10" sorts before "9". Add throws
                // ArgumentException when two nodes build the same key, so the whole call fails.
                sortedlist.Add(guid, node);
            }
            return sortedlist.Values;
        }
    }
}
