using System;
using System.Collections;

using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using PrireLin.Infrastructure.PersistentSettings;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;
using PrireLin.Services.Infrastructure;
 
namespace PrireLin.Frameworks.GUIBase.ServiceSupport
{
	/// <summary>
	/// Interface to give a client access to its services call interface.
	/// </summary>
	public interface IGuiMessagingClient : IMessagingClient
	{
		/// <summary>
		/// Gives this object access to the messaging server
		/// </summary>
		void InitializeService(IMessagingServer messagingServer);

	}


	/// <summary>
	/// Interface to give this object access to the data access server
	/// </summary>
	public interface IGuiDataAccessClient : IDataAccessClient
	{
		/// <summary>
		/// Supplies the data access server together with the symbolic name it is registered under.
		/// InitializeDataAccessServiceDelegate has the same signature, so this method can be bound
		/// to that delegate.
		/// </summary>
		void InitializeService(string symbolicName, IDataAccessServer dataAccessServer);
	}

	/// <summary>
	/// Interface to give this object access to the extended subscription server
	/// </summary>
	public interface IGuiBaseSubscriptionClient : IExtendedBaseSubscriptionClient
	{
		/// <summary>
		/// Supplies the extended subscription server and its symbolic name. The signature matches
		/// InitializeBaseSubscriptionServiceDelegate, so this method can be bound to it.
		/// </summary>
		void InitializeService(string symbolicName, IExtendedBaseSubscriptionServer baseSubscriptionServer);
	}

	/// <summary>
	/// Delegate to give this object access to the messaging server
	/// </summary>
	public delegate void InitializeServiceDelegate(IMessagingServer messagingServer);

	/// <summary>
	/// Delegate to give this object access to the data access server
	/// </summary>
	public delegate void InitializeDataAccessServiceDelegate(string symbolicName, IDataAccessServer dataAccessServer);

	/// <summary>
	/// Delegate to give this object access to the subscription server
	/// </summary>
	public delegate void InitializeBaseSubscriptionServiceDelegate(string symbolicName, IExtendedBaseSubscriptionServer baseSubscriptionServer);


	/// <summary>
	/// Interface for controlling all methods and properties of a GuiBaseControl
	/// </summary>
	public interface IGuiBaseControl
	{
		/// <summary>
		/// Service client hookups of the control. The three clients below receive their servers
		/// through the InitializeService methods above.
		/// </summary>
		IGuiBaseSubscriptionClient GuiBaseSubscriptionClient { get; }
		IGuiDataAccessClient GuiDataAccessClient { get; }
		IGuiMessagingClient GuiMessagingClient { get; }

		/// <summary>
		/// Names the application frame and technical frame the control runs in.
		/// </summary>
		void SetExecutionEnvironment(string applicationFrameName, string technicalFrameName);
		/// <summary>
		/// Starts the services with the resource manager, module attributes, family settings and
		/// open parameters. The close delegate lets the control ask to be closed. The finished
		/// delegate reports the outcome as a CoDIAException, and failures go to
		/// systemFailureClient. The parameter list matches ActivateServicesDelegate.
		/// </summary>
		void ActivateServices(IResourceManager resourceManager, Hashtable moduleAttributes, PersistentSettingsStorageBase dtmFamilySettings, string[] functionOpenParams, CloseControlRequestDelegate closeControlRequestDelegate, DeactivateServiceFinishedDelegate activationFinishedDelegate, IModuleFailureClient systemFailureClient);
		/// <summary>
		/// The result is reported through the callback rather than returned, so callers wait for
		/// deactivationFinishedDelegate.
		/// </summary>
		void DeactivateServices(DeactivateServiceFinishedDelegate deactivationFinishedDelegate);
		/// <summary>
		/// Queues aDelegate with args for later execution instead of calling it directly.
		/// </summary>
		void CustomBeginInvoke(Delegate aDelegate, Object[] args);
	}

	/// <summary>
	/// Delegate of function to call to activate the services of a control.
	/// </summary>
	public delegate void ActivateServicesDelegate(IResourceManager resourceManager, Hashtable moduleAttributes, PersistentSettingsStorageBase dtmFamilySettings, string[] functionOpenParams, CloseControlRequestDelegate closeControlRequestDelegate, DeactivateServiceFinishedDelegate activateServiceFinishedDelegate, IModuleFailureClient systemFailureClient);

	/// <summary>
	/// Event to close the guiControl
	/// </summary>
	public delegate void CloseControlRequestDelegate();
	/// <summary>
	/// Delegate of function to call if your application is closed by an application framework.
	/// </summary>
	public delegate void DeactivateServiceDelegate(DeactivateServiceFinishedDelegate deactivationFinishedDelegate);

	/// <summary>
	/// delegate that callback method that is called after execution of the deactivate services method.
	/// </summary>
	/// <param name="result">an error code.</param>
	public delegate void DeactivateServiceFinishedDelegate(CoDIAException result);
}
