/*
 * Contract a concrete main port supplies through GetHooks to give the FunctionManager its
 * functions and menus and to receive notice of function activity. Implementations raise
 * OnFunctionsChanged when their function set changes. Start, termination and online-state
 * callbacks each carry the current list of running functions.
 */
namespace PrireLin.Frameworks.FunctionManager
{
	using BrinoLin.Infrastructure.AsynchronousExecution;
	using BrinoLin.Infrastructure.Logging;

	using BrinoLin.Services.Application.DataAccess.DataAccessService;
	using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
	using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
	using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService;
	using BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
	using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService;

	public delegate void OnFunctionsChangedDelegate();

	public interface IFunctionManagerHooks
	{
		event OnFunctionsChangedDelegate OnFunctionsChanged;

		PrireLinFunctionDescriptor[] GetFunctions();

		PrireLin.DataTypes.MenuDescriptor[] GetMenus();

		/// <summary>
		/// Receives the new online-allowed flag along with the functions running when it changed.
		/// </summary>
		void OnlineAllowedStateChangedEvent(bool onlineAllowed, RunningFunctionDescriptor[] runningFunctions);

		/// <summary>
		/// Reports a started function instance by handle and descriptor, together with the running
		/// set.
		/// </summary>
		void FunctionStarted(FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions);

		void FunctionTerminated(FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions);
	}
}
