/*
 * Provides a read-only row for a channel list: its 1-based position, the node's device name, and
 * the captions of its child nodes.
 */
using IxmeLix.WPF.Classes.ViewModel;
using PWID.Interfaces;
using PWID.Enumerations;

namespace WELMELOR.Classes.ViewModel
{
    /// <summary>
    /// View model of channel.
    /// </summary>
    internal class clsVMChannelNode : clsVMBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public clsVMChannelNode(int position, IQuaneVelProjectNode node)
        {
            // The values are copied once in the constructor, so later changes to the node are not
            // reflected in the row.
            this.Position = position;
            this.Name = node.DeviceName;
            string assigned = "";
            foreach (var assign in node.Children)
            {
                // Captions are joined with "; ". For example, children A and B give "A; B", and a
                // node with no children gives an empty string.
                assigned += (assigned != "" ? "; " : "") + assign.Caption;
            }
            this.AssignedTo= assigned;
        }

        /// <summary>
        /// Position.
        /// </summary>
        public int Position { get; private set; }

        /// <summary>
        /// Name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// AssignedTo.
        /// </summary>
        public string AssignedTo { get; private set; }

    }

}
