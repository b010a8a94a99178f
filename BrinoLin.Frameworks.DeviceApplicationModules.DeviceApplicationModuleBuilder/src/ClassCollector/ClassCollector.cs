/*
 * Reads the single module-level ModuleDefinition attribute of an assembly and turns it into the
 * module name, the dataset and control types, and an ordered array of port definitions that later
 * calls look up by name or by port id. CollectClasses has to run before the accessors, which only
 * read the fields it fills. InitDataset creates the dataset object at most once per collector.
 * GetService wraps the caller's client in a ModuleServiceProxy bound to the system-failure client
 * and records every server it returns, so ReleaseAllProvidedServices can later unregister their
 * lifetime sponsors.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.Text;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Remoting;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Infrastructure.Exceptions;
namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ClassCollector
{
    internal class ClassCollector : IDisposable
    {
        public ClassCollector(ISystemFailureClient sysFailClient)
        {
            // Starts empty; GetService appends each returned server and ReleaseAllProvidedServices
            // clears it again.
            _ProvidedServices = new System.Collections.ArrayList();
            _SysFailClient = sysFailClient;
        }

        #region ReflectionCache

        /// <summary>
        /// Memoizes attribute lookups in a static table, so the cache is shared by every
        /// ClassCollector and its entries are never removed.
        /// </summary>
        internal class ReflectionCache
        {
            private ReflectionCache() { }  // instances not required

            internal static object[] GetCustomAttributes(System.Type attributedType, System.Type filterType, bool inherit)
            {
                // The key joins the assembly-qualified name, full type name, filter type and
                // inherit flag, for example "...::Ns.T(Ns.Attr), True", so the same type queried
                // with inherit true and with inherit false gets two separate entries.
                string cacheKey = attributedType.AssemblyQualifiedName + "::" + attributedType.FullName + "(" + filterType.FullName + "), " + inherit;
                object result = _GetCustomAttributesCache[cacheKey];
                // A Hashtable indexer yields null for a missing key, so a miss falls through to
                // reflection; the array that is stored is never null, so each key is computed only
                // once.
                if (result == null)
                {
                    result = attributedType.GetCustomAttributes(filterType, inherit);
                    _GetCustomAttributesCache[cacheKey] = result;
                }
                return result as object[];
            }
            private readonly static System.Collections.Hashtable _GetCustomAttributesCache = new System.Collections.Hashtable();
        }
        #endregion

        public void CollectClasses(Assembly Assembly)
        {
            Attributes.ModuleDefinitionAttribute[] assAttr =
               (Attributes.ModuleDefinitionAttribute[])
               Assembly.GetCustomAttributes(typeof(BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.ModuleDefinitionAttribute), false);
            // Zero or several ModuleDefinition attributes fail here, which is what makes the
            // assAttr[0] access below valid.
            DbC.Assert(this, assAttr.Length == 1, Assembly.GetName() + ": missing Assembly-level Attribute 'ModuleDefinition'");
            Attributes.ModuleDefinitionAttribute moduleDef = assAttr[0];
            // The simple assembly name is later passed to the dataset's Initialize as the module
            // name.
            _ModuleName = Assembly.GetName().Name;
            _DatasetDef = moduleDef.Dataset;
            _ControlDef = moduleDef.Control;
            // The capacity leaves room for all dynamic ports plus the optional static main port
            // and control port.
            List<Port> ports = new List<Port>(moduleDef.DynamicPorts.Length + 2);
            // Ports are added in a fixed order: static main first, then dynamic ports in attribute
            // order, then the control port; GetPortDef by name returns the first match in this
            // order.
            if (moduleDef.StaticMainPort != null)
            {
                // When the attribute gives no static main port, _MainPort is not set here, and
                // GetMainPortDef returns whatever it already held.
                _MainPort = new Port("StaticMainPort", moduleDef.StaticMainPort, Attributes.PortKind.IsStaticMain);
                ports.Add(_MainPort);
            }
            foreach (Type portClass in moduleDef.DynamicPorts)
            {
                // Dynamic port classes must be public and implement IPortConnectServer; the
                // interface is looked up by its full name string.
                DbC.Assert(this, portClass.IsPublic, "only public classes may use PortAttributes: " + portClass.FullName);
                DbC.Assert(this, portClass.GetInterface(typeof(IPortConnectServer).ToString()) != null,
                  "port class does not implement IPortConnectServer");
                // A dynamic port is named after the class's simple name, which is the name that
                // GetPortDef(string) matches against.
                Port port = new Port(portClass.Name, portClass, Attributes.PortKind.IsDynamic);
                ports.Add(port);
            }
            if (moduleDef.ControlPort != null)
            {
                Port port = new Port("ControlPort", moduleDef.ControlPort, Attributes.PortKind.IsControlPort);
                ports.Add(port);
            }
            _PortDefs = ports.ToArray();
        }

        #region accessors

        /// <summary>
        /// Fails the member precondition when the attribute named no control type or CollectClasses
        /// has not run.
        /// </summary>
        public string GetControlClass()
        {
            DbC.RequireMemberNotNull(this, _ControlDef);
            return _ControlDef.FullName;
        }

        public string GetControlAssembly()
        {
            DbC.RequireMemberNotNull(this, _ControlDef);
            return _ControlDef.Assembly.FullName;
        }

        /// <summary>
        /// Instantiates the dataset type through its parameterless constructor and initializes it
        /// with the module name, instance name and configuration. Without a dataset type it creates
        /// nothing and returns the current, usually null, dataset. A second call with a dataset
        /// type fails the assertion below.
        /// </summary>
        public IModuleDataset InitDataset(string instanceName, System.Collections.IDictionary moduleConfig)
        {
            if (_DatasetDef != null)
            {
                DbC.Assert(this, _DatasetObj == null, "Dataset object was already created");
                try
                {
                    _DatasetObj = (IModuleDataset)Activator.CreateInstance(_DatasetDef);
                }
                catch (Exception e)
                {
                    // A failing constructor or a failed cast to IModuleDataset lands here;
                    // _DatasetObj stays unassigned, and the exception is logged and then rethrown
                    // with its stack trace kept.
                    Log.Fatal(this, "Exception while trying to instanciate class " + _DatasetDef, e);
                    ExceptionHelper.PreserveFullStackTrace(e);
                    throw;
                }
                _DatasetObj.Initialize(_ModuleName, instanceName, moduleConfig);
                DbC.Assert(this, _DatasetObj != null, "could not create dataset object");
            }
            return _DatasetObj;
        }
        /// <summary>
        /// Null until InitDataset has created the dataset, and again after Dispose.
        /// </summary>
        public IModuleDataset GetDataset() { return _DatasetObj; }

        public Port GetMainPortDef() { return _MainPort; }
        internal Port[] GetPortDefs()
        {
            return _PortDefs;
        }
        /// <summary>
        /// Linear search by name that stops at the first match and fails the assertion for an
        /// unknown name.
        /// </summary>
        public Port GetPortDef(string PortName)
        {
            Port portdef = null;
            for (int i = 0; i < _PortDefs.Length; ++i)
                if (_PortDefs[i].Name == PortName)
                {
                    portdef = _PortDefs[i];
                    break;
                }
            DbC.Assert(this, portdef != null, "Port not defined: " + PortName);
            return portdef;
        }
        public IPortConnectServer GetPortInstance(int PortId, string PortName)
        {
            // The name selects the port definition, and the PortId then selects one provided
            // instance of that port.
            Port portdef = GetPortDef(PortName);
            return portdef.GetProvidedPortInstance(PortId);
        }

        /// <summary>
        /// Provides a port's base data.
        /// </summary>
        /// <param name="PortId"> the port id. </param>
        /// <returns> PortDef object. </returns>
        public Port GetPortDef(int PortId)
        {
            // Counts every port that claims the id instead of stopping at the first one, so one id
            // shared by two ports is caught by the second assertion.
            Port found = null;
            int foundCount = 0;
            Port[] portDefs = GetPortDefs();
            for (int i = 0; i < portDefs.Length; ++i)
            {
                Port currDef = portDefs[i];
                if (currDef.HasPortId(PortId))
                {
                    found = currDef;
                    ++foundCount;
                }
            }
            DbC.Assert(this, foundCount != 0, "unknown PortId");
            DbC.Assert(this, foundCount == 1, "same PortId for different ports of same module");
            DbC.Ensure(this, found != null, "resulting PortDef undefined");
            return found;
        }

        /// <summary>
        /// Provides a port's user-prescribed service.
        /// </summary>
        /// <param name="ServiceName"> the service an application wants to connect to the port. </param>
        /// <returns> Tclass service: port's service representation </returns>
        /// <remarks> When a user invokes it is guaranteed, that
        ///           me.GetPortDef( PortId) &lt;&gt; Nothing </remarks>
        public IAbstractServer GetService(int PortId, string PortName, Type ServiceName, IAbstractClient ServiceClient)
        {
            // The port is found by name; the PortId only picks the instance within it.
            Port PortDef = GetPortDef(PortName);
            IPortConnectServer PortServer = PortDef.GetProvidedPortInstance(PortId);
            DbC.Assert(this, PortServer != null, "PortInstance is null");

            DbC.Assert(this, ServiceClient != null, new LazyString(new object[] { "Module: ", _ModuleName, " Port: ", PortName, " Service: ", ServiceName, ": GetService called with null as ServiceClient" }));
            // Replaces the client with a transparent proxy, so every call the server makes back to
            // the client passes through ModuleServiceProxy.OnInvoke together with this collector's
            // system-failure client.
            ServiceClient = (IAbstractClient)ModuleServiceProxy.GetTransparentProxy(
                ServiceClient.GetType(), ServiceClient as System.MarshalByRefObject, _SysFailClient);

            IAbstractServer result = PortServer.GetService(ServiceName, ServiceClient);
            // Each returned server is recorded, repeats included, so it can be released later.
            _ProvidedServices.Add(result);
            return result;
        }
        #endregion

        /// <summary>
        /// Unregisters the lifetime sponsor of each recorded server and then empties the list, so a
        /// second call finds nothing to release.
        /// </summary>
        public void ReleaseAllProvidedServices()
        {
            foreach (IAbstractServer serv in _ProvidedServices)
                RemoteObjectLifetimeSponsor.UnregisterSponsor(serv as System.MarshalByRefObject);
            _ProvidedServices.Clear();
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        /// <remarks>
        /// The <see cref="IModuleDataset"/> instance isn't disposed 
        /// here since we have no control over its deallocation time.
        /// </remarks>
        public void Dispose() { _DatasetObj = null; }
        #region data


        /// <summary>
        /// Set by CollectClasses from the assembly's simple name.
        /// </summary>
        private string _ModuleName;
        private Port[] _PortDefs;
        private Type _DatasetDef;
        private IModuleDataset _DatasetObj;
        private Port _MainPort;
        private Type _ControlDef;

        private readonly ISystemFailureClient _SysFailClient;
        private readonly System.Collections.ArrayList _ProvidedServices;
        #endregion
    }
}
