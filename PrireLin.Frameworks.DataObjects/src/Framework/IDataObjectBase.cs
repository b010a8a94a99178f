/*
 * Full contract of a data object. It extends IAttribute with a default value, localized label,
 * help and unit, and access to attributes by name. It adds device-side members such as the device
 * value, device filter, parameter name, write priority and the objects to read again after a
 * write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrinoLin.Infrastructure.AsynchronousExecution;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IDataObjectBase : IAttribute, PrireLin.DataTypes.IDataObjectState, IDataObjectStateWritable, IDeviceStateWritable
	{
		CoDIAValue DefaultValue { get; set; }

		/// <summary>
		/// Same name and type as IAttribute.Parent, so through an IDataObjectBase reference this
		/// declaration is the one bound. A class can satisfy both with one public property.
		/// </summary>
		IDataObjectParent Parent { get; set; }

		LocalizedStringValue Label { get; set; }
		LocalizedStringValue Help { get; set; }
		LocalizedStringValue Unit { get; set; }

		IDeviceAccessFilter DeviceAccessFilter { get; }

		/// <summary>
		/// Reads or writes an attribute's value by name, while GetAttributeDataObject returns the
		/// attribute object itself.
		/// </summary>
		CoDIAValue this[ string attributeName ] { get; set; }
		Object GetCustomProperty ( string key );

		IEnumerable GetInstanceAttributeDataObjects ();
		IAttribute GetAttributeDataObject ( string name );

		DataObjectTemplate Template { get; set; }

		void SessionOnlyObjectReset ();

		/// <summary>
		/// Sets the value and changes flags in one call, with both flag arguments taken as
		/// EDataObjectFlags masks. For example, passing Final as flagsToReset names
		/// NotSourceSynchronized and SessionModified together, which is 8 plus 1, or 9.
		/// </summary>
		void SetVariantValueAndFlags ( CoDIAValue value, EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset );

		CoDIAValue DeviceValue { get; set; }
		PrireLin.DataTypes.CoDIADeviceValue CommunicationDeviceValue { get; set; }
		IFilter DeviceFilter { get; set; }
		string DeviceParameterName { get; set; }
		int WritePriority { get; }
		IDataObjectBase[] ReadParametersAfterWrite { get; set; }

		bool InstantiateInSession { get; set; }
		bool InstantiateInDeviceModel { get; set; }
		bool IsCommandDataObject { get; }
		LocalizedStringValue ImplicitWriteErrorMessage { get; }
	}
}
