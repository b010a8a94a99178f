/*
 * Internal contract for building and converting data objects. An instance is initialized from a
 * prototype data object, and its attributes from a prototype plus an attribute manager. It can be
 * converted to a data object or a session object, and it exposes its dependencies, constraints and
 * instance-attribute operations.
 */
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	internal interface IDataObjectManagement : IDataObjectBase
	{
		void InitializeAttributesFromPrototype ( IDataObjectBase prototypeDataObject,
		                                         IDataObjectManagement attributeManager );

		void InitializeFromPrototype ( IDataObjectBase prototypeDataObject );
		DependencyAttribute[] Dependencies { get; }
		ConstraintAttribute[] Constraints { get; }
		void WriteCommandStarted ();
		void WriteCommandFinished ();
		void ConvertToDataObject ();
		IAttribute GetInstanceAttributeDataObject ( string name );
		IAttribute CreateInstanceAttribute ( string name );
		void AddAttribute ( IAttribute attribute );
		void RemoveAttribute ( string name );
		void PrototypeCreationFinished ();
		void ConvertToSessionObject ();
		DataObjectReferenceValue SessionManagementBaseTarget { get; }
		IDataObjectManagement CreateNewInstance ();
	}
}
