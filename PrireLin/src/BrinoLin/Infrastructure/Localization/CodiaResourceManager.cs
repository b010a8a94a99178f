/*
 * Keeps a process-wide registry of per-device-type localization managers and answers localized
 * string and object lookups through them. Callers register a device type with an instance id,
 * register its .resources files, then fetch the project's ResourceManager for that instance, which
 * DeviceTypeResourceManager creates. Device types and instance ids are reference-counted, so each
 * register call needs a matching unregister before the entry is dropped. GetString and GetObject
 * map a resource namespace to a registered file, cache a System.Resources.ResourceManager for it,
 * and fall back from uuid-qualified key to plain key to developer culture to a default.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Runtime.Serialization;
using Microsoft.Win32;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using System.Globalization;
using System.Reflection;

namespace BrinoLin.Infrastructure.Localization {
    /// <summary>
    /// The global device type resource manager registry.
    /// </summary>
    public static class CodiaResourceManager {
        /// <summary>
        /// Maps device type id to its manager; every method here locks this dictionary's SyncRoot,
        /// so registration, removal and lookup from several threads see one consistent map.
        /// </summary>
        private static readonly Dictionary<String, DeviceTypeResourceManager> _deviceTypeManagers = new Dictionary<String, DeviceTypeResourceManager>();

        /// <summary>
        /// Checks if the given device type id is already registered.
        /// </summary>
        /// <param name="deviceTypeId">the device type id</param>
        /// <returns>true if the device type is already registered, else false</returns>
        public static bool IsDeviceTypeRegistered(string deviceTypeId) {
            lock (((System.Collections.ICollection)_deviceTypeManagers).SyncRoot) {
                return _deviceTypeManagers.ContainsKey(deviceTypeId);
            }
        }

        /// <summary>
        /// Returns true when the device type already existed (its instance is just counted) and
        /// false when a new manager was created; the instance is registered under the same lock, so
        /// a concurrent unregister cannot drop the manager in between.
        /// </summary>
        public static bool RegisterDeviceType(String deviceTypeId, String instanceId) {
            DbC.Require(typeof(CodiaResourceManager), !String.IsNullOrEmpty(deviceTypeId), "deviceTypeId has to be a valid string!");

            DeviceTypeResourceManager deviceTypeResourceManager;
            lock (((System.Collections.ICollection)_deviceTypeManagers).SyncRoot) {
                if (_deviceTypeManagers.TryGetValue(deviceTypeId, out deviceTypeResourceManager)) {
                    deviceTypeResourceManager.RegisterInstanceId(instanceId);
                    return true;
                } else {
                    deviceTypeResourceManager = new DeviceTypeResourceManager(deviceTypeId);
                    deviceTypeResourceManager.RegisterInstanceId(instanceId);
                    _deviceTypeManagers.Add(deviceTypeId, deviceTypeResourceManager);
                    return false;
                }
            }
        }

        /// <summary>
        /// Lowers the instance's count on the device type's manager; the device type is removed
        /// only once no instance id is left, so a later RegisterDeviceType builds a fresh manager
        /// and re-reads the registry flags.
        /// </summary>
        public static void UnregisterDeviceType(String deviceTypeId, String instanceId) {
            DbC.Require(typeof(CodiaResourceManager), !String.IsNullOrEmpty(deviceTypeId), "deviceTypeId has to be a valid string!");

            DeviceTypeResourceManager deviceTypeResourceManager;
            lock (((System.Collections.ICollection)_deviceTypeManagers).SyncRoot) {
                if (!_deviceTypeManagers.TryGetValue(deviceTypeId, out deviceTypeResourceManager)) {
                    DbC.Fail(typeof(CodiaResourceManager), "Can not unregister a not registered DeviceType!", null);
                }

                deviceTypeResourceManager.UnregisterInstanceId(instanceId);
                if (deviceTypeResourceManager.InstanceCount == 0) {
                    _deviceTypeManagers.Remove(deviceTypeId);
                }
            }
        }

        /// <summary>
        /// The device type must already be registered; the file-to-assembly mapping stored here is
        /// what GetString and GetObject later search to resolve a resource namespace.
        /// </summary>
        public static void RegisterResourceFile(String deviceTypeId, String resourceAssembly, String resourceFilename) {
            DbC.Require(typeof(CodiaResourceManager), !String.IsNullOrEmpty(deviceTypeId), "deviceTypeId has to be a valid string!");

            DeviceTypeResourceManager deviceTypeResourceManager;
            lock (((System.Collections.ICollection)_deviceTypeManagers).SyncRoot) {
                if (!_deviceTypeManagers.TryGetValue(deviceTypeId, out deviceTypeResourceManager)) {
                    DbC.Fail(typeof(CodiaResourceManager), "Can not register a resource file in a not registered DeviceType!", null);
                }
                deviceTypeResourceManager.RegisterResourceFile(resourceAssembly, resourceFilename);
            }
        }

        public static ResourceManager GetResourceManager(String deviceTypeId, String instanceId) {
            DbC.Require(typeof(CodiaResourceManager), !String.IsNullOrEmpty(deviceTypeId), "deviceTypeId has to be a valid string!");
            DbC.Require(typeof(CodiaResourceManager), !String.IsNullOrEmpty(instanceId), "instanceId has to be a valid string!");

            DeviceTypeResourceManager deviceTypeResourceManager;
            lock (((System.Collections.ICollection)_deviceTypeManagers).SyncRoot) {
                if (!_deviceTypeManagers.TryGetValue(deviceTypeId, out deviceTypeResourceManager)) {
                    DbC.Fail(typeof(CodiaResourceManager), "Can not return a ResourceManager for a not registered DeviceType!", null);
                }

                return deviceTypeResourceManager.GetResourceManager(instanceId);
            }
        }
    }


    /// <summary>
    /// Only the id, the test flags and the file-to-assembly map are serialized; the instance table
    /// and both .NET ResourceManager caches are NonSerialized and rebuilt empty after
    /// deserialization.
    /// </summary>
    [Serializable]
    internal sealed class DeviceTypeResourceManager : IDeserializationCallback {
        /// <summary>
        /// Culture of the last lookup tried before falling back to the caller's default text or
        /// null.
        /// </summary>
        private const String DeveloperCulture = "fo-FO";
        /// <summary>
        /// Sentinel: when namespace, id and uuid all equal this value, GetString returns an empty
        /// string and GetObject returns null without any lookup.
        /// </summary>
        private const String NoneResource = "*none*";
        private readonly String _deviceTypeId;
        /// <summary>
        /// Test flags are read once in the constructor and change only GetString output.
        /// </summary>
        private readonly bool _uuidTestMode;
        private readonly bool _markerTestMode;
        private readonly bool _emptyTestMode;
        [NonSerialized]
        private Dictionary<String, ResourceManagerInstance> _resourceManagerInstances;
        /// <summary>
        /// Key is the resource file name without ".resources", value the assembly name later passed
        /// to Assembly.Load; each file may belong to only one assembly.
        /// </summary>
        private readonly Dictionary<String, String> _knownResourceAssemblies;
        [NonSerialized]
        private Dictionary<String, System.Resources.ResourceManager> _dotnetResourceManagersByNamespace;
        [NonSerialized]
        private Dictionary<String, System.Resources.ResourceManager> _dotnetResourceManagersByFilename;

        /// <summary>
        /// NonSerialized fields come back null, so without this InstanceCount and every lookup
        /// would throw; instance ids registered before serialization are not restored.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender) {
            _resourceManagerInstances = new Dictionary<String, ResourceManagerInstance>();
            _dotnetResourceManagersByNamespace = new Dictionary<String, System.Resources.ResourceManager>();
            _dotnetResourceManagersByFilename = new Dictionary<String, System.Resources.ResourceManager>();
        }

        public int InstanceCount {
            get {
                return _resourceManagerInstances.Count;
            }
        }

        private class ResourceManagerInstance {
            public readonly ResourceManager ResourceManager;
            public int InstanceCount { get; set; }

            public ResourceManagerInstance(ResourceManager resourceManager) {
                this.ResourceManager = resourceManager;
                InstanceCount = 1;
            }
        }

        /// <summary>
        /// Flags come from the current user's registry; a missing key leaves all three false.
        /// </summary>
        public DeviceTypeResourceManager(String deviceTypeId) {
            _deviceTypeId = deviceTypeId;

            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\ZenbeFen\\CoDIA.Framework")) {
                if (registryKey != null) {
                    // Values default to 0 and any nonzero integer turns a flag on, e.g.
                    // ShowResourceUuids=1 makes GetString return "<uuid>".
                    _uuidTestMode = Convert.ToBoolean(registryKey.GetValue("ShowResourceUuids", 0));
                    _markerTestMode = Convert.ToBoolean(registryKey.GetValue("ShowResourceMarker", 0));
                    _emptyTestMode = Convert.ToBoolean(registryKey.GetValue("HideLocalizedTexts", 0));
                    registryKey.Close();
                } else {
                    _uuidTestMode = false;
                    _markerTestMode = false;
                    _emptyTestMode = false;
                }
            }

            _resourceManagerInstances = new Dictionary<String, ResourceManagerInstance>();
            _knownResourceAssemblies = new Dictionary<String, String>();

            _dotnetResourceManagersByNamespace = new Dictionary<string, System.Resources.ResourceManager>();
            _dotnetResourceManagersByFilename = new Dictionary<string, System.Resources.ResourceManager>();
        }

        /// <summary>
        /// The first call for an id creates a ResourceManager bound to this manager and that id;
        /// later calls only raise its count, e.g. two calls with "A" leave one entry with count 2.
        /// </summary>
        public void RegisterInstanceId(String instanceId) {
            DbC.Require(this, !String.IsNullOrEmpty(instanceId), "InstanceId has to be a valid string!");

            ResourceManagerInstance resourceManagerInstance;
            lock (((System.Collections.ICollection)_resourceManagerInstances).SyncRoot) {
                if (_resourceManagerInstances.TryGetValue(instanceId, out resourceManagerInstance)) {
                    resourceManagerInstance.InstanceCount = resourceManagerInstance.InstanceCount + 1;
                } else {
                    _resourceManagerInstances.Add(instanceId, new ResourceManagerInstance(new ResourceManager(this, instanceId)));
                }
            }
        }

        /// <summary>
        /// The count drops until the last matching registration, which destroys the instance's
        /// ResourceManager and removes the entry.
        /// </summary>
        public void UnregisterInstanceId(String instanceId) {
            DbC.Require(this, !String.IsNullOrEmpty(instanceId), "InstanceId has to be a valid string!");

            ResourceManagerInstance resourceManagerInstance;
            lock (((System.Collections.ICollection)_resourceManagerInstances).SyncRoot) {
                if (!_resourceManagerInstances.TryGetValue(instanceId, out resourceManagerInstance)) {
                    DbC.Fail(this, "DeviceType InstanceId is unknown and has to be registered before unregistering!", null);
                }

                if (resourceManagerInstance.InstanceCount > 1) {
                    resourceManagerInstance.InstanceCount = resourceManagerInstance.InstanceCount - 1;
                } else {
                    resourceManagerInstance.ResourceManager.Destroy();
                    _resourceManagerInstances.Remove(instanceId);
                    // With no instance left, registered files and both caches are cleared, so
                    // resource files must be registered again before lookups find anything for new
                    // instances.
                    if (_resourceManagerInstances.Count == 0) {
                        _knownResourceAssemblies.Clear();
                        _dotnetResourceManagersByFilename.Clear();
                        _dotnetResourceManagersByNamespace.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Registering the same file from the same assembly again is a no-op; the same file from
        /// another assembly fails through DbC.Fail.
        /// </summary>
        public void RegisterResourceFile(String resourceAssembly, String resourceFilename) {
            DbC.RequireParameterNotNull(this, resourceAssembly);
            DbC.RequireParameterNotNull(this, resourceFilename);
            DbC.Require(this, resourceFilename.EndsWith(".resources"), "The resource filename must have the file extension '.resources'!");

            String alreadyRegisteredAssembly;
            lock (((System.Collections.ICollection)_resourceManagerInstances).SyncRoot) {
                // Strips the suffix to get the base name later given to
                // System.Resources.ResourceManager, e.g. "Foo.Bar.Texts.resources" becomes
                // "Foo.Bar.Texts".
                resourceFilename = resourceFilename.Remove(resourceFilename.Length - ".resources".Length);
                if (_knownResourceAssemblies.TryGetValue(resourceFilename, out alreadyRegisteredAssembly)) {
                    if (resourceAssembly != alreadyRegisteredAssembly) {
                        DbC.Fail(this,
                                 "ResourceManager was initialized with the same resource file in different assemblys!" + Environment.NewLine +
                                 "Resource Filename: " + resourceFilename + Environment.NewLine +
                                 "Already registered Assembly: " + alreadyRegisteredAssembly +
                                Environment.NewLine + "Currently registering Assembly: " + resourceAssembly,
                                 null);
                    }
                } else {
                    _knownResourceAssemblies.Add(resourceFilename, resourceAssembly);
                }
            }
        }

        public ResourceManager GetResourceManager(String instanceId) {
            lock (((System.Collections.ICollection)_resourceManagerInstances).SyncRoot) {
                ResourceManagerInstance resourceManagerInstance;
                if (!_resourceManagerInstances.TryGetValue(instanceId, out resourceManagerInstance)) {
                    DbC.Fail(this, "InstanceId is unknown and has to be registered before requesting a ResourceManager!", null);
                }

                return resourceManagerInstance.ResourceManager;
            }
        }

        /// <summary>
        /// Returns null when no registered file matches. Hits are cached by namespace and by file
        /// name, so two namespaces resolving to the same file share one manager; misses are not
        /// cached and rescan the file list on every call.
        /// </summary>
        private System.Resources.ResourceManager GetDotNetResourceManager(String resourceNamespace) {
            System.Resources.ResourceManager resourceManager = null;
            // Seek resource manager
            lock (((System.Collections.ICollection)_resourceManagerInstances).SyncRoot) {
                if (!_dotnetResourceManagersByNamespace.TryGetValue(resourceNamespace, out resourceManager)) {
                    // A file matches when its name equals the namespace or ends with it after a
                    // dot: "Texts" matches "Foo.Bar.Texts" but not "Foo.BarTexts". The first match
                    // enumerated wins.
                    foreach (string resourceFilename in _knownResourceAssemblies.Keys) {
                        if (resourceFilename.EndsWith(resourceNamespace)) {
                            if (resourceFilename.Length == resourceNamespace.Length || resourceFilename[resourceFilename.Length - resourceNamespace.Length - 1] == '.') {
                                if (!_dotnetResourceManagersByFilename.TryGetValue(resourceFilename, out resourceManager)) {
                                    string resourceAssemblyName = _knownResourceAssemblies[resourceFilename];
                                    Assembly resourceAssembly = null;
                                    try {
                                        resourceAssembly = Assembly.Load(resourceAssemblyName);
                                    } catch (Exception exc) {
                                        DbC.Fail(this, String.Format("Failed to load assembly '{0}'!", resourceAssemblyName), exc);
                                    }
                                    resourceManager = new System.Resources.ResourceManager(resourceFilename, resourceAssembly);
                                    _dotnetResourceManagersByFilename[resourceFilename] = resourceManager;
                                }
                                _dotnetResourceManagersByNamespace.Add(resourceNamespace, resourceManager);
                                break;
                            }
                        }
                    }
                }
            }
            return resourceManager;
        }

        /// <summary>
        /// Order: all-sentinel returns empty, uuid test mode returns "&lt;uuid&gt;", then key
        /// "id.uuid" and "id" in the requested culture, then "id" in the developer culture, then
        /// defaultText with an error log. Empty and marker test modes apply to found and default
        /// texts, but not when the namespace is unknown.
        /// </summary>
        public String GetString(CultureInfo cultureInfo, String resourceNamespace, String id, String uuid, String defaultText) {
            DbC.Require(null, !String.IsNullOrEmpty(resourceNamespace) && !String.IsNullOrEmpty(id) && !String.IsNullOrEmpty(uuid),
                "'ResourceNamespace', 'Id' and 'Uuid' must not be empty!");

            if (resourceNamespace == NoneResource && id == NoneResource && uuid == NoneResource) {
                return String.Empty;
            }

            if (_uuidTestMode)
                return "<" + uuid + ">";

            var errorString = String.Empty;
            // A uuid starting with eight zero digits gets an "Error" prefix built from the other
            // Guid bytes; ToByteArray stores the second and third groups little-endian, so they
            // are swapped back: "00000000-0001-0002-0003-000000000004" gives cls 1, ext 0x00020003
            // = 131075, err 4, i.e. "Error 1.131075.4".
            if (uuid.StartsWith("00000000-")) {
                var bytes = new Guid(uuid).ToByteArray();
                UInt16 cls = (UInt16)((bytes[5] << 8) + bytes[4]);
                Int32 ext = (bytes[7] << 24) + (bytes[6] << 16) + (bytes[8] << 8) + bytes[9];
                UInt64 err = ((UInt64)bytes[10] << 40) + ((UInt64)bytes[11] << 32) + ((UInt64)bytes[12] << 24) + ((UInt64)bytes[13] << 16) + ((UInt64)bytes[14] << 8) + bytes[15];
                errorString = String.Format("Error {0}.{1}.{2}{3}", cls, ext, err, Environment.NewLine);
            }

            var dotnetResourceManager = GetDotNetResourceManager(resourceNamespace);
            if (dotnetResourceManager == null) {
                Log.Error(this, "Unknown ResourceNamespace requested: '" + resourceNamespace + "'!", null);
                return errorString + defaultText;
            } else {
                // Tried first so an entry named "id.uuid" takes precedence over the plain "id"
                // entry.
                var result = dotnetResourceManager.GetString(id + "." + uuid, cultureInfo);
                if (result == null) {
                    result = dotnetResourceManager.GetString(id, cultureInfo);
                    if (result == null) {
                        result = dotnetResourceManager.GetString(id, new CultureInfo(DeveloperCulture));
                        if (result == null) {
                            Log.Error(this, "Unknown StringId requested: '" + id + "'!", null);
                            result = defaultText;
                        }
                    }
                }

                // Empty test mode wins over marker mode; with both set the result is "".
                if (_emptyTestMode)
                    return "";

                if (_markerTestMode)
                    return "# " + errorString + result;

                return errorString + result;
            }
        }

        /// <summary>
        /// Like GetString, but objectUuid may be empty and no test mode or error prefix applies;
        /// the result is null when nothing is found.
        /// </summary>
        public Object GetObject(CultureInfo cultureInfo, String resourceNamespace, String objectId, String objectUuid) {
            DbC.Require(null, !String.IsNullOrEmpty(resourceNamespace) && !String.IsNullOrEmpty(objectId),
                "'ResourceNamespace' and 'ObjectId' must not be empty!");

            if (resourceNamespace == NoneResource && objectId == NoneResource
                && objectUuid == NoneResource) {
                return null;
            }

            var dotnetResourceManager = GetDotNetResourceManager(resourceNamespace);
            if (dotnetResourceManager == null) {
                Log.Error(this, "Unknown ResourceNamespace requested: '" + resourceNamespace + "'!", null);
                return null;
            } else {
                Object result = null;
                // When objectUuid alone is the sentinel, the uuid-qualified key is skipped and
                // lookup starts at the plain objectId.
                if (objectUuid != NoneResource) {
                    result = dotnetResourceManager.GetObject(objectId + "." + objectUuid, cultureInfo);
                }
                if (result == null) {
                    result = dotnetResourceManager.GetObject(objectId, cultureInfo);
                    if (result == null) {
                        result = dotnetResourceManager.GetObject(objectId, new CultureInfo(DeveloperCulture));
                        if (result == null)
                            Log.Error(this, "Unknown ObjectId requested: '" + objectId + "'!", null);
                    }
                }

                return result;
            }
        }
    }

}
