/*
 * Disposing the persistence manager disposes its class collector, so SetCollaborators must run
 * first.
 */
using System;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.PersistenceManager
{
	internal partial class PersistenceManager:IDisposable
	{
		public void Dispose()
		{
			_Collaborators.ClassCollector.Dispose();
		}
	}
}
