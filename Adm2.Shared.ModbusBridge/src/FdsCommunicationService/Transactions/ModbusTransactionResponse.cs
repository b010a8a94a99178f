/*
 * Wraps one Modbus response as a serializable transaction response keyed by the response's
 * reference. The wrapped item is appended to the text form and to the fields the base class
 * gathers for hashing.
 */
using System;
using System.Collections;
using PFModbusClasses;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace Adm2.Services.Communication.FdsCommunicationService.Transactions
{
	/// <summary>
	/// A transaction response carrying one Modbus response (or exception response).
	/// </summary>
	[Serializable]
	public class ModbusTransactionResponse : TransactionResponseBase
	{
		public readonly ModbusProtocolItem ModbusProtocolItem;

		public ModbusTransactionResponse(ModbusResponse response)
			: base(response.Reference)
		{
			ModbusProtocolItem = response;
		}

		public override string ToString()
		{
			return base.ToString() + " " + ModbusProtocolItem;
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(ModbusProtocolItem);
		}
	}
}
