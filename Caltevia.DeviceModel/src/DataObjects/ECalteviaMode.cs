/*
 * Lists the device's two operating modes, valve coupler and binary input, as an enum whose entries
 * carry label and help attributes keyed by entry name, so a stored numeric mode has display text.
 */
using PrireLin.Infrastructure.Helper;

namespace Caltevia.DeviceModel.DataObjects
{
    public enum ECalteviaMode
    {
        /// <summary>
        /// VC is 0, so default(ECalteviaMode) and any unset field of this type read as valve
        /// coupler rather than as no mode.
        /// </summary>
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ECalteviaMode.VC.Help", "03118a5e-45ce-42cf-a400-41b4145ac6dc", "Device works as a valve coupler connecting up to four intrinsically safe low-power valves to the DCS.", "Help of enum entry of Physical Block 'CALTEVIA_MODE' field")]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ECalteviaMode.VC.Label", "479bfad2-b8dc-478d-b636-1f6d21cd4c81", "Valve coupler", "Label of enum entry of Physical Block 'CALTEVIA_MODE' field")]
        VC = 0,
        /// <summary>
        /// The help on this entry reuses the "Label of enum entry" translator note. Both the label
        /// and the help resolve through Caltevia.DeviceModel.Strings.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ECalteviaMode.BI.Label", "9cb462bb-2184-4ae5-b96f-8f22f4d84929", "Sensor input", "Label of enum entry of Physical Block 'CALTEVIA_MODE' field")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ECalteviaMode.BI.Help", "db393449-3663-4086-86b2-849d69619a61", "Device works as a binary input connecting up to 12 digital inputs (thereof one frequency inputs or one counter input) to the DCS.", "Label of enum entry of Physical Block 'CALTEVIA_MODE' field")]
        BI = 1
    }
}
