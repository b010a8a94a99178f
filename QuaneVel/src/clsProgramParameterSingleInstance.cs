/*
 * Program parameter with true and its names, adding no conversion overrides.
 */
namespace QuaneVel
{
    internal class clsProgramParameterSingleInstance : clsProgramParameter
    {
        public clsProgramParameterSingleInstance() : base("SingleInstance", true, "SingleInstance", "singleInstance")
        {
        }
    }
}
