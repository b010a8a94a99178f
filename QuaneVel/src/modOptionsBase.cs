/*
 * Moves program parameters between memory, the registry and an XML document.
 * GetXmlProgramParameter writes every main and toolbar parameter as a fragment under
 * QuaneVel/Parameters. SetXmlProgramParameter reads such a document back and sets, resets or
 * leaves each parameter. The load, restore and save methods each walk ProgramParameterList only,
 * so toolbar parameters pass through XML here but never through the registry. All of these methods
 * need LoadOptions to have created the dictionaries first.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using IxmeLix5;
using static QuaneVel.modGlobalVariables;

namespace QuaneVel
{
    static partial class modOptionsBase
    {
        /// <summary>
        /// Builds the document whose QuaneVel/Parameters path SetXmlProgramParameter reads back.
        /// Toolbar entries follow the main parameters, one fragment per line.
        /// </summary>
        public static string GetXmlProgramParameter()
        {
            // The document is built by plain concatenation with no escaping, so each fragment must
            // already be well-formed XML.
            string xml = "";
            xml += "<?xml version=\"1.0\"?>\r\n";
            xml += "<QuaneVel xmlns=\"x-schema:QuaneVelProgramParameterSchema.xml\">\r\n";
            xml += "<Parameters>\r\n";
            foreach (var keyValuePair in ProgramParameterList)
            {
                xml = xml + keyValuePair.Value.GetXmlFragment() + "\r\n";
            }

            foreach (var item in ProgramParameterToolbarList)
            {
                xml = xml + item.Value.GetXmlFragment() + "\r\n";
            }

            xml += "</Parameters>\r\n";
            xml += "</QuaneVel>\r\n";
            return xml;
        }

        /// <summary>
        /// Overwrites in-memory values with registry values; LoadOptions calls this once all
        /// parameters exist.
        /// </summary>
        public static void LoadProgOptions()
        {
            foreach (var programParameter in ProgramParameterList.Values)
            {
                programParameter.ReadFromRegistry();
            }
        }

        /// <summary>
        /// Only main parameters are restored; toolbar parameters are left unchanged.
        /// </summary>
        public static void RestoreLastParameterValues()
        {
            foreach (var programParameter in ProgramParameterList.Values)
            {
                programParameter.RestoreParameter();
            }
        }

        public static void SaveOptions(string projectname)
        {
            // In sandbox mode neither the last project name nor any parameter is written.
            if (!SandboxMode)
            {
                IxmeLix5.clsRegistry.SaveSettingExt(QuaneVelSystemInformation.LocalMachineRegistryPath, "Settings", "LastProject", projectname);
                SaveProgOptions();
            }
        }

        public static void SaveProgOptions()
        {
            if (!SandboxMode)
            {
                foreach (var programParameter in ProgramParameterList.Values)
                {
                    programParameter.SaveToRegistry();
                }
            }
        }

        public static bool SetXmlProgramParameter(string xmlstr)
        {
            bool result;
            try
            {
                PWDebug.TraceIn();
                bool languageFound = false;
                clsXml xml = new clsXml();
                xml.XmlStream = xmlstr;
                foreach (KeyValuePair<string, clsProgramParameter> parameter in ProgramParameterList)
                {
                    // Builds a path of the form x:QuaneVel/x:Parameters/x:<element>/<attribute>
                    // from the parameter's element and attribute names. A null result means the
                    // node is absent, and the parameter then keeps its current value.
                    string information = xml.GetInformation("x:QuaneVel/x:Parameters/x:" + parameter.Value.XmlElementName + "/" + parameter.Value.XmlAttributeName, null, null);
                    if (information != null)
                    {
                        // A non-empty value is parsed through ValueFromString, while an empty one
                        // resets the parameter to its default.
                        if (Operators.CompareString(information, "", false) != 0)
                        {
                            parameter.Value.ValueFromString = information;
                        }
                        else
                        {
                            parameter.Value.ResetToDefault();
                        }

                        // Language counts as found whenever its node exists, even when empty, so a
                        // reset language still triggers UpdateLanguage.
                        if (parameter.Value is clsProgramParameterLanguage)
                        {
                            languageFound = true;
                        }
                    }
                }

                // Skipped when no toolbar parameters are registered, since no element could match
                // one.
                if (ProgramParameterToolbarList.Count > 0)
                {
                    // Walks from the first ShowToolbar element through GetNextElement until null.
                    // Elements with an empty or unregistered name, or with no showToolbar
                    // attribute, are skipped. A registered name with an empty showToolbar resets
                    // that toolbar parameter.
                    var xmlElement = xml.GetFirstElement("x:QuaneVel/x:Parameters/x:ShowToolbar", null);
                    while (xmlElement != null)
                    {
                        string toolbarName = xml.GetInformation("name", xmlElement, "");
                        if (Operators.CompareString(toolbarName, "", false) != 0)
                        {
                            if (ProgramParameterToolbarList.ContainsKey(toolbarName))
                            {
                                string showToolbar = xml.GetInformation("showToolbar", xmlElement, null);
                                if (showToolbar != null)
                                {
                                    clsProgramParameter clsProgramParameter = ProgramParameterToolbarList[toolbarName];
                                    if (Operators.CompareString(showToolbar, "", false) != 0)
                                    {
                                        clsProgramParameter.ValueFromString = showToolbar;
                                    }
                                    else
                                    {
                                        clsProgramParameter.ResetToDefault();
                                    }
                                }
                            }
                        }
                        xmlElement = xml.GetNextElement(xmlElement);
                    }
                }

                // The language is applied once, after all values are set, and not inside the loop.
                if (languageFound)
                {
                    ((clsProgramParameterLanguage)ProgramParameterLanguage).UpdateLanguage();
                }

                result = true;
                PWDebug.TraceOut(null);
            }
            catch (Exception ex)
            {
                // Any exception is shown and reported as false. Parameters set before the failure
                // keep their new values, and TraceOut is not called on this path.
                ProjectData.SetProjectError(ex);
                PWDebug.ShowException(ex);
                ProjectData.ClearProjectError();
                result = false;
            }
            return result;
        }
    }

}
