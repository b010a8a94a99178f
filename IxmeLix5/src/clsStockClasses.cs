/*
 * Extension methods that turn enum values, catalogue nodes and update packages into display text
 * or file paths. GetDescription reads a DescriptionAttribute by reflection. The catalogue node
 * methods branch on the SpecVersion prefix and on whether ProgId is empty: they read either a
 * DtmConfiguration.manifest through clsXml or COM registration entries under ClassesRoot. When
 * data is missing, each method falls back to a plain value such as an empty string, the enum name,
 * the DTM version or the description.
 */
using PWID.Interfaces;
using System;
using System.Xml;
using Microsoft.VisualBasic;
using PWID.Enumerations;
using IxmeLix5.ButtonLibrary;

namespace IxmeLix5 {
	#region "Enum Extension"
	/// <summary>
	/// Enum Exension zu Verwendung der [...].err.Description
	/// </summary>
	public static class EnumExtension {
		/// <summary>
		/// Erweiterung für Enum zur Nutzung der [...].doc.Description
		/// </summary>
		public static string GetDescription(this Enum value) {
			string strDesc = "";

			// The field is looked up by the value's name. For a value with no named member,
			// ToString gives digits or a comma list, for example "42" or "A, B", so GetField
			// returns null and the plain name is used.
			System.Reflection.FieldInfo oField = value.GetType().GetField(value.ToString());
			System.ComponentModel.DescriptionAttribute oDesc = oField == null ? null : System.Attribute.GetCustomAttribute(oField, typeof(System.ComponentModel.DescriptionAttribute)) as System.ComponentModel.DescriptionAttribute;
			if (oDesc == null) {
				strDesc = value.ToString();
			} else {
				strDesc = oDesc.Description;
			}
			return strDesc;
		}
	}
	#endregion

	#region "Catalogue Node"
	/// <summary>
	/// Erweiterte Eigenschaften des Katalogs
	/// </summary>
	public static class QuaneVelCatalogueNodeExtensions {
		/// <summary>
		/// Gets the display text of a DTM component
		/// </summary>
		public static string ComponentDisplayString(this IQuaneVelCatalogueNode catnod) {
			string retval = "";

			//Versionsabfrage DTM 2.0 oder 3.0
			if (catnod.SpecVersion.StartsWith("3.0")) {
				retval = System.IO.Path.GetFileName(catnod.DTMId);
			} else {
				retval = catnod.DTMId;
			}
			return retval;
		}

		/// <summary>
		/// Gets the file path of a DTM component
		/// </summary>
		public static string ComponentPath(this IQuaneVelCatalogueNode catnod) {
			string retval = "";

			// With an empty ProgId, the path comes from the DTM's manifest; otherwise it comes
			// from its COM registration.
			if (string.IsNullOrEmpty(catnod.ProgId)) {
				//Drag&&Drop Variante

				//Versionsabfrage DTM 2.0 oder 3.0
				if (catnod.SpecVersion.StartsWith("2.0")) {
					//FDT 2.0
					string dtmroot = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "FDT\\\\DTMs\\\\" + catnod.DtmRootPath);
					string fn = System.IO.Path.Combine(dtmroot, "DtmConfiguration.manifest");
					if (System.IO.File.Exists(fn)) {
						// A failure while reading or parsing the manifest is swallowed and leaves
						// the result empty, as does a manifest without an AssemblyName element.
						try {
							clsXml ox = new clsXml();
							XmlElement assemblyNode = null;

							ox.XmlStream = System.IO.File.ReadAllText(fn);
							assemblyNode = ox.GetFirstElement("//x:DtmConfigurationManifest/x:DtmDeviceModel/x:AssemblyName");
							if ((assemblyNode != null)) {
								System.Reflection.AssemblyName anam = new System.Reflection.AssemblyName(assemblyNode.InnerText);

								retval = System.IO.Path.Combine(dtmroot, anam.Name) + ".dll";
							}
						} catch (Exception) {
						}
					}
				} else {
					//FDT 3.0
					string dtmroot = catnod.DtmRootPath;
					string hierpath = System.IO.Path.Combine(dtmroot, "lib");
					string fn = System.IO.Path.Combine(hierpath, "DtmConfiguration.manifest");
					if (System.IO.File.Exists(fn)) {
						try {
							clsXml ox = new clsXml();
							XmlElement assemblyNode = null;

							ox.XmlStream = System.IO.File.ReadAllText(fn);
							assemblyNode = ox.GetFirstElement("//x:DtmConfigurationManifest/x:DtmDeviceModel/x:AssemblyName");
							if ((assemblyNode != null)) {
								System.Reflection.AssemblyName anam = new System.Reflection.AssemblyName(assemblyNode.InnerText);

								retval = System.IO.Path.Combine(hierpath, anam.Name) + ".dll";
							}
						} catch (Exception) {
						}
					}
				}
			} else {
				//Registry Zugriff

				string clsid = Convert.ToString(clsRegistry.GetRegValue(Microsoft.Win32.Registry.ClassesRoot, catnod.ProgId, "Clsid", ""));
				// The CLSID is read from the Clsid entry of the ProgId. The InprocServer32 entry
				// of that CLSID is then read, preferring its CodeBase value and falling back to
				// its unnamed value when CodeBase is empty.
				if (!string.IsNullOrEmpty(clsid)) {
					retval = Convert.ToString(clsRegistry.GetRegValue(Microsoft.Win32.Registry.ClassesRoot, "CLSID\\\\" + clsid, "InprocServer32", "CodeBase"));
					if (string.IsNullOrEmpty(retval)) {
						retval = Convert.ToString(clsRegistry.GetRegValue(Microsoft.Win32.Registry.ClassesRoot, "CLSID\\\\" + clsid, "InprocServer32", ""));
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Extracts the information from the XML String about the information in the DeviceTypeInfo-Tag
		/// </summary>
		public static string DeviceTypeInfoString(this IQuaneVelCatalogueNode catnod) {
			// Starts from DTMVersion. Only when ProgId is set is DeviceTypeId parsed as XML and
			// its deviceTypeInformation used instead.
			string retval = catnod.DTMVersion;

			if (!string.IsNullOrEmpty(catnod.ProgId)) {
				clsXml ox = new clsXml();

				ox.XmlStream = catnod.DeviceTypeId;
				// Normalizes line breaks: "a\nb" becomes "a\r\nb", and an existing "a\r\nb" first
				// becomes "a\r\r\nb" and is then collapsed back to "a\r\nb".
				retval = ox.GetInformation("fdt:DtmDeviceType/deviceTypeInformation").Replace("\n", "\r\n").Replace("\r\r", "\r");
			}
			// An empty result from either path falls back to the node's description.
			if (string.IsNullOrEmpty(retval)) {
				retval = catnod.Description;
			}
			return retval;
		}

		/// <summary>
		/// Generates visible text for the DTM version
		/// </summary>
		public static string DTMVersionDisplayString(this IQuaneVelCatalogueNode catnod) {
			string retval = catnod.DTMVersion;

			// The date is appended after " / " only when present; otherwise the version alone is
			// returned, even if empty.
			if (!string.IsNullOrEmpty(catnod.DTMVersionDate)) {
				retval = retval + " / " + catnod.DTMVersionDate;
			}
			return retval;
		}

		/// <summary>
		/// Generates visible text for the device type version
		/// </summary>
		public static string DeviceTypeVersionDisplayString(this IQuaneVelCatalogueNode catnod) {
			string retval = catnod.DeviceTypeVersion;

			if (!string.IsNullOrEmpty(catnod.DeviceTypeVersionDate)) {
				retval = retval + " / " + catnod.DeviceTypeVersionDate;
			}
			return retval;
		}

		/// <summary>
		/// Generates visible text for the device variants
		/// </summary>
		public static string DeviceVariantsDisplayString(this IQuaneVelCatalogueNodeInfo catnod) {
			string retval = "";

			// Null variants give an empty string. Each variant adds "- Name" plus " (OrderCode)"
			// when it has an order code, and the separator goes only between entries, so variants
			// A (code 1) and B give "- A (1)", separator, "- B".
			if ((catnod.DeviceVariants != null)) {
				foreach (PWID.Classes.QuaneVelDeviceVariant var in catnod.DeviceVariants) {
					if (!string.IsNullOrEmpty(retval)) {
						retval += "\\n";
					}
					retval = retval + "- " + var.Name;
					if (!string.IsNullOrEmpty(var.OrderCode)) {
						retval = retval + " (" + var.OrderCode + ")";
					}
				}
			}
			return retval;
		}

		#region "Update Info"
		/// <summary>
		/// Generiert Text für den Download-Status eines Paketes
		/// </summary>
		public static string UpdateInfoStateDisplayString(this IQuaneVelUpdatePackage updateinfo) {
			string retval = "";

			// States other than the four listed leave the text empty, so an error then yields a
			// string that starts with " / Error: ".
			switch (updateinfo.DownloadState) {
				case PWID.Enumerations.QuaneVelEnumUpdateInfoDownloadState.DOWNLOADED:
					retval = "local available";
					break;
				case PWID.Enumerations.QuaneVelEnumUpdateInfoDownloadState.DOWNLOADING:
					retval = "downloading";
					break;
				case PWID.Enumerations.QuaneVelEnumUpdateInfoDownloadState.NOT_AVAILABLE:
					retval = "not available";
					break;
				case PWID.Enumerations.QuaneVelEnumUpdateInfoDownloadState.PAUSED:
					retval = "paused";
					break;
			}
			if (!string.IsNullOrEmpty(updateinfo.Error)) {
				retval = retval + " / Error: " + updateinfo.Error;
			}
			return retval;
		}
		#endregion
	}

	#endregion
}
