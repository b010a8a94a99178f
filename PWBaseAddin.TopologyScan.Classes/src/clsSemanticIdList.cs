/*
 * Holds the identification of one device as an ordered list of clsSemanticId entries and converts
 * it between FDT scan or identification objects, a DeviceIdentification XML element, and
 * comparisons with other lists. Each list starts with eight predefined entries keyed by
 * enumSemanticId. The SetData overloads update the first Undefined entry with a matching
 * SemanticName, or append a new one when none matches. The Fill methods first seed implicit ids
 * from the protocol's description table, then copy fixed fields and property collections, and keep
 * the network address for either FDT 1.2 or FDT 2.0 while clearing the other. GetXml writes the
 * list in the element layout that FillByScanIdentification(XmlElement) reads back, and
 * IsEqualDevice and IsEqualList compare two lists value by value.
 */
using System.Xml;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PWBaseAddin.BaseClasses;
using PWID.Classes;
using Fdt;
using Fdt.Dtm;

namespace PWBaseAddin.TopologyScan.Classes
{
    /// <summary>
    /// Dispose sets m_List to null, so every member that walks the list throws
    /// NullReferenceException afterwards; the object must not be used after Dispose.
    /// </summary>
    public class clsSemanticIdList : clsPWBaseClass
    {
        /// <summary>
        /// Entries are kept in insertion order: the eight predefined ones from the constructor,
        /// then Undefined entries appended by the SetData overloads. Every lookup takes the first
        /// match, so the order decides which of two entries with the same key is read or updated.
        /// </summary>
        private List<clsSemanticId> m_List;
        /// <summary>
        /// Element 0 is the protocol given to the constructor, and Clone depends on it being there.
        /// AddProtocol appends further protocols with no duplicate check.
        /// </summary>
        private List<QuaneVelProtocol> m_ProtocolList;

        /// <summary>
        /// Description table chosen once in the constructor from the first protocol's Id. It
        /// supplies the implicit ids, the FDT 1.2 alternate names used in property lookups, and the
        /// description passed to each entry appended by the name-based SetData.
        /// </summary>
        private clsSemanticIdDescriptionList m_SemanticIdDescList;

        /// <summary>
        /// Only the FDT 1.2 DeviceScanInfo fill sets this; the FDT 2.0 scan fill and the XML fill
        /// reset it to null.
        /// </summary>
        private Fdt.Dtm.Network.DeviceAddress m_DeviceAddress;                //FDT 1.2 Netwerkadres
        /// <summary>
        /// The FDT 1.2 scan fill and the XML fill reset this to null, so after any scan fill at
        /// most one of the two addresses is non-null.
        /// </summary>
        private Fdt.Dtm.Network.DeviceAddress m_DeviceAddressFdt3 = null;     //FDT 2.0 Netwerkadres
        /// <summary>
        /// Overwritten by whichever DeviceScanInfo fill ran last. The XML fill does not reset it,
        /// so after an XML fill it can still hold the protocol id of an earlier scan.
        /// </summary>
        private System.Guid m_DeviceAddressProtocolId = System.Guid.Empty;    //ProtocolId van geldige DeviceAdres instellingen

        /// <summary>
        /// Ctor
        /// </summary>
        public clsSemanticIdList(QuaneVelProtocol protocol)
        {
            // The predefined entries are always added in this fixed order with empty values.
            // GetXml skips any of them whose value is still empty, and IsEqualDevice only looks at
            // the Protocol entry among them.
            m_List = new List<clsSemanticId>();
            m_List.Add(new clsSemanticId(enumSemanticId.Protocol, "Protocol", ""));
            m_List.Add(new clsSemanticId(enumSemanticId.IdDeviceTag, "Tag", ""));
            m_List.Add(new clsSemanticId(enumSemanticId.IdSerialNumber, "Serial number", ""));
            m_List.Add(new clsSemanticId(enumSemanticId.IdAddress, "Address", ""));
            m_List.Add(new clsSemanticId(enumSemanticId.DTMName, "", ""));
            m_List.Add(new clsSemanticId(enumSemanticId.DTMVendor, "", ""));
            m_List.Add(new clsSemanticId(enumSemanticId.DTMDescription, "", ""));
            m_List.Add(new clsSemanticId(enumSemanticId.DTMVersion, "", ""));

            m_ProtocolList = new List<PWID.Classes.QuaneVelProtocol>();

            // With a null protocol, m_ProtocolList stays empty, so Clone fails on index 0, and the
            // description table is looked up with an empty id instead.
            if (protocol != null)
            {
                m_ProtocolList.Add(protocol);
                m_SemanticIdDescList = clsSemanticIdDescriptionList.GetSemanticIdDescriptionList(protocol.Id);
            }
            else
            {
                m_SemanticIdDescList = clsSemanticIdDescriptionList.GetSemanticIdDescriptionList("");
            }
        }

        /// <summary>
        /// Ctor 
        /// </summary>
        /// <param name="rootelement"></param>
        /// <param name="protocol"></param>
        public clsSemanticIdList(XmlElement rootelement, QuaneVelProtocol protocol)
            : this(protocol)
        {
            // Accepts either the DeviceIdentification element itself or a parent whose direct
            // child has that local name. Only the first such child is read; if there is none, the
            // list keeps its predefined empty entries. The comparison uses LocalName, so any
            // prefix on the element is ignored.
            if (rootelement.LocalName == "DeviceIdentification")
            {
                // Passing true seeds the FDT 1.2 implicit ids before the XML children are read, so
                // values in the XML overwrite those seeds.
                this.FillByScanIdentification(rootelement, true);
            }
            else
            {
                XmlElement identelement = null;

                for (int i = 0; i < rootelement.ChildNodes.Count; i++)
                {
                    identelement = rootelement.ChildNodes[i] as XmlElement;

                    if (identelement != null && identelement.LocalName == "DeviceIdentification")
                    {
                        this.FillByScanIdentification(identelement, true);
                        break;
                    }
                }
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Clean up
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            // Only the list reference is dropped; the entries themselves are not disposed here.
            m_List = null;
            return base.Dispose(disposing);
        }

        // --------------------------------------------------------------------
        private void SetData(XmlElement element, bool idvaluesflag)
        {
            // Turns one identification element into a single entry. For a direct child of
            // DeviceIdentification (idvaluesflag false), the semantic name is the element's local
            // name; for an IdValue element, it is the ident:name attribute. Example: <IdDeviceTag
            // ident:protocolSpecificName="Tag" ident:value="TT101"/> read with false gives the
            // semantic name IdDeviceTag. That is an enum member name, so the call ends in
            // SetData(IdDeviceTag, "Tag", "TT101").
            enumSemanticId semanticid = enumSemanticId.Undefined;
            string protosemanticname = "";
            string idname = "";

            string valuematch;
            List<string> valuematchlist = new List<string>();
            string valuenomatch = "";

            string[] enumnames = System.Enum.GetNames(typeof(enumSemanticId));
            bool regexprflag = false;
            bool notappliccable = false;

            // Attributes are looked up by qualified name including the ident prefix, so a document
            // that binds the same namespace to another prefix yields empty names and values here.
            if (element.HasAttribute("ident:protocolSpecificName"))
            {
                idname = element.Attributes["ident:protocolSpecificName"].Value;
            }

            // The literal marker "not applicable" stands in for the protocol-specific name. The
            // real name is then read from ident:name, and the flag is carried along so that GetXml
            // can write the marker again.
            if (idname == "not applicable")
            {
                notappliccable = true;

                if (element.HasAttribute("ident:name"))
                {
                    idname = element.Attributes["ident:name"].Value;
                }
                else
                {
                    idname = "";
                }
            }

            // An IdValue element without ident:name ends up with an empty semantic name. It then
            // updates, or creates, an Undefined entry whose SemanticName is empty.
            if (!idvaluesflag)
            {
                protosemanticname = element.LocalName;
            }
            else
            {
                if (element.HasAttribute("ident:name"))
                {
                    protosemanticname = element.Attributes["ident:name"].Value;
                }
                else
                {
                    protosemanticname = "";
                }
            }

            regexprflag = false;
            // The plain value is read even when a RegExpr child follows. On that path an existing
            // entry gets only the patterns and not this value, but a newly appended entry still
            // receives it.
            if (element.HasAttribute("ident:value"))
            {
                valuematch = element.Attributes["ident:value"].Value;
            }
            else
            {
                valuematch = "";
            }

            // Only the first RegExpr child is read. Its match attribute adds one pattern and its
            // nomatch attribute sets the counter-pattern; either one turns the pattern flag on. A
            // RegExpr child with neither attribute leaves the flag false and ends the search.
            foreach (XmlNode childnode in element.ChildNodes)
            {
                XmlElement childelem = childnode as XmlElement;

                if (childelem != null && childelem.LocalName == "RegExpr")
                {
                    if (childelem.HasAttribute("match"))
                    {
                        valuematchlist.Add(childelem.Attributes["match"].Value);
                        regexprflag = true;
                    }

                    if (childelem.HasAttribute("nomatch"))
                    {
                        valuenomatch = childelem.Attributes["nomatch"].Value;
                        regexprflag = true;
                    }

                    break;
                }
            }

            semanticid = enumSemanticId.Undefined;
            // The name maps to an enumSemanticId only on an exact, case-sensitive match with a
            // member name. Any other name, including the name Undefined itself, keeps the entry
            // Undefined and sends it through the name-based overload.
            for (int idx = 0; idx < enumnames.Length; idx++)
            {
                if (protosemanticname == enumnames[idx])
                {
                    semanticid = (enumSemanticId)(enumSemanticId.Parse(typeof(enumSemanticId), protosemanticname));
                    break;
                }
            }

            if (semanticid == enumSemanticId.Undefined)
            {
                // Undefined entries keep every detail read from the element: IdValues flag, value,
                // patterns and not-applicable marker.
                this.SetData(protosemanticname, idname, idvaluesflag, valuematch, valuematchlist, valuenomatch, regexprflag, notappliccable);
            }
            else
            {
                // Predefined entries take only the name and value; the patterns, IdValues flag and
                // not-applicable marker of the element are dropped for them.
                this.SetData(semanticid, idname, valuematch);
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Id Protocol list
        /// </summary>
        public ReadOnlyCollection<QuaneVelProtocol> ProtocolList
        {
            get
            {
                // Read-only wrapper over the live list, so protocols added later with AddProtocol
                // show through an instance obtained earlier.
                return m_ProtocolList.AsReadOnly();
            }
        }

        /// <summary>
        /// Address from the last FDT 1.2 scan fill; null after an FDT 2.0 scan fill or an XML fill.
        /// </summary>
        public Fdt.Dtm.Network.DeviceAddress DeviceAddress
        {
            get
            {
                return m_DeviceAddress;
            }
        }

        /// <summary>
        /// FDT 2.0 counterpart of DeviceAddress; it is null after an FDT 1.2 scan fill or an XML
        /// fill.
        /// </summary>
        public Fdt.Dtm.Network.DeviceAddress DeviceAddressFdt3
        {
            get
            {
                return m_DeviceAddressFdt3;
            }
        }

        /// <summary>
        /// Protocol id stored together with the last scanned address; Guid.Empty until a
        /// DeviceScanInfo fill has run.
        /// </summary>
        public System.Guid DeviceAddressProtocolId
        {
            get
            {
                return m_DeviceAddressProtocolId;
            }
        }

        /// <summary>
        /// Semantic Id list
        /// </summary>
        public List<clsSemanticId> List
        {
            // Returns the live list itself, so entries a caller adds or removes change later
            // lookups, comparisons and GetXml output.
            get
            {
                return m_List;
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Clone, aanname dat protocol beschikbaar is bij aanroep ctor
        /// </summary>
        public clsSemanticIdList Clone()
        {
            // Requires at least one protocol. The first one goes through the constructor so the
            // copy loads the same description table, and the rest are appended in their original
            // order.
            clsSemanticIdList iddevicelist = new clsSemanticIdList(m_ProtocolList[0]);

            for (int idx = 1; idx < m_ProtocolList.Count; idx++)
            {
                iddevicelist.AddProtocol(m_ProtocolList[idx]);
            }

            // Undefined entries are rebuilt with all their fields and appended in source order.
            // Predefined entries already exist in the new list and receive only their value
            // through the two-argument SetData.
            foreach (clsSemanticId semid in m_List)
            {
                if (semid.SemanticId == enumSemanticId.Undefined)
                {
                    iddevicelist.SetData(semid.SemanticName, semid.Name, semid.IdValuesFlag, semid.Value, semid.ValueMatch, 
                        semid.ValueNoMatch, semid.RegExprFlag, semid.NotAppliccable);
                }
                else
                {
                    iddevicelist.SetData(semid.SemanticId, semid.Value);
                }
            }

            return iddevicelist;
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Add protocol
        /// </summary>
        public void AddProtocol(QuaneVelProtocol protocol)
        {
            // Extra protocols are read only by ProtocolList and Clone; the description table stays
            // the one chosen from the first protocol.
            m_ProtocolList.Add(protocol);
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Vergelijk met doel device.
        /// Zolang: unequal ofwel gelijk, vergelijk.
        /// Wanneer één is unequal, stop. Het overige villt al onder unequal.
        /// Dan true, anders false.
        /// </summary>
        public bool IsEqualDevice(clsSemanticIdList devidlist, bool checkprotocol = true)
        {
            // Only Undefined entries take part, plus the Protocol entry when checkprotocol is
            // true; tag, serial number, address and the DTM entries are ignored. For each entry
            // taking part, the first entry in devidlist with the same SemanticId, SemanticName and
            // Name must hold the same Value. An entry with no such counterpart counts as unequal.
            bool DeviceIdEqualFlag = false;

            foreach (clsSemanticId semid in m_List)
            {
                if ((semid.SemanticId == enumSemanticId.Undefined) || (checkprotocol && semid.SemanticId == enumSemanticId.Protocol))
                {
                    DeviceIdEqualFlag = false;

                    foreach (clsSemanticId scanidval in devidlist.List)
                    {
                        if (semid.SemanticId == scanidval.SemanticId && semid.SemanticName == scanidval.SemanticName && semid.Name == scanidval.Name)
                        {
                            // Values are compared as ordinal strings, so differences in case or
                            // whitespace make two devices unequal.
                            DeviceIdEqualFlag = (semid.Value == scanidval.Value);
                            break;
                        }
                    }

                    // Stops at the first unequal entry. If no entry of this list takes part, the
                    // flag keeps its initial false, so a list with nothing to compare is never
                    // reported equal.
                    if (!DeviceIdEqualFlag)
                    {
                        break;
                    }
                }
            }

            return DeviceIdEqualFlag;
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Vergelijking van {this} met argument list op voorwaarde this:Name = {...list:SemanticName || list:Name}
        /// {...list} <- this
        /// return true when equal
        /// </summary>
        public bool IsEqualList(clsSemanticIdList destlist)
        {
            // Every entry of this list, predefined ones included, must find a counterpart in
            // destlist holding the same value; extra entries in destlist are ignored, which makes
            // this a subset test. Example: an Undefined entry with SemanticName "A" and value "1"
            // matches a dest entry that has IdValuesFlag set and Name "A", or one without the flag
            // and with SemanticName "A". It passes only if that dest value is also "1".
            bool DeviceIdEqualFlag = false;

            foreach (clsSemanticId semid in m_List)
            {
                DeviceIdEqualFlag = false;

                string thisname = "";

                if (semid.SemanticId != enumSemanticId.Undefined)
                {
                    // Predefined entries are keyed by their enum member name, Undefined ones by
                    // their SemanticName.
                    thisname = semid.SemanticId.ToString();
                }
                else
                {
                    thisname = semid.SemanticName;
                }

                foreach (clsSemanticId destsemid in destlist.List)
                {
                    string destname = "";

                    // The dest key depends on where the dest entry sits: IdValues entries are
                    // keyed by Name, direct entries by SemanticName.
                    if (destsemid.IdValuesFlag)
                    {
                        destname = destsemid.Name;
                    }
                    else
                    {
                        destname = destsemid.SemanticName;
                    }

                    if (thisname == destname)
                    {
                        DeviceIdEqualFlag = (semid.Value == destsemid.Value);
                        break;
                    }
                }

                // Onvoldoende indentificatie match
                // 'semid' betreft minimaal de lijst van semid, neem geen diensten van destlist niet op, worden later aan deze lijst toegevoegd
                // Vergelijk: 'semid' is subset van het geheel
                if (!DeviceIdEqualFlag)
                {
                    break;
                }
            }

            return DeviceIdEqualFlag;
        }

        // --------------------------------------------------------------------
        public string GetXml()
        {
            // Builds a fresh document on each call and returns its markup as a string. No XML
            // declaration node is added, so the string starts with the root element.
            XmlElement rootelem = null;
            XmlElement elem = null;
            XmlElement matchelem = null;
            XmlDocument doc = new XmlDocument();
            XmlAttribute attr = null;
            bool IdValuesAssignedFlag = false;
            string semanticname = "";

            rootelem = doc.CreateElement("DeviceIdentification");
            doc.AppendChild(rootelem);

            // Declares the ident prefix with the same namespace URI that the ident attributes
            // below are created in, so those attributes serialize with the ident prefix and no
            // extra declarations.
            attr = doc.CreateAttribute("xmlns:ident");
            attr.Value = "x-schema:DTMIdentSchema.xml";
            rootelem.Attributes.Append(attr);

            attr = doc.CreateAttribute("xmlns:fdt");
            attr.Value = "x-schema:FDTDataTypesSchema.xml";
            rootelem.Attributes.Append(attr);

            // The first pass writes entries without IdValuesFlag as direct children of the root;
            // IdValues entries are only noted here. The second pass writes those, so they always
            // follow all direct children.
            foreach (clsSemanticId semid in m_List)
            {
                if (!semid.IdValuesFlag)
                {
                    bool valid = true;

                    // Predefined entries whose Value is the empty string are left out. Undefined
                    // entries are written even when their value is empty.
                    if (semid.SemanticId != enumSemanticId.Undefined)
                    {
                        valid = semid.Value != "";
                    }

                    if (valid)
                    {
                        if (semid.SemanticId != enumSemanticId.Undefined)
                        {
                            semanticname = semid.SemanticId.ToString();
                        }
                        else
                        {
                            semanticname = semid.SemanticName;
                        }

                        // The element is named after the enum member or the SemanticName, which
                        // must be a valid XML name or CreateElement throws.
                        elem = doc.CreateElement(semanticname);
                        rootelem.AppendChild(elem);

                        // Outside IdValues, protocolSpecificName holds Name, or holds the
                        // not-applicable marker with Name moved to ident:name. SetData(XmlElement)
                        // reverses exactly this pair.
                        attr = doc.CreateAttribute("ident", "protocolSpecificName", "x-schema:DTMIdentSchema.xml");
                        if (semid.NotAppliccable)
                        {
                            attr.Value = "not applicable";
                        }
                        else
                        {
                            attr.Value = semid.Name;
                        }
                        elem.Attributes.Append(attr);

                        if (semid.NotAppliccable)
                        {
                            attr = doc.CreateAttribute("ident", "name", "x-schema:DTMIdentSchema.xml");
                            attr.Value = semid.Name;
                            elem.Attributes.Append(attr);
                        }

                        // A pattern replaces the value attribute. Only the first match pattern and
                        // the nomatch pattern are written, so further patterns in ValueMatch do
                        // not reach the XML.
                        if (semid.RegExprFlag)
                        {
                            matchelem = doc.CreateElement("ident:RegExpr");

                            if (semid.ValueMatch != null)
                            {
                                if (semid.ValueMatch.Count > 0)
                                {
                                    attr = doc.CreateAttribute("match");
                                    attr.Value = semid.ValueMatch[0];
                                    matchelem.Attributes.Append(attr);
                                }
                            }

                            if (semid.ValueNoMatch != "")
                            {
                                attr = doc.CreateAttribute("nomatch");
                                attr.Value = semid.ValueNoMatch;
                                matchelem.Attributes.Append(attr);
                            }

                            elem.AppendChild(matchelem);
                        }
                        else
                        {
                            attr = doc.CreateAttribute("ident", "value", "x-schema:DTMIdentSchema.xml");
                            attr.Value = semid.Value;
                            elem.Attributes.Append(attr);
                        }
                    }
                }
                else
                {
                    IdValuesAssignedFlag = true;
                }
            }

            // The IdValues element exists only if at least one entry has IdValuesFlag set; its
            // IdValue children follow list order.
            if (IdValuesAssignedFlag)
            {
                XmlElement valueselement = doc.CreateElement("IdValues");
                rootelem.AppendChild(valueselement);

                foreach (clsSemanticId semid in m_List)
                {
                    if (semid.IdValuesFlag)
                    {
                        elem = doc.CreateElement("IdValue");
                        valueselement.AppendChild(elem);

                        // Inside IdValue, protocolSpecificName carries Name and ident:name carries
                        // SemanticName, as SetData(XmlElement) reads them back.
                        attr = doc.CreateAttribute("ident", "protocolSpecificName", "x-schema:DTMIdentSchema.xml");
                        if (semid.NotAppliccable)
                        {
                            attr.Value = "not applicable";
                        }
                        else
                        {
                            attr.Value = semid.Name;
                        }
                        elem.Attributes.Append(attr);

                        // Unlike the first pass, ident:name is always written here, because the
                        // reader takes the semantic name of an IdValue from it.
                        attr = doc.CreateAttribute("ident", "name", "x-schema:DTMIdentSchema.xml");
                        attr.Value = semid.SemanticName;
                        elem.Attributes.Append(attr);

                        // Same pattern-or-value choice as for direct children, again writing only
                        // the first match pattern.
                        if (semid.RegExprFlag)
                        {
                            matchelem = doc.CreateElement("ident:RegExpr");

                            if (semid.ValueMatch != null)
                            {
                                if (semid.ValueMatch.Count > 0)
                                {
                                    attr = doc.CreateAttribute("match");
                                    attr.Value = semid.ValueMatch[0];
                                    matchelem.Attributes.Append(attr);
                                }
                            }

                            if (semid.ValueNoMatch != "")
                            {
                                attr = doc.CreateAttribute("nomatch");
                                attr.Value = semid.ValueNoMatch;
                                matchelem.Attributes.Append(attr);
                            }

                            elem.AppendChild(matchelem);
                        }
                        else
                        {
                            attr = doc.CreateAttribute("ident", "value", "x-schema:DTMIdentSchema.xml");
                            attr.Value = semid.Value;
                            elem.Attributes.Append(attr);
                        }
                    }
                }
            }

            return doc.OuterXml;
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Copy DeviceIdentInfo
        /// </summary>
        public void FillByScanIdentification(DeviceIdentInfo identinfo)
        {
            // Copies the four fixed identification fields into Undefined entries under fixed
            // semantic names, without the IdValues flag, so GetXml writes them as direct children.
            // A null field is skipped by the value overload.
            this.SetData(identinfo.DeviceTypeId, "IdTypeID", false);
            this.SetData(identinfo.HardwareRevision, "IdHardwareRevision", false);
            this.SetData(identinfo.SoftwareRevision, "IdSoftwareRevision", false);
            this.SetData(identinfo.ManufacturerId, "IdManufacturer", false);

            // Seeds the implicit ids from the protocol's FDT 2.0 list with both name and semantic
            // name set to their FDT 1.2 id and no patterns. A later property whose alternate FDT
            // 1.2 name equals that id overwrites the seeded value.
            foreach (clsSemanticIdDescription semanticiddescription in m_SemanticIdDescList.GetFDT2ImplicitSemanticIdList())
            {
                this.SetData(semanticiddescription.Fdt12SemanticId, semanticiddescription.Fdt12SemanticId, semanticiddescription.IdValuesFlag, semanticiddescription.Value, null, "", false, false);
            }

            FdtList<DeviceIdentValue<string>> deviceidentvalues = null;

            // Any exception while reading ProtocolSpecificProperties is swallowed and the
            // collection is treated as absent, so the device-specific properties are still copied.
            try
            {
                deviceidentvalues = identinfo.ProtocolSpecificProperties;
            }
            catch
            { }

            if (deviceidentvalues != null)
            {
                foreach (DeviceIdentValue<string> deviceidentvalue in deviceidentvalues)
                {
                    // Each property is keyed by its protocol-specific name, with the FDT 1.2 id
                    // the description table maps it to as alternate key, and is filed as an
                    // IdValues entry.
                    this.SetData(deviceidentvalue, deviceidentvalue.ProtocolSpecificName, true, m_SemanticIdDescList.GetFDT12SemanticId(deviceidentvalue.ProtocolSpecificName));
                }
            }

            // Device-specific properties are applied after the protocol-specific ones, so one with
            // the same key overwrites the earlier value.
            if (identinfo.DeviceSpecificProperties != null)
            {
                foreach (DeviceIdentValue<string> deviceidentvalue in identinfo.DeviceSpecificProperties)
                {
                    this.SetData(deviceidentvalue, deviceidentvalue.ProtocolSpecificName, true, m_SemanticIdDescList.GetFDT12SemanticId(deviceidentvalue.ProtocolSpecificName));
                }
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Copy DeviceIdentInfo (FDT 2.0)
        /// </summary>
        public void FillByScanIdentificationFdt3(DeviceIdentInfo identinfo)
        {
            // Same flow as the FDT 1.2 overload, with the fixed fields and properties routed
            // through the SetDataFdt3 overloads; the implicit ids still use the name-based
            // SetData. Neither overload for DeviceIdentInfo touches the stored addresses.
            this.SetDataFdt3(identinfo.DeviceTypeId, "IdTypeID", false);
            this.SetDataFdt3(identinfo.HardwareRevision, "IdHardwareRevision", false);
            this.SetDataFdt3(identinfo.SoftwareRevision, "IdSoftwareRevision", false);
            this.SetDataFdt3(identinfo.ManufacturerId, "IdManufacturer", false);

            foreach (clsSemanticIdDescription semanticiddescription in m_SemanticIdDescList.GetFDT2ImplicitSemanticIdList())
            {
                this.SetData(semanticiddescription.Fdt12SemanticId, semanticiddescription.Fdt12SemanticId, semanticiddescription.IdValuesFlag, semanticiddescription.Value, null, "", false, false);
            }

            FdtList<DeviceIdentValue<string>> deviceidentvalues = null;

            try
            {
                deviceidentvalues = identinfo.ProtocolSpecificProperties;
            }
            catch
            { }

            if (deviceidentvalues != null)
            {
                foreach (DeviceIdentValue<string> deviceidentvalue in deviceidentvalues)
                {
                    this.SetDataFdt3(deviceidentvalue, deviceidentvalue.ProtocolSpecificName, true, m_SemanticIdDescList.GetFDT12SemanticId(deviceidentvalue.ProtocolSpecificName));
                }
            }

            if (identinfo.DeviceSpecificProperties != null)
            {
                foreach (DeviceIdentValue<string> deviceidentvalue in identinfo.DeviceSpecificProperties)
                {
                    this.SetDataFdt3(deviceidentvalue, deviceidentvalue.ProtocolSpecificName, true, m_SemanticIdDescList.GetFDT12SemanticId(deviceidentvalue.ProtocolSpecificName));
                }
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Copy DeviceScanInfo
        /// </summary>
        public void FillByScanIdentification(DeviceScanInfo scaninfo)
        {
            // Fills the same fixed fields as the identification overload, then also the predefined
            // address, tag and serial-number entries.
            this.SetData(scaninfo.DeviceTypeId, "IdTypeID", false);
            this.SetData(scaninfo.HardwareRevision, "IdHardwareRevision", false);
            this.SetData(scaninfo.SoftwareRevision, "IdSoftwareRevision", false);
            this.SetData(scaninfo.ManufacturerId, "IdManufacturer", false);
            this.SetData(scaninfo.ManufacturerId, "IdManufacturer", false);

            foreach (clsSemanticIdDescription semanticiddescription in m_SemanticIdDescList.GetFDT2ImplicitSemanticIdList())
            {
                this.SetData(semanticiddescription.Fdt12SemanticId, semanticiddescription.Fdt12SemanticId, semanticiddescription.IdValuesFlag, semanticiddescription.Value, null, "", false, false);
            }

            // Clears the FDT 2.0 address so that only the FDT 1.2 address from this scan remains.
            m_DeviceAddressFdt3 = null;

            // Only the three predefined entries handled below receive scan values; Protocol and
            // the DTM entries keep whatever they held before.
            foreach (clsSemanticId semid in m_List)
            {
                switch (semid.SemanticId)
                {
                    case enumSemanticId.IdAddress:
                        {
                            if (scaninfo.Address != null)
                            {
                                semid.SetValue(scaninfo.Address.Address);
                            }

                            // Address and protocol id are stored even when scaninfo.Address is
                            // null. That clears any earlier address while the entry's value stays
                            // unchanged.
                            m_DeviceAddress = scaninfo.Address;
                            m_DeviceAddressProtocolId = scaninfo.ProtocolId;
                            break;
                        }
                    case enumSemanticId.IdDeviceTag:
                        {
                            if (scaninfo.Tag != null)
                            {
                                semid.SetValue(scaninfo.Tag.Value);
                            }
                            break;
                        }
                    case enumSemanticId.IdSerialNumber:
                        {
                            if (scaninfo.SerialNumber != null)
                            {
                                semid.SetValue(scaninfo.SerialNumber.Value);
                            }
                            break;
                        }
                }
            }

            // Unlike the DeviceIdentInfo overloads, these property reads have no exception guard,
            // so an exception here leaves the list partly filled.
            if (scaninfo.ProtocolSpecificProperties != null)
            {
                foreach (DeviceScanValue scanvalue in scaninfo.ProtocolSpecificProperties)
                {
                    this.SetData(scanvalue, scanvalue.ProtocolSpecificName, true, m_SemanticIdDescList.GetFDT12SemanticId(scanvalue.ProtocolSpecificName));
                }
            }

            if (scaninfo.DeviceSpecificProperties != null)
            {
                foreach (DeviceScanValue scanvalue in scaninfo.DeviceSpecificProperties)
                {
                    this.SetData(scanvalue, scanvalue.ProtocolSpecificName, true, m_SemanticIdDescList.GetFDT12SemanticId(scanvalue.ProtocolSpecificName));
                }
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Copy DeviceScanInfo (FDT 2.0)
        /// </summary>
        public void FillByScanIdentificationFdt3(DeviceScanInfo scaninfo)
        {
            // Mirrors the FDT 1.2 scan fill, but keeps the address in m_DeviceAddressFdt3 and
            // clears m_DeviceAddress instead.
            this.SetDataFdt3(scaninfo.DeviceTypeId, "IdTypeID", false);
            this.SetDataFdt3(scaninfo.HardwareRevision, "IdHardwareRevision", false);
            this.SetDataFdt3(scaninfo.SoftwareRevision, "IdSoftwareRevision", false);
            this.SetDataFdt3(scaninfo.ManufacturerId, "IdManufacturer", false);
            this.SetDataFdt3(scaninfo.ManufacturerId, "IdManufacturer", false);

            foreach (clsSemanticIdDescription semanticiddescription in m_SemanticIdDescList.GetFDT2ImplicitSemanticIdList())
            {
                this.SetData(semanticiddescription.Fdt12SemanticId, semanticiddescription.Fdt12SemanticId, semanticiddescription.IdValuesFlag, semanticiddescription.Value, null, "", false, false);
            }

            m_DeviceAddress = null;

            foreach (clsSemanticId semid in m_List)
            {
                switch (semid.SemanticId)
                {
                    case enumSemanticId.IdAddress:
                        {
                            if (scaninfo.Address != null)
                            {
                                semid.SetValue(scaninfo.Address.Address);
                            }

                            m_DeviceAddressFdt3 = scaninfo.Address;
                            m_DeviceAddressProtocolId = scaninfo.ProtocolId;
                            break;
                        }
                    case enumSemanticId.IdDeviceTag:
                        {
                            if (scaninfo.Tag != null)
                            {
                                semid.SetValue(scaninfo.Tag.Value);
                            }
                            break;
                        }
                    case enumSemanticId.IdSerialNumber:
                        {
                            if (scaninfo.SerialNumber != null)
                            {
                                semid.SetValue(scaninfo.SerialNumber.Value);
                            }
                            break;
                        }
                }
            }

            if (scaninfo.ProtocolSpecificProperties != null)
            {
                foreach (DeviceScanValue scanvalue in scaninfo.ProtocolSpecificProperties)
                {
                    this.SetDataFdt3(scanvalue, scanvalue.ProtocolSpecificName, true, m_SemanticIdDescList.GetFDT12SemanticId(scanvalue.ProtocolSpecificName));
                }
            }

            if (scaninfo.DeviceSpecificProperties != null)
            {
                foreach (DeviceScanValue scanvalue in scaninfo.DeviceSpecificProperties)
                {
                    this.SetDataFdt3(scanvalue, scanvalue.ProtocolSpecificName, true, m_SemanticIdDescList.GetFDT12SemanticId(scanvalue.ProtocolSpecificName));
                }
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Fill scanapi data
        /// </summary>
        public void FillByScanIdentification(XmlElement element, bool deviceidentflag)
        {
            // Reads one DeviceIdentification element. With deviceidentflag true it first seeds the
            // FDT 1.2 implicit ids, then handles each element child in document order, so a later
            // child overwrites an earlier one with the same key.
            System.Xml.XmlElement childelement = null;

            if (deviceidentflag)
            {
                foreach (clsSemanticIdDescription semanticiddescription in m_SemanticIdDescList.GetFDT12ImplicitSemanticIdList())
                {
                    List<string> lst = null;
                    // An implicit id with a regular expression gets a one-element pattern list and
                    // the pattern flag; one without gets a null list and its plain value.
                    if (semanticiddescription.RegExpr != null)
                    {
                        lst = new List<string>();
                        lst.Add(semanticiddescription.RegExpr);
                    }
                    this.SetData(semanticiddescription.Fdt12SemanticId, semanticiddescription.Fdt12SemanticId, semanticiddescription.IdValuesFlag, semanticiddescription.Value, lst, "", lst != null, false);
                }
            }

            // Both addresses are cleared because the XML form carries none;
            // DeviceAddressProtocolId keeps its old value.
            m_DeviceAddress = null;
            m_DeviceAddressFdt3 = null;

            foreach (System.Xml.XmlNode node in element.ChildNodes)
            {
                childelement = node as System.Xml.XmlElement;

                if (childelement != null)
                {
                    // IdValue children of IdValues become IdValues entries keyed by ident:name.
                    // Every other element child except IdBusProtocol becomes a direct entry keyed
                    // by its local name, and text and comment nodes are skipped.
                    if (childelement.LocalName == "IdValues")
                    {
                        System.Xml.XmlElement idvalelement = null;

                        foreach (System.Xml.XmlNode subnode in childelement.ChildNodes)
                        {
                            idvalelement = subnode as System.Xml.XmlElement;

                            if (idvalelement != null && idvalelement.LocalName == "IdValue")
                            {
                                this.SetData(idvalelement, true);
                            }
                        }
                    }
                    else if (childelement.LocalName != "IdBusProtocol")
                    {
                        this.SetData(childelement, false);
                    }
                }
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Get item
        /// </summary>
        public clsSemanticId GetItem(string semanticname)
        {
            // Returns the first entry whose SemanticName equals the argument exactly, or null when
            // none does.
            clsSemanticId semid = null;

            foreach (clsSemanticId mylist in m_List)
            {
                if (mylist.SemanticName == semanticname)
                {
                    semid = mylist;
                    break;
                }
            }

            return semid;
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Get item
        /// </summary>
        public clsSemanticId GetItem(clsSemanticId src)
        {
            // A predefined id matches on SemanticId alone, while an Undefined one must also share
            // SemanticName. Returns null when src has no counterpart.
            clsSemanticId semid = null;

            foreach (clsSemanticId mylist in m_List)
            {
                if (mylist.SemanticId == src.SemanticId)
                {
                    if (src.SemanticId != enumSemanticId.Undefined || mylist.SemanticName == src.SemanticName)
                    {
                        semid = mylist;
                        break;
                    }
                }
            }

            return semid;
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Get item
        /// </summary>
        public clsSemanticId GetItem(enumSemanticId enumid)
        {
            // For enumSemanticId.Undefined this returns the first appended entry, or null if none
            // has been appended.
            clsSemanticId semid = null;

            foreach (clsSemanticId mylist in m_List)
            {
                if (mylist.SemanticId == enumid)
                {
                    semid = mylist;
                    break;
                }
            }

            return semid;
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Set data
        /// </summary>
        public void SetData(enumSemanticId id, string data)
        {
            // Undefined is ignored because it cannot pick out a single entry. Name stays
            // unchanged, and a missing id adds nothing.
            if (id != enumSemanticId.Undefined)
            {
                foreach (clsSemanticId mylist in m_List)
                {
                    if (mylist.SemanticId == id)
                    {
                        mylist.SetValue(data);
                        break;
                    }
                }
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Set data
        /// </summary>
        public void SetData(enumSemanticId id, string name, string data)
        {
            // For a predefined id, the name is overwritten together with the value. For Undefined,
            // only an entry that already has that Name is updated, and nothing is appended when
            // none matches.
            foreach (clsSemanticId mylist in m_List)
            {
                if (mylist.SemanticId == id)
                {
                    if (id != enumSemanticId.Undefined || mylist.Name == name)
                    {
                        mylist.SetValue(data);
                        mylist.Name = name;
                        break;
                    }
                }
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Set data
        /// </summary>
        public void SetData(string semanticname, string name, bool idvaluesflag, string data, List<string> match, string nomatch, bool regexprflag, bool notapplicableflag)
        {
            // Update-or-append for Undefined entries keyed by SemanticName. On a hit, either the
            // value or the patterns are set, never both; the name and not-applicable flag are
            // replaced, but the existing entry keeps its IdValues flag. On a miss, a new entry is
            // appended with all arguments and the description the protocol table holds for that
            // semantic name.
            bool found = false;

            foreach (clsSemanticId mylist in m_List)
            {
                if (mylist.SemanticId == enumSemanticId.Undefined && mylist.SemanticName == semanticname)
                {
                    if (!regexprflag)
                    {
                        mylist.SetValue(data);
                    }
                    else
                    {
                        mylist.SetValueRegExpr(match, nomatch);
                    }

                    mylist.SetNotApplicableFlag(notapplicableflag);
                    mylist.SetName(name);
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                m_List.Add(new clsSemanticId(name, semanticname, idvaluesflag, data, match, nomatch, regexprflag, notapplicableflag, m_SemanticIdDescList.GetSemanticIdDescription(semanticname)));
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Set Data
        /// </summary>
        public void SetData(DeviceScanValue scanvalue, string semanticname, bool idvaluesflag, string alternatesematicidname = "")
        {
            // A null value is ignored. On a hit by semantic name or alternate name, only value and
            // name change; a new entry is appended with no patterns and no description.
            if (scanvalue != null)
            {
                bool found = false;

                foreach (clsSemanticId mylist in m_List)
                {
                    if (mylist.SemanticId == enumSemanticId.Undefined)
                    {
                        if (mylist.SemanticName == semanticname || mylist.SemanticName == alternatesematicidname)
                        {
                            mylist.SetValue(scanvalue.Value);
                            mylist.SetName(scanvalue.ProtocolSpecificName);
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    m_List.Add(new clsSemanticId(scanvalue.ProtocolSpecificName, semanticname, idvaluesflag, scanvalue.Value, null, "", false, false, null));
                }
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Set Data (FDT 2.0)
        /// </summary>
        public void SetDataFdt3(DeviceScanValue scanvalue, string semanticname, bool idvaluesflag, string alternatesematicidname = "")
        {
            // Same update-or-append as the DeviceScanValue overload of SetData.
            if (scanvalue != null)
            {
                bool found = false;

                foreach (clsSemanticId mylist in m_List)
                {
                    if (mylist.SemanticId == enumSemanticId.Undefined)
                    {
                        if (mylist.SemanticName == semanticname || mylist.SemanticName == alternatesematicidname)
                        {
                            mylist.SetValue(scanvalue.Value);
                            mylist.SetName(scanvalue.ProtocolSpecificName);
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    m_List.Add(new clsSemanticId(scanvalue.ProtocolSpecificName, semanticname, idvaluesflag, scanvalue.Value, null, "", false, false, null));
                }
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Set Data
        /// </summary>
        public void SetData(DeviceIdentValue<string> identvalue, string semanticname, bool idvaluesflag, string alternatesematicidname = "")
        {
            if (identvalue != null)
            {
                bool found = false;
                List<string> matches = null;
                bool regexprflag = false;

                // Copies every regular-expression text of the value in order; with none, the
                // pattern list stays null and the flag false.
                if (identvalue.RegularExpressions != null && identvalue.RegularExpressions.Count > 0)
                {
                    matches = new List<string>();
                    foreach (RegularExpression regexpr in identvalue.RegularExpressions)
                    {
                        matches.Add(regexpr.Text);
                    }
                    regexprflag = true;
                }

                foreach (clsSemanticId mylist in m_List)
                {
                    if (mylist.SemanticId == enumSemanticId.Undefined)
                    {
                        if (mylist.SemanticName == semanticname || mylist.SemanticName == alternatesematicidname)
                        {
                            // An existing entry receives the value and then the pattern list,
                            // which is null when the value carries none, with an empty
                            // counter-pattern; its IdValues flag is kept.
                            mylist.SetValue(identvalue.Value);
                            mylist.SetValueRegExpr(matches, "");
                            mylist.SetName(identvalue.ProtocolSpecificName);
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    m_List.Add(new clsSemanticId(identvalue.ProtocolSpecificName, semanticname, idvaluesflag, identvalue.Value, matches, "", regexprflag, false, null));
                }
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Set Data (FDT 2.0)
        /// </summary>
        public void SetDataFdt3(DeviceIdentValue<string> identvalue, string semanticname, bool idvaluesflag, string alternatesematicidname = "")
        {
            // Same matching and copying as the DeviceIdentValue overload of SetData, including the
            // pattern handling.
            if (identvalue != null)
            {
                bool found = false;
                List<string> matches = null;
                bool regexprflag = false;

                if (identvalue.RegularExpressions != null && identvalue.RegularExpressions.Count > 0)
                {
                    matches = new List<string>();
                    foreach (RegularExpression regexpr in identvalue.RegularExpressions)
                    {
                        matches.Add(regexpr.Text);
                    }
                    regexprflag = true;
                }

                foreach (clsSemanticId mylist in m_List)
                {
                    if (mylist.SemanticId == enumSemanticId.Undefined)
                    {
                        if (mylist.SemanticName == semanticname || mylist.SemanticName == alternatesematicidname)
                        {
                            mylist.SetValue(identvalue.Value);
                            mylist.SetValueRegExpr(matches, "");
                            mylist.SetName(identvalue.ProtocolSpecificName);
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    m_List.Add(new clsSemanticId(identvalue.ProtocolSpecificName, semanticname, idvaluesflag, identvalue.Value, matches, "", regexprflag, false, null));
                }
            }
        }
    }
}
