using PWID.Enumerations;

namespace PWID.Interfaces
{
    /// <summary>
    /// Node types that a project node's NodeTyp is compared with by name.
    /// </summary>
    public static class IQuaneVelProjectNodeConstants
    {
        /// <summary>
        /// A gateway DTM node; protocol matching uses the node above it.
        /// </summary>
        public const QuaneVelEnumProjectNodeTyp NodeDTMGateway = QuaneVelEnumProjectNodeTyp.NodeDTMGateway;
    }
}
