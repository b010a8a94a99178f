/*
 * Online device model that holds the firmware-update, physical, transducer and DI/DO function
 * blocks. During decoration it tags each block's tree node with an Obtanor index offset and slot
 * number, after the base decoration has run.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
namespace Caltevia.DeviceModel.Structure
{
    public class SystemOnlineDeviceModel : ObtanorOnlineDeviceModelBase
    {
        public Caltevia.DeviceModel.DataObjects.FirmwareUpdateContainer FirmwareUpdate;
        public Caltevia.DeviceModel.DataObjects.PhysicalBlockOnline PhysicalBlock;
        /// <summary>
        /// The attribute gives an array count of 4 here, 8 for DI and 4 for DO; the slot ranges
        /// below assume those counts.
        /// </summary>
        [DataObjectContainerArray(4)]
        public Caltevia.DeviceModel.DataObjects.VCTransducerBlockOnline[] VCTransducerBlock;
        [DataObjectContainerArray(8)]
        public Caltevia.DeviceModel.DataObjects.DIFunctionBlockOnline[] DIFunctionBlock;
        [DataObjectContainerArray(4)]
        public Caltevia.DeviceModel.DataObjects.DOFunctionBlockOnline[] DOFunctionBlock;
        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);
            // Every block gets index offset 16; only the slot differs. The firmware update and the
            // physical block share slot 0.
            FirmwareUpdate.Treenode.SetContext("ObtanorIndexOffset", 16);
            FirmwareUpdate.Treenode.SetContext("ObtanorSlot", 0);
            PhysicalBlock.Treenode.SetContext("ObtanorIndexOffset", 16);
            PhysicalBlock.Treenode.SetContext("ObtanorSlot", 0);
            for (int i = 0; i < VCTransducerBlock.Length; i++)
            {
                VCTransducerBlock[i].Treenode.SetContext("ObtanorIndexOffset", 16);
                // Transducer block i gets slot 13 + i, so four entries take slots 13 to 16.
                VCTransducerBlock[i].Treenode.SetContext("ObtanorSlot", (13 + i));
            }
            for (int i = 0; i < DIFunctionBlock.Length; i++)
            {
                DIFunctionBlock[i].Treenode.SetContext("ObtanorIndexOffset", 16);
                // Example: DIFunctionBlock[2] gets 5 + 2 = 7. Eight entries cover slots 5 to 12.
                DIFunctionBlock[i].Treenode.SetContext("ObtanorSlot", (5 + i));
            }
            for (int i = 0; i < DOFunctionBlock.Length; i++)
            {
                DOFunctionBlock[i].Treenode.SetContext("ObtanorIndexOffset", 16);
                // DO blocks start at slot 1, so four entries take 1 to 4, just below the DI range.
                DOFunctionBlock[i].Treenode.SetContext("ObtanorSlot", (1 + i));
            }
        }
    }
}
