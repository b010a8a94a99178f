/*
 * Abstract service base whose subclasses must accept an IAbstractClient through SetClient.
 */
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module.TransparentClients
{
    internal abstract class TransparentBaseClient : ServiceBase
    {
        internal abstract void SetClient(IAbstractClient client);
    }
}
