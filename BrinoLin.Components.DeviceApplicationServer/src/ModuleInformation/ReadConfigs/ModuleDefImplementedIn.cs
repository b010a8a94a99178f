using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace BrinoLin.Components.DeviceApplicationServer.ModuleInformation.ReadConfigs
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[Serializable()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlType(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
	public class ModuleDefImplementedIn {
    
		[XmlElement("Assembly")]
		public ModuleDefImplementedInAssembly Item;
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[Serializable()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlType(AnonymousType=true, Namespace="http://www.ZenbeFen.biz/CoDIA")]
	public class ModuleDefImplementedInAssembly {
    
		[XmlAttribute()]
		public string Name;
	}
}
