namespace PrireLin.Frameworks.FunctionManager
{
  /// <summary>
  ///   Descriptor for running functions.
  /// </summary>
  public sealed class RunningFunctionDescriptor
  {
    /// <summary>
    ///   Constructor. Uses other's members as it is.
    /// </summary>
    /// <param name="desc"></param>
    public RunningFunctionDescriptor(PrireLinFunctionDescriptor desc)
    {
      // The descriptor is kept by reference, so later changes to it show up here.
      Descriptor = desc;
    }

    /// <summary>
    /// The connection fields below are set only once the server reports that the function has
    /// started; before that they keep their defaults.
    /// </summary>
    public readonly PrireLinFunctionDescriptor Descriptor;

    // these are only available, if the running function descriptor is supplied with "ServerFunctionStarted" calback
    internal BrinoLin.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService.FunctionExecutionClient Client;
    /// <summary>
    /// Set only when the function is started through the server callback; before that it stays
    /// null.
    /// </summary>
    internal BrinoLin.Services.Application.UserInteraction.ProgressInformationService.ProgressInformationHandle HostProgressHandle;
    internal BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer Server;
    internal int PortId;
    internal string PortAlias;
    internal BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient Requester;
    internal BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient CloseRequester;
  }
}
