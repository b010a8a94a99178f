/*
 * Describes the online device model as a firmware update container, a physical block and
 * fixed-size arrays of AI function blocks and temperature transducer blocks. During decoration it
 * gives every tree node an index offset and a slot number.
 */
using PrireLin.Infrastructure;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;

using BrinoLin.BasicDataTypes;

using PrireLin.DataTypes;

using PrireLin.Frameworks.DataObjects.DefaultTrees;
using RalveZo.DeviceModel.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace RalveZo.DeviceModel.Structure
{   
    public class SystemOnlineDeviceModel : PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor.ObtanorOnlineDeviceModelBase 
    {
        public FirmwareUpdateContainer FirmwareUpdate;
		public PhysicalBlockOnlineDeviceModel PhysicalBlock;    
		/// <summary>
		/// The array lengths come from the attribute constants, and Decorate loops over whatever
		/// lengths result.
		/// </summary>
		[DataObjectContainerArray(RalveZoConst.AIFunctionBlockCount)]
		public AIFunctionBlockOnline[] AIFunctionBlock;    
		[DataObjectContainerArray(RalveZoConst.TempTransducerBlockCount)]
		public TempTransducerBlockOnline[] TempTransducerBlock;    

        public override void Decorate(string name,  bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);

			FirmwareUpdate.Treenode.SetContext("ObtanorIndexOffset", 16);
			FirmwareUpdate.Treenode.SetContext("ObtanorSlot", 0);

			PhysicalBlock.Treenode.SetContext("ObtanorIndexOffset", 16);
			PhysicalBlock.Treenode.SetContext("ObtanorSlot", 0);

			// All blocks share offset 16. AI blocks take slots from 1 upward and transducer blocks
			// from 9, so AIFunctionBlock[2] gets slot 3 and TempTransducerBlock[0] gets slot 9.
			for(int i0=0;i0<AIFunctionBlock.Length;i0++)
			{
			AIFunctionBlock[i0].Treenode.SetContext("ObtanorIndexOffset", 16);
			AIFunctionBlock[i0].Treenode.SetContext("ObtanorSlot", i0+1);

			}
			for(int i1=0;i1<TempTransducerBlock.Length;i1++)
			{
			TempTransducerBlock[i1].Treenode.SetContext("ObtanorIndexOffset", 16);
			TempTransducerBlock[i1].Treenode.SetContext("ObtanorSlot", i1+9);

			}
        }
    }
}
