/*
 * Count is 0 and Reset is 1 by implicit numbering; both use parameterless label attributes.
 */
using BrinoLin.Infrastructure.Localization;
using PrireLin;
using PrireLin.Infrastructure.Helper;

namespace Caltevia.DeviceModel.DataObjects
{
    public enum EDofbOutC
    {
        [EnumEntryLabel] 
        Count,
        [EnumEntryLabel] 
        Reset,
    }
}
