/*
 * Wraps another transaction request together with an Ethernet address, and takes the wrapped
 * request's reference and MayFail flag as its own.
 */
using System;
using System.Collections;

using BrinoLin.BasicDataTypes;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace PrireLin.Services.ProtocolSpecific.Ethernet {
	/// <summary>
	/// Tunnel Request using IP Address
	/// </summary>
	[Serializable]
	public class EthernetTunnelTransactionRequest : TransactionRequestBase {
		public readonly TransactionRequestBase TunneledTransaction;
		public readonly String EthernetAddress;

		/// <summary>
		/// tunneledTransaction must not be null, because its members are read before the
		/// constructor body runs.
		/// </summary>
		public EthernetTunnelTransactionRequest(String ethernetAddress, TransactionRequestBase tunneledTransaction) 
			: base(tunneledTransaction.Reference, tunneledTransaction.MayFail) {
			TunneledTransaction = tunneledTransaction;
			EthernetAddress = ethernetAddress;
		}

		public override string ToString() {
			return base.ToString() + " IPAddress: " + EthernetAddress + " Tunneled: " + TunneledTransaction;
		}

		#region implements DataObject

		/// <summary>
		/// The address and the wrapped request are added after the base fields. Two tunnel requests
		/// give equal hash data only when these two also match.
		/// </summary>
		protected override void OnGetHashData(ArrayList customHashFields) {
			base.OnGetHashData(customHashFields);

			customHashFields.Add(EthernetAddress);
			customHashFields.Add(TunneledTransaction);
		}

		#endregion
	}
}
