/*
 * Sort orders for the project view; each Description attribute holds the text shown for it.
 */
using System.ComponentModel;

namespace PWID.Enumerations
{
    public enum QuaneVelEnumProjectViewSort
    {
        [Description("Tagname")]
        Tagname,

        [Description("Address")]
        Address,

        [Description("Channel")]
        Channel,

        [Description("Device name")]
        DeviceName,

        /// <summary>
        /// GetSortedList has no case for this value and sorts it like Tagname.
        /// </summary>
        [Description("Topology independent")]
        TopologyIndependent
    }
}
