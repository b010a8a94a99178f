/*
 * Holds three address-type values and three flags as one value type. The constructor copies each
 * argument into the field of the same name and does nothing else. A default instance leaves every
 * enum field at its zero value and every flag false.
 */
using System;
namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis
{
    struct FFFrameDefinition
    {
        public FFAddressTypes DestAddress;
        public FFAddressTypes SourceAddress;
        public FFAddressTypes Source2Address;
        public Boolean PriorityUsed;
        public Boolean FinalTokenUsageDeclared;
        public Boolean NoData;

        /// <summary>
        /// Arguments are taken in the same order as the fields are declared, so positional calls
        /// must list the three address types before the three flags.
        /// </summary>
        public FFFrameDefinition(FFAddressTypes destAddress,
            FFAddressTypes sourceAddress, FFAddressTypes source2Address, Boolean priorityUsed, 
            Boolean finalTokenUsageDeclared, Boolean noData)
        {
            DestAddress = destAddress;
            SourceAddress = sourceAddress;
            Source2Address = source2Address;
            PriorityUsed = priorityUsed;
            FinalTokenUsageDeclared = finalTokenUsageDeclared;
            NoData = noData;
        }
    }
}
