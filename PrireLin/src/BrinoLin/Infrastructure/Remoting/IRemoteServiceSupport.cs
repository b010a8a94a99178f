namespace BrinoLin.Infrastructure.Remoting
{
	/// <summary>
	/// A service that can be called from other modules: it names the provider that carries out
	/// those calls and the module it belongs to.
	/// </summary>
	public interface IRemoteServiceSupport
	{
		IRemoteServiceCallProvider RemoteServiceCallProvider { get; set; }

		string RemoteModuleName { get; set; }
	}
}
