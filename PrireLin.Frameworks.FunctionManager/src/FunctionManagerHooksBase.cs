/*
 * Base class for function manager hooks. The functions-changed event is raised only when a derived
 * class calls RaiseOnFunctionsChanged. The online-state, started and terminated notifications are
 * empty virtual methods, so derived classes override only the ones they need. Every derived class
 * must supply the function and menu lists.
 */
namespace PrireLin.Frameworks.FunctionManager
{
  using PrireLin.DataTypes;

  /// <summary>
  ///   Hooks for the FunctionManagerApplicationModule
  /// </summary>
  public abstract class FunctionManagerHooksBase : IFunctionManagerHooks
  {
    #region IFunctionManagerHooks Members

    /// <see cref="IFunctionManagerHooks.OnFunctionsChanged" />
    public event OnFunctionsChangedDelegate OnFunctionsChanged;

    /// <summary>
    ///   Raises the OnFunctionsChanged event.
    /// </summary>
    protected void RaiseOnFunctionsChanged()
    {
      // A delegate with no subscribers is null, so this check stops raising the event from
      // throwing NullReferenceException when nobody listens.
      if (OnFunctionsChanged != null)
        OnFunctionsChanged();
    }

    /// <see cref="IFunctionManagerHooks.OnlineAllowedStateChangedEvent" />
    public virtual void OnlineAllowedStateChangedEvent(bool onlineAllowed,
      RunningFunctionDescriptor[] runningFunctions)
    {
    }

    /// <see cref="IFunctionManagerHooks.FunctionStarted" />
    public virtual void FunctionStarted(
      BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.FunctionInstanceHandle handle,
      PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions)
    {
    }

    /// <see cref="IFunctionManagerHooks.FunctionTerminated" />
    public virtual void FunctionTerminated(
      BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.FunctionInstanceHandle handle,
      PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions)
    {
    }

    /// <see cref="IFunctionManagerHooks.GetFunctions" />
    public abstract PrireLinFunctionDescriptor[] GetFunctions();

    /// <see cref="IFunctionManagerHooks.GetMenus" />
    public abstract MenuDescriptor[] GetMenus();

    #endregion
  }
}
