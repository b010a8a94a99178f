/*
 * Fills a ComboBox with clsDataItem entries, then selects or reads entries by their numeric Id
 * instead of by position.
 */
using System;
using System.Windows.Forms;

namespace IxmeLix5
{
    public class clsComboBox
    {
        public clsComboBox()
        {
        }
        /// <summary>
        /// The checked cast throws OverflowException when item lies outside the int range.
        /// </summary>
        public static void AddComboItem(ComboBox cmb, string data, long item)
        {
            cmb.Items.Add(new clsDataItem(data, checked((int)(item))));
        }

        /// <summary>
        /// Returns the first position whose Id equals value, else defindex, and selects it when
        /// setflag is true and items exist. With Ids 5 and 7, value 7 gives 1 and value 9 gives
        /// defindex.
        /// </summary>
        public static long SetComboItemData(ComboBox cmb, long value, long defindex = 0, bool setflag = true)
        {
            long result = defindex;
            for (long i = 0, loopTo = (cmb.Items.Count - 1); i <= loopTo; i++)
            {
                if (((clsDataItem)cmb.Items[checked((int)i)]).Id == value)
                {
                    result = i;
                    break;
                }
            }
            if (setflag == true && cmb.Items.Count > 0)
                cmb.SelectedIndex = checked((int)result);
            return result;
        }

        public static int GetComboItemData(ComboBox cmb)
        {
            int result;
            try
            {
                result = ((clsDataItem)cmb.SelectedItem).Id;
            }
            catch (Exception ex)
            {
                // Returns -1 when nothing is selected or the selection is not a clsDataItem.
                result = -1;
            }
            return result;
        }
    }

}
