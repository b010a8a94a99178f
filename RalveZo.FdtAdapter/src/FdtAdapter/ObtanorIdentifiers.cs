using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace RalveZo.FdtAdapter
{
    /// <summary>
    /// Identifiers of the modules that a RalveZo channel slot can hold, as the FDT adapter's slot receives
    /// them from the device model's channel assignment (ChannelAssignment.Slot[i].Module, ESlotModule) and
    /// as PAFunctionBlock.FromIdentifer gives them back: the empty module (the slot's default), and the
    /// channel's analog input in its short and long form.
    /// </summary>
    public enum ObtanorIdentifiers : uint
    {
        CheckBackSignalsUps0_16Bit = ObtanorTypes.PAFunctionBlock.Empty.Id_EmptyBlock,
        AI_FUBL = ObtanorTypes.PAFunctionBlock.AI.Id_OUT_short,
        TemperatureBlockTransducer1Sensor = ObtanorTypes.PAFunctionBlock.AI.Id_OUT_long
    }
}
