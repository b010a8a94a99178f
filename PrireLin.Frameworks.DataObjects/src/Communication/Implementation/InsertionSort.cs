using System.Collections;

namespace PrireLin.Frameworks.DataObjects.Communication.Implementation
{
    /// <summary>
    /// Stable in-place sort: elements that compare as equal keep their order (the write priority
    /// order of the data object communication relies on this).
    /// </summary>
    internal static class InsertionSort
    {
        public static void Sort(object[] items, IComparer comparer)
        {
            for (int i = 1; i < items.Length; i++)
            {
                object current = items[i];
                int j = i - 1;
                while (j >= 0 && comparer.Compare(items[j], current) > 0)
                {
                    items[j + 1] = items[j];
                    j--;
                }
                items[j + 1] = current;
            }
        }
    }
}
