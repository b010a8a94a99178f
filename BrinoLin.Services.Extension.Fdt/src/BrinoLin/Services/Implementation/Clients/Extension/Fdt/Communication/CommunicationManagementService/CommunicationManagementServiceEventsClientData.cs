using System;
using System.Collections;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService
{
	/// <summary>
	/// Serializable so the close parameters can cross the service boundary along with the request.
	/// </summary>
	[Serializable]
	public class FdtCloseRequestParameters : CloseRequestParameters
	{
		public FdtCloseRequestParameters(string FdtXmlDocument)
		{
			this.FdtXmlDocument = FdtXmlDocument;
		}

		/// <summary>
		/// The base hash fields come first and the XML document follows, so two requests with equal
		/// base data but different XML hash differently.
		/// </summary>
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData (customHashFields);
			customHashFields.Add(FdtXmlDocument);
		}

		/// <summary>
		/// Xml structure describing the request including its parameters
		/// </summary>
		public readonly string FdtXmlDocument;
	}

	[Serializable]
	/// <summary>
	/// class that wraps the serializable parameters needed to process a request
	/// when used with the Abort or Close method of a <see cref="ICommunicationChannel"/>.
	/// </summary>
	public class FdtCommCloseRequestParameters : FdtCloseRequestParameters
	{
		/// <summary>
		/// The channel is stored after the base constructor has stored the XML document; neither
		/// value is checked for null.
		/// </summary>
		public FdtCommCloseRequestParameters(DtmChannel channel, string FdtXmlDocument) : base(FdtXmlDocument)
		{
			Channel = channel;
		}

		/// <summary>
		/// This calls the base first, so the field order is base fields, then the XML document,
		/// then the channel.
		/// </summary>
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData (customHashFields);
			customHashFields.Add(Channel);
		}
		
		/// <summary>
		/// The DtmChannel that is needed to get
		/// the Dtm that belongs to the Close request
		/// </summary>
		public readonly DtmChannel Channel;
	}
}
