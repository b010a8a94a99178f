/*
 * Two separate temporary write-lock bits, DataExchange is 1 and OldBIMode is 2, so both together
 * give 3.
 */
namespace Caltevia.DeviceModel.DataObjects
{
    using System;
    using PrireLin.Infrastructure.Helper;

    [Flags]
    public enum ETempWriteLock : uint
    {
        [EnumEntryLabel]
        DataExchange = 1,
        [EnumEntryLabel]
        OldBIMode = 2,
    }
}
