using System.IO;
using PWID.Interfaces;

namespace PWBaseAddin.TopologyScan.Classes.Actions
{
	/// <summary>
	/// The FDT 1.2.1 scan of a communication DTM whose scan result is in a protocol-specific form: the XSL
	/// transformation that turns it into FDT scan identification lies in the program folder under
	/// TopologyScan\FDT121 (FDT 1.2.1 results) or TopologyScan\FDT12 (FDT 1.2 results), named by the protocol id.
	/// </summary>
	public static class clsActionScanFDT121
	{
		public const string CFOLDER = "TopologyScan";

		/// <summary>The transformation file for FDT 1.2.1 scan results of the protocol; "" when there is none.</summary>
		public static string GetFDT121XslTransformationFile(string protocolid, IQuaneVelSystemInformation quanevel)
		{
			return GetXslFile("FDT121", protocolid, quanevel);
		}

		/// <summary>The transformation file for FDT 1.2 scan results of the protocol; "" when there is none.</summary>
		public static string GetFDT12XslTransformationFile(string protocolid, IQuaneVelSystemInformation quanevel)
		{
			return GetXslFile("FDT12", protocolid, quanevel);
		}

		private static string GetXslFile(string subfolder, string protocolid, IQuaneVelSystemInformation quanevel)
		{
			if (quanevel == null || string.IsNullOrEmpty(protocolid) || string.IsNullOrEmpty(quanevel.Path))
			{
				return "";
			}
			string file = Path.Combine(Path.Combine(Path.Combine(quanevel.Path, CFOLDER), subfolder), protocolid.Trim('{', '}') + ".xsl");
			return File.Exists(file) ? file : "";
		}
	}
}
