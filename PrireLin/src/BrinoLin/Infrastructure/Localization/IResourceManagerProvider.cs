using System;

namespace BrinoLin.Infrastructure.Localization
{
	/// <summary>
	/// Hands a resource manager to the controls once the module has one.
	/// </summary>
	public interface IResourceManagerProvider
	{
		/// <summary>
		/// True once <see cref="ResourceManager"/> is set.
		/// </summary>
		bool Initialized { get; }

		IResourceManager ResourceManager { get; }

		/// <summary>
		/// Raised when the resource manager has been set.
		/// </summary>
		event EventHandler Initialize;
	}
}
