// Stand-in for the FDT 2 core library: Fdt.FdtList<T>, the list type of its data contracts.
using System.Collections.Generic;

namespace Fdt
{
    /// <summary>
    /// A list that travels in data contracts as a plain collection of its items.
    /// </summary>
    public class FdtList<T> : List<T>
    {
        public FdtList()
        {
        }

        public FdtList(params T[] items)
            : base(items)
        {
        }
    }
}
