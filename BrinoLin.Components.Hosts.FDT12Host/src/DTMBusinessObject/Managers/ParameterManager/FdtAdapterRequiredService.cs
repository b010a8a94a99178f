/*
 * Holds the two adapter endpoints: a client created once in the constructor and kept for the
 * object's lifetime, and a server reference supplied later. Initialize sets the server and
 * requires it to be non-null. Release clears it, and the public setter replaces it without any
 * check.
 */
using BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService;
using BrinoLin.Services.Extension.Fdt.Implementation.Clients.Extension.Fdt.DataAccess.FdtAdapterService;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager
{
    /// <summary>
    /// This required service module of FDT Host, so it runs at Host Application Domain.
    /// </summary>
    class FdtAdapterRequiredService
    {
        IFdtAdapterServer _Server;
        readonly IFdtAdapterClient _Client;

        public FdtAdapterRequiredService()
        {
            this._Client = new FdtAdapterClient();
        }

        public void Initialize( IFdtAdapterServer  server)
        {
            // A null server is rejected here.
            DbC.RequireParameterNotNull(this, server);
            
            this._Server = server;
        }

        public void Release()
        {
            this._Server = null ;
        }

        public IFdtAdapterClient Client              { get { return this._Client; } }

        public IFdtAdapterServer Server
        {
            get
            {
                return this._Server;
            }
            set
            {
                this._Server = value;
            }
        }
    }
}
