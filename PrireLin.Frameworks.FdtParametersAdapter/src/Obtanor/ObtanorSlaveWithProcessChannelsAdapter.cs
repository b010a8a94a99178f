using System.Xml;
using PrireLin.Services.Extensions.Fdt.Helper;
using static PrireLin.Services.ProtocolSpecific.Obtanor.ObtanorTypes;
using PrireLin.Frameworks.FdtParametersAdapter.ChannelParameters;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Frameworks.BasicDataObjects;

namespace PrireLin.Frameworks.FdtParametersAdapter.Obtanor
{
	/// <summary>
	/// Standard implementation of the <see cref="IParametersAdapter"/> and of the <see cref="IChannelAdapterResolver" />
	/// </summary>
	public class ObtanorSlaveWithProcessChannelsAdapter : ObtanorSlaveAdapter, IChannelAdapterResolver
	{
		/// <summary>
		/// The Obtanor modular slave data set
		/// </summary>
		private readonly ObtanorSlaveWithProcessChannelsDataset _fdtAdapterDataset;

		/// <summary>
		/// Created lazily on first request and shared for every channel id.
		/// </summary>
		private ObtanorProcessChannelsChannelParametersAdapter _channelParametersAdapter;
		
		/// <summary>
		/// Creates an instance of the <see cref="ObtanorSlaveWithProcessChannelsAdapter" />
		/// </summary>
		/// <param name="fdtAdapterDataset">The Obtanor modular slave data set </param>
		public ObtanorSlaveWithProcessChannelsAdapter(ObtanorSlaveWithProcessChannelsDataset fdtAdapterDataset)
			: base(fdtAdapterDataset.Tag, fdtAdapterDataset.Address, fdtAdapterDataset.SlaveBusParameterSet, fdtAdapterDataset.CommunicationAllowed)
		{
			_fdtAdapterDataset = fdtAdapterDataset;
			// This check runs after the base constructor has already dereferenced the dataset, so
			// a null argument fails earlier with a NullReferenceException.
			DbC.RequireParameterNotNull(this, fdtAdapterDataset);
		}

		/// <summary>
		/// Writes the parameters to the FDT byte stream
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="dtmDeviceNode"></param>
		/// <param name="tag"></param>
		public override void GetParameters(XmlDocument doc, XmlElement dtmDeviceNode, out string tag)
		{
			base.GetParameters(doc, dtmDeviceNode, out tag);

			XmlElement internalTopologyElement = DtmParameters.AppendInternalTopology(dtmDeviceNode);
			// Module numbers are 1-based: slot index 0 becomes module 1.
			for (int i = 0; i < _fdtAdapterDataset.DeviceSlots.Length; i++)
			{
				var deviceSlot = _fdtAdapterDataset.DeviceSlots[i];

				PAFunctionBlock functionBlock = deviceSlot.AssignedFunctionBlock;
				string moduleAlias = functionBlock.Name;
				// Example: name "AI" with extension "Temp" gives the alias "AI (Temp)".
				if (!string.IsNullOrEmpty(functionBlock.NameExt)) moduleAlias += " (" + functionBlock.NameExt + ")";

				uint? gsdReference = deviceSlot.FunctionBlock2GsdModuleReference(functionBlock);

				byte[] cfgData = functionBlock.ConfigurationData;

				DtmParameters.AppendTopologyModule(internalTopologyElement,
					(uint)i + 1,
					moduleAlias,
					_fdtAdapterDataset.DeviceTypeInformation.DeviceVendor,
					_fdtAdapterDataset.DeviceTypeInformation.DeviceVersion,
					_fdtAdapterDataset.DeviceTypeInformation.DeviceDate,
					null,
					null,
					gsdReference,
					cfgData);

				// Channel references go onto the device node itself, not into the internal
				// topology element.
				foreach (var processChannel in deviceSlot.ProcessChannels)
					DtmParameters.AppendChannelReference(dtmDeviceNode, processChannel.Identifier, null, null);
			}
		}

		/// <summary>
		/// As requested by the parameter server
		/// </summary>
		public IChannelParametersServer GetChannelParametersAdapter(string channelId)
		{
			// The channelId is not used; one adapter serves all channels of the dataset.
			if (_channelParametersAdapter == null)
				_channelParametersAdapter = new ObtanorProcessChannelsChannelParametersAdapter(_fdtAdapterDataset);
			
			return _channelParametersAdapter;
		}
	}
}
