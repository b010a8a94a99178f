using System;
using System.Collections;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Services.Extension.Fdt.Topology
{
	/// <summary>
	/// Represents a communication channel of a <see cref="Dtm"/>.
	/// Of course the channel may represent <see cref="BusCategory">subchannels</see>
	/// of a communication channel. In which case we have to work on a subnetwork.
	/// </summary>
	[Serializable]
	public class DtmChannel : CustomHashDataServiceParameterBase
	{
		/// <summary>
		/// Creates a DtmChannel instance.
		/// </summary>
		/// <param name="dtmReference">
		/// reference to the Dtm this channel belongs to.
		/// </param>
		/// <param name="channelType"> defines the type of the
		/// communication channel. This parameter is needed in order to find the "root" channels when
		/// a UI is generated or when <see cref="ICommunication.Open"/> is to be called.
		/// </param>
		/// <param name="channelPath"> This value takes the form protocol[:selector[123]][:state[...]],
		/// where protocol, selector and state are element descriptions from the Protocol DTD.
		/// Please note that at each level, exactly one element is expected. </param>
		public DtmChannel(string identifier, DtmReference dtmReference, DtmChannelType channelType, string channelPath, BusCategory[] busCategories, bool isDynamic = false)
		{
			// Identifier and path must be non-empty, and the reference and categories must be
			// non-null; the lookups and hash data below depend on this.
			DbC.Require(this, !string.IsNullOrEmpty(identifier), "Channel ID cannot be null or empty");
			DbC.RequireParameterNotNull(this, dtmReference);
			DbC.RequireParameterNotNull(this, busCategories);
			DbC.Require(this, !string.IsNullOrEmpty(channelPath), "Value cannot be null or empty");

			Identifier = identifier;
			DtmReference = dtmReference;
			ChannelType = channelType;
			ChannelPath = channelPath;
			// The caller's array is kept as given, so later changes to its elements or slots show
			// through this readonly field.
			BusCategories = busCategories;
			IsDynamic = isDynamic;
		}

		/// <summary>Returns the BusCatefory with the name specified</summary>
		public BusCategory GetCategoryByName(string name)
		{
			// The comparison ignores case through invariant lower-casing, so "Obtanor" matches
			// "OBTANOR"; a null name throws here.
			string nameLower = name.ToLowerInvariant();
			foreach (BusCategory cat in BusCategories)
			{
				// The first match in array order wins; null is returned when no category matches,
				// including on an empty array.
				if (cat.Name.ToLowerInvariant() == nameLower)
					return cat;
			}
			return null;
		}

		/// <summary>Returns the BusCatefory with the uuid specified</summary>
		public BusCategory GetCategoryByUuid(System.Guid uuid)
		{
			foreach (BusCategory cat in BusCategories)
			{
				// This looks up by the category Guid rather than the name, and the first match in
				// array order is returned.
				if (cat.Category == uuid)
					return cat;
			}
			return null;
		}

		/// <summary>
		/// Support function needed for implementing the CustomHashDataServiceParameterBase class.
		/// </summary>
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			// The field order is fixed, so a reorder changes the hash data of every channel.
			customHashFields.Add(Identifier);
			customHashFields.Add(DtmReference);
			customHashFields.Add(ChannelType);
			customHashFields.Add(ChannelPath);
			// AddRange adds each category as its own field, so the array's length and order both
			// affect the hash.
			customHashFields.AddRange(BusCategories);
			customHashFields.Add(IsDynamic);
		}

		/// <summary> The textual identifier of the channel. The value must be unique within a Dtm. </summary>
		public readonly string Identifier;

		/// <summary>
		/// Reference to the Dtm this channel belongs to.
		/// </summary>
		public readonly DtmReference DtmReference;

		/// <summary>Specifies whether this channel is a root channel for a given link or
		/// represents a subchannel of a root channel.</summary>
		public readonly DtmChannelType ChannelType;

		/// <summary>Specifies with protocol, selectors and states are supposed to be used to access this channel
		/// Format: protocol[:selector[123]][:state[...]].
		/// See the section: <see cref="CommunicationManagementService"/> for more information.</summary>
		public readonly string ChannelPath;

		/// <summary>Describes the list of subchannels that may be accessed via this channel.
		/// This list is empty for the root channel.</summary>
		public readonly BusCategory[] BusCategories;

		///<summary>The channel is dynamic and its subchannel are not known ahead of time</summary>
		public readonly bool IsDynamic;
	}


}
