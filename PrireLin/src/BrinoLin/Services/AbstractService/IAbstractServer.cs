namespace BrinoLin.Services.AbstractService
{
    /// <summary>
    /// Marks the server side of a service: the object that takes the requests of a client.
    /// </summary>
    public interface IAbstractServer
    {
    }
}
