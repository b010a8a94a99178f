using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.BasicDataObjects.Framework.Publishing;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.DesignByContract;
using static PrireLin.Services.ProtocolSpecific.Obtanor.ObtanorTypes;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PrireLin.Frameworks.FdtParametersAdapter.Obtanor
{
	/// <summary>
	/// Obtanor modular slave data set with support to create and read process channels
	/// </summary>
	public abstract class ObtanorSlaveWithProcessChannelsDataset : ObtanorSlaveDataset
	{
		/// <summary>
		/// Contains all device slots
		/// </summary>
		protected internal abstract ObtanorDeviceSlotBase[] DeviceSlots { get; }
		/// <summary>
		/// The abbreviation of the device
		/// <para>Used for creating a DeviceConfigData byte stream</para>
		/// </summary>
		protected internal abstract string DeviceAbbr { get; }

		/// <summary>
		/// Filled from the module configuration in Initialize; it stays empty until then.
		/// </summary>
		internal DeviceTypeInformation DeviceTypeInformation = new DeviceTypeInformation();

		/// <summary>
		/// Represents if communication is allowed
		/// </summary>
		public BooleanDataObject CommunicationAllowed;

		/// <summary>
		/// Represents if process data access is protected by channel assignment
		/// </summary>
		public BooleanDataObject ProtectedByChannelAssignment;
		
		/// <summary>
		/// The list of processChannels which consists of input and output parameters
		/// </summary>
		public StringArrayDataObject DynamicProcessChannels;

		/// <summary>
		/// Initialize the data set
		/// </summary>
		public override void Initialize(StaticMainPortBase mainPort)
		{
			base.Initialize(mainPort);

			IDictionary moduleConfig = mainPort.ModuleConfig;

			// Each value is cast to string, so a non-string configuration entry throws; a missing
			// key gives null.
			DeviceTypeInformation.DeviceVersion = (string)moduleConfig["DeviceTypeInfo_DeviceVersion"];
			DeviceTypeInformation.DeviceVendor = (string)moduleConfig["DeviceTypeInfo_DeviceVendor"];
			DeviceTypeInformation.DeviceName = (string)moduleConfig["DeviceTypeInfo_DeviceName"];
			DeviceTypeInformation.DeviceDate = (string)moduleConfig["DeviceTypeInfo_DeviceDate"];
		}

		/// <summary>
		/// Post decorate callback 
		/// </summary>
		public override void DecorationFinished()
		{
			// One subscriber serves all slots, so a change in any slot rebuilds the data for every
			// slot.
			SyncMethodSubscriber subscriber = new SyncMethodSubscriber(PluggedModuleChanged);
			for(int i = 0; i < DeviceSlots.Length; i++)
				DeviceSlots[i].PluggedModule.AddListeningSubscriber(subscriber);

			// Function blocks must be assigned before the channel list is built, because the
			// channels are built from them.
			UpdateAssignedFunctionBlocks();
			UpdateProcessChannelList();

			base.DecorationFinished();
		}

		private void PluggedModuleChanged(object sender, IBasicPublishingReasons reason, object argument)
		{
			if (reason.ValueChanged)
			{
				UpdateAssignedFunctionBlocks();

				// reset bus parameter set, so device derived style and addAddr flag can be considered
				UpdateSlaveBusParameterSet(false);

				UpdateProcessChannelList();
			}
		}

		private void UpdateAssignedFunctionBlocks()
		{
			for (int i = 0; i < DeviceSlots.Length; i++)
			{
				var deviceSlot = DeviceSlots[i];
				// Standard function block ids are tried first, then the slot's custom blocks; an
				// id known to neither fails the contract check.
				PAFunctionBlock pafb = PAFunctionBlock.FromIdentifer((uint)deviceSlot.PluggedModule.Value);
				if (pafb == null)
				{
					pafb = deviceSlot.GetCustomFunctionBlock((uint)deviceSlot.PluggedModule.Value);
					if (pafb == null)
						DbC.Fail(this, "Unknown function block ID");
				}
				deviceSlot.AssignedFunctionBlock = pafb;
			}
		}

		private void UpdateProcessChannelList()
		{
			List<string> channelIdentifiers = new List<string>();

			// Input and output offsets accumulate separately across slots. Example: if slot 1 has
			// 5 output bytes, slot 2's outputs begin at offset 5.
			int dynamicInputDataIndex = 0;
			int dynamicOutputDataIndex = 0;

			for (int i = 0; i < DeviceSlots.Length; i++)
			{
				var deviceSlot = DeviceSlots[i];
				// Channels are rebuilt from scratch each time, so stale channels from a previously
				// plugged module disappear.
				deviceSlot.ProcessChannels.Clear();
				for (int j = 0; j < deviceSlot.AssignedFunctionBlock.OutputData.Fields.Count; j++)
				{
					ProcessChannel channel = new ProcessChannel(
						i + 1,
						deviceSlot.Tag.Value,
						deviceSlot.AssignedFunctionBlock,
						deviceSlot.AssignedFunctionBlock.OutputData.Fields[j],
						dynamicOutputDataIndex);
					deviceSlot.ProcessChannels.Add(channel);
					channelIdentifiers.Add(channel.Identifier);
				}
				// The offset advances by the data length in bytes, not by the number of fields,
				// and every field of a slot gets the slot's start offset.
				dynamicOutputDataIndex = dynamicOutputDataIndex + deviceSlot.AssignedFunctionBlock.OutputData.Length;

				for (int j = 0; j < deviceSlot.AssignedFunctionBlock.InputData.Fields.Count; j++)
				{
					ProcessChannel channel = new ProcessChannel(
						i + 1,
						deviceSlot.Tag.Value,
						deviceSlot.AssignedFunctionBlock,
						deviceSlot.AssignedFunctionBlock.InputData.Fields[j],
						dynamicInputDataIndex);
					deviceSlot.ProcessChannels.Add(channel);
					channelIdentifiers.Add(channel.Identifier);
				}
				dynamicInputDataIndex = dynamicInputDataIndex + deviceSlot.AssignedFunctionBlock.InputData.Length;
			}

			// The published list holds each slot's outputs first, then its inputs, in slot order.
			this.DynamicProcessChannels.Value = channelIdentifiers.ToArray();

			// run transaction handling
			ToplevelTreenode.TransactionFinished();
		}

		/// <summary>
		/// Gets the byte stream of the generated auto-cfg <see cref="DeviceSlots"/> 
		/// </summary>
		protected override byte[] CfgData
		{
			get
			{
				// The configuration bytes of all slots are joined in slot order; the order must
				// match the module numbering used in GetParameters.
				List<byte> configurationBytes = new List<byte>();
				for (int i = 0; i < DeviceSlots.Length; i++)
					configurationBytes.AddRange(DeviceSlots[i].AssignedFunctionBlock.ConfigurationData);

				return configurationBytes.ToArray();
			}
		}
	}
}
