/*
 * Collects the device model's fixed values: identity strings, function block slot layout, channel
 * counts, firmware update status codes and two counter input function block descriptions. The
 * counter block's input is a 32-bit unsigned value at bit 0, followed by an 8-bit status at bit
 * 32. The reset block reuses that InputData and adds an 8-bit output field. This relies on static
 * initializers running in textual order, so placing it above the counter block would read a null
 * field.
 */
using static PrireLin.Services.ProtocolSpecific.Obtanor.ObtanorTypes;

namespace Caltevia.DeviceModel
{
    public class CalteviaConst
    {
        public const int ObtanorIndexOffset = 16;

        /// <summary>
        /// These are const, so assemblies that reference them embed the strings at build time and
        /// must be rebuilt when they change.
        /// </summary>
        public const string DeviceId = "*D0-CALTEVIA-Ex12.PA*";
        public const string DeviceDescription = "Multi Input Output Device";
        public const string DeviceManufacturer = "Dordevel+Quadalio";

        // Function Block indices
        public const int DOFunctionBlockSlotOffset = 1;
        public const int DOFunctionBlockCount = 4;

        /// <summary>
        /// Counting one slot per block from each offset, the blocks fill slots 1–4, 5–12 and 13–16
        /// with no gap or overlap, since 1 + 4 = 5 and 5 + 8 = 13.
        /// </summary>
        public const int DIFunctionBlockSlotOffset = 5;
        public const int DIFunctionBlockCount = 8;

        public const int VCTransducerBlockSlotOffset = 13;
        public const int VCTransducerBlockCount = 4;

        public const int FixedSensorOnTimeMsChannel_2_3_5_6_8_9_11_12 = 10;

        // Channel count
        public const int ChannelCount = 12;
        public const int BIChannelCount = 12;
        public const int VCChannelCount = 4;

        // Function blocks ids
        public const uint CounterInputFunctionBlock_Id = 0x000000FF;
        /// <summary>
        /// Follows the counter input id directly: 255, then 256.
        /// </summary>
        public const uint CounterInputResetFunctionBlock_Id = 0x00000100;

        // Firmware update
        public enum FirmwareUpdateStatus
        {
            // Positive values
            INACTIVE = 0x00,
            DL_STARTED = 0x01,
            DL_CHECKING = 0x02,
            DL_ACTIVE = 0x03,
            DL_SUCCESSFUL = 0x04,

            // Negative values
            CRC_ERROR = 0x80,
            /// <summary>
            /// Codes from 0x80 up set the top bit of a byte, so they read as negative in a signed
            /// 8-bit value.
            /// </summary>
            NVRAM_ERROR = 0x81,
            FILE_TYPE_ERROR = 0x82,
            STATE_CONFLICT = 0x83,
        };

        /// <summary>
        /// Counter Input Function block
        /// </summary>
        public static readonly PAFunctionBlock CounterInputFunctionBlock = new PAFunctionBlock(
            CounterInputFunctionBlock_Id,
            "Counter input",
            "CI",
            "",
            new byte[] { 0x42, 0x84, 0x07, 0x05 },
            new PAFunctionBlock.FunctionBlockData(
                -1,
                new PAFunctionBlock.FunctionBlockField(
                    "OUTC_Value",
                    0,
                    32,
                    PAFunctionBlock.DataType.Unsigned32
                ),
                new PAFunctionBlock.FunctionBlockField(
                    "OUTC_Status",
                    32,
                    8,
                    PAFunctionBlock.DataType.Unsigned8
                )
            ),
            null
        );

        /// <summary>
        /// Counter Input Reset Function block
        /// </summary>
        public static readonly PAFunctionBlock CounterInputResetFunctionBlock = new PAFunctionBlock(
            CounterInputResetFunctionBlock_Id,
            "Counter input",
            "CI",
            "",
            new byte[] { 0xC3, 0x80, 0x84, 0x05, 0x07, 0x05 },
            CounterInputFunctionBlock.InputData,
            new PAFunctionBlock.FunctionBlockData(
                -1,
                new PAFunctionBlock.FunctionBlockField(
                    "Reset",
                    0,
                    8,
                    PAFunctionBlock.DataType.Unsigned8
                )
            )
        );
    }
}
