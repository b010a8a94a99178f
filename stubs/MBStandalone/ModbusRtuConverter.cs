// Stand-in for MBStandalone (in no package registry): Modbus RTU framing without the CRC.
using System;
using PFModbusClasses;
using PFModbusClasses.MBStandaloneInterfaces;

namespace MBStandalone
{
  public class ModbusRtuConverter : IModbusRtuConverter
  {
    public byte[] RequestNoCrc(ModbusRequest request)
    {
      byte[] data = request.GetRequestData();
      byte[] frame = new byte[2 + data.Length];
      frame[0] = request.ModbusAddress;
      frame[1] = request.FunctionCode;
      Array.Copy(data, 0, frame, 2, data.Length);
      return frame;
    }

    public ModbusResponse ResponseNoCrc(byte[] frame, ModbusRequest request)
    {
      if (frame == null || frame.Length < 2)
        throw new FormatException("Modbus response frame too short");
      byte address = frame[0];
      byte function = frame[1];
      // An exception answer carries the request's function code with bit 0x80 and one code byte.
      if (function == (byte)(request.FunctionCode | 0x80))
      {
        if (frame.Length < 3)
          throw new FormatException("Modbus exception response without exception code");
        byte meiType = request is MBReadEncapsulatedReq ? ((MBReadEncapsulatedReq)request).MeiType : (byte)0;
        return new MBExceptionRes(address, request.Reference, frame[2], frame[2], meiType, request.FunctionCode);
      }
      if (function != request.FunctionCode)
        throw new FormatException("Function code 0x" + function.ToString("X2") + " does not answer request function 0x" + request.FunctionCode.ToString("X2"));
      byte[] data = new byte[frame.Length - 2];
      Array.Copy(frame, 2, data, 0, data.Length);
      return request.CreateResponse(address, data);
    }
  }
}
