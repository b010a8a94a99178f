using System;
using System.Collections;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace Adm2.Services.Communication.FdsCommunicationService.Transactions
{
	/// <summary>
	/// Open request of a Modbus connection: the port, the unit address and the kind of connection.
	/// </summary>
	[Serializable]
	public class ModbusOpenRequestParameters : OpenRequestParameters
	{
		public readonly string ComPortName;
		public readonly byte ModbusAddress;
		public readonly int ConnectType;

		public ModbusOpenRequestParameters(string comPortName, byte modbusAddress, int connectType)
			: base(comPortName)
		{
			ComPortName = comPortName;
			ModbusAddress = modbusAddress;
			ConnectType = connectType;
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(ComPortName);
			customHashFields.Add(ModbusAddress);
			customHashFields.Add(ConnectType);
		}
	}

	/// <summary>
	/// Open response of a Modbus connection: the request's port, address and kind, and an error code (0 = none).
	/// </summary>
	[Serializable]
	public class ModbusOpenResponseParameters : OpenResponseParameters
	{
		public readonly string ComPortName;
		public readonly byte ModbusAddress;
		public readonly int ConnectType;
		public readonly int ErrorCode;

		public ModbusOpenResponseParameters(string comPortName, byte modbusAddress, int connectType, int errorCode)
		{
			ComPortName = comPortName;
			ModbusAddress = modbusAddress;
			ConnectType = connectType;
			ErrorCode = errorCode;
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(ComPortName);
			customHashFields.Add(ModbusAddress);
			customHashFields.Add(ConnectType);
			customHashFields.Add(ErrorCode);
		}
	}

	/// <summary>
	/// Close request of a Modbus connection.
	/// </summary>
	[Serializable]
	public class ModbusCloseRequestParameters : CloseRequestParameters
	{
		public readonly string ComPortName;
		public readonly byte ModbusAddress;

		public ModbusCloseRequestParameters(string comPortName, byte modbusAddress)
		{
			ComPortName = comPortName;
			ModbusAddress = modbusAddress;
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(ComPortName);
			customHashFields.Add(ModbusAddress);
		}
	}

	/// <summary>
	/// Close response of a Modbus connection, with an error code (0 = none).
	/// </summary>
	[Serializable]
	public class ModbusCloseResponseParameters : CloseResponseParameters
	{
		public readonly string ComPortName;
		public readonly byte ModbusAddress;
		public readonly int ErrorCode;

		public ModbusCloseResponseParameters(string comPortName, byte modbusAddress, int errorCode)
		{
			ComPortName = comPortName;
			ModbusAddress = modbusAddress;
			ErrorCode = errorCode;
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(ComPortName);
			customHashFields.Add(ModbusAddress);
			customHashFields.Add(ErrorCode);
		}
	}
}
