/*
 * Gives channel duplication access to one physical block, arrays of AI function blocks and
 * temperature transducer blocks, and a data-object tree node.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using RalveZo.DeviceModel.DataObjects;


namespace RalveZo.DeviceModel.DataObjects
{
    /// <summary>
    /// Container interface for a channel duplicator.
    /// </summary>
    public interface IChannelDuplicatorContainer
    {
        PhysicalBlockOffline PhysicalBlock { get; }
        AIFunctionBlockOffline[] AIFunctionBlock { get; }
        TempTransducerBlockOffline[] TempTransducerBlock { get; }
        IDataObjectTreeNode Treenode { get; }
    }
}
