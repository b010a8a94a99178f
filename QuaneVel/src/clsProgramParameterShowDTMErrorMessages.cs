/*
 * Program parameter that gives the base class true and its names, with no conversion overrides.
 */
namespace QuaneVel
{
    internal class clsProgramParameterShowDTMErrorMessages : clsProgramParameter
    {
        public clsProgramParameterShowDTMErrorMessages() : base("ShowDTMErrorMessages", true, "ShowDialogOnDeviceError", "showDialogOnDeviceError")
        {
        }
    }
}
