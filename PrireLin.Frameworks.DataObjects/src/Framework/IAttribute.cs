/*
 * Contract for a value-bearing member of the data object tree. It combines publishing to
 * subscribers, refresh relations, the parent role, writable state and writable flags.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IAttribute : ISyncPublisher, IRefreshRelation,
	                              IDataObjectParent, IDataObjectStateWritable, IDataObjectFlagsWritable
	{
		/// <summary>
		/// The new modifier makes a reference typed as IAttribute bind to this settable Tag, even
		/// where a base interface declares a Tag of its own.
		/// </summary>
		new String Tag { get; set; }

		CoDIAValue CopyVariantValue { get; set; }
		CoDIAValue VariantValue { get; set; }

		CoDIAValue InitialVariantValue { set; }

		IDataObjectParent Parent { get; set; }

		Boolean Writable { get; }

		Boolean IsAttribute { get; }
		Boolean IsDataObject { get; }

		IDataObjectFlagsValue Flags { get; set; }
	}
}
