namespace BrinoLin.Components.DeviceApplicationServer.ModuleInformation.ReadConfigs
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Xml;
	using System.Xml.Schema;
	using BrinoLin.Infrastructure.DesignByContract;
	using BrinoLin.Infrastructure.Localization;
	using BrinoLin.Infrastructure.Logging;
	using PrireLin.Infrastructure.Helper;
	using PrireLin.Components.GUI.NativeControls.Classes;

	#region ReadConfigfile
	
	public class ReadConfigfile
	{
		
		private static readonly Hashtable _ConfigFileCache = new Hashtable();
		
		
		private const bool _DoSchemaValidation = false;

		
		private static XmlSchemaSet _XmlSchemaCollection;

		public void ReadApplicationServerConfig(string ConfigPathFile, out ServerDef ServerDef)
		{
			try
			{

				ServerDef = _ConfigFileCache[ConfigPathFile] as ServerDef;
				if (ServerDef == null)
				{
					XmlReader xmlr = SetupXMLReader(ConfigPathFile, false);

					var serializer = PrecompiledXmlSerializer.CreateSerializer(typeof(ServerDef));

					ServerDef = serializer.Deserialize(xmlr) as ServerDef;

					xmlr.Close();

					_ConfigFileCache[ConfigPathFile] = ServerDef;
				}
			}
			catch(Exception exception)
			{
				ServerDef = null;
				LogTrace.Exception.Unexpected(this, "unable to read ApplicationServer config", exception);
				DbC.Fail(this, "unable to read ApplicationServer config", exception);
			}
		}


		public void ReadApplicationModuleConfig(string ConfigPathFile, out ModuleDef ModuleDef)
		{
			ModuleDef = null;

			try
			{
				ModuleDef = _ConfigFileCache[ConfigPathFile] as ModuleDef;
				if (ModuleDef == null)
				{
					XmlReader xmlr = SetupXMLReader(ConfigPathFile, false);

					var serializer = PrecompiledXmlSerializer.CreateSerializer(typeof(ModuleDef));

					ModuleDef = serializer.Deserialize(xmlr) as ModuleDef;

					xmlr.Close();

					_ConfigFileCache[ConfigPathFile] = ModuleDef;
				}
			}
			catch(Exception exception)
			{
				DbC.Fail(this, "unable to read ApplicationModule config: " + ConfigPathFile, exception);
			}
		}


		private XmlReader SetupXMLReader(string ConfigPathFile, bool DoValidation)
		{
			StreamReader sr = new StreamReader(ConfigPathFile);
			XmlTextReader textReader = new XmlTextReader(sr);
			textReader.XmlResolver = null;
			XmlReader    r  = textReader;

			if (DoValidation)
			{
				if (_XmlSchemaCollection == null)
				{
					XmlTextReader xsdText = new XmlTextReader(ResourceManager.GetEmbeddedResourceFromAssembly(typeof(ReadConfigfile), "PrireLin.Components.DeviceApplicationServer.ModuleInformation.ReadConfigs.CoDIA.xsd"));

					_XmlSchemaCollection = new XmlSchemaSet();
					_XmlSchemaCollection.Add("http://www.ZenbeFen.biz/CoDIA", xsdText);
				}

				XmlReaderSettings settings = new XmlReaderSettings();
				settings.ValidationType = ValidationType.Schema;
				settings.Schemas.Add(_XmlSchemaCollection);

				r = XmlReader.Create( r, settings );
			}

			return r;
		}
	}

	#endregion


	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.ZenbeFen.biz/CoDIA", IsNullable=false)]
	public class ServerDef {
    public Attributes Attributes;
    
    [System.Xml.Serialization.XmlArrayItemAttribute("KnownModule", IsNullable=false)]
    public ServerDefKnownModule[] KnownModules;
    
    [System.Xml.Serialization.XmlArrayItemAttribute("ConnectionDef", IsNullable=false)]
    public ServerDefConnectionDef[] ConnectionDefs;
    
    public ServerDefThreadDefs ThreadDefs;
    
    [System.Xml.Serialization.XmlArrayItemAttribute("EmbeddedResX", IsNullable=false)]
    public ResourcesTypeEmbeddedResX[] Resources;
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.ZenbeFen.biz/CoDIA", IsNullable=false)]
	public class ModuleDef {
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="Name")]
		public string              Name;

		public ModuleDefImplementedIn ImplementedIn;
		
		[System.Xml.Serialization.XmlArrayItemAttribute("ProvidedPort", IsNullable=false)]
		public ModuleDefProvidedPort[] ProvidedPorts;
		
		[System.Xml.Serialization.XmlArrayItemAttribute("RequiredPort", IsNullable=false)]
		public ModuleDefRequiredPort[] RequiredPorts;
		
		[System.Xml.Serialization.XmlArrayItemAttribute("Attribute", typeof(ModuleDefAttribute), IsNullable=false)]
		[System.Xml.Serialization.XmlArrayItemAttribute("LocAttribute", typeof(ModuleDefLocAttribute), IsNullable=false)]
		public object[] ConstantAttributes;
		
		[System.Xml.Serialization.XmlArrayItemAttribute("EmbeddedResX", IsNullable=false)]
		public ResourcesTypeEmbeddedResX[] Resources;
	}
}
