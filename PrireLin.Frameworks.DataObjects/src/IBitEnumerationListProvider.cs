/*
 * Contract for a source of bit enumeration entries, returned as a list.
 */
using System.Collections.Generic;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.DataObjects
{
    public interface IBitEnumerationListProvider
    {
        IList<BitEnumerationListEntry> GetList();
    }
}
