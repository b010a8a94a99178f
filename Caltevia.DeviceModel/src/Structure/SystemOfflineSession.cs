/*
 * Offline session that holds the device setup, physical block, channel assignment and the
 * transducer and binary function block arrays. After base decoration it tags each DI and DO
 * function block with a BiChannelIndex context. The two numberings interleave, so in each group of
 * three channels the DO block takes the first and DI blocks the other two.
 */
using Caltevia.DeviceModel.DataObjects;
using PhysicalBlockOffline = Caltevia.DeviceModel.DataObjects.PhysicalBlockOffline;
using DIFunctionBlockOffline = Caltevia.DeviceModel.DataObjects.DIFunctionBlockOffline;
using DOFunctionBlockOffline = Caltevia.DeviceModel.DataObjects.DOFunctionBlockOffline;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;

namespace Caltevia.DeviceModel.Structure
{
  public class SystemOfflineSession : ObtanorOfflineSessionBase
  {
    public DeviceSetupContainerOffline DeviceSetup;
    public PhysicalBlockOffline PhysicalBlock;
    public ChannelAssignment ChannelAssignment;
    [DataObjectContainerArray(4)]
    public VCTransducerBlockOffline[] VCTransducerBlock;
    /// <summary>
    /// With eight DI and four DO blocks, the Decorate loops cover channels 1 to 12, each exactly
    /// once.
    /// </summary>
    [DataObjectContainerArray(8)]
    public DIFunctionBlockOffline[] DIFunctionBlock;
    [DataObjectContainerArray(4)]
    public DOFunctionBlockOffline[] DOFunctionBlock;

    public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
    {
      // The base call comes before the loops that read the block arrays.
      base.Decorate(name, forceInternal, initializationFinished, isSession);
      // Maps each DI block to a binary-input channel, skipping every third channel: indices 0..7
      // give 2,3,5,6,8,9,11,12.
      for (int index = 0; index < this.DIFunctionBlock.Length; ++index)
        this.DIFunctionBlock[index].SetContext("BiChannelIndex", index / 2 * 3 + 2 + index % 2);
      // DO blocks take the skipped channels: indices 0..3 give 1,4,7,10.
      for (int index = 0; index < this.DOFunctionBlock.Length; ++index)
        this.DOFunctionBlock[index].SetContext("BiChannelIndex", index * 3 + 1);
    }
  }
}
