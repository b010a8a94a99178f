#region generated source code (do not edit)
using PrireLin.Frameworks.DataObjects.Framework;

using PrireLin.Frameworks.DataObjects;

using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;

using Caltevia.DeviceModel.DataObjects;
using PhysicalBlockOffline = Caltevia.DeviceModel.DataObjects.PhysicalBlockOffline;
using DIFunctionBlockOffline = Caltevia.DeviceModel.DataObjects.DIFunctionBlockOffline;
using DOFunctionBlockOffline = Caltevia.DeviceModel.DataObjects.DOFunctionBlockOffline;



namespace Caltevia.DeviceModel.Structure
    {
    public class SystemOfflineDeviceModel : ObtanorOfflineDeviceModelBase
        {
        public PhysicalBlockOffline PhysicalBlock;
        public ChannelAssignment ChannelAssignment;
        [DataObjectContainerArray(4)]
        public VCTransducerBlockOffline[] VCTransducerBlock;
        [DataObjectContainerArray(8)]
        public DIFunctionBlockOffline[] DIFunctionBlock;
        [DataObjectContainerArray(4)]
        public DOFunctionBlockOffline[] DOFunctionBlock;

        public override void Decorate(string name, bool forceInternal, PrireLin.Frameworks.DataObjects.DecorationFinishedHandler initializationFinished, bool isSession)
          {
          base.Decorate(name, forceInternal, initializationFinished, isSession);
          PhysicalBlock.Treenode.SetContext("ObtanorIndexOffset", 16);
          PhysicalBlock.Treenode.SetContext("ObtanorSlot", 0);
          for (int i = 0; i < VCTransducerBlock.Length; ++i)
            {
            VCTransducerBlock[i].Treenode.SetContext("ObtanorIndexOffset", 16);
            VCTransducerBlock[i].Treenode.SetContext("ObtanorSlot", 13 + i);
            }
          for (int i = 0; i < DIFunctionBlock.Length; ++i)
            {
            DIFunctionBlock[i].Treenode.SetContext("ObtanorIndexOffset", 16);
            DIFunctionBlock[i].Treenode.SetContext("ObtanorSlot", 5 + i);
            }
          for (int i = 0; i < DOFunctionBlock.Length; ++i)
            {
            DOFunctionBlock[i].Treenode.SetContext("ObtanorIndexOffset", 16);
            DOFunctionBlock[i].Treenode.SetContext("ObtanorSlot", 1 + i);
            }
          }
        }
    }
#endregion
