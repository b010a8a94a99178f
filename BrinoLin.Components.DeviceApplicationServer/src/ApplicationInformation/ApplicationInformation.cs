/*
 * Finds device application directories under a base folder and reads the effective attribute set
 * of each application's host module. GetApplicationDefinitions returns directory paths of the kind
 * GetApplicationInformation takes as applicationConfigPath. Both methods are static and pass any
 * exception to DbC.Fail, and the caller gets null if that call returns.
 */
using System;
using System.Collections;
using System.IO;

using BrinoLin.Infrastructure.AssemblyUtils;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Components.DeviceApplicationServer.ModuleInformation;
using System.Collections.Generic;

namespace BrinoLin.Components.DeviceApplicationServer.ApplicationInformation
{
    public abstract class ApplicationInformation
    {
        private const string _StandardDeviceTypeName = "DTMBO";
        private const string _StandardDeviceTypeID = "*NONE*";

        /// <summary>
        /// Only direct subdirectories matching Device.* count, and only those holding
        /// ApplicationServerConf.xml. With no match the result is an empty array, not null.
        /// </summary>
        public static string[] GetApplicationDefinitions(string BaseDir)
        {
            string[] result = null;
            try
            {
                string[] dirs = Directory.GetDirectories(BaseDir, "Device.*");

                List<string> appDirs = new List<string>();
                for (int i = 0; i < dirs.Length; ++i)
                {
                    string configFilePath = Path.Combine(dirs[i], "ApplicationServerConf.xml");
                    if (File.Exists(configFilePath))
                    {
                        appDirs.Add(dirs[i]);
                    }
                }
                result = appDirs.ToArray();
            }
            catch (Exception e)
            {
                DbC.Fail(typeof(ApplicationInformation), "can not determine the list of ApplicationServer configfiles", e);
            }
            return result;
        }

        public static IDictionary GetApplicationInformation(AssemblyResolver resolver, string applicationConfigPath, string frameworkPath)
        {
            IDictionary result = null;
            try
            {
                //do not use applicationConfigPath.TrimEnd() as that would decimate the device name!
                applicationConfigPath = applicationConfigPath.TrimEnd(Path.DirectorySeparatorChar);
                // All trailing separators are first removed and then exactly one is added, so a
                // path ending in Device.A and one ending in Device.A plus two separators both end
                // as Device.A plus one separator.
                applicationConfigPath += Path.DirectorySeparatorChar;

                // Every application is read with the same fixed device type name and ID and a new
                // empty hashtable, so only the resolver and the two paths vary between calls.
                CModuleInformation moduleInformation = new CModuleInformation(
                    resolver,
                    _StandardDeviceTypeName,
                    _StandardDeviceTypeID,
                    applicationConfigPath,
                    frameworkPath,
                    new Hashtable());

                result = moduleInformation.GetEffectiveAttributesForModule(
                    moduleInformation.GetHostModuleName());
            }
            catch (Exception e)
            {
                DbC.Fail(typeof(ApplicationInformation), "can not provide ApplicationInformation for: " + applicationConfigPath, e);
            }
            return result;
        }
    }
}
