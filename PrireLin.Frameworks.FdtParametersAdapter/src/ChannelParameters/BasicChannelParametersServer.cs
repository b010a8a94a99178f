/*
 * Builds FDT basic-channel parameter documents from a channel and a tag data object, and writes
 * incoming documents back to that tag. GetChannelParameterRequest reads the tag directly. Setting
 * runs as a sequence: Sequence_SetChannelParameterRequest stores a proxy in the SequenceContext
 * and starts it, the proxy unpacks the arguments, and the Impl method parses the document and
 * reports its outcome through SetSequenceResult. The tag data object from the constructor is the
 * only state; the getter reads it and the setter overwrites it.
 */
using System;
using System.Xml;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin.Services.Extensions.Fdt.Helper;

namespace PrireLin.Frameworks.FdtParametersAdapter.ChannelParameters
{
	/// <summary>
	/// Basic implementation of a channel parameters server.
	/// This class can be used as a basis for a specific channel parameters server which
	/// returns channel specific channel parameters.
	/// </summary>
	public class BasicChannelParametersServer : IChannelParametersServer
	{
		private readonly StringDataObject _tagDataObject;

		public BasicChannelParametersServer(StringDataObject tagDataObject)
		{
			_tagDataObject = tagDataObject;
		}

		public XmlDocument GetChannelParameterRequest(DtmChannel dtmChannel, GetRequestParameter parameter)
		{
			// new Guid(string) throws on null or malformed ProtocolId, so a bad request fails
			// before any document is built.
			Guid protocolId = new Guid(parameter.ProtocolId);

			XmlDocument doc = FdtChannelParameters.CreateBaseDocument("x-schema:FDTBasicChannelParameterSchema.xml");
			// The first bus category whose Category equals the requested protocol supplies the
			// channel type's Guid and name. With no match, the fallback below uses Guid.Empty and
			// an empty name. Both paths append the same FDTBasicChannel with the current tag.
			foreach (BusCategory busCategory in dtmChannel.BusCategories)
			{
				if (busCategory.Category == protocolId)
				{
					FdtChannelParameters.AppendChannelType(doc, "x-schema:FDTBasicChannelParameterSchema.xml", busCategory.Category, null, parameter, busCategory.Name);
					FdtChannelParameters.AppendFDTBasicChannel(doc, _tagDataObject.Value, dtmChannel);
					return doc;
				}
			}
			FdtChannelParameters.AppendChannelType(doc, "x-schema:FDTBasicChannelParameterSchema.xml", Guid.Empty, null, parameter, "");
			FdtChannelParameters.AppendFDTBasicChannel(doc, _tagDataObject.Value, dtmChannel);
			return doc;
		}

		#region ROUTINE_BASE

		#endregion

		private void Sequence_SetChannelParameterRequest_Impl_6C18A32F(SequenceContext context, DtmChannel dtmChannel, SetRequestParameter parameter, string xmlDoc)
		{
      if (context.ExecutionPosition < 0)  throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      FdtXmlDocument doc;
      XmlElement node;
      Exception e;
			// Only a fresh run at position zero reaches the body. A resumed context has its saved
			// locals popped and is then rejected, because the body never waits.
			if (context.ExecutionPosition != 0)
			{
				e = (Exception)context.PopObject();
				node = (XmlElement)context.PopObject();
				doc = (FdtXmlDocument)context.PopObject();
			}
			if (context.ExecutionPosition > 0)  throw new ExecutionFinishedException();
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				System.Diagnostics.Debugger.Break();
			try
			{
				doc = new FdtXmlDocument(xmlDoc, "x-schema:FDTBasicChannelParameterSchema.xml");
				// If FDTBasicChannel is missing, node is null and the next line throws, which the
				// catch turns into a failed result.
				node = doc.SelectSingleNode(@"default:FDT/default:FDTBasicChannel") as XmlElement;

				// The document's id attribute must name this channel before the tag is
				// overwritten.
				DbC.Assert(this, node.GetAttribute("id", "x-schema:FDTDataTypesSchema.xml") == dtmChannel.Identifier, "Channel id does not match FDT channel");
				_tagDataObject.Value = node.GetAttribute("tag", "x-schema:FDTDataTypesSchema.xml");
				context.SetSequenceResult(CoDIAException.Success);
			}
			catch (Exception error)
			{
				// Failures are logged with the raw document and reported as a CoDIAException
				// result, not thrown to the caller.
				Log.Error(this, "Exception during SetChannelParameters: " + xmlDoc, error);

				context.SetSequenceResult(new CoDIAException("Unable to parse SetChannelParameter document: " + xmlDoc, error));
			}
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

    [SequenceImplementationFoundAttribute]
    private void Sequence_SetChannelParameterRequest_Proxy_6C18A32F(SequenceContext context)
    {
      //Unpack parameters and call routine 
      object[] callParameters = context.SequenceParameters;
      // Indexes 0, 1 and 2 must match the argument order passed to CoRoutine.ExecuteSequence
      // below.
      Sequence_SetChannelParameterRequest_Impl_6C18A32F(context, (DtmChannel)callParameters[0], (SetRequestParameter)callParameters[1], (string)callParameters[2]);
    }

    #region ROUTINE_INTERFACE
    public void Sequence_SetChannelParameterRequest(SequenceContext context, DtmChannel dtmChannel, SetRequestParameter parameter, string xmlDoc)
    {
      SequenceFunction seqFunction = new SequenceFunction(Sequence_SetChannelParameterRequest_Proxy_6C18A32F);
      // A null context starts a new run; a disposed one must be replaced or set to null.
      if (context == null)
        context = new SequenceContext();
      if (context.IsDisposed())
        throw new System.ObjectDisposedException("SequenceContext",
          "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

      context.ContextInformation.SequenceFunction = seqFunction;
      CoRoutine.ExecuteSequence(context, dtmChannel, parameter, xmlDoc);
    }
    #endregion
#region ROUTINE_END_BASE

#endregion
	}
}
