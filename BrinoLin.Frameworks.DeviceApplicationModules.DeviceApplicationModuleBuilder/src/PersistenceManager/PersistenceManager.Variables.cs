/*
 * Holds the shared state of the partial class: the collaborators from SetCollaborators and the
 * flag that keeps the dataset handler attached once.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ClassCollector;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.PersistenceManager
{
	internal partial class PersistenceManager
	{
		private Collaborators _Collaborators;

		private bool DatasetModificationStateChangedRegistered=false;
	}
}
