/*
 * Builds a read-only description of one device type from a dictionary of configured attributes,
 * then writes that description into an XML device-type list. The constructor reads every field
 * once, in order. It resolves resource-relative paths, parses the version, date, language list and
 * GUIDs, and collects required protocols from prefixed keys and supported protocols from the
 * channels. It then derives the DTM type from how many protocols of each kind it found.
 * AddDeviceTypes only reads those fields, so it can be called any number of times after
 * construction.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;



using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.DesignByContract;

using BrinoLin.Services.Extension.Fdt.Topology;

using PrireLin.Services.Extensions.Fdt;
using PrireLin.Services.Extensions.Fdt.Helper;
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Configuration
{
	/// <summary>
	/// Device type information read from the configured device attributes.
	/// </summary>
	public class DeviceTypeInformation : ConfigurationInformation
	{
		#region config strings
		/// <summary>
		/// Attribute key names under the "DeviceInformation." prefix, plus the separator used to
		/// split list values.
		/// </summary>
		public struct DeviceInformationKeys
		{
			/// <summary>
			/// Splits the SupportedLanguages value, so "1031,1033" yields two entries.
			/// </summary>
			public const char ValueSeparator = ',';

			public const string DeviceInformationPrefix	= "DeviceInformation.";
			public const string Name									= "DeviceInformation.Name";
			public const string Vendor									= "DeviceInformation.Vendor";
			public const string Version									= "DeviceInformation.Version";
			public const string Date									= "DeviceInformation.Date";
			public const string IconFile								= "DeviceInformation.IconFile";
			public const string ManufacturerId							= "DeviceInformation.ManufacturerId";
			public const string DeviceId								= "DeviceInformation.DeviceId";
			public const string SubDeviceType							= "DeviceInformation.SubDeviceType";
			public const string DeviceTypeInformation					= "DeviceInformation.DeviceTypeInformation";				
			public const string ClassificationId						= "DeviceInformation.ClassificationId";
			public const string SupportedLanguages						= "DeviceInformation.SupportedLanguages";
			/// <summary>
			/// Used as a prefix, not a full key: any key that extends it names one required
			/// protocol.
			/// </summary>
			public const string RequiredProtocol						= "DeviceInformation.RequiredProtocol.";
			public const string DeviceTypeInformationPath				= "DeviceInformation.DeviceTypeInformationPath";
			public const string Languages								= "DeviceInformation.Languages";
			public const string DeviceDescription						= "DeviceInformation.DeviceDescription";
			public const string ParentCommunicationProtocol				= "ParentCommunicationProtocol";

			public const string CurrentDatasetId						= "DeviceInformation.CurrentDatasetId";

			/// <summary>
			/// Rejects only unlisted keys that carry the "DeviceInformation." prefix. For example,
			/// "DeviceInformation.Foo" gives false, "DeviceInformation.RequiredProtocol.X" gives
			/// true, and a key without the prefix, such as "ProductInformation.ProductName", always
			/// gives true.
			/// </summary>
			public static bool IsKnownAttribute(string attributeName)
			{
				bool isKnownAttribute = false;
				if (attributeName.StartsWith(DeviceInformationPrefix))
				{
					if((attributeName == Name) || (attributeName == Vendor) || (attributeName == Version) || (attributeName == Date) || 
						(attributeName == IconFile) || (attributeName == ManufacturerId) || (attributeName == DeviceId) || 
						(attributeName == SubDeviceType) || (attributeName == DeviceTypeInformation) || (attributeName == ClassificationId) || (attributeName == SupportedLanguages)|| 
						(attributeName == DeviceTypeInformationPath) || (attributeName == CurrentDatasetId) || (attributeName == DeviceDescription) )
						isKnownAttribute = true;
					if(!isKnownAttribute)
					{
						// Checked only after the exact-name test fails, so any suffix after the
						// required-protocol prefix is accepted here; an empty suffix is rejected
						// later, in getRequiredProtocols.
						if(attributeName.StartsWith(RequiredProtocol))
							isKnownAttribute = true;
					}
				}
				else	// all attributes not listed in DeviceInformation.*
					isKnownAttribute = true;

				return isKnownAttribute;
			}
		}

		/// <summary>
		/// Attribute key names under the "ProductInformation." prefix; the constructor reads
		/// several of them directly.
		/// </summary>
		public struct ProductInformation
		{
			public const char ValueSeparator = ',';

			private const string ProductInformationPrefix = "ProductInformation.";
			public const string ProductManufacturer		  = "ProductInformation.ProductManufacturer";
			public const string ProductManufacturerIconPath = "ProductInformation.ProductManufacturerIconPath";
			public const string ProductDeviceIconPath     = "ProductInformation.ProductDeviceIconPath";

			public const string ProductName				  = "ProductInformation.ProductName";
			public const string ProductDescription		  = "ProductInformation.ProductDescription";
			public const string ProductCopyRights		  = "ProductInformation.ProductCopyRights";

			public const string DtmDevTypeId			  = "ProductInformation.DtmDevTypeId";
			public const string DtmDevTypeIDVersion		  = "ProductInformation.DtmDevTypeIDVersion";

			/// <summary>
			/// Same rule as the device keys: only an unlisted key carrying the
			/// "ProductInformation." prefix gives false.
			/// </summary>
			public static bool IsKnownAttribute(string attributeName)
			{
				bool isKnownAttribute = false;
				if (attributeName.StartsWith(ProductInformationPrefix))
				{
					if (attributeName == ProductManufacturer || attributeName == ProductManufacturerIconPath ||
						attributeName == ProductDeviceIconPath || 
						attributeName == ProductName || attributeName == ProductDescription || attributeName == DtmDevTypeId || attributeName == DtmDevTypeIDVersion ||
						attributeName == ProductCopyRights
						)
						isKnownAttribute = true;
				}
				else	// all attributes not listed in ProductInformation.*
					isKnownAttribute = true;

				return isKnownAttribute;
			}
		}
		#endregion config strings
		/// <summary>
		/// When a DeviceTypeInformation value starts with this token, the token is replaced by the
		/// host's resources directory.
		/// </summary>
		private const string ResourcesPathPrefix = "$(ResourcesPath)";

		public readonly ChannelsInformation Channels;
		public readonly DTMType DTMType;

		public readonly string NodeId;
		public readonly string DeviceManufacturerId;
		public readonly string DeviceId;
		public readonly string ClassificationId;
		public readonly string DeviceInformation;

		/// <summary>
		/// Starts empty, so it stays empty when the description comes from the inline attribute
		/// instead of a file.
		/// </summary>
		public readonly string DeviceInformationPath = string.Empty;

		public readonly int[] SupportedLanguages;

		public readonly string DeviceName;
		public readonly string DeviceVendor;
		public readonly string DeviceVersion;
		public readonly LocalizedString DeviceDescription;
		public readonly string SubDeviceType;
		public readonly DateTime DeviceDate;

		public readonly BusCategory[] SupportedProtocols;
		public readonly BusCategory[] RequiredProtocol;

		public readonly string DeviceIcon;

		public readonly string DtmManufacturerIconPath;
		public readonly string DtmIconPath;
		public readonly LocalizedString DtmDescription;
		public readonly LocalizedString DtmCopyRights;

		public readonly Guid DtmClsid;

		public readonly Guid DtmDevTypeId;
		public readonly uint DtmDevTypeIDVersion;

		#region Ctor
		/// <summary>
		/// Uses the device application name from the host paths; otherwise identical to the
		/// three-argument constructor.
		/// </summary>
		public DeviceTypeInformation(HostRuntimeInformation runtimeInformation, IDictionary deviceAttributes)
			: this(runtimeInformation, runtimeInformation.HostPaths.DeviceApplicationName, deviceAttributes)
		{
		}

		public DeviceTypeInformation(
			HostRuntimeInformation runtimeInformation, string deviceApplicationName, IDictionary deviceAttributes)
		{
			Channels = new ChannelsInformation(runtimeInformation, deviceAttributes);
			DtmClsid = runtimeInformation.ProductClsid;
			// NodeId depends only on the application name and the framework path, so the same
			// install location always gives the same identifier.
			NodeId = getDeviceApplicationIdentifier(deviceApplicationName, runtimeInformation.HostPaths.FrameworkPath);
			GetStringAttribute(
				DeviceInformationKeys.ManufacturerId, deviceAttributes, true, out DeviceManufacturerId);
			GetStringAttribute(
				DeviceInformationKeys.DeviceId, deviceAttributes, true, out DeviceId);
			GetStringAttribute(
				DeviceInformationKeys.ClassificationId, deviceAttributes, true, out ClassificationId);
			
			this.DeviceDescription = (LocalizedString)deviceAttributes[DeviceInformationKeys.DeviceDescription];
			// The path attribute must be present as a string, because its Length is read directly.
			// An empty value selects the inline branch; a non-empty value selects the file branch.
			if (((string)deviceAttributes[DeviceInformationKeys.DeviceTypeInformationPath]).Length == 0)
			{
				GetStringAttribute(
					DeviceInformationKeys.DeviceTypeInformation, deviceAttributes, true, out DeviceInformation);
				// Without the prefix, the inline value is kept as given. With it,
				// DeviceInformation becomes a file path under the resources directory, and that
				// file must exist.
				if (DeviceInformation.StartsWith(ResourcesPathPrefix))
				{
					string relativeIconPath = DeviceInformation.Replace(ResourcesPathPrefix, string.Empty);
					DeviceInformation = Path.Combine(runtimeInformation.HostPaths.ResourcesPath, relativeIconPath);
					DbC.Assert(
						this, File.Exists(DeviceInformation),
						string.Format("Unable to find file '{0}' specified for '{1}' in ApplicationServerConf!",
						DeviceInformation, DeviceInformationKeys.DeviceTypeInformation), null);
				}
			}
			else
			{
				// In this branch DeviceInformation holds the file's text, while
				// DeviceInformationPath holds its location. Both are passed on in AddDeviceTypes.
				DeviceInformationPath = Path.Combine(runtimeInformation.HostPaths.ResourcesPath, (string)deviceAttributes[DeviceInformationKeys.DeviceTypeInformationPath]);
				DbC.Assert(
					this, File.Exists(DeviceInformationPath),
					string.Format("Unable to find file '{0}' specified for '{1}' in ApplicationServerConf!",
					DeviceInformationPath, DeviceInformationKeys.DeviceTypeInformationPath), null);
				System.IO.StreamReader file = System.IO.File.OpenText(DeviceInformationPath);
				DeviceInformation = file.ReadToEnd( );
				file.Close( );
			}
			SupportedLanguages = getSupportedLanguages(deviceAttributes);
			CheckExistence(DeviceInformationKeys.Name, deviceAttributes);
			CheckNotEmpty(DeviceInformationKeys.Name, deviceAttributes);
			DeviceName = (string) deviceAttributes[DeviceInformationKeys.Name];
			DeviceVendor = (string) deviceAttributes[DeviceInformationKeys.Vendor];
			// A missing or empty vendor is replaced by a fixed default, so DeviceVendor is never
			// empty.
			if (string.IsNullOrEmpty(DeviceVendor)) DeviceVendor = "Sample Vendor GmbH";
			// Starts from the product version and is overridden only by a non-empty Version
			// attribute.
			DeviceVersion = runtimeInformation.ProductVersion;
			if (deviceAttributes.Contains(DeviceInformationKeys.Version))
			{
				try
				{
					string deviceVersion = (string) deviceAttributes[DeviceInformationKeys.Version];
					// Round-tripping through Version normalises the text, so "01.2" becomes "1.2".
					// Text that does not parse is reported as an invalid attribute value.
					if (deviceVersion.Length != 0) DeviceVersion = new Version(deviceVersion).ToString();
				}
				catch (Exception ex)
				{
					RaiseInvalidAttributeValueException(
						DeviceInformationKeys.Version, "Unable to parse, expected format: 1.0.0.0", ex);
				}
			}
			// Starts from the product date. A non-empty Date attribute must match year-month-day
			// exactly, or it is reported as invalid.
			DeviceDate = runtimeInformation.ProductDate;
			if (deviceAttributes.Contains(DeviceInformationKeys.Date))
			{
				try
				{
					string deviceDate = (string) deviceAttributes[DeviceInformationKeys.Date];
					if (deviceDate.Length != 0)
						DeviceDate = DateTime.ParseExact(
							deviceDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);
				}
				catch (Exception ex)
				{
					RaiseInvalidAttributeValueException(
						DeviceInformationKeys.Date, "Required format: yyyy-MM-dd", ex);
				}
			}
			GetStringAttribute(
				DeviceInformationKeys.SubDeviceType, deviceAttributes, true, out SubDeviceType);

			DtmDescription		= (LocalizedString)deviceAttributes[ProductInformation.ProductDescription];
			DtmCopyRights		= (LocalizedString)deviceAttributes[ProductInformation.ProductCopyRights];

			DtmManufacturerIconPath	= (string)deviceAttributes[ProductInformation.ProductManufacturerIconPath];
			DtmIconPath				= (string)deviceAttributes[ProductInformation.ProductDeviceIconPath];

			// Neither parse is guarded here, so a missing or malformed DtmDevTypeId or
			// DtmDevTypeIDVersion lets the exception leave the constructor.
			DtmDevTypeId			= new Guid((string)deviceAttributes[ProductInformation.DtmDevTypeId]);
			DtmDevTypeIDVersion		= uint.Parse ((string)deviceAttributes[ProductInformation.DtmDevTypeIDVersion]);

			// Only when the icon attribute is accepted is the value made relative to the resources
			// directory; the file must then exist.
			if (GetStringAttribute(DeviceInformationKeys.IconFile, deviceAttributes, true, out DeviceIcon))
			{
				DeviceIcon = Path.Combine(runtimeInformation.HostPaths.ResourcesPath, DeviceIcon);
				if (!File.Exists(DeviceIcon))
					RaiseException(DeviceInformationKeys.IconFile,
						"Icon file was not found: " + DeviceIcon);
			}

			List<BusCategory>	requiredProtocols = new List<BusCategory>();
			// A single pass does two jobs: it rejects unknown prefixed keys and gathers every
			// required-protocol key.
			foreach (DictionaryEntry entry in deviceAttributes)
			{
				string key = (string)entry.Key;

				if(DeviceInformationKeys.IsKnownAttribute(key) == false)
					RaiseException(key, "Unknown attribute found");

				if (key.StartsWith(DeviceInformationKeys.RequiredProtocol))
				{
					string value = (string)entry.Value;
					DbC.Assert(this, RequiredProtocol == null, 
						"Only one required protocol supported");
					requiredProtocols.AddRange(
						getRequiredProtocols(DeviceInformationKeys.RequiredProtocol, key, value));
				}
			}
			// The array is empty when no required-protocol key was present, and that emptiness
			// feeds the DTM type decision below.
			RequiredProtocol = requiredProtocols.ToArray();
			List<BusCategory> supportedProtocols = new List<BusCategory>();
			// Merges each channel's protocols, keeping the first entry for each Category GUID. For
			// example, two channels that both list the same GUID contribute one entry.
			foreach (DtmChannel channel in Channels.Channels)
			{
				IEnumerable<BusCategory>	sp = getSupportedProtocols(channel);

				foreach (BusCategory bp in sp)
				{
					bool wasAdded = false;
					foreach (BusCategory bc in supportedProtocols)
						if (bp.Category == bc.Category)
						{
							wasAdded = true;
							break;
						}

					if(wasAdded == false) supportedProtocols.Add(bp);
				}
			}
			SupportedProtocols = supportedProtocols.ToArray();

			// Device when there are only required protocols, Gateway when there are both kinds,
			// Communication when there are only supported ones. With neither, the type stays
			// Unknown and the assert fails. Because any channel contributes at least a
			// placeholder, a channel with no categories still counts as supported.
			DTMType  = DTMType.Unknown;
			if ((SupportedProtocols.Length > 0) && (RequiredProtocol.Length == 0))
				DTMType = DTMType.Communication;

			if ((SupportedProtocols.Length > 0) && (RequiredProtocol.Length > 0))
				DTMType = DTMType.Gateway;

			if ((SupportedProtocols.Length == 0) && (RequiredProtocol.Length > 0))
				DTMType = DTMType.Device;

			DbC.Assert(this, DTMType != DTMType.Unknown, "Type of DTM is unknown!!!");
		}
		#endregion Ctor

		/// <summary>
		/// Appends one device-type element, its bus categories (supported first, then required), an
		/// optional icon, and a data-set entry keyed by DtmDevTypeId.
		/// </summary>
		public void AddDeviceTypes(XmlDocument doc, XmlElement dtmDeviceTypesNode, FdtVersion fdtVersion)
		{
			XmlElement deviceType = DtmDeviceType.AppendBasicDeviceType(
				dtmDeviceTypesNode, fdtVersion,
				NodeId, SubDeviceType, DtmDevTypeId, DtmDevTypeIDVersion.ToString(CultureInfo.InvariantCulture),
				DeviceManufacturerId, DeviceId, ClassificationId, DeviceInformation, DeviceInformationPath,
				DeviceName, DeviceVendor, DeviceVersion, DeviceDate, SupportedLanguages);

			XmlElement busCategories = DtmDeviceType.AppendBusCategories(deviceType);
			foreach (BusCategory supportedProtocol in SupportedProtocols)
			{
				// Skips the placeholder that getSupportedProtocols adds for channels without
				// categories, so it never appears in the XML.
				if (supportedProtocol.Category == Guid.Empty) continue;
				DtmDeviceType.AppendBusCategory(busCategories,
					supportedProtocol.Category.ToString(), supportedProtocol.Name,
					new string[] { "supported" });
			}
			foreach (BusCategory requiredProtocol in RequiredProtocol)
			{
				DtmDeviceType.AppendBusCategory(busCategories,
					requiredProtocol.Category.ToString(), requiredProtocol.Name,
					new string[] { "required" });
			}
			// DeviceIcon is set only when the icon attribute was accepted in the constructor.
			if (DeviceIcon != null)
				DtmDeviceType.AppendDeviceIcon(deviceType, fdtVersion, null, DeviceIcon);
			XmlElement dataSetFormats = DtmDeviceType.AppendDataSetFormats(deviceType, fdtVersion);
			DtmDeviceType.AppendDataSetId(dataSetFormats, true, DtmDevTypeId.ToString());
		}

		#region helpers
		/// <summary>
		/// Returns the application name, a dot, then 32 lowercase hex digits of an MD5 hash of the
		/// host path.
		/// </summary>
		public static string getDeviceApplicationIdentifier(string deviceApplicationName, string hostPath)
		{
			// Trimming and then appending exactly one separator makes a path with or without a
			// trailing separator hash to the same value.
			hostPath = hostPath.TrimEnd(Path.DirectorySeparatorChar);
			hostPath = hostPath + Path.DirectorySeparatorChar;
			StringBuilder identifier = new StringBuilder(deviceApplicationName);
			identifier.Append(".");
			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] hostPathBytes = new byte[hostPath.Length];
			// Upper-casing with the invariant culture makes paths that differ only in letter case
			// give the same identifier.
			hostPath = hostPath.ToUpper(CultureInfo.InvariantCulture);
			// Each character is cast to one byte, keeping only its low eight bits.
			for (int i = 0; i < hostPath.Length; i++) hostPathBytes[i] = (byte)hostPath[i];
			byte[] hash = md5.ComputeHash(hostPathBytes);
			for (int i = 0; i < hash.Length; i++)
				identifier.Append(Convert.ToString(hash[i], 16).PadLeft(2, '0'));
			return identifier.ToString();
		}

		/// <summary>
		/// Requires a non-empty value. For example, "1031,1033" gives {1031, 1033}. A value such as
		/// "1031,", which leaves an empty entry, fails conversion and is reported as an invalid
		/// attribute value.
		/// </summary>
		private int[] getSupportedLanguages(IDictionary deviceAttributes)
		{
			CheckExistence(DeviceInformationKeys.SupportedLanguages, deviceAttributes);
			CheckNotEmpty(DeviceInformationKeys.SupportedLanguages, deviceAttributes);
			string value = (string) deviceAttributes[DeviceInformationKeys.SupportedLanguages];
			string[] languageStrings = value.Split(DeviceInformationKeys.ValueSeparator);
			int[] languageIds = new int[languageStrings.Length];
			try
			{
				for (int i = 0; i < languageStrings.Length; i++)
				{
					string languageString = languageStrings[i];
					languageIds[i] = Convert.ToInt32(languageString, 10);
				}
			}
			catch (Exception ex)
			{
				RaiseInvalidAttributeValueException(DeviceInformationKeys.SupportedLanguages,
					"1031,1033,...", ex);
			}
			return languageIds;
		}

		/// <summary>
		/// The protocol name is the key after the prefix, e.g.
		/// "DeviceInformation.RequiredProtocol.Obtanor" gives "Obtanor"; the value must be a
		/// Guid.
		/// </summary>
		private IEnumerable<BusCategory> getRequiredProtocols(string baseKey, string key, string val)
		{
			// The prefix length is removed from the key, so the remaining text becomes the
			// protocol name.
			string protocolName = key.Remove(0, baseKey.Length);
			Guid protocolGuid = Guid.Empty;
			if (protocolName == string.Empty)
				RaiseInvalidAttributeValueException(key, baseKey + "[ProtocolName]=\"Guid\"", null);
			try
			{
				protocolGuid = new Guid(val);
			}
			catch(Exception ex)
			{
				RaiseInvalidAttributeValueException(key, baseKey + "[ProtocolName]=\"Guid\"", ex);
			}

			// Always returns exactly one category, which the caller appends to its list.
			return new BusCategory[] { new BusCategory(protocolName, protocolGuid) };
		}

		/// <summary>
		/// A channel without bus categories yields a single placeholder with an empty GUID. That
		/// placeholder keeps the channel counted as supporting a protocol.
		/// </summary>
		private static IEnumerable<BusCategory> getSupportedProtocols(DtmChannel channel)
		{
			if (channel.BusCategories.Length > 0) return channel.BusCategories;
			return new BusCategory[] { new BusCategory("NoSupportedProtocol", Guid.Empty) };
		}
		#endregion helpers
	}
}
