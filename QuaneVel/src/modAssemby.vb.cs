/*
 * Loads plug-in objects from assemblies. LoadObjectByReg reads the PATH and OBJECT values of a key
 * under HKLM, and LoadObjectControl asks modUseCase for a prog id; both split these into an
 * assembly path, a class prefix and an object name, and hand them to LoadObject. LoadObject picks
 * the assembly (the file at the path, or the source object's own assembly when the path is empty)
 * and creates the object by full name or by scanning for a type with the wanted interface. It
 * unwraps factories and keeps the result only if it carries that interface from the host's
 * interface assembly. Each failure shows a message and yields null.
 */
using System;
using System.Reflection;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PWID;
using PWID.Enumerations;
using PWID.Interfaces;
using IxmeLix5;

namespace QuaneVel
{
    public static class modAssemby
    {
        public static object LoadObjectByReg(string regbasepath, string registrypath, string objecttype)
        {
            string PathStr = Conversions.ToString(clsRegistry.GetRegValue(Microsoft.Win32.Registry.LocalMachine, regbasepath, registrypath, "PATH", ""));
            string Mainclass;
            string Objectname = Conversions.ToString(clsRegistry.GetRegValue(Microsoft.Win32.Registry.LocalMachine, regbasepath, registrypath, "OBJECT", ""));
            // The OBJECT value is split at the first '.': the part NextString returns becomes the
            // class prefix, and Objectname keeps the rest.
            Mainclass = clsStringUtil.NextString(ref Objectname, ".");
            // The key's default value names the object in messages; an empty one falls back to the
            // registry path itself.
            string Msgid = Conversions.ToString(clsRegistry.GetRegValue(Microsoft.Win32.Registry.LocalMachine, regbasepath, registrypath, "", ""));
            if (Operators.CompareString(Msgid, "", false) == 0)
            {
                Msgid = registrypath;
            }
            // The object name comes before the class prefix here, matching LoadObject's parameter
            // order.
            return LoadObject(PathStr, Objectname, Mainclass, objecttype, Msgid);
        }

        public static object LoadObjectControl(object src, QuaneVelEnumUserinterfaceType typ, string typinfo)
        {
            object functionReturnValue = default;
            object prj = src;
            QuaneVelEnumUserinterfaceType uitype = typ;
            object info = typinfo;
            QuaneVelEnumWindowDisplayTyp windowdisplaytype = 0;
            bool windowdisplaytypesupported = false;
            string progid = modUseCase.GetUserInterfaceProgId(prj, uitype, info, ref windowdisplaytype, ref windowdisplaytypesupported);
            if (Operators.CompareString(progid, "", false) == 0)
            {
                functionReturnValue = false;
            }
            else
            {
                string typename = "";
                string path = "";
                // A prog id such as "$(QuaneVelPath)x.dll|Ns.Ctrl" gives path
                // "$(QuaneVelPath)x.dll", typename "Ns" and progid "Ctrl", which LoadObject later
                // joins as "Ns.Ctrl". With no '|', the path stays empty.
                if ((Strings.InStr(progid, "|", CompareMethod.Binary) > 0))
                {
                    path = clsStringUtil.NextString(ref progid, "|");
                }
                if ((Strings.InStr(progid, ".", CompareMethod.Binary) > 0))
                {
                    typename = clsStringUtil.NextString(ref progid, ".");
                }
                // src is passed as srcobj, so a prog id without a path resolves against the
                // assembly that defines src's type.
                functionReturnValue = LoadObject(path, progid, typename, "IQuaneVelControl", "Window", src);
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Creates an object of the given name and the assembly found at the given path
        /// </summary>
        /// <param name="objpath"></param>
        /// <param name="objname"></param>
        /// <param name="objecttype"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public static object LoadObject(string objpath, string objname, string clsname, string objecttype, string msgstr, object srcobj = null)
        {
            object functionReturnValue = null;
            object Objekt = null;
            // Every "$(QuaneVelPath)" placeholder is replaced with the install path before the
            // file is checked or loaded.
            objpath = Strings.Replace(objpath, "$(QuaneVelPath)", modGlobalVariables.QuaneVelSystemInformation.Path, 1, -1, CompareMethod.Binary);

            // Because & binds tighter than &&, this reads (empty path and no source object) and
            // the file check fails. A non-empty path to a missing file goes on to LoadFrom, and
            // its catch reports it.
            if (Operators.CompareString(objpath, "", false) == 0 & (srcobj == null) && !clsFile.FileExist(objpath))
            {
                modMessage.ShowMessage(modMessage.ERR_OBJ_NOT_FOUND, QuaneVelEnumMessageTypes.OK, 0L, msgstr + "|" + objpath);
            }
            else
            {
                Assembly MyAssembly;
                if (Operators.CompareString(objpath, "", false) == 0)
                {
                    // An empty path is only reached with a source object, whose type's assembly is
                    // searched instead of a file.
                    MyAssembly = Assembly.GetAssembly(srcobj.GetType());
                }
                else
                {
                    try
                    {
                        MyAssembly = Assembly.LoadFrom(objpath);
                    }
                    catch (Exception ex)
                    {
                        modMessage.ShowMessage(modMessage.ERR_OBJ_LOAD, QuaneVelEnumMessageTypes.OK, 0L, msgstr + "|" + objpath + "|" + ex.Message);
                        return functionReturnValue;
                    }
                }
                Objekt = null;
                // With no object name, the first type that implements an interface named
                // objecttype and can be created wins. Types are taken in the order GetTypes
                // returns them.
                if (Operators.CompareString(objname, "", false) == 0)
                {
                    // No object name specified. Try all types within the assembly

                    Type[] types = MyAssembly.GetTypes();

                    for (int i = 0; i < types.Length; i++)
                    {
                        // Unfortunately there is no isoftype
                        // To determine wether a type is of the specific interface tyoe, the type itself and
                        //  the assembly itself need to be checked.
                        Type type = types[i];
                        // A type whose interface lookup or construction throws is skipped, so one
                        // bad type does not end the scan.
                        try
                        {
                            var interf = type.GetInterface(objecttype);
                            if (!(interf == null))
                            {
                                Objekt = MyAssembly.CreateInstance(type.FullName);
                            }
                        }
                        catch (Exception)
                        {
                        }
                        if (!(Objekt == null))
                        {
                            break;
                        }
                    }
                    if (Objekt == null)
                    {
                        modMessage.ShowMessage(modMessage.ERR_OBJ_LOAD, QuaneVelEnumMessageTypes.OK, 0L, msgstr + "|" + MyAssembly.FullName + "|NO SOLRIREL object available in DLL");
                    }
                }
                else
                {
                    try
                    {
                        // With no class prefix, the assembly's simple name is used as the
                        // namespace. For example, assembly "Foo" with object "Bar" is created as
                        // "Foo.Bar".
                        if (Operators.CompareString(clsname, "", false) == 0)
                        {
                            // Unfortunately only the type name that assembles to the dll name will work
                            // as a standard
                            // This violates the C# / C++ convention
                            clsname = MyAssembly.GetName().Name;
                        }
                        // CreateInstance gives null rather than throwing when no type has that
                        // name, hence the separate null check.
                        Objekt = MyAssembly.CreateInstance(clsname + "." + objname);
                        if (Objekt == null)
                        {
                            modMessage.ShowMessage(modMessage.ERR_OBJ_LOAD, QuaneVelEnumMessageTypes.OK, 0L, msgstr + "|" + objpath + "|Object <" + MyAssembly.GetName().Name + "." + objname + "> not in DLL");
                        }
                    }
                    catch (Exception ex)
                    {
                        // A constructor failure arrives wrapped, so the inner message carries the
                        // real cause and is appended in parentheses.
                        string detail = ex.Message;
                        if (!(ex.InnerException == null))
                        {
                            detail = detail + " (" + ex.InnerException.Message + ")";
                        }
                        modMessage.ShowMessage(modMessage.ERR_OBJ_LOAD, QuaneVelEnumMessageTypes.OK, 0L, msgstr + "|" + clsname + "." + objname + "|" + detail);
                        return functionReturnValue;
                    }
                }

                // A factory stands in for the real object: whatever FactoryLoadObject returns
                // replaces it, and only that result faces the interface checks below.
                if (Objekt is IQuaneVelFactory)
                {
                    Objekt = ((IQuaneVelFactory)Objekt).FactoryLoadObject();
                }
                // Check if object is supported
                if (Objekt != null)
                {
                    // The interface is looked up by name, so any interface called objecttype
                    // passes this first test.
                    Type type = Objekt.GetType();
                    // Object must be of interface type given
                    var interf = type.GetInterface(objecttype);
                    // The interface must come from the same assembly as the one that defines
                    // IQuaneVelDescriptor on the host object; an interface of the same name from
                    // another copy is rejected with message 6.
                    if (interf == null)
                    {
                        // An object without the interface is dropped without a message.
                        Objekt = null;
                    }
                    else if (!(modGlobalVariables.PWPO.GetType().GetInterface("IQuaneVelDescriptor").Assembly.FullName == interf.Assembly.FullName))
                    {
                        // A same-named interface is rejected if it comes from a different assembly
                        // than the one whose IQuaneVelDescriptor the host object implements. The
                        // two assemblies are compared by full name.
                        modMessage.ShowMessage(modMessage.ERR_OBJ_DOES_NOT_SUPPORT_PWID, QuaneVelEnumMessageTypes.OK, 0L, msgstr);
                        Objekt = null;
                    }
                }

                // Erzeuge objekt oder "Nichts"
                functionReturnValue = Objekt;
            }

            // Every failure path ends here or in an early return with null. A caller such as
            // LoadControl then gets no control and leaves its window unloaded.
            return functionReturnValue;
        }

    }
}
