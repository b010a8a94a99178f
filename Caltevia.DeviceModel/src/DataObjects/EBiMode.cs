/*
 * Lists the operating modes of a binary-input channel, each with a localized label. The
 * dependencies compare raw integer enumeration values against these members. Counter (2) and
 * Frequency (1) both put a channel into counting behaviour; Binary (0) does not.
 */
using BrinoLin.Infrastructure.Localization;
using PrireLin;
using PrireLin.Infrastructure.Helper;

namespace Caltevia.DeviceModel.DataObjects
{
    /// <summary>
    /// VCTB valueConstants for 'BI_MODE'
    /// </summary>
    public enum EBiMode
    {
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", @"EBiMode.Binary.Label", @"0fda523d-6da3-44d1-9605-04ac0baf84fe", @"Binary input", @"Label of enum entry of VCTB 'BI_MODE' field")]
        Binary = 0,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", @"EBiMode.Frequency.Label", @"3f983760-2a95-4abb-8cc9-81485dd6f1b3", @"Frequency input", @"Label of enum entry of VCTB 'BI_MODE' field")]
        Frequency = 1,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", @"EBiMode.Counter.Label", @"a24766cf-3379-49f9-826b-8a5117b1935b", @"Counter", @"Label of enum entry of VCTB 'BI_MODE' field")]
        Counter = 2,
    }
}
