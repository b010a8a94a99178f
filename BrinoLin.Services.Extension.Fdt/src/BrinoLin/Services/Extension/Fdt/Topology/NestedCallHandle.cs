#region Using Directives

using System;
using System.Xml.Serialization;

using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Extension.Fdt.Application;

#endregion Using Directives


namespace BrinoLin.Services.Extension.Fdt.Topology
{
	/// <summary>
	/// This class implements a interim parameter for the FDT extension.	
	/// </summary>
	[Serializable()] 
	public abstract class NestedCallHandle : CustomHashDataServiceParameterBase
	{
	}
}
