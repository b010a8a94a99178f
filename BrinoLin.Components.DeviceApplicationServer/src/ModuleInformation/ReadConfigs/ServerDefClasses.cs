/*
 * Defines the XML-mapped types for module definitions, server definitions and attribute lists, all
 * bound to one shared XML namespace for XmlSerializer. Fields without an explicit name map to XML
 * attributes or elements of exactly the field's name, so renaming such a field changes the XML
 * that is accepted. Attributes is the only type that declares an XmlRoot. No type here validates
 * anything: names, thread counts and resource references are held as written, and consistency
 * between modules, ports and connections is left to the code that reads them.
 */
namespace BrinoLin.Components.DeviceApplicationServer.ModuleInformation.ReadConfigs {
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ModuleDefProvidedPort {
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("ProvidedService")]
        public ModuleDefProvidedPortProvidedService[] ProvidedService;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name;
    }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ModuleDefProvidedPortProvidedService {
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name;
    }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ModuleDefRequiredPort {
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("UsedService")]
        public ModuleDefRequiredPortUsedService[] UsedService;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name;
    }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ModuleDefRequiredPortUsedService {
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name;
        
        /// <remarks/>
        [global::System.ComponentModel.DefaultValueAttribute(false)]
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isOptional;
        
        /// <remarks/>
        public ModuleDefRequiredPortUsedService() {
            // The XML attribute is isOptional with a lowercase i, unlike IsOptional on
            // ModuleDefAttribute and ModuleDefLocAttribute. XML names are case sensitive, so the
            // two spellings are not interchangeable. DefaultValue(false) lets XmlSerializer omit
            // the attribute when writing false, and setting false here makes an absent attribute
            // read as false. UsedService entries are repeated UsedService elements placed directly
            // inside the port element with no wrapper, just as ProvidedService entries are.
            this.isOptional = false;
        }
    }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ModuleDefAttribute {
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Key;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value;
        
        /// <remarks/>
        [global::System.ComponentModel.DefaultValueAttribute(false)]
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsOptional;
        
        /// <remarks/>
        public ModuleDefAttribute() {
            // A plain key and value pair for a module definition, both kept as strings with no
            // check for empty or duplicate keys. IsOptional is written only when true, and it
            // reads as false when the attribute is absent.
            this.IsOptional = false;
        }
    }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ModuleDefLocAttribute {
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Key;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string I18nResNs;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string I18nId;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string I18nUuid;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string I18nDefText;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string I18nMeta;
        
        /// <remarks/>
        [global::System.ComponentModel.DefaultValueAttribute(false)]
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsOptional;
        
        /// <remarks/>
        public ModuleDefLocAttribute() {
            // The localized form of ModuleDefAttribute carries the I18n fields in place of a
            // Value. It matches AttributesLocAttribute field for field but adds IsOptional. The
            // Attributes list types have no such field, so an IsOptional written inside an
            // Attributes element is not bound to anything.
            this.IsOptional = false;
        }
    }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.ZenbeFen.biz/CoDIA", IsNullable=false)]
    public class Attributes {
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("Attribute", typeof(AttributesAttribute))]
        [global::System.Xml.Serialization.XmlElementAttribute("LocAttribute", typeof(AttributesLocAttribute))]
        public object[] Items;
    }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AttributesAttribute {
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Key;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value;
    }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AttributesLocAttribute {
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Key;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string I18nResNs;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string I18nId;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string I18nUuid;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string I18nDefText;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string I18nMeta;
    }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ServerDefKnownModule {
        
        /// <remarks/>
        public Attributes Attributes;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [global::System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsFrameworkModule;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [global::System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsSharedModule;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [global::System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsHostModule;
        
        /// <remarks/>
        public ServerDefKnownModule() {
            // The Attributes field maps to a child element named Attributes. Its Items array keeps
            // Attribute and LocAttribute elements mixed together in document order, and each entry
            // is an AttributesAttribute or an AttributesLocAttribute depending on the element
            // name. For example, Attribute, LocAttribute, Attribute yields three items typed
            // plain, localized, plain, so readers must test the type of each item.
            this.IsFrameworkModule = false;
            // IsFrameworkModule, IsSharedModule and IsHostModule are independent flags, each
            // written only when true. Nothing in this type stops one module from setting several
            // of them at once.
            this.IsSharedModule = false;
            // This holds the flag for one module only, so how many modules in a server definition
            // carry IsHostModule depends entirely on the file.
            this.IsHostModule = false;
        }
    }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ServerDefConnectionDef {
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string ClientModule;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string PortAlias;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string ServerModule;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string ServerPort;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [global::System.ComponentModel.DefaultValueAttribute(false)]
        public bool DynamicallyRequired;
        
        /// <remarks/>
        public ServerDefConnectionDef() {
            // A connection holds four name strings (client module, port alias, server module and
            // server port), and none of them is resolved or checked here, so empty or unknown
            // names pass through unchanged. DynamicallyRequired is written only when true and
            // reads as false when absent. ResourcesTypeEmbeddedResX, which follows, likewise keeps
            // Assembly and Namespace as unchecked strings.
            this.DynamicallyRequired = false;
        }
    }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ResourcesTypeEmbeddedResX {
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Assembly;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Namespace;
    }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ServerDefThreadDefs {
        
        /// <remarks/>
        public ServerDefThreadDefsNonDedicatedThreads NonDedicatedThreads;
    }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ServerDefThreadDefsNonDedicatedThreads {
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string numKeepAliveThreads;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string numStartupThreads;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string numMaximumThreads;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [global::System.ComponentModel.DefaultValueAttribute(false)]
        public bool isSharedBetweenInstances;
        
        /// <remarks/>
        public ServerDefThreadDefsNonDedicatedThreads() {
            // numKeepAliveThreads, numStartupThreads and numMaximumThreads are strings rather than
            // integers, so any text loads without error, such as ten or -1. Parsing, range checks
            // and their order relative to each other happen wherever the values are read. In
            // ServerDefThreadDefs, NonDedicatedThreads stays null when its element is absent.
            // isSharedBetweenInstances uses a lowercase i and reads as false when omitted.
            this.isSharedBetweenInstances = false;
        }
    }
}
