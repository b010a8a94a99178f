namespace BrinoLin.Services.Application.Communication.CommunicationManagementService
{
    /// <summary>
    /// Service for managing communications, sessions and connections.
    /// Periodically checks the health of communication links,
    /// opens, closes and reopens communication links on demand.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGenerated]
    public class NamespaceDoc
    {
    }
}
