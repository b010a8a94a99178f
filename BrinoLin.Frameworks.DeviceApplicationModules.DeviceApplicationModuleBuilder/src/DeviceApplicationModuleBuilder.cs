/*
 * Builds a device application module by creating five sub-components (class collector, factory,
 * lifetime manager, persistence manager and service provider manager) and wiring them to each
 * other, then exposes a narrow facade over them. SetAssembly passes the module assembly, module
 * data and invoke target on to the factory and the service provider manager, and GetModule returns
 * what the factory produces. As a MarshalByRefObject the builder is passed by reference across
 * application domain boundaries.
 */
using System;
using System.Reflection;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ClassCollector;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Factory;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.PersistenceManager;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ServiceProviderManager;
using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;
using BrinoLin.Services.Infrastructure.ModuleLifetimeService;
using BrinoLin.Services.AbstractService;
using System.ComponentModel;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder
{
	public class DeviceApplicationModuleBuilder : MarshalByRefObject,IFactory , IDisposable

	{
		#region private_fields
		/// <summary>
		/// Created once in the constructor; the struct's fields are readonly, so the component
		/// references cannot change afterwards.
		/// </summary>
		private readonly SubComponents _SubComponents;
		#endregion private_fields

		#region public_constructor
		public DeviceApplicationModuleBuilder(ISystemFailureClient sysFailClient)
		{
			_SubComponents = new SubComponents(sysFailClient);

			// Runs only after every component exists, because the components reference each other.
			SetCollaborators();
		}
		#endregion  public_constructor

		#region private_methods
		/// <summary>
		/// Links collaborators after construction rather than through constructors: the lifetime
		/// manager and the persistence manager each need the other, which no constructor order
		/// could satisfy.
		/// </summary>
		private void SetCollaborators()
		{
			_SubComponents.Factory.SetCollaborators(_SubComponents.ClassCollector, _SubComponents.LifetimeManager);
			_SubComponents.LifetimeManager.SetCollaborators(_SubComponents.PersistenceManager, _SubComponents.ServiceProviderManager);
			_SubComponents.PersistenceManager.SetCollaborators(_SubComponents.ClassCollector, _SubComponents.LifetimeManager);
			// The lifetime manager's statemachine contribution is fetched at this point and handed
			// over, so the lifetime manager must already be set up by the line above.
			_SubComponents.ServiceProviderManager.SetCollaborators(_SubComponents.ClassCollector, _SubComponents.LifetimeManager.GetStatemachineContribution());
		}
		#endregion private_methods

		#region protected_methods
		#endregion protected_methods

		#region public_methods

		/// <summary>
		/// aborts all threads that (probably) stopped working properly due to a catastrophic failure
		/// of a method in non.CoDIA code
		/// </summary>
		public void AbortWorkerThreads()
		{
			_SubComponents.LifetimeManager.AbortWorkerThreads();
		}

		/// <summary>
		/// The same module data and invoke target go to both the factory and the service provider
		/// manager, keeping the two consistent.
		/// </summary>
		public void SetAssembly(Assembly assembly, object moduleData,ISynchronizeInvoke codiaInvoke)
		{
			_SubComponents.Factory.SetAssembly(assembly, moduleData,codiaInvoke);
			_SubComponents.ServiceProviderManager.SetModuleData(moduleData,codiaInvoke);
		}
		/// <summary>
		/// Static and independent of any builder instance; each call creates a new ControlFactory.
		/// </summary>
		public static IControlFactory GetControlFactory(Assembly assembly, ISystemFailureClient sysFailClient)
		{
			return new ControlFactory(assembly, sysFailClient);
		}
		public IModuleLifetimeServer GetModule()
		{
			return _SubComponents.Factory.GetModule();
		}
		/// <summary>
		/// Disposes only the class collector; the other sub-components are not disposed here.
		/// </summary>
		public void Dispose()
		{
			_SubComponents.ClassCollector.Dispose();
		}
		#endregion public_methods

		#region private_properties
		#endregion private_properties

		#region internal_structures
		/// <summary>
		/// Constructs the class collector with the failure client; the other four components take
		/// no arguments and receive their links later through SetCollaborators.
		/// </summary>
		private struct SubComponents
		{
			public readonly Factory.Factory Factory;
			public readonly LifetimeManager.LifetimeManager LifetimeManager;
			public readonly PersistenceManager.PersistenceManager PersistenceManager;
			public readonly ServiceProviderManager.ServiceProviderManager ServiceProviderManager;
			public readonly ClassCollector.ClassCollector ClassCollector;

			public SubComponents(ISystemFailureClient sysFailClient)
			{
				ClassCollector = new ClassCollector.ClassCollector(sysFailClient);
				Factory = new Factory.Factory();
				LifetimeManager = new LifetimeManager.LifetimeManager();
				PersistenceManager = new PersistenceManager.PersistenceManager();
				ServiceProviderManager = new ServiceProviderManager.ServiceProviderManager();
			}
		}
		#endregion internal_structures
	}
}
