using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Reflection;
using System.Security.Policy;
using System.IO;
using System.CodeDom.Compiler;

namespace PrireLin.Components.GUI.NativeControls.Classes
{
	/// <summary>
	/// Provides methods for serializing and de-serializing
	/// objects of multiple types.
	/// </summary>
	public class PrecompiledXmlSerializer
	{
		/// <summary>
		/// Only serializers from a precompiled assembly are stored here, keyed by the serialized
		/// type.
		/// </summary>
		private static readonly Dictionary<Type, XmlSerializer> _serializers = new Dictionary<Type, XmlSerializer>();

		/// <summary>
		/// Creates a <see cref="XmlSerializer"/> for the specified <see cref="Type">type</see>.
		/// Trys first to load a precompiled assembly and falls back to runtime compilation if no such assembly has been found.
		/// </summary>
		/// <param name="type">The <see cref="Type"/> to create a <see cref="XmlSerializer"/> for</param>
		public static XmlSerializer CreateSerializer(Type type)
		{
			if (_serializers.ContainsKey(type))
				return _serializers[type];

			// The precompiled assembly is looked for next to the assembly that defines the type,
			// under the standard generated serializer name.
			string outputPath = type.Assembly.Location;
			string serializerAssemblyLocation = Path.Combine(Path.GetDirectoryName(outputPath), XmlSerializer.GetXmlSerializerAssemblyName(type) + ".dll");

			Assembly assembly = null;
			// try to load the precompiled assembly
			try
			{
				// Any failure to load, such as a missing file or a bad image, falls back to a
				// serializer generated at run time.
				var assemblyName = AssemblyName.GetAssemblyName(serializerAssemblyLocation);
				assembly = Assembly.Load(assemblyName);
			}
			catch (Exception)
			{
				// use runtime compilation
				// in case the precompiled assembly could not be found
			}


			if (assembly == null)
				// create a runtime generated serializer
				return new XmlSerializer(type);
			else
			{
				// create a precompiled serializer
				Type contractType = assembly.GetType("Microsoft.Xml.Serialization.GeneratedAssembly.XmlSerializerContract");

				// Every generated serializer assembly exposes its contract under this fixed type
				// name.
				XmlSerializerImplementation contract = Activator.CreateInstance(contractType) as XmlSerializerImplementation;

				var retVal = contract.GetSerializer(type);

				// A precompiled assembly that lacks this type is treated as an error, with no
				// fallback to run-time generation.
				if (retVal == null)
				{
					throw new ApplicationException("Error getting serializer for " + type.FullName + ": loaded assembly " + assembly.Location + " does not contain a serializer for type " + type.FullName);
				}

				_serializers.Add(type, retVal);
				return retVal;
			}
		}
	}
}
