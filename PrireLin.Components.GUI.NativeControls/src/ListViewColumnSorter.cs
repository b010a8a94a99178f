/*
 * Sorts ListView items by the text of one column. SortColumn picks the column and, if one was
 * given for that index, a per-column comparer, falling back to a case-insensitive compare. Compare
 * reads both items' subitem text at that column and returns the comparer's result, negated for
 * Descending and 0 when Order is None. The nested IntegerStringComparer orders whole-number
 * strings by value.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;

namespace PrireLin.Components.GUI.NativeControls
{
	public class ListViewColumnSorter : IComparer
	{
        private int _columnToSort;
        private SortOrder _orderOfSort;
        private IComparer[] _columnComparers;
        private IComparer _currentComparer;
        private CaseInsensitiveComparer _defaultComparer = new CaseInsensitiveComparer();

        /// <summary>
        /// Entries may be null, or the array may be shorter than the column count; those columns
        /// use the default comparer.
        /// </summary>
        public ListViewColumnSorter(IComparer[] columnComparers) : this()
        {
            _columnComparers = columnComparers;
        }

		public ListViewColumnSorter()
		{
			_currentComparer = _defaultComparer;
		}

		/// <summary>
		/// Example: with Descending and a comparer result of -1, this returns 1, so x sorts after
		/// y. The comparer is chosen only in the SortColumn setter, so set SortColumn before
		/// sorting.
		/// </summary>
		public int Compare(object x, object y)
		{
			int compareResult;
			ListViewItem listviewX, listviewY;
			
			listviewX = (ListViewItem)x;
			listviewY = (ListViewItem)y;

			compareResult = _currentComparer.Compare(listviewX.SubItems[_columnToSort].Text, listviewY.SubItems[_columnToSort].Text);
		
			if (_orderOfSort == SortOrder.Ascending)
			{
				return compareResult;
			}
			else if (_orderOfSort == SortOrder.Descending)
			{
				return (-compareResult);
			}
			else
			{
				return 0;
			}
		}

		public int SortColumn
		{
			set
			{
				_columnToSort = value;
                _currentComparer = _defaultComparer;
                if (_columnComparers != null && _columnComparers.Length > _columnToSort && _columnComparers[_columnToSort] != null)
                {
                    _currentComparer = _columnComparers[_columnToSort];
                }
			}
			get
			{
				return _columnToSort;
			}
		}

		public SortOrder Order
		{
			set
			{
				_orderOfSort = value;
			}
			get
			{
				return _orderOfSort;
			}
		}

        public class IntegerStringComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                string xs = x as string;
                if (xs != null)
                {
                    string ys = y as string;
                    double xi;
                    double yi;
                    // NumberStyles.Integer allows surrounding white space and a leading sign but
                    // no decimal point, so "3.5" falls through to the default comparer.
                    if (ys != null && double.TryParse(xs, NumberStyles.Integer, CultureInfo.CurrentCulture, out xi) && double.TryParse(ys, NumberStyles.Integer, CultureInfo.CurrentCulture, out yi))
                    {
                        // Example: "12" and "9" compare as 12 against 9 and return a positive
                        // result, whereas a string compare would put "12" first.
                        int xs1 = (int)xi;
                        int ys1 = (int)yi;
                        return xs1.CompareTo(ys1);
                    }
                }
                //Not numbers - use default
                return Comparer.Default.Compare(x, y);
            }
        }
	}
}
