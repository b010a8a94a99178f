/*
 * Wraps one Modbus request as a serializable transaction request. The base reference comes from
 * the Modbus request, and the request itself is kept as a protocol item that appears in ToString
 * and is appended to the hash fields the base class collects.
 */
using System;
using System.Collections;
using PFModbusClasses;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace Adm2.Services.Communication.FdsCommunicationService.Transactions
{
	/// <summary>
	/// A transaction request carrying one Modbus request; its reference is the Modbus request's.
	/// </summary>
	[Serializable]
	public class ModbusTransactionRequest : TransactionRequestBase
	{
		public readonly ModbusProtocolItem ModbusProtocolItem;

		public ModbusTransactionRequest(ModbusRequest request)
			: base(request.Reference, false)
		{
			ModbusProtocolItem = request;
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
