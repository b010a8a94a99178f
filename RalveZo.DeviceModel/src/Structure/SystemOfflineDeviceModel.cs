using System;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;

using RalveZo.DeviceModel.DataObjects;

using PhysicalBlockOffline = RalveZo.DeviceModel.DataObjects.PhysicalBlockOffline;


namespace RalveZo.DeviceModel.Structure
{
    /// <summary>
    /// Offline device model that holds all FBs supported by device.
    /// Do not instantiate the FBs here, here only the slot is decorated, the base class will instantiate the FBs and the containers for the offline DevModel.
    /// </summary>
    public class SystemOfflineDeviceModel : ObtanorOfflineDeviceModelBase
    {

        public PhysicalBlockOffline PhysicalBlock;

        /// <summary>Array of AI function blocks.</summary>
        [DataObjectContainerArray(RalveZoConst.AIFunctionBlockCount)]
        public AIFunctionBlockOffline[] AIFunctionBlock;

        /// <summary>Array of temperature transducer blocks.</summary>
        [DataObjectContainerArray(RalveZoConst.TempTransducerBlockCount)]
        public TempTransducerBlockOffline[] TempTransducerBlock;

        /// <summary>Channel Assignment.</summary>
        public ChannelAssignment ChannelAssignment;



        /// <summary>
        /// Slot numbering: physical block in slot 0, AI blocks in slots 1 to 8, transducer blocks
        /// in slots 9 to 16, all with index offset 16.
        /// </summary>
        public override void Decorate(string name, bool forceInternal, PrireLin.Frameworks.DataObjects.DecorationFinishedHandler initializationFinished, bool isSession)
        {
            // The base class creates the blocks, so the context can only be set after this call.
            base.Decorate(name, forceInternal, initializationFinished, isSession);

            // Physical Block
            PhysicalBlock.Treenode.SetContext("ObtanorIndexOffset", 16);
            PhysicalBlock.Treenode.SetContext("ObtanorSlot", 0);

            // AI Function Block
            for (int i = 0; i < AIFunctionBlock.Length; i++)
            {
                AIFunctionBlock[i].Treenode.SetContext("ObtanorIndexOffset", 16);
                // Slot is i + 1 so AI blocks start right after the physical block in slot 0.
                AIFunctionBlock[i].Treenode.SetContext("ObtanorSlot", i + 1);
            }

            // Temp Transducer Block
            for (int i = 0; i < TempTransducerBlock.Length; i++)
            {
                TempTransducerBlock[i].Treenode.SetContext("ObtanorIndexOffset", 16);
                // Slot is i + 9 so transducer blocks follow the eight AI slots; changing the AI
                // array size would make them overlap.
                TempTransducerBlock[i].Treenode.SetContext("ObtanorSlot", i + 9);
            }

        }

    }
}
