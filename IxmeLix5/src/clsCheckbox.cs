/*
 * Static helpers that map CheckBox state to and from numbers or caller-chosen values, and look up
 * a CheckBox by name through clsControl.GetControl.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace IxmeLix5
{
    public class clsCheckbox
    {
        public clsCheckbox()
        {
        }

        /// <summary>
        /// Any nonzero value, such as 2 or -1, checks the box; zero clears it.
        /// </summary>
        public static void SetCheckbox(CheckBox chk, short value)
        {
            chk.Checked = Conversions.ToBoolean(Interaction.IIf(value != 0, true, false));
        }

        public static object GetCheckbox(CheckBox chk, [Optional, DefaultParameterValue(1)] object truepart, [Optional, DefaultParameterValue(0)] object falsepart)
        {
            return Interaction.IIf(chk.Checked, truepart, falsepart);
        }

        /// <summary>
        /// A control with that name that is not a CheckBox fails the cast and yields null, the same
        /// as no match.
        /// </summary>
        public static CheckBox GetCheckboxObj(Control.ControlCollection ctrls, string name, long index = -1)
        {
            try
            {
                return (CheckBox)clsControl.GetControl(ctrls, name, index);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
