/*
 * Builds the list of DTM channels from a flat attribute dictionary whose keys look like
 * "Channels.<id>.<leaf>". The constructor reads each distinct channel identifier once. A channel
 * either copies its type and bus categories from the channel named in its "Like" leaf, or reads
 * its own ChannelType, ProtocolList, ProtocolName and ProtocolId leaves. The resulting array lists
 * process channels first and communication channels after them. UpdateProcessChannels later
 * rebuilds the array: it keeps the non-dynamic channels, replaces the dynamic ones with the list
 * it is given, keeps the same ordering and increments Revision.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Configuration
{
	public class ChannelsInformation : ConfigurationInformation
	{
		#region Local data types.

		/// <summary>
		/// Key fragments for the attribute names. "Channels." is the prefix, and the leaf names
		/// follow the channel identifier after a '.' separator.
		/// </summary>
		public struct ChannelsDefinition
		{
			public const string ChannelsKey				= "Channels";
			public const string Channels				= "Channels.";
			public const char	NameSeparator			= '.';
			public const string ProtocolId				= "ProtocolId";
			public const string ProtocolName			= "ProtocolName";
			public const string ProtocolList			= "ProtocolList";
			public const string ChannelType				= "ChannelType";
			public const string LikeName				= "Like";
		}

		#endregion

		#region Local variables

		/// <summary>
		/// Starts at 0 for each instance. The constructor raises it to 1, and each call to
		/// UpdateProcessChannels adds one more.
		/// </summary>
		public int				Revision;

		#endregion

		#region Properties.

		/// <summary>
		/// Gets the channels.
		/// </summary>
		/// <value>An array of DtmChannels.</value>
		public DtmChannel[]	Channels
		{
			get;
			private set;
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ChannelsInformation"/> class from COM data.
		/// </summary>
		/// <param name="runtimeInformation">The runtime information.</param>
		/// <param name="deviceAttributes">The dictionary of device attributes with leafName as key and leafValue as value.</param>
		public ChannelsInformation(HostRuntimeInformation runtimeInformation, IDictionary deviceAttributes)
		{
			List<DtmChannel> all = new List<DtmChannel>();
			List<DtmChannel> communicationChannels = new List<DtmChannel>();
			List<DtmChannel> processsChannels = new List<DtmChannel>();

			// Keys are cast to string, so a dictionary key of any other type throws an
			// InvalidCastException.
			foreach (DictionaryEntry entry in deviceAttributes)
			{
				string leafName = (string)entry.Key;

				// Keys that lack the "Channels." prefix are skipped, and so is the bare "Channels"
				// key.
				if (leafName.StartsWith(ChannelsDefinition.Channels))
				{
					// The identifier is the text between the prefix and the next dot. For example,
					// "Channels.Ch1.ProtocolId" gives the rest "Ch1.ProtocolId", the dot is at
					// index 3, and the identifier is "Ch1". The key "Channels.Ch1" has no dot, and
					// ".x" has its dot at index 0. Both leave the identifier empty and are
					// reported through RaiseException.
					string leafNameRest = leafName.Remove(0, ChannelsDefinition.Channels.Length);

					int indexOfFirstDotInRest = leafNameRest.IndexOf('.');
					string channelIdentifier = string.Empty;

					if (indexOfFirstDotInRest > 0)
						channelIdentifier = leafNameRest.Substring(0, indexOfFirstDotInRest);

					if (channelIdentifier.Length > 0)
					{
						// Check if we already found this channel.
						bool found = false;
						// A channel has several leaves, so this linear search makes sure each
						// identifier is built only once.
						foreach (var existingChannel in all)
						{
							if (existingChannel.Identifier == channelIdentifier)
							{
								found = true;
								break;
							}
						}

						if (!found)
						{
							// A "Like" definition is tried first. A null result means the channel
							// has no Like leaf, so it is read from its own leaves instead.
							var foundChannel = readLikeChannel(deviceAttributes, channelIdentifier, runtimeInformation, all);

							if (foundChannel == null)
							{
								foundChannel = readChannel(deviceAttributes, channelIdentifier, runtimeInformation);
							}

							if (foundChannel.ChannelType == DtmChannelType.Communication)
								communicationChannels.Add(foundChannel);
							else
								processsChannels.Add(foundChannel);

							all.Add(foundChannel);
						}
					}
					else
					{
						RaiseException(leafName, "Channel identifier is not defined correctly", null);
					}
				}
			}

			// Within each group the channels keep the order in which the dictionary enumerated
			// them.
			List<DtmChannel> allFound = new List<DtmChannel>();
			allFound.AddRange(processsChannels);
			allFound.AddRange(communicationChannels);

			Channels = allFound.ToArray();

			Revision++;
		}

		/// <summary>
		/// Gets a channel by identifier.
		/// </summary>
		/// <param name="identifier">The identifier of the channel to look for.</param>
		/// <returns>The found channel otherwise null.</returns>
		public DtmChannel GetChannel(string identifier)
		{
			// The comparison is exact and case-sensitive, and the first match is returned. The
			// result is null when nothing matches, including when Channels is empty.
			foreach (var channel in Channels)
			{
				if (channel.Identifier == identifier)
					return channel;
			}

			return null;
		}

		/// <summary>
		/// Updates the processs channels with dynamic channels.
		/// </summary>
		/// <param name="dynamicChannels">The current dynamic channels.</param>
		public void UpdateProcessChannels(IList<DtmChannel> dynamicChannels)
		{
			// Any dynamic channels already in Channels are dropped here. A null or empty
			// dynamicChannels therefore removes every dynamic channel.
			List<DtmChannel> fixedProcessChannels = new List<DtmChannel>();
			List<DtmChannel> communicationChannels = new List<DtmChannel>();

			// pick indepentenly the overall available fixed process and communication channels
			foreach (var channel in Channels)
			{
				if (!channel.IsDynamic)
				{
					if (channel.ChannelType == DtmChannelType.Communication)
						communicationChannels.Add(channel);
					else
						fixedProcessChannels.Add(channel);
				}
			}
			
			if (dynamicChannels != null && dynamicChannels.Count > 0)
			{
				// pick indepentenly the dynamic channels
				foreach (var channel in dynamicChannels)
				{
					// Assert that the dynamic channels actually is dynamic

					DbC.Assert(this, channel.IsDynamic, "Only dynamic channels may be added at runtime!", null);

					// A dynamic communication channel goes into the communication group, even
					// though this method is named after process channels.
					if (channel.ChannelType == DtmChannelType.Communication)
						communicationChannels.Add(channel);
					else
						fixedProcessChannels.Add(channel);
				}
			}

			// Rewrite all available channels
			Channels =
				new DtmChannel[fixedProcessChannels.Count + communicationChannels.Count];

			// The communication channels are copied in after the process channels. For example, 2
			// process channels and 1 communication channel make an array of 3, with the
			// communication channel at index 2.
			if (fixedProcessChannels.Count > 0)
				fixedProcessChannels.CopyTo(Channels);

			if (communicationChannels.Count > 0)
				communicationChannels.CopyTo(Channels, fixedProcessChannels.Count);

			// Increase revision number
			Revision++;
		}

		#region Private methods

		/// <summary>
		/// Reads a channel describe uniquely by the channel identifier.	
		/// </summary>
		/// <param name="deviceAttributes">The device attributes.</param>
		/// <param name="channelIdentifier">The channel identifier.</param>
		/// <param name="runtimeInformation">The runtime information.</param>
		/// <returns>The found channel.</returns>
		private DtmChannel readChannel(IDictionary deviceAttributes, string channelIdentifier, HostRuntimeInformation runtimeInformation)
		{
			// For channel "Ch1", the base path is "Channels.Ch1.", which gives leaf names such as
			// "Channels.Ch1.ChannelType".
			string leafBasePath = ChannelsDefinition.Channels + channelIdentifier + ChannelsDefinition.NameSeparator;
			string protocolNameLeaf = leafBasePath + ChannelsDefinition.ProtocolName;
			string protocolIdLeaf = leafBasePath + ChannelsDefinition.ProtocolId;
			string protocolListLeaf = leafBasePath + ChannelsDefinition.ProtocolList;
			DtmChannelType channelType = DtmChannelType.Process;
			string channelTypeString = leafBasePath + ChannelsDefinition.ChannelType;
			string channelTypeValue;

			GetStringAttribute(channelTypeString, deviceAttributes, false, out channelTypeValue);
			try
			{
				// The type is parsed without regard to case, so "process" and "Process" are
				// treated the same. A parse failure is reported with the accepted form of the
				// value.
				channelType = (DtmChannelType)Enum.Parse(typeof(DtmChannelType), channelTypeValue, true);
			}
			catch (Exception e)
			{
				RaiseInvalidAttributeValueException(channelTypeString, "Channels.[ChannelId].ChannelType=\"{Process, Communication}\"", e);
			}

			List<BusCategory> busCategories = new List<BusCategory>();
			// A communication channel gets no bus categories, which leaves its array empty.
			if (channelType != DtmChannelType.Communication)
			{
				string protocolList;
				GetStringAttribute(protocolListLeaf, deviceAttributes, true, out protocolList);
				// A non-empty ProtocolList takes precedence. Only when it is missing or empty is
				// the single ProtocolName and ProtocolId pair read.
				if (string.IsNullOrEmpty(protocolList))
				{
					string protocolName;
					GetStringAttribute(protocolNameLeaf, deviceAttributes, false, out protocolName);

					if (string.IsNullOrEmpty(protocolName))
					{
						RaiseInvalidAttributeValueException(protocolNameLeaf, "Channels.[ChannelId].ProtocolName=\"Protocol name\"", null);
					}
					Guid protocolId = Guid.Empty;
					if (channelType != DtmChannelType.Communication)
					{
						string protocolIdString;
						GetStringAttribute(protocolIdLeaf, deviceAttributes, false, out protocolIdString);
						try
						{
							protocolId = new Guid(protocolIdString);
						}
						catch (Exception e)
						{
							RaiseInvalidAttributeValueException(protocolIdLeaf, "Channels.[ChannelId].ProtocolId=\"{Guid}\"", e);
						}
					}

					busCategories.Add(new BusCategory(protocolName, protocolId, null));
				}
				else
				{
					// The list has the form "Name1|Guid1;Name2|Guid2". Each entry must split into
					// exactly two parts. A trailing ';' yields an empty entry with a single part,
					// and that entry is reported as invalid.
					var definitions = protocolList.Split(';');

					foreach (var definition in definitions)
					{
						var nameAndId = definition.Split('|');
						Guid protocolId = Guid.Empty;
						if (nameAndId.Length != 2)
						{
							RaiseInvalidAttributeValueException(protocolListLeaf, "Channels.[ChannelId].ProtocolList=\"ProtocolName1|BusCategoryGuid1;...;ProtocolNameN|BusCategoryGuidN\"", null);
						}

						try
						{
							protocolId = new Guid(nameAndId[1]);
						}
						catch (Exception e)
						{
							RaiseInvalidAttributeValueException(protocolIdLeaf, "Channels.[ChannelId].ProtocolList contains invalid GUID", e);
						}

						busCategories.Add(new BusCategory(nameAndId[0], protocolId, null));
					}
				}
			}

			// The channel's path is the DTM system tag, a '/', and the channel identifier.
			return new DtmChannel(channelIdentifier, runtimeInformation.DtmReference, channelType, runtimeInformation.DtmReference.SystemTag + "/" + channelIdentifier, busCategories.ToArray(), false);		
		}

		/// <summary>
		/// Reads a channel looks like another channel.
		/// </summary>
		/// <param name="deviceAttributes">The device attributes.</param>
		/// <param name="channelIdentifier">The channel identifier.</param>
		/// <param name="runtimeInformation">The runtime information.</param>
		/// <param name="allChannels">All channel for possible references.</param>
		/// <returns>The found channel.</returns>
		private DtmChannel readLikeChannel(IDictionary deviceAttributes, string channelIdentifier, HostRuntimeInformation runtimeInformation, IList<DtmChannel> allChannels)
		{
			string leafBasePath = ChannelsDefinition.Channels + channelIdentifier + ChannelsDefinition.NameSeparator;
			string likeAttribute = leafBasePath + ChannelsDefinition.LikeName;
			string potentialMasterChannelName;
			
			// The Like leaf is read from "Channels.<id>.Like". An empty or missing value returns
			// null, and the caller then reads the channel normally.
			GetStringAttribute(likeAttribute, deviceAttributes, true, out potentialMasterChannelName);
			if (!string.IsNullOrEmpty(potentialMasterChannelName))
			{
				// If the referenced channel has already been built, its reference, type and bus
				// categories are reused. The new channel keeps its own identifier and path.
				foreach (var channel in allChannels)
				{
					if (channel.Identifier == potentialMasterChannelName)
					{
						return new DtmChannel(channelIdentifier, channel.DtmReference, channel.ChannelType,
							runtimeInformation.DtmReference.SystemTag + "/" + channelIdentifier, 
							channel.BusCategories, false);
					}
				}

				// If the referenced channel has not been built yet, its leaves are read directly.
				// This parent is not added to the list, so the outer loop still builds it when it
				// reaches the parent's own keys.
				var parent = readChannel(deviceAttributes, potentialMasterChannelName, runtimeInformation);
				
				return new DtmChannel(channelIdentifier, parent.DtmReference, parent.ChannelType,
					runtimeInformation.DtmReference.SystemTag + "/" + channelIdentifier, 
					parent.BusCategories, false);
			}

			return null;
		}

		#endregion Private methods

	}
}
