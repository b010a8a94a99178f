/*
 * Contract for a source of enumeration entries, returned as a list.
 */
using System.Collections.Generic;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.DataObjects
{
    public interface IEnumerationListProvider
    {
        IList<EnumerationListEntry> GetList();
    }
}
