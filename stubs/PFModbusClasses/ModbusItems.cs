// Stand-in for PFModbusClasses (the Modbus protocol classes, in no package registry): a Modbus
// request or response with its unit address, its reference and its function code. A request
// knows the data of its PDU (after the function code) and how to read the data of its answer.
using System;

namespace PFModbusClasses
{
  /// <summary>What a Modbus request and a response have in common.</summary>
  [Serializable]
  public abstract class ModbusProtocolItem
  {
    /// <summary>Unit (slave) address.</summary>
    public byte ModbusAddress;
    /// <summary>Reference of the transaction the item belongs to.</summary>
    public uint Reference;
    /// <summary>Modbus function code.</summary>
    public byte FunctionCode;

    protected ModbusProtocolItem(byte modbusAddress, uint reference, byte functionCode)
    {
      ModbusAddress = modbusAddress;
      Reference = reference;
      FunctionCode = functionCode;
    }

    public override string ToString()
    {
      return GetType().Name + ": Address " + ModbusAddress + ", Reference " + Reference + ", Function 0x" + FunctionCode.ToString("X2");
    }
  }

  [Serializable]
  public abstract class ModbusRequest : ModbusProtocolItem
  {
    protected ModbusRequest(byte modbusAddress, uint reference, byte functionCode)
      : base(modbusAddress, reference, functionCode)
    {
    }

    /// <summary>The data of the request PDU after the function code.</summary>
    public abstract byte[] GetRequestData();

    /// <summary>The response to this request from the data of its PDU after the function code.</summary>
    public abstract ModbusResponse CreateResponse(byte modbusAddress, byte[] responseData);
  }

  [Serializable]
  public abstract class ModbusResponse : ModbusProtocolItem
  {
    protected ModbusResponse(byte modbusAddress, uint reference, byte functionCode)
      : base(modbusAddress, reference, functionCode)
    {
    }
  }

  /// <summary>Exception answer of a request (function code with bit 0x80).</summary>
  [Serializable]
  public class MBExceptionRes : ModbusResponse
  {
    public readonly ushort Status;
    public readonly uint ErrorCode;
    public readonly byte MeiType;

    public MBExceptionRes(byte modbusAddress, uint reference, ushort status, uint errorCode, byte meiType, byte functionCode)
      : base(modbusAddress, reference, functionCode)
    {
      Status = status;
      ErrorCode = errorCode;
      MeiType = meiType;
    }

    public override string ToString()
    {
      return base.ToString() + ", Status 0x" + Status.ToString("X4") + ", Error 0x" + ErrorCode.ToString("X8");
    }
  }

  /// <summary>Read holding registers (function 0x03).</summary>
  [Serializable]
  public class MBReadHoldingRegistersReq : ModbusRequest
  {
    public const byte Function = 0x03;
    public readonly ushort StartAddress;
    public readonly ushort Quantity;

    public MBReadHoldingRegistersReq(byte modbusAddress, uint reference, ushort startAddress, ushort quantity)
      : base(modbusAddress, reference, Function)
    {
      StartAddress = startAddress;
      Quantity = quantity;
    }

    public override byte[] GetRequestData()
    {
      return new[] { (byte)(StartAddress >> 8), (byte)StartAddress, (byte)(Quantity >> 8), (byte)Quantity };
    }

    public override ModbusResponse CreateResponse(byte modbusAddress, byte[] responseData)
    {
      // byte count, then the registers high byte first
      int count = responseData[0];
      if (count + 1 > responseData.Length || count % 2 != 0)
        throw new FormatException("Invalid byte count " + count + " in read holding registers response");
      ushort[] registers = new ushort[count / 2];
      for (int i = 0; i < registers.Length; i++)
        registers[i] = (ushort)(responseData[1 + 2 * i] << 8 | responseData[2 + 2 * i]);
      return new MBReadHoldingRegistersRes(modbusAddress, Reference, registers);
    }
  }

  [Serializable]
  public class MBReadHoldingRegistersRes : ModbusResponse
  {
    public readonly ushort[] Registers;

    public MBReadHoldingRegistersRes(byte modbusAddress, uint reference, ushort[] registers)
      : base(modbusAddress, reference, MBReadHoldingRegistersReq.Function)
    {
      Registers = registers;
    }
  }

  /// <summary>Encapsulated interface transport (function 0x2B) with its MEI type.</summary>
  [Serializable]
  public class MBReadEncapsulatedReq : ModbusRequest
  {
    public const byte Function = 0x2B;
    public readonly byte MeiType;
    public readonly byte[] MeiData;

    public MBReadEncapsulatedReq(byte modbusAddress, uint reference, byte meiType, byte[] meiData)
      : base(modbusAddress, reference, Function)
    {
      MeiType = meiType;
      MeiData = meiData ?? new byte[0];
    }

    public override byte[] GetRequestData()
    {
      byte[] data = new byte[1 + MeiData.Length];
      data[0] = MeiType;
      Array.Copy(MeiData, 0, data, 1, MeiData.Length);
      return data;
    }

    public override ModbusResponse CreateResponse(byte modbusAddress, byte[] responseData)
    {
      if (responseData.Length < 1 || responseData[0] != MeiType)
        throw new FormatException("MEI type of the response does not match the request");
      byte[] meiData = new byte[responseData.Length - 1];
      Array.Copy(responseData, 1, meiData, 0, meiData.Length);
      return new MBReadEncapsulatedRes(modbusAddress, Reference, MeiType, meiData);
    }
  }

  [Serializable]
  public class MBReadEncapsulatedRes : ModbusResponse
  {
    public readonly byte MeiType;
    public readonly byte[] MeiData;

    public MBReadEncapsulatedRes(byte modbusAddress, uint reference, byte meiType, byte[] meiData)
      : base(modbusAddress, reference, MBReadEncapsulatedReq.Function)
    {
      MeiType = meiType;
      MeiData = meiData;
    }
  }
}
