/*
 * Builds the list anew on each call. The first entry has its own singular name and help strings,
 * while entries 2 to 4 share one pair of format strings that take the count as their argument.
 */
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects;

namespace Zenlavex.Components.DeviceModel.RulesAndDependencies
{
    /// <summary>
    /// Number of activated PA segments of the interface unit: one entry for 1 to 4 segments, each
    /// entry's value equal to its segment count.
    /// </summary>
    class EnabledSegmentsEnumList : IEnumerationListProvider
    {
        #region IEnumerationListProvider Members

        public IList<EnumerationListEntry> GetList()
        {
            EnumerationListEntry[] list = new EnumerationListEntry[4];

            list[0] = new EnumerationListEntry(
                new LocalizedStringValue("Sk3DeviceModel.Strings", "NumMbpSegments1EnumEntry", "5c1e3a4e-0f55-4b8a-9f52-0b1a4c1e2d01",
                    "1 Segment", "Number of activated segments enumeration entry"),
                new LocalizedStringValue("Sk3DeviceModel.Strings", "NumMbpSegments1EnumEntry_Help", "5c1e3a4e-0f55-4b8a-9f52-0b1a4c1e2d02",
                    "Only segment 1 is activated", "Number of activated segments enumeration entry"),
                1);

            // Slot i - 1 takes count i: i = 2 fills list[1] and i = 4 fills list[3], the last
            // slot.
            for (int i = 2; i <= 4; ++i)
            {
                // i fills {0} in both strings, so i = 3 yields "3 Segments" and "Segments 1 to 3
                // are activated"; i is also the entry value.
                list[i - 1] = new EnumerationListEntry(
                    new LocalizedStringValue("Sk3DeviceModel.Strings", "NumMbpSegmentsEnumEntry", "5c1e3a4e-0f55-4b8a-9f52-0b1a4c1e2d03",
                        "{0} Segments", "Number of activated segments enumeration entry", i),
                    new LocalizedStringValue("Sk3DeviceModel.Strings", "NumMbpSegmentsEnumEntry_Help", "5c1e3a4e-0f55-4b8a-9f52-0b1a4c1e2d04",
                        "Segments 1 to {0} are activated", "Number of activated segments enumeration entry", i),
                    i);
            }

            // The fixed-size array is returned as the IList.
            return list;
        }

        #endregion
    }
}
