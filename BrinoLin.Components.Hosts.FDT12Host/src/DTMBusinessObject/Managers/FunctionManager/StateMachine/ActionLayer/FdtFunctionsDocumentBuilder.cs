/*
 * Builds an FDT functions XML document from the menu whose identifier is "FDTRootMenu", and
 * records which function descriptors it wrote. Calculate clears two lookup tables and walks the
 * menu tree recursively through AddDescriptorToDocument, which fills both tables as it emits each
 * function. It then returns the formatted XML text. GetFunctionDescriptorForFdtId and
 * GetFdtIdForFunctionIdentifier answer only for functions written by the most recent Calculate
 * call that found a root menu. The tables belong to the instance, so each such call replaces the
 * previous mapping.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text;
using System.Xml;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Logging;
using PrireLin.DataTypes;
using PrireLin.Infrastructure.Helper;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager.StateMachine.ActionLayer
{
    internal class FdtFunctionsDocumentBuilder
    {
        #region Public interface

        /// <summary>
        /// Returns the formatted document, or an empty string when no menu is named "FDTRootMenu".
        /// Only functions the given user capabilities allow are included.
        /// </summary>
        public String Calculate(FunctionDescriptor[] functions, MenuDescriptor[] menus, EUserCapabilities userCapabilities, IResourceManager resourceManager)
        {
            MenuDescriptor fdtRootMenu = null;
            // Linear search; the first menu with a matching identifier wins.
            foreach (MenuDescriptor menu in menus)
                if (menu.Identifier == "FDTRootMenu")
                {
                    fdtRootMenu = menu;
                    break;
                }

            // Returning here happens before the tables are cleared, so lookups still answer from
            // the previous successful call.
            if (fdtRootMenu == null)
                return ("");

            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "", ""));
            // The root element is FDT in the functions schema namespace; child elements below are
            // created in the same namespace.
            XmlElement documentElement = doc.CreateElement("FDT", "x-schema:DTMFunctionsSchema.xml");
            doc.AppendChild(documentElement);

            // These declare the fdt and appId prefixes on the root, which the fdt:name attributes
            // and appId:ApplicationId elements created later rely on.
            XmlAttribute attribute = doc.CreateAttribute("xmlns:fdt");
            attribute.Value = "x-schema:FDTDataTypesSchema.xml";
            documentElement.Attributes.Append(attribute);

            XmlAttribute attribute2 = doc.CreateAttribute("xmlns:appId");
            attribute2.Value = "x-schema:FDTApplicationIdSchema.xml";
            documentElement.Attributes.Append(attribute2);

            // Make sure to start with a fresh mapping
            _fdtFunctionIdToFunctionDescriptor.Clear();
            _functionIdentifierToFdtFunctionid.Clear();

            // The root menu itself becomes the single top-level Functions element under FDT.
            AddDescriptorToDocument(functions, fdtRootMenu, doc, documentElement, userCapabilities, resourceManager);

            String result = XmlDocumentFormatter.Format(doc);
            LogTrace.Trace(this, "Created FDT GetFunctions document: " + result);

            return (result);
        }

        /// <summary>
        /// Unknown ids return null and log a warning listing every id currently known, to help
        /// trace mismatches.
        /// </summary>
        public FunctionDescriptor GetFunctionDescriptorForFdtId(int id)
        {
            if (_fdtFunctionIdToFunctionDescriptor.Contains(id))
                return ((FunctionDescriptor)_fdtFunctionIdToFunctionDescriptor[id]);

            Log.Warn(this, "Unknown function id requested: " + id);
            foreach (DictionaryEntry entry in _fdtFunctionIdToFunctionDescriptor)
                Log.Warn(this, "  Known function: " + entry.Key + " " + ((FunctionDescriptor)_fdtFunctionIdToFunctionDescriptor[entry.Key]).InternalName);
            return (null);
        }

        /// <summary>
        /// Unknown identifiers return 0 and log every identifier currently known.
        /// </summary>
        public int GetFdtIdForFunctionIdentifier(String identifier)
        {
            if (_functionIdentifierToFdtFunctionid.Contains(identifier))
                return ((int)_functionIdentifierToFdtFunctionid[identifier]);

            Log.Warn(this, "Unknown function identifier: " + identifier);
            foreach (DictionaryEntry entry in _functionIdentifierToFdtFunctionid)
                Log.Warn(this, "  Known function: " + entry.Key);
            return (0); 
        }
        #endregion


        #region private implementation

        /// <summary>
        /// Turns one menu into a Functions element under parentNode, then handles its entries in
        /// order. Submenus recurse into nested Functions elements, separators become placeholder
        /// Function elements, and function references become Function or StandardFunction elements.
        /// Any other entry type fails the contract.
        /// </summary>
        private void AddDescriptorToDocument(FunctionDescriptor[] functions, MenuDescriptor descriptor, XmlDocument doc, XmlElement parentNode, EUserCapabilities userCapabilities, IResourceManager resourceManager)
        {
            XmlElement funcElement = doc.CreateElement("Functions", "x-schema:DTMFunctionsSchema.xml");
            // Label and help are looked up through the resource manager using the menu's Name and
            // Help as keys.
            funcElement.SetAttribute("label", resourceManager.GetString(descriptor.Name));
            parentNode.AppendChild(funcElement);
            funcElement.SetAttribute("help", resourceManager.GetString(descriptor.Help));

            // fdt:name carries the menu identifier, for example "FDTRootMenu" on the top element.
            XmlAttribute dataTypeAttribute = doc.CreateAttribute("fdt", "name", "x-schema:FDTDataTypesSchema.xml");
            dataTypeAttribute.Value = descriptor.Identifier;
            funcElement.Attributes.Append(dataTypeAttribute);

            foreach (MenuEntry entry in descriptor.Entries)
            {
                if (entry is MenuDescriptor)
                {
                    AddDescriptorToDocument(functions, entry as MenuDescriptor, doc, funcElement, userCapabilities, resourceManager);
                }
                else if (entry is SeparatorMenuEntry)
                {
                    // A separator is written as a Function element whose Status has separator="1",
                    // with an empty label and the fixed functionId 9999. No mapping entry is made
                    // for it.
                    XmlElement seperatorElement = doc.CreateElement("Function", "x-schema:DTMFunctionsSchema.xml");
                    seperatorElement.AppendChild(CreateStatus(doc, "0", "0", "1"));
                    seperatorElement.SetAttribute("label", "");
                    seperatorElement.SetAttribute("help", "");
                    seperatorElement.SetAttribute("hasGUI", "0");
                    seperatorElement.SetAttribute("printable", "0");
                    seperatorElement.SetAttribute("functionId", "9999");

                    XmlAttribute seperatorAttribute = doc.CreateAttribute("fdt", "name", "x-schema:FDTDataTypesSchema.xml");
                    seperatorAttribute.Value = "Separator";
                    seperatorElement.Attributes.Append(seperatorAttribute);

                    funcElement.AppendChild(seperatorElement);
                }
                else if (entry is FunctionReferenceMenuEntry)
                {
                    FunctionReferenceMenuEntry reference = entry as FunctionReferenceMenuEntry;
                    // Capabilities are compared by their numeric enum values. A user whose value
                    // is below the entry's minimum gets no element and no mapping entry, so later
                    // lookups for that function fail.
                    if ((int)userCapabilities >= (int)(reference.MinimumVisibleUserCapabilities))
                    {
                        // Lookup the corresponding descriptor
                        FunctionDescriptor functionDescriptor = null;
                        // Matches the menu reference to a descriptor by InternalName; the first
                        // match wins.
                        foreach(FunctionDescriptor fdesc in functions)
                            if (fdesc.InternalName == reference.InternalFunctionName)
                            {
                                functionDescriptor = fdesc;
                                break;
                            }

                        DbC.Assert(this, functionDescriptor != null, "Unable to find corresponding descriptor");

                        XmlElement fdtEntry = null;
                        // A descriptor with a known application id becomes a StandardFunction with
                        // an appId:ApplicationId child and no label. Otherwise a generic Function
                        // carries label and hasGUI, plus resizable="1" only for GUI functions.
                        if (functionDescriptor.ApplicationId != FunctionDescriptor.EApplicationId.Unknown)
                        {
                            fdtEntry = doc.CreateElement("StandardFunction", "x-schema:DTMFunctionsSchema.xml");
                            fdtEntry.SetAttribute("resizableStandardFunction", "1");
                            fdtEntry.SetAttribute("printableStandardFunction", functionDescriptor.Printable ? "1" : "0");

                            DbC.Assert(this, functionDescriptor.IsGuiFunction, "Standard functions must be GUI functions");
                            // Enabled follows EnabledInMenus; hidden and separator are always "0"
                            // for real functions.
                            fdtEntry.AppendChild(CreateStatus(doc, functionDescriptor.EnabledInMenus ? "1" : "0", "0", "0"));
                            fdtEntry.AppendChild(CreateApplicationId(doc, functionDescriptor.ApplicationId));
                        }
                        else
                        {
                            fdtEntry = doc.CreateElement("Function", "x-schema:DTMFunctionsSchema.xml");
                            fdtEntry.AppendChild(CreateStatus(doc, functionDescriptor.EnabledInMenus ? "1" : "0", "0", "0"));
                            fdtEntry.SetAttribute("printable", functionDescriptor.Printable ? "1" : "0");
                            fdtEntry.SetAttribute("label", resourceManager.GetString(functionDescriptor.Name));
                            fdtEntry.SetAttribute("hasGUI", functionDescriptor.IsGuiFunction ? "1" : "0");
                            if (functionDescriptor.IsGuiFunction)
                                fdtEntry.SetAttribute("resizable", "1");
                        }
                        funcElement.AppendChild(fdtEntry);
                        fdtEntry.SetAttribute("help", resourceManager.GetString(functionDescriptor.Help));
                        // functionId is the decimal text of FunctionId, for example "12".
                        fdtEntry.SetAttribute("functionId", functionDescriptor.FunctionId.ToString());

                        // The indexer overwrites existing keys. If the same function appears in
                        // two menus, both elements are written but each table keeps one entry. If
                        // two descriptors share a FunctionId, the last one written wins.
                        _fdtFunctionIdToFunctionDescriptor[functionDescriptor.FunctionId] = functionDescriptor;
                        _functionIdentifierToFdtFunctionid[functionDescriptor.InternalName] = functionDescriptor.FunctionId;

                        // fdt:name holds the internal name, the same key used in the
                        // identifier-to-id table.
                        XmlAttribute fdtAttribute = doc.CreateAttribute("fdt", "name", "x-schema:FDTDataTypesSchema.xml");
                        fdtAttribute.Value = functionDescriptor.InternalName;
                        fdtEntry.Attributes.Append(fdtAttribute);
                    }
                }
                else
                    DbC.Fail(this, "Unsupported menu entry: " + entry);
            }
        }

        /// <summary>
        /// Builds the Status child; toggle and checked are always "0", and callers pass "0" or "1"
        /// for the remaining flags.
        /// </summary>
        private XmlElement CreateStatus(XmlDocument doc, String enabled, String hidden, String separator)
        {
            XmlElement status = doc.CreateElement("Status", "x-schema:DTMFunctionsSchema.xml");
            status.SetAttribute("toggle", "0");
            status.SetAttribute("checked", "0");
            status.SetAttribute("enabled", enabled);
            status.SetAttribute("hidden", hidden);
            status.SetAttribute("separator", separator);
            return (status);
        }

        /// <summary>
        /// Maps the descriptor's application id to the FDT applicationId value. Unknown is never
        /// passed here, because the caller only uses this for known ids; unmapped values fail the
        /// contract.
        /// </summary>
        private XmlElement CreateApplicationId(XmlDocument doc, FunctionDescriptor.EApplicationId id)
        {
            XmlElement appIDElement = doc.CreateElement("appId", "ApplicationId", "x-schema:FDTApplicationIdSchema.xml");
            string appId = string.Empty;

            switch (id)
            {
                case FunctionDescriptor.EApplicationId.Diagnosis:
                    appId = "fdtDiagnosis";
                    break;
                case FunctionDescriptor.EApplicationId.Observe:
                    appId = "fdtObserve";
                    break;
                case FunctionDescriptor.EApplicationId.Force:
                    appId = "fdtForce";
                    break;
                case FunctionDescriptor.EApplicationId.OfflineParameterize:
                    appId = "fdtOfflineParameterize";
                    break;
                case FunctionDescriptor.EApplicationId.OnlineParameterize:
                    appId = "fdtOnlineParameterize";
                    break;
                case FunctionDescriptor.EApplicationId.Configuration:
                    appId = "fdtConfiguration";
                    break;
                default:
                    DbC.Fail(this, "Unable to map " + id + " to FDT application id");
                    break;
            }
            appIDElement.SetAttribute("applicationId", appId);

            return (appIDElement);
        }

        /// <summary>
        /// Maps FunctionId (int) to FunctionDescriptor, filled during AddDescriptorToDocument and
        /// cleared at the start of Calculate.
        /// </summary>
        readonly private HybridDictionary _fdtFunctionIdToFunctionDescriptor = new System.Collections.Specialized.HybridDictionary();
        /// <summary>
        /// Maps InternalName to FunctionId, kept in step with the table above.
        /// </summary>
        readonly private HybridDictionary _functionIdentifierToFdtFunctionid = new System.Collections.Specialized.HybridDictionary();
        #endregion
    }
}
