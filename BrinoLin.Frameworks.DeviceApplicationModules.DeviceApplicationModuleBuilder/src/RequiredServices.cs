/*
 * RequiredServices is a lookup of service servers keyed by port name and server type, bundled with
 * the module data, port initialization data and invoke target given at construction. Entries are
 * stored under a string made from the port name, a colon and the type's ToString, and every lookup
 * rebuilds the same string: port "Main" with type A.B is stored as "Main:A.B". Missing
 * non-optional services are reported through DbC.
 */
using System;
using System.ComponentModel;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using DesignByContract = BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder
{
	public class RequiredServices
	{
		private readonly System.Collections.Hashtable _Hash;
		private readonly object _ModuleData;
		private readonly PortInitializationData _PortInitData;
		private readonly ISynchronizeInvoke _CoDIAInvoke;

		public RequiredServices(int initialSize, object moduleData, PortInitializationData portInitializationData,ISynchronizeInvoke codiaInvoke)
		{
			_Hash = new System.Collections.Hashtable(initialSize);
			_ModuleData = moduleData;
			_PortInitData = portInitializationData;
			_CoDIAInvoke = codiaInvoke;
		}

        /// <summary>
        /// Optional services may be registered with a null server; Hashtable.Add throws on a
        /// duplicate key, so each port and type pair can be added only once.
        /// </summary>
        public void AddService(string PortName, Type ServiceServerType, IAbstractServer ServiceServer, bool isOptional)
        {
            if (!isOptional)
                DesignByContract.DbC.RequireParameterNotNull(this, ServiceServer);
            _Hash.Add(PortName + ":" + ServiceServerType, ServiceServer);
        }

        public T GetService<T>(string PortName, bool isOptional = false) where T : class, IAbstractServer
        {
            // 'as T' also yields null when the stored server does not implement T, which then
            // counts as missing.
            var abstServer = (_Hash[PortName + ":" + typeof (T)] as T);
            if (abstServer == null && !isOptional)
                DesignByContract.DbC.Fail(this, "ServiceServer not set for non-optional service: " + PortName + ":" + typeof(T));
            return abstServer;
        }

        public IAbstractServer GetService(string PortName, Type ServiceServerType)
        {
            // This overload treats every service as required, so a missing or null entry fails the
            // postcondition.
            IAbstractServer abstServer = (_Hash[PortName + ":" + ServiceServerType] as IAbstractServer);
            DesignByContract.DbC.Ensure(this, abstServer != null, "ServiceServer not set for non-optional service: " + PortName + ":" + ServiceServerType);
            return abstServer;
        }

        public IAbstractServer GetService(string PortName, Type ServiceServerType, bool isOptional)
        {
            IAbstractServer abstServer = (_Hash[PortName + ":" + ServiceServerType] as IAbstractServer);
            // Passes with a null result only when isOptional is true; GetOptionalService relies on
            // this.
            DesignByContract.DbC.Ensure(this, abstServer != null || isOptional, "ServiceServer not set for non-optional service: " + PortName + ":" + ServiceServerType);
            return abstServer;
        }

        public IAbstractServer GetOptionalService(string PortName, Type ServiceServerType)
		{
			return GetService(PortName, ServiceServerType, true);
		}

		public object GetModuleData()
		{
			return _ModuleData;
		}

		public PortInitializationData GetPortInitializationData()
		{
			return _PortInitData;
		}

		public ISynchronizeInvoke GetCoDIAInvoke()
		{
			return _CoDIAInvoke;
		}
	}
}
