/*
 * Defines bit flags for data objects that can be combined: None is zero, and the other three
 * values each use one separate bit.
 */
using System;

namespace BrinoLin.BasicDataTypes
{
    /******************************************************************/

    [Flags]
    public enum EBasicDataObjectFlags : uint
    {
        None = 0,
        DAWritable = 32,
        NotApplicable = 64,
        Persistent = 128,
    }

    /******************************************************************/

} // namespace CoDIA.BasicDataTypes
