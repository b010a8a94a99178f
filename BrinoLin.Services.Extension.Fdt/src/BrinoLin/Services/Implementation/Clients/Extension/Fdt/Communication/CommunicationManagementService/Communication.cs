using System;

using BrinoLin.Services.Implementation.Clients;

using BrinoLin.Infrastructure.Exceptions;

using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService
{
	#region FdtCommOpenRequestParameters

	/// <summary>
	/// Represents Data needed to open a new Communication Session.
	/// </summary>
	/// <remarks>
	/// Name is renamed CommOpenSessionDataClientImpl to
	/// FdtCommOpenRequestParameters in order to represent the semantics of protocol object
	/// CommunicationManagementService instead of object function name (point of view of PAC)!
	/// </remarks>
	[Serializable]
	public class FdtCommOpenRequestParameters : FdtOpenRequestParameters
	{
		/// <summary>
		/// Initializes a new instance of FdtCommOpenRequestParameters and initializes with given values.
		/// </summary>
		/// <param name="channel">The DtmChannel belonging to DTM used to communicate.</param>
		/// <param name="communicationReference">The CommunicationReference used to identify communication context.</param>
		/// <param name="FdtXmlDocument">The device parameters and therefore type of the communication partner as XML-document.</param>
		/// <param name="ProtocolId">Protocol-Id of the protocol the device in use communicates through.</param>
		public FdtCommOpenRequestParameters(
			DtmChannel channel,
			Guid communicationReference,
			string FdtXmlDocument,
			string ProtocolId) : base(channel.Identifier, FdtXmlDocument, ProtocolId)
		{
			// The channel itself is kept even though only its identifier goes to the base, so
			// callers can reach the full DtmChannel later.
			this.DtmChannel = channel;
			this.CommunicationReference = communicationReference;
		}

		/// <summary>
		/// The DtmChannel belonging to DTM used to communicate.
		/// </summary>
		public readonly DtmChannel DtmChannel;

		/// <summary>
		/// The CommunicationReference used to identify communication context.
		/// </summary>
		public readonly Guid CommunicationReference;

		/// <summary>
		/// The DtmChannel field is not added to the hash fields, so two requests differing only in
		/// channel object but sharing base data and reference hash alike.
		/// </summary>
		protected override void OnGetHashData(System.Collections.ArrayList customHashFields)
		{
			// use all base-attributes for hash-generation too!
			base.OnGetHashData (customHashFields);

			// add all custom attributes (if any) to ArrayList for hash-generation
			customHashFields.Add( this.CommunicationReference );
		}

	}

	#endregion

	#region ClassFdtCommAbortRequestParameters

	/// <summary>
	/// This class encapsulates the parameters used to abort the communication within the host.
	/// </summary>
	[Serializable] 
	public class FdtCommAbortRequestParameters : FdtAbortRequestParameters
	{
		/// <summary>
		/// Initializes an instance of FdtCommAbortRequestParameters with given values.
		/// </summary>
		/// <param name="channel">The DtmChannel performing the communication.</param>
		/// <param name="FdtXmlDocument">The device parameters and therefore type of the communication partner as XML-document.</param>
		public FdtCommAbortRequestParameters(DtmChannel channel, string FdtXmlDocument)
			: base(FdtXmlDocument)
		{
			// No null check is made here, unlike DtmInstance, so a null channel is stored as is.
			Channel = channel;
		}

		/// <summary>
		/// Base fields are added first and the channel last; keep this order if hash data must stay
		/// comparable with existing values.
		/// </summary>
		protected override void OnGetHashData( System.Collections.ArrayList customHashFields )
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add( this.Channel );
		}

		
		/// <summary>
		/// The DtmChannel performing communication.
		/// </summary>
		public readonly DtmChannel Channel;
	}
	#endregion
}
