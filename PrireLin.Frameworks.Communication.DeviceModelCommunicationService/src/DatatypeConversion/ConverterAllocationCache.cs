/*
 * Creates one instance per converter type, keyed by the type's full name, and caches it so every
 * later request for that type returns the same shared object.
 */
using System;
using System.Collections.Generic;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion
{
	public class ConverterAllocationCache
	{
		/// <summary>
		/// Shared by all callers and touched only inside the lock in GetGenericConverter.
		/// </summary>
		static readonly Dictionary<string, object> _converters = new Dictionary<string, object>();

		/// <summary>
		/// Get data type converter object
		/// </summary>
		/// <param name="conversionClass">Type of conversion class</param>
		/// <returns>Converter instance</returns>
		public static IConvertDatatype GetDatatypeConverter (Type conversionClass)
		{
			// A cached type that doesn't implement IConvertDatatype gives null here and fails the
			// assertion below.
			IConvertDatatype dc = GetGenericConverter (conversionClass) as IConvertDatatype;

			DbC.Assert (typeof(ConverterAllocationCache), dc != null, "Type does not implement IConvertDatatype");
			
			return dc;
		}

		/// <summary>
		/// Get a generic converter
		/// </summary>
		/// <param name="conversionClass">Type of converter</param>
		/// <returns>Converter object</returns>
		public static object GetGenericConverter (Type conversionClass)
		{
			DbC.RequireParameterNotNull (typeof(ConverterAllocationCache), conversionClass);

			object c;
			string fullname;

			lock (typeof(ConverterAllocationCache))
			{
				fullname = conversionClass.FullName;
				
				DbC.Require (typeof(ConverterAllocationCache), fullname != null, "Invalid ConversionClass name");

				// Lookup and creation share the lock, so two threads asking for a new type still
				// get one instance.
				if (!_converters.TryGetValue (fullname, out c))
				{
					// Needs a public parameterless constructor on the converter type.
					c = Activator.CreateInstance (conversionClass);
					_converters[fullname] = c;
				}
			}

			return c;
		}
	}
}
