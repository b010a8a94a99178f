//////////////////////////////////////////////////////////////////////////////
// CLASS NAME:	    DataObjectReferenceListDefaultAttribute
//
// DESCRIPTION:     Provides default values for data object reference lists.
//              
//////////////////////////////////////////////////////////////////////////////

using System;
using BrinoLin.BasicDataTypes;

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// Default Initializer Attribute for DataObjectReferenceListDataObject dataobjects.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
	public sealed class DataObjectReferenceListDefaultAttribute : BrinoLin.Frameworks.BasicDataObjects.Framework.BasicDefaultInitializerAttributeBase
	{
	    /// <summary>
	    /// Unwraps the DataObjectReferenceListValue that both constructors pass to the base class,
	    /// so the array form comes back whichever overload was used.
	    /// </summary>
	    public DataObjectReferenceValue[] Values
	    {
	        get
	        {
	            return (Value as DataObjectReferenceListValue).Value;
	        }
	    }

		public DataObjectReferenceListDefaultAttribute(DataObjectReferenceValue[] values) 
            : base(new DataObjectReferenceListValue(values))
		{
		}

		/// <summary>
		/// Attribute arguments can only be constants, strings, types, enums or one-dimensional
		/// arrays of these. This string overload is therefore the one usable in attribute syntax,
		/// while the DataObjectReferenceValue[] overload works only when the attribute is
		/// constructed in code.
		/// </summary>
		public DataObjectReferenceListDefaultAttribute(string[] values) 
            : base(new DataObjectReferenceListValue(values))
		{
		}
	}

}
