/*
 * Hook for device access that returns a context dictionary and a device parameter name for a given
 * data object, each of which may differ from the one passed in.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IDeviceAccessFilter
	{
		IDictionary FilterContext ( IDataObjectBase dataObject, IDictionary context );
		String FilterDeviceParameterName ( IDataObjectBase dataObject, String deviceParameterName, IDictionary context );
	}
}
