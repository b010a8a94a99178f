/*
 * Extension methods that convert between BooleanThreeState and WinForms CheckState in both
 * directions. True maps to Checked and Indeterminate to Indeterminate. Every other value falls
 * through to the unchecked side, so an undefined enum value becomes Unchecked or False rather than
 * failing.
 */
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls
{
    public static class BooleanThreeStateHelper
    {
        public const string IndeterminateString = "Indeterminate";

        public static CheckState ConvertToCheckState(this BooleanThreeState value)
        {
            if (value == BooleanThreeState.True)
            {
                return CheckState.Checked;
            }
            else if (value == BooleanThreeState.Indeterminate)
            {
                return CheckState.Indeterminate;
            }
            else
            {
                return CheckState.Unchecked;
            }
        }

        public static BooleanThreeState ConvertToBooleanThreeState(this CheckState value)
        {
            if (value == CheckState.Checked)
            {
                return BooleanThreeState.True;
            }
            else if (value == CheckState.Indeterminate)
            {
                return BooleanThreeState.Indeterminate;
            }
            else
            {
                return BooleanThreeState.False;
            }
        }
    }
}
