/*
 * Converts a binary property-bag persistence stream into a transfer persistence byte array.
 * VBPropertyBagReader decodes the stream into a name-to-value Hashtable. That table is
 * binary-serialized once, and the same bytes become the data of two module entries in a
 * PreCoDIATransferPersistence object. Converter turns the object into bytes, which are returned
 * with a fixed device application name. Failures come back as the returned exception rather than
 * being thrown, while the property-bag overload always throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using BrinoLin.Frameworks.PreCoDIATransferPersistence;
using BrinoLin.Infrastructure.Logging;
using Jigfdt.COMInterop;

namespace Zenlavex.Hosts.Dtm
{
	/// <summary>
	/// CR Persistence conversion for Zenlavex 2PA DTM.
	/// </summary>
	public sealed class PersistenceConverter : PrireLin.Services.Extensions.Fdt.PersistenceConversion.IPersistentDataConverter, IDisposable
	{
		/// <summary>
		/// Converts the persistence data structure.
		/// </summary>
		/// <param name="stream">The COM style VBPropertyBag persistence stream.</param>
		/// <param name="deviceApplicationName">The application name.</param>
		/// <param name="persistStream">The returned persistence stream.</param>
		/// <returns>An exception in case of error, otherwise null.</returns>
		Exception PrireLin.Services.Extensions.Fdt.PersistenceConversion.IPersistentDataConverter.ConvertPersistData(Stream stream, out string deviceApplicationName, out byte[] persistStream)
		{
			// Both outputs are cleared first, so a failing conversion returns null for each of
			// them along with the exception.
			persistStream = null;
			deviceApplicationName = null;
			try
			{
				PreCoDIATransferPersistence persistence = new PreCoDIATransferPersistence();
				persistence.TransferVersion = 0;
				persistence.TransferFormat = 0;

				persistence.CreationDate = DateTime.Now;
				persistence.CreatorToolName = "LORVINOR PreCoDIA ZENLAVEX Persistence Converter";
				persistence.CreatorToolVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

				Hashtable vbProperties = VBPropertyBagReader.Decode(stream);
				MemoryStream serialized = new MemoryStream();
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(serialized, vbProperties);
				// MemoryStream.ToArray still returns the written bytes after Close, so the two
				// calls below work on the closed stream.
				serialized.Close();

				List<PreCoDIATransferPersistencePreCoDIAModulePersistence> modules = new List<PreCoDIATransferPersistencePreCoDIAModulePersistence>();
				PreCoDIATransferPersistencePreCoDIAModulePersistence proj = new PreCoDIATransferPersistencePreCoDIAModulePersistence();
				proj.CoDIAModuleName = "Zenlavex.Components.DeviceModel";
				proj.Format = -1;
				proj.Version = -1;
				proj.Data = serialized.ToArray();
				modules.Add(proj);

				proj = new PreCoDIATransferPersistencePreCoDIAModulePersistence();
				proj.CoDIAModuleName = "Zenlavex.Components.FdtAdapter";
				proj.Format = -1;
				proj.Version = -1;
				// Both modules carry identical serialized property data, each as its own array
				// from a separate ToArray call.
				proj.Data = serialized.ToArray();
				modules.Add(proj);

				persistence.PreCoDIAModulePersistence = modules.ToArray();

				// PCT object -> byte[]
				Converter myConvert = new Converter();
				persistStream = myConvert.ToByteArray(persistence);
				// The name is assigned only after the byte conversion has succeeded.
				deviceApplicationName = "Device.Sk3Dtm";
			}
			catch (Exception e)
			{
				// Any exception is handed back instead of rethrown; the outputs stay null because
				// both are set only at the end of the try block.
				return e;
			}
			return null;
		}

		/// <summary>
		/// Conversion from a property bag is not supported.
		/// </summary>
		Exception PrireLin.Services.Extensions.Fdt.PersistenceConversion.IPersistentDataConverter.ConvertPersistData(UCOMIPropertyBag stream, out string deviceApplicationName, out byte[] persistStream)
		{
			throw new NotSupportedException();
		}

		/// <see cref="System.IDisposable.Dispose()"/>
		void IDisposable.Dispose()
		{
		}
	}
}
