using System;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.FF;

namespace PrireLin.Services.ProtocolSpecific.Obtanor {
    /// <summary>
    /// Enumeration for alarm summary of a analog input- or discrete block
    /// </summary>
    [Flags]
    public enum EAlarmSummary : uint {
        /// <summary>
        /// DiscreteAlarm
        /// </summary>
        [EnumEntryLabel(typeof(Obtanor.Strings), "StandardBlockParameter.AlarmSummary.DiscreteAlarm.Label", "1f4c0479-ab0b-40c1-8fed-19d99a582195", "Discrete alarm", "Label for entry of 'DiscreteAlarm' field of AlarmSummary enum")]
        DiscreteAlarm = 0x00001,

        /// <summary>
        /// HI_HI_Alarm
        /// </summary>
        [EnumEntryLabel(typeof(Obtanor.Strings), "StandardBlockParameter.AlarmSummary.HI_HI_Alarm.Label", "6620c68d-cf92-42ed-8480-63cba4fcd632", "HI_HI_Alarm", "Label for entry of 'HI_HI_Alarm' field of AlarmSummary enum")]
        HI_HI_Alarm = 0x00002,


        /// <summary>
        /// HI_Alarm
        /// </summary>
        [EnumEntryLabel(typeof(Obtanor.Strings), "StandardBlockParameter.AlarmSummary.HI_Alarm.Label", "1c843ce4-ab9b-47b3-b8ac-d26b7269dda3", "HI_Alarm", "Label for entry of 'HI_Alarm' field of AlarmSummary enum")]
        HI_Alarm = 0x00004,

        /// <summary>
        /// LO_LO_Alarm
        /// </summary>
        [EnumEntryLabel(typeof(Obtanor.Strings), "StandardBlockParameter.AlarmSummary.LO_LO_Alarm.Label", "33e7334f-eab9-4c01-8306-2572a69590ee", "LO_LO_Alarm", "Label for entry of 'LO_LO_Alarm' field of AlarmSummary enum")]
        LO_LO_Alarm = 0x00008,

        /// <summary>
        /// LO_Alarm
        /// </summary>
        [EnumEntryLabel(typeof(Obtanor.Strings), "StandardBlockParameter.AlarmSummary.LO_Alarm.Label", "9f78682f-8beb-49e5-a920-64bb6def4d03", "LO_Alarm", "Label for entry of 'LO_Alarm' field of AlarmSummary enum")]
        LO_Alarm = 0x00010,

        /// <summary>
        /// Update Event
        /// </summary>
        [EnumEntryLabel(typeof(Obtanor.Strings), "StandardBlockParameter.AlarmSummary.UpdateEvent.Label", "84cb0925-e856-49f0-8c20-a1c7dcf5e388", "Update Event", "Label for entry of 'UpdateEvent' field of AlarmSummary enum")]
        UpdateEvent = 0x00080,
    }
}
