/*
 * Contract for converting between a module dataset and an FDT DtmDevice document in both
 * directions. GetParameters fills dtmDeviceNode and outputs the tag. SetParameters applies a
 * document plus tag and returns a CoDIAException, Success when applied.
 */
using System.Xml;
using BrinoLin.Infrastructure.Exceptions;
using PrireLin.Services.Extensions.Fdt.Helper;

namespace PrireLin.Frameworks.FdtParametersAdapter
{
	public interface IParametersAdapter
	{
		/// <summary>
		/// Provides all needed parameters from dataset for FDT service 'SetParameters'.
		/// <remarks>Document should be adapted to PF schemas.</remarks>
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="dtmDeviceNode">dtmDeviceNode</param>
		void GetParameters(XmlDocument doc, XmlElement dtmDeviceNode, out string tag);

		/// <summary>
		/// Sets all needed parameters for dataset from FDT 'SetParameters' services.
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		CoDIAException SetParameters(FdtXmlDocument doc, string tag);
	}
}
