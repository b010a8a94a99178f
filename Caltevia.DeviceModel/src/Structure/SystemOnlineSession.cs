/*
 * Declares the online session's data object tree: a device setup container, a physical block, and
 * arrays of four VC transducer blocks, eight DI function blocks and four DO function blocks. After
 * the base decoration, Decorate gives each DI and DO function block a BiChannelIndex context
 * value, so that together the DI and DO blocks take the numbers 1 to 12 with no overlap.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using PrireLin.Frameworks.DataObjects.DataObjects.ConstraintsAndDependencies;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

using PrireLin.Frameworks.DataObjects;
using Caltevia.DeviceModel.DataObjects;

namespace Caltevia.DeviceModel.Structure
{
    public class SystemOnlineSession : ObtanorOnlineSessionBase
    {
       
        public DeviceSetupContainerOnline DeviceSetup;
        public PhysicalBlockOnline PhysicalBlock;

        [DataObjectContainerArray(4)]
        public VCTransducerBlockOnline[] VCTransducerBlock;

        [DataObjectContainerArray(8)]
        public DIFunctionBlockOnline[] DIFunctionBlock;

        [DataObjectContainerArray(4)]
        public DOFunctionBlockOnline[] DOFunctionBlock;

        // -------------------------------------------------------------------------
        // At the end of Decorate() the context named BiChannelIndex is set
        // for the binary input and output function blocks.
        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);

            for (int diFbIndex = 0; diFbIndex < DIFunctionBlock.Length; diFbIndex++)
            {
                // DI blocks fill the second and third slot of each group of three: indices 0 to 7
                // map to 2, 3, 5, 6, 8, 9, 11, 12.
                this.DIFunctionBlock[diFbIndex].SetContext("BiChannelIndex", diFbIndex / 2 * 3 + 2 + diFbIndex % 2);
            }

            for (int doFbIndex = 0; doFbIndex < DOFunctionBlock.Length; doFbIndex++)
            {
                // DO blocks fill the first slot of each group: indices 0 to 3 map to 1, 4, 7, 10.
                this.DOFunctionBlock[doFbIndex].SetContext("BiChannelIndex", doFbIndex * 3 + 1);
            }
        }
    }
}
