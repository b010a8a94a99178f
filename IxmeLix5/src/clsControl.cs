/*
 * Finds controls among the direct children of a control collection by name, where an optional
 * numeric suffix stands in for an array index, and reads that suffix back from a name.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace IxmeLix5
{
    public class clsControl
    {
        public clsControl()
        {
        }

        public static object GetControl(Control.ControlCollection ctrls, string name, long index = -1)
        {
            // Conversion.Str puts a leading space before non-negative numbers, so the result is
            // trimmed: name "opt" with index 3 searches for "opt3".
            if(index >= 0)
            {
                name += Strings.Trim(Conversion.Str(index));
            }
            try
            {
                foreach (Control ctrl in ctrls)
                {
                    if(Operators.CompareString(ctrl.Name, name, false) == 0)
                    {
                        return ctrl;
                    }
                }
            }
            catch (Exception ex)
            {
                return null;
            }
            return null;
        }

        public static long GetControlIndex(Control ctrl)
        {
            string name;
            long i;
            long result = -1;
            name = ctrl.Name;
            // Grows the numeric tail from the end of the name. For "opt12", "2" and "12" are
            // numeric but "t12" is not, giving 12. A name with no digit tail, or one made only of
            // digits, gives -1.
            for (i = name.Length; i > 0; i += -1L)
            {
                if (!Versioned.IsNumeric(Strings.Mid(name, checked((int)i))))
                {
                    if (i < name.Length)
                        result = Conversions.ToLong(Strings.Mid(name, checked((int)(i + 1L))));
                    break;
                }
            }
            return result;
        }

        public static Label GetLabelObj(Control.ControlCollection ctrls, string name, long index = -1)
        {
            try
            {
                return (Label)GetControl(ctrls, name, index);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }

}
