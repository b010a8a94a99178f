/*
 * Lists how two position sensors A and B encode closed, intermediate and open, each label spelling
 * out the bit pattern for all three states, plus a no-detection option.
 */
using PrireLin.Infrastructure.Helper;

namespace Caltevia.DeviceModel.DataObjects
{
    public enum ESensorUsage
    {
        /// <summary>
        /// Values run 2 to 5 then 7, so 0, 1 and 6, including default(ESensorUsage), match no
        /// entry; A and B invert each other's bit patterns, as do C and D.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorUsage.A.Label", "7e91314b-ed7f-4271-8e55-5eb9f7700624", "A (Closed: A=0,B=1; Intermediate: A=0,B=0; Open: A=1,B=0)", ".")]
        A = 2,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorUsage.B.Label", "3f67cb6f-4ea9-428c-a740-9f92524a4725", "B (Closed: A=1,B=0; Intermediate: A=1,B=1; Open: A=0,B=1)", ".")]
        B = 3,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorUsage.C.Label", "5588cbcf-f1b4-4706-a279-a002395f324d", "C (Closed: A=1,B=0; Intermediate: A=0,B=0; Open: A=0,B=1)", ".")]
        C = 4,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorUsage.D.Label", "3d1f771e-60c4-4b8c-84a5-459b63821444", "D (Closed: A=0,B=1; Intermediate: A=1,B=1; Open: A=1,B=0)", ".")]
        D = 5,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESensorUsage.NoPositionDetection.Label", "e1d71a54-908f-477d-9ab8-2345c656458a", "No position detection", ".")]
        NoPositionDetection = 7
    }
}
