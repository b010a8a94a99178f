/*
 * Creates a kernel component from an assembly whose location and type are read from the registry
 * under the program's local-machine key. The public LoadObject reads the component's PATH, OBJECT
 * and default values, splits them into file path, class prefix, object name and message text, and
 * trims the interface name. It then hands these to the private overload. That overload resolves
 * the path, loads the assembly and creates the instance, either by name or by scanning the
 * assembly's types for the interface. It then unwraps a factory object and checks which interface
 * assembly the instance's interface comes from. Most failures show a numbered message and return
 * null.
 */
using System;
using System.Reflection;
using Microsoft.Win32;
using PWID.Enumerations;
using PWID.Interfaces;
using IxmeLix5;

namespace SOLRIREL
{
    /// <summary>
    /// Loads the kernel's components (PWDB, PWUA, PWDO\&lt;id&gt;) the way the UI kernel loads the
    /// kernel: from the values PATH and OBJECT of the component's key under the program's HKLM key.
    /// PATH may hold "$(QuaneVelPath)" and the "path|class.object" form; OBJECT is "class.object",
    /// or an object name alone, or empty (then the first type of the assembly with the interface).
    /// </summary>
    internal static class modAssemby
    {
        /// <summary>
        /// interfacename may carry a namespace ("PWID.IQuaneVelDatabase"); the interface is looked
        /// up by its simple name. Returns null, after a message, when the component does not load.
        /// </summary>
        public static object LoadObject(string registrypath, string interfacename)
        {
            string regbasepath = modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath;
            string objpath = Convert.ToString(clsRegistry.GetRegValue(Registry.LocalMachine, regbasepath, registrypath, "PATH", ""));
            string objname = Convert.ToString(clsRegistry.GetRegValue(Registry.LocalMachine, regbasepath, registrypath, "OBJECT", ""));
            string clsname = "";
            if (objpath.Contains("|"))
            {
                string rest = objpath;
                // The text before "|" becomes the file path, and the remainder is kept in rest.
                objpath = clsStringUtil.NextString(ref rest, "|");
                // A non-empty OBJECT value takes precedence over the object part that follows "|"
                // in PATH.
                if (objname == "")
                {
                    objname = rest;
                }
            }
            // The text before the dot becomes the class prefix and is removed from objname,
            // leaving only the object name.
            if (objname.Contains("."))
            {
                clsname = clsStringUtil.NextString(ref objname, ".");
            }
            // The key's default value names the component in messages, and the registry path is
            // used when that value is empty.
            string msgid = Convert.ToString(clsRegistry.GetRegValue(Registry.LocalMachine, regbasepath, registrypath, "", ""));
            if (msgid == "")
            {
                msgid = registrypath;
            }
            // "PWID.IQuaneVelDatabase" gives "IQuaneVelDatabase", because GetInterface is later
            // called with this simple name.
            int pos = interfacename.LastIndexOf('.');
            string objecttype = pos >= 0 ? interfacename.Substring(pos + 1) : interfacename;
            return LoadObject(objpath, objname, clsname, objecttype, msgid);
        }

        private static object LoadObject(string objpath, string objname, string clsname, string objecttype, string msgstr)
        {
            // The placeholder is replaced before the existence check, so a path relative to the
            // install folder can be found.
            objpath = objpath.Replace("$(QuaneVelPath)", modGlobalVariables.QuaneVelSystemInformation.Path);
            if (objpath == "" || !clsFile.FileExist(objpath))
            {
                modMessage.ShowMessage(3, QuaneVelEnumMessageTypes.OK, 0L, msgstr + "|" + objpath);
                return null;
            }
            Assembly assembly;
            try
            {
                assembly = Assembly.LoadFrom(objpath);
            }
            catch (Exception ex)
            {
                modMessage.ShowMessage(4, QuaneVelEnumMessageTypes.OK, 0L, msgstr + "|" + objpath + "|" + ex.Message);
                return null;
            }
            object instance = null;
            // With no object name, the first type that has the interface and can be instantiated
            // is used. A type that throws during the lookup or the creation is skipped without a
            // message.
            if (objname == "")
            {
                foreach (Type type in assembly.GetTypes())
                {
                    try
                    {
                        if (type.GetInterface(objecttype) != null)
                        {
                            instance = assembly.CreateInstance(type.FullName);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    if (instance != null)
                    {
                        break;
                    }
                }
                if (instance == null)
                {
                    modMessage.ShowMessage(4, QuaneVelEnumMessageTypes.OK, 0L, msgstr + "|" + assembly.FullName + "|NO object available in DLL");
                }
            }
            else
            {
                try
                {
                    // With no class prefix, the assembly's simple name is used as the prefix of
                    // the type name.
                    if (clsname == "")
                    {
                        clsname = assembly.GetName().Name;
                    }
                    instance = assembly.CreateInstance(clsname + "." + objname);
                    if (instance == null)
                    {
                        modMessage.ShowMessage(4, QuaneVelEnumMessageTypes.OK, 0L, msgstr + "|" + objpath + "|Object <" + clsname + "." + objname + "> not in DLL");
                    }
                }
                catch (Exception ex)
                {
                    string detail = ex.Message;
                    if (ex.InnerException != null)
                    {
                        detail = detail + " (" + ex.InnerException.Message + ")";
                    }
                    modMessage.ShowMessage(4, QuaneVelEnumMessageTypes.OK, 0L, msgstr + "|" + clsname + "." + objname + "|" + detail);
                    return null;
                }
            }
            // A factory supplies the real object, so the interface check below applies to the
            // factory's result and not to the factory itself.
            if (instance is IQuaneVelFactory)
            {
                instance = ((IQuaneVelFactory)instance).FactoryLoadObject();
            }
            if (instance != null)
            {
                // The interface must be the one of the PWID (or PWID.Intern) this kernel is built on.
                Type interf = instance.GetType().GetInterface(objecttype);
                // An instance without the requested interface is dropped without any message.
                if (interf == null)
                {
                    instance = null;
                }
                else if (typeof(IQuaneVelDescriptor).Assembly.FullName != interf.Assembly.FullName && typeof(PWID.Intern.Interfaces.IQuaneVelKernelInt).Assembly.FullName != interf.Assembly.FullName)
                {
                    modMessage.ShowMessage(6, QuaneVelEnumMessageTypes.OK, 0L, msgstr);
                    instance = null;
                }
            }
            return instance;
        }
    }
}
