using BrinoLin.Services.AbstractService;

namespace PrireLin.Frameworks.DataObjects.Communication
{
	/// <summary>
	/// The server side of the data object communication, as seen by the clients of a data object tree;
	/// its requests are those of <see cref="IExplicitDataObjectCommunicationServer"/> and
	/// <see cref="IImplicitDataObjectCommunicationServer"/>.
	/// </summary>
	public interface IDataObjectCommunicationServer : IAbstractServer
	{
	}
}
