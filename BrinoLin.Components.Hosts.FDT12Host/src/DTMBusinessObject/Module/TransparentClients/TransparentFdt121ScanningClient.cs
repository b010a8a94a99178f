/*
 * Forwards each scanning callback unchanged to a wrapped IFdt121ScanningClient. SetClient must be
 * called first with an object implementing that interface; every forwarding method fails its
 * contract check if the wrapped client is still unset.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module.TransparentClients
{
	/// <summary>
	/// The transparent implementation of the Fdt121ScanningService.IFdt121ScanningClient interface.
	/// </summary>
	/// <remarks>
	/// <para>The transparent client interface implementation does not change the callback behaviour.</para>
	/// <para>There is no thread synchronisation.</para>
	/// </remarks>
	internal class TransparentFdt121ScanningClient : TransparentBaseClient, PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService.IFdt121ScanningClient
	{
		#region Fields (1) 

		/// <summary>
		/// Target of all forwarded callbacks; null until SetClient succeeds.
		/// </summary>
		private PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService.IFdt121ScanningClient		_Client;

		#endregion Fields 

		#region Constructors (1) 

		internal TransparentFdt121ScanningClient()
		{
			_Client = null;
		}

		#endregion Constructors 

		#region Methods (4) 

		internal override void SetClient(IAbstractClient client)
		{
			// The check rejects a null client as well as one that does not implement
			// IFdt121ScanningClient, because the as-cast yields null in both cases.
			DbC.Require(this, client as PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService.IFdt121ScanningClient != null, "IFdt121ScanningClient is necessary.");
			_Client = (client as PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService.IFdt121ScanningClient);
		}

		#region IFdt121ScanningClient Members 

		public void ScanRequestResponse(int requestId, BrinoLinException result)
		{
			DbC.RequireMemberNotNull(this, _Client);
#pragma warning disable 612
			// Warning 612 (use of an obsolete member) is suppressed around this call only, so the
			// forward compiles without that warning.
			_Client.ScanRequestResponse(requestId, result);
#pragma warning restore 612
		}

		public void CancelActionResponse(int requestId, BrinoLinException result)
		{
			DbC.RequireMemberNotNull(this, _Client);
			_Client.CancelActionResponse(requestId, result);
		}

		/// <summary>
		/// The result and the device list string are passed on exactly as received, without any
		/// checks of their content.
		/// </summary>
		public void SetChildrenAdressesResponse(int requestId, BrinoLinException result, string resultDtmDeviceList)
		{
			DbC.RequireMemberNotNull(this, _Client);
			_Client.SetChildrenAdressesResponse(requestId, result, resultDtmDeviceList);
		}

		#endregion

		#endregion Methods 
	}
}
