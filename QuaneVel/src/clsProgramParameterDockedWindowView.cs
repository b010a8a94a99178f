/*
 * Defines the DockedWindowView setting: a bool defaulting to false, with XML element and attribute
 * dockedWindowView.
 */
using IxmeLix5;
using Microsoft.VisualBasic.CompilerServices;

namespace QuaneVel
{
    internal class clsProgramParameterDockedWindowView : clsProgramParameter
    {
        public clsProgramParameterDockedWindowView() : base("DockedWindowView", false, "DockedWindowView", "dockedWindowView")
        {
        }
    }
}
