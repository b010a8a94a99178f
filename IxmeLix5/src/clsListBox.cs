/*
 * Helpers that store clsDataItem objects in a ListBox and map between a numeric id and the list's
 * selection.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace IxmeLix5
{
    public class clsListBox
    {
        public static void AddListItem(ListBox lst, string data, long item, object tag = null)
        {
            // item is narrowed to int when it is stored as the id.
            lst.Items.Add(new clsDataItem(data, (int)item, tag));
        }

        /// <summary>
        /// Linear search for the first item whose Id equals value: with ids 5, 9, 12 and value 9
        /// the result is 1. Every item must be a clsDataItem. If nothing matches, defindex is
        /// returned and, with setflag, also selected, so it must be a valid index.
        /// </summary>
        public static long SetListItemData(ListBox lst, long value, long defindex = 0L, bool setflag = true)
        {
            long loopTo;
            var index = defindex;
            loopTo = lst.Items.Count - 1;
            for (long i = 0L; i <= loopTo; i++)
            {
                if (((clsDataItem)lst.Items[(int)i]).Id == value)
                {
                    index = i;
                    break;
                }
            }

            if (setflag && lst.Items.Count > 0)
                lst.SelectedIndex = (int)index;
            return index;
        }

        /// <summary>
        /// Returns the selected item's Id and passes its Tag back through tag. With no selection,
        /// the null item throws inside the try, so -1 is returned and tag keeps its value.
        /// </summary>
        public static long GetListItemData(ListBox cmb, [Optional][DefaultParameterValue(null)] ref object tag)
        {
            long id;
            try
            {
                var dataItem = (clsDataItem)cmb.SelectedItem;
                tag = dataItem.Tag;
                id = dataItem.Id;
            }
            catch (Exception)
            {
                id = -1L;
            }
            return id;
        }

    }


}
