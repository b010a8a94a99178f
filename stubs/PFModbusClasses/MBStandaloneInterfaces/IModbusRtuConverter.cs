// Stand-in for PFModbusClasses (in no package registry): the converter between Modbus items and
// RTU frames that MBStandalone implements.
namespace PFModbusClasses.MBStandaloneInterfaces
{
  public interface IModbusRtuConverter
  {
    /// <summary>The RTU frame of a request without its CRC: address, function code, data.</summary>
    byte[] RequestNoCrc(ModbusRequest request);

    /// <summary>The response in an RTU frame without CRC (address, function code, data) to a request.</summary>
    ModbusResponse ResponseNoCrc(byte[] frame, ModbusRequest request);
  }
}
