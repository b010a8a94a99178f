/*
 * Holds fixed identity strings, slot layout numbers and two counter-input function block
 * definitions for the device model, plus the firmware update status codes. The reset block shares
 * the counter input block's input layout, so the two static fields depend on their declaration
 * order.
 */
using PrireLin.Services.ProtocolSpecific.Obtanor.ObtanorTypes;

namespace Caltevia.DeviceModel
{
  public class CalteviaConst
  {
    /// <summary>
    /// Input layout has two fields: an F32 value at offset 0 with width 32, then an 8-wide status
    /// starting at 32. The final argument is null here, in the position where the reset block
    /// passes its output layout.
    /// </summary>
    public static readonly PAFunctionBlock CounterInputFunctionBlock = new PAFunctionBlock(255U, "Counter input", "CI", "", new byte[4]{ (byte) 66, (byte) 132, (byte) 7, (byte) 5}, new PAFunctionBlock.FunctionBlockData(-1, new PAFunctionBlock.FunctionBlockField[2]{ new PAFunctionBlock.FunctionBlockField("OUTC_Value", 0, 32, PAFunctionBlock.DataType.F32), new PAFunctionBlock.FunctionBlockField("OUTC_Status", 32, 8, PAFunctionBlock.DataType.IA8)}), (PAFunctionBlock.FunctionBlockData) null);
    /// <summary>
    /// Static field initializers run in textual order, so CounterInputFunctionBlock is already
    /// built when this line runs; if this field were declared first, InputData would be read from
    /// null. Its output layout is a single 8-wide Reset field.
    /// </summary>
    public static readonly PAFunctionBlock CounterInputResetFunctionBlock = new PAFunctionBlock(256U, "Counter input", "CI", "", new byte[6]{ (byte) 195, (byte) 128, (byte) 132, (byte) 5, (byte) 7, (byte) 5}, CalteviaConst.CounterInputFunctionBlock.InputData, new PAFunctionBlock.FunctionBlockData(-1, new PAFunctionBlock.FunctionBlockField[1]{ new PAFunctionBlock.FunctionBlockField("Reset", 0, 8, PAFunctionBlock.DataType.IA8)}));
    public const int ObtanorIndexOffset = 16;
    public const string DeviceId = "*D0-CALTEVIA-Ex12.PA*";
    public const string DeviceDescription = "Multi Input Output Device";
    public const string DeviceManufacturer = "Dordevel+Quadalio";
    /// <summary>
    /// Slots are contiguous: DO 1–4, DI 5–12 (1+4=5) and VC transducers 13–16 (5+8=13). Changing a
    /// count means shifting every later offset.
    /// </summary>
    public const int DOFunctionBlockSlotOffset = 1;
    public const int DOFunctionBlockCount = 4;
    public const int DIFunctionBlockSlotOffset = 5;
    public const int DIFunctionBlockCount = 8;
    public const int VCTransducerBlockSlotOffset = 13;
    public const int VCTransducerBlockCount = 4;
    public const int FixedSensorOnTimeMsChannel_2_3_5_6_8_9_11_12 = 10;
    public const int ChannelCount = 12;
    public const int BIChannelCount = 12;
    public const int VCChannelCount = 4;
    /// <summary>
    /// Must match the ids passed to the two function block constructors above.
    /// </summary>
    public const uint CounterInputFunctionBlock_Id = 255;
    public const uint CounterInputResetFunctionBlock_Id = 256;

    public enum FirmwareUpdateStatus
    {
      INACTIVE = 0,
      DL_STARTED = 1,
      DL_CHECKING = 2,
      DL_ACTIVE = 3,
      DL_SUCCESSFUL = 4,
      /// <summary>
      /// Codes from 128 upward are error results; 0–4 are progress states.
      /// </summary>
      CRC_ERROR = 128, // 0x00000080
      NVRAM_ERROR = 129, // 0x00000081
      FILE_TYPE_ERROR = 130, // 0x00000082
      STATE_CONFLICT = 131, // 0x00000083
    }
  }
}
