/*
 * Lists the selectable sensor on times, where each value equals the labeled duration in
 * milliseconds, for example Sot2s is 2000 and labeled 2 s, plus one constantly-on entry. Entries
 * carry labels only; none has help text.
 */
using PrireLin.Infrastructure.Helper;

namespace Caltevia.DeviceModel.DataObjects
{
    public enum ESensorOnTime
    {
        /// <summary>
        /// No entry is 0, so default(ESensorOnTime) or an unset field matches no named duration.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorOnTime.Sot10ms.Label", "68bf47ab-a2ca-4c0c-82f2-fe1da4ba8069", "10 ms", ".")]
        Sot10ms = 10,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorOnTime.Sot50ms.Label", "ff8af1eb-4e16-402f-9b95-5a0a8329f5af", "50 ms", ".")]
        Sot50ms = 50,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorOnTime.Sot100ms.Label", "412fcaaa-c54d-403a-a742-9ae39287daf9", "100 ms", ".")]
        Sot100ms = 100,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorOnTime.Sot250ms.Label", "a1e17d18-d7a5-436b-9a46-3d3fe7d4ade0", "250 ms", ".")]
        Sot250ms = 250,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorOnTime.Sot500ms.Label", "b572e1b0-04e7-4f13-b5e6-41b6c7a84da2", "500 ms", ".")]
        Sot500ms = 500,
        /// <summary>
        /// From here the labels switch from ms to s, but the values stay in milliseconds: Sot1s is
        /// 1000 and Sot10s is 10000.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorOnTime.Sot1s.Label", "f4e38965-f951-443e-a17e-402fc3af78e9", "1 s", ".")]
        Sot1s = 1000,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorOnTime.Sot2s.Label", "bd5d1674-8ac2-415a-8d5c-e582b0864e0b", "2 s", ".")]
        Sot2s = 2000,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorOnTime.Sot3s.Label", "fdcae1b2-922b-4f1d-b190-31e6c11d371b", "3 s", ".")]
        Sot3s = 3000,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorOnTime.Sot4s.Label", "e8ead570-4caf-44e1-9d74-9ec0968640ab", "4 s", ".")]
        Sot4s = 4000,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorOnTime.Sot5s.Label", "573d9548-9600-4c71-a25e-4baba7a12db0", "5 s", ".")]
        Sot5s = 5000,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorOnTime.Sot10s.Label", "1556fde3-5bbb-44aa-bb96-cdab14f2344b", "10 s", ".")]
        Sot10s = 10000,
        /// <summary>
        /// ConstantlyOn breaks the millisecond rule, since its label names no duration, and it is
        /// the only entry marked EnumEntryVisible(false).
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorOnTime.ConstantlyOn.Label", "c3e03137-4ce7-4434-ba87-4b101f9b877b", "Constantly on", ".")]
        [EnumEntryVisible(false)]
        ConstantlyOn = 65535
    }
}
