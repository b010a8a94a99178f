/*
 * Declares both directions of channel parameter exchange: building a parameter document for a
 * channel, and applying a document given as a string through a sequence.
 * BasicChannelParametersServer implements both around one tag value.
 */
using System.Xml;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace PrireLin.Frameworks.FdtParametersAdapter.ChannelParameters
{
	/// <summary>
	/// Server proxy interface for channel parameters requests and responses.
	/// </summary>
	public interface IChannelParametersServer
	{
		/// <summary>
		/// Returns a channel parameters document for a given protocol id.
		/// </summary>
		/// <remarks>
		///					<code>
		///						<![CDATA[
		///						<FDTBasicChannel xmlns="x-schema:FDTBasicChannelParameterSchema.xml">
		///							<PFIOChannel tag="FlowCH1" xmlns="x-schema:FDTDataTypesSchema.xml"/>
		///						</FDTBasicChannel>
		///						]]>
		///					</code> 
		/// </remarks>
		XmlDocument GetChannelParameterRequest(DtmChannel dtmChannel, GetRequestParameter parameter);

        /// <summary>
        /// The outcome is set on the context rather than returned; BasicChannelParametersServer
        /// creates a context when given null.
        /// </summary>
        void Sequence_SetChannelParameterRequest(SequenceContext context, DtmChannel dtmChannel, SetRequestParameter parameter, string doc);
	}
}
