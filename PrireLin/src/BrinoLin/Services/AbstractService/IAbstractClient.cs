namespace BrinoLin.Services.AbstractService
{
    /// <summary>
    /// Marks the client side of a service: the object that receives the responses and
    /// notifications of a server.
    /// </summary>
    public interface IAbstractClient
    {
    }
}
