namespace BrinoLin.Services.Extension.Fdt.Topology.DirectExecutionService
{
	#region NamespaceDoc

	/// <summary>
	/// Contains the classes for the PRM DirectExecutionService extension.
	/// </summary>
	/// <remarks>
	/// We must provide a dummy class for this namespace, because NDoc has a bug which can not display 
	/// methods of namespaces without any classes of this namespace (no documentation is created 
	/// for fdtDataTypesDefinition).
	/// </remarks>
	public class NamespaceDoc
	{
	}
	#endregion

}
