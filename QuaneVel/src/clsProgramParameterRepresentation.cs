/*
 * Program parameter whose constructor hands its enumRepresentation argument unchanged to the base
 * class.
 */
using IxmeLix5;



namespace QuaneVel
{
    public class clsProgramParameterRepresentation : clsProgramParameter
    {
        public clsProgramParameterRepresentation(enumRepresentation representation) : base("Representation", representation, "Representation", "representationMode")
        {
        }
    }
}
