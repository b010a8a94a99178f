/*
 * Names a data object or node with a settable short name plus read-only full qualified and base
 * references.
 */
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IDataObjectName
	{
		string Name { get; set; }
		DataObjectReferenceValue FullQualifiedName { get; }
		DataObjectReferenceValue BaseName { get; }
	}
}
