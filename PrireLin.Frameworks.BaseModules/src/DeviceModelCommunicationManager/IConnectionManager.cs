using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Application.Communication;

namespace PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager
{
  /// <summary>
  /// <para>Interface defining methods needed for connection management</para>
  /// </summary>
  public interface IConnectionManager
  {
    /// <summary>
    /// <para>Opens a connection to the device.</para>
    /// </summary>
    /// <param name="context"><para>Execution context.</para></param>
    void Sequence_OpenConnection(SequenceContext context);
    /// <summary>
    /// <para>Closes a connection to the device.</para>
    /// </summary>
    /// <param name="context"><para>Execution context.</para></param>
    void Sequence_CloseConnection(SequenceContext context, ConnectionHandle handle);
  }
}
