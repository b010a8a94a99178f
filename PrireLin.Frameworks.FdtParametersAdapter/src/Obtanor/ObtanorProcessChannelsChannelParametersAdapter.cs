/*
 * Answers FDT host requests to get and set channel parameters for Obtanor process channels. Both
 * entry points parse the slot number out of the channel identifier and turn it into a zero-based
 * index into the dataset's DeviceSlots. They then search that slot's ProcessChannels for the exact
 * identifier. The get path builds an XML response with the component name, channel type, data
 * type, direction and I/O offset and length. The set path reads the protection flag from the host
 * document and, when it changes, carries the change upward from channel to slot to the whole
 * dataset.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService;
using PrireLin.Services.Extensions.Fdt.Helper;
using System.Xml;
using System;
using PrireLin.Frameworks.FdtParametersAdapter.ChannelParameters;
using static PrireLin.Services.ProtocolSpecific.Obtanor.ObtanorTypes.PAFunctionBlock;

namespace PrireLin.Frameworks.FdtParametersAdapter.Obtanor
{
  /// <summary>
  /// Serves the host's channel-parameter requests for one slave device whose slots each hold
  /// process channels, answering as XML in the FDT Obtanor channel schema.
  /// </summary>
  public class ObtanorProcessChannelsChannelParametersAdapter : IChannelParametersServer
  {
    #region Fields

    /// <summary>
    /// Read by both request paths; the set path changes protection flags on this dataset's slots
    /// and channels in place.
    /// </summary>
    private readonly ObtanorSlaveWithProcessChannelsDataset _fdtAdapterDataset;

    #endregion

    #region Constructor

    public ObtanorProcessChannelsChannelParametersAdapter(ObtanorSlaveWithProcessChannelsDataset fdtAdapterDataset)
    {
      // The contract check rejects a null dataset here, so later requests dereference it without
      // further checks.
      DbC.RequireParameterNotNull(this, fdtAdapterDataset);
      _fdtAdapterDataset = fdtAdapterDataset;
    }

    #endregion

    #region IChannelParametersServer Implementation

    public XmlDocument GetChannelParameterRequest(DtmChannel dtmChannel, GetRequestParameter parameter)
    {
      ProcessChannel requestedProcessChannel = null;
      int requestedSlotNumber = ProcessChannel.GetSlotNumberFromIdentifer(dtmChannel.Identifier);
      // Slot numbers in identifiers are one-based, and the range check keeps the index within
      // DeviceSlots. For example, "SL03_OUT" gives 3, which is valid when there are at least three
      // slots; an identifier that doesn't match gives -1 and skips the search.
      if (requestedSlotNumber > 0 && requestedSlotNumber <= _fdtAdapterDataset.DeviceSlots.Length)
      {
        // Converts to the zero-based array index; the component name below adds 1 back for
        // display.
        requestedSlotNumber--;
        foreach (ProcessChannel processChannel in _fdtAdapterDataset.DeviceSlots[requestedSlotNumber].ProcessChannels)
        {
          // Identifiers embed both slot number and field name, so the first exact match inside the
          // right slot is taken.
          if (processChannel.Identifier == dtmChannel.Identifier)
          {
            requestedProcessChannel = processChannel;
            break;
          }
        }
      }

      // Contract check that a channel was found; everything below dereferences it.
      DbC.Assert(this, requestedProcessChannel != null, "Unknown channel requested: " + dtmChannel.Identifier);

      XmlDocument response = FdtChannelParameters.CreateBaseDocument("x-schema:FDTObtanorChannelParameterSchema.xml");

      // Builds a dotted path such as Abbr[Tag].Slot03[SlotTag].OUT, where {2:00} pads the
      // one-based slot number to two digits.
      string componentName = string.Format("{0}[{1}].Slot{2:00}[{3}].{4}", 
        _fdtAdapterDataset.DeviceAbbr, _fdtAdapterDataset.Tag.Value, requestedSlotNumber + 1, _fdtAdapterDataset.DeviceSlots[requestedSlotNumber].Tag.Value, requestedProcessChannel.AssignedFunctionBlockField.Name);

      FdtChannelParameters.AppendChannelType(response, "x-schema:FDTObtanorChannelParameterSchema.xml", null, null, componentName, parameter.Vendor, parameter.Version, parameter.Date);
      // Direction is "input" when the field belongs to the function block's input data and
      // "output" otherwise; PaDatatype2FdtDatatype supplies the data type string.
      XmlElement channelNode = FdtChannelParameters.CreateObtanorChannel(response,
        requestedProcessChannel.Tag,
        dtmChannel,
        requestedProcessChannel.ProtectedByChannelAssignment,
        0,
        PaDatatype2FdtDatatype(requestedProcessChannel.AssignedFunctionBlockField.Type),
        requestedProcessChannel.IsInput ? "input" : "output");

      // The offset is the function block offset plus the field offset, and the length is the field
      // length; both are cast to uint for the address element.
      FdtChannelParameters.AppendDpAddress(channelNode, 
        (uint) requestedProcessChannel.IoDataOffset,
        (uint) requestedProcessChannel.IoDataLength);
      return response;
    }

    public void Sequence_SetChannelParameterRequest(SequenceContext context, DtmChannel dtmChannel, SetRequestParameter parameter, String doc)
    {
      // The guard spans the whole body, so it is disposed whether the body completes or the catch
      // records a failure.
      using (ExecutionGuard.Execute(context))
      {
        try
        {
          // Parses the host document against the Obtanor channel schema; parse failures land in
          // the catch below and become the sequence result.
          FdtXmlDocument xmlDocument = new FdtXmlDocument(doc, "x-schema:FDTObtanorChannelParameterSchema.xml");
          int requestedSlotNumber = ProcessChannel.GetSlotNumberFromIdentifer(dtmChannel.Identifier);
          ProcessChannel requestedProcessChannel = null;
          if (requestedSlotNumber > 0 && requestedSlotNumber <= _fdtAdapterDataset.DeviceSlots.Length)
          {
            requestedSlotNumber--;
            foreach (ProcessChannel processChannel in _fdtAdapterDataset.DeviceSlots[requestedSlotNumber].ProcessChannels)
            {
              if (processChannel.Identifier == dtmChannel.Identifier)
              {
                requestedProcessChannel = processChannel;
                break;
              }
            }
          }
          // The document's channel id must equal both the requested identifier and the identifier
          // of the channel found in the dataset, and its tag must equal the internal tag; only the
          // protection flag is taken from the document.
          XmlNode tagAttrNode = xmlDocument.SelectSingleNode("default:FDT/default:FDTChannel/@fdt:id");
          DbC.Assert(this, tagAttrNode.InnerText == dtmChannel.Identifier, "Channel id does not match FDT channel");
          DbC.Assert(this, tagAttrNode.InnerText == requestedProcessChannel.Identifier, "Channel id does not match internal channel");

          XmlNode tagNode = xmlDocument.SelectSingleNode("default:FDT/default:FDTChannel/@fdt:tag");
          DbC.Assert(this, tagNode.InnerText == requestedProcessChannel.Tag, "Channel tag does not match FDT channel");

          XmlNode protectedByChannelAssignmentNode = xmlDocument.SelectSingleNode("default:FDT/default:FDTChannel/@protectedByChannelAssignment");
          // Any attribute value other than "0" counts as protected.
          bool protectedByChannelAssignment = protectedByChannelAssignmentNode.InnerText != "0";

          // Only a real change triggers propagation, so repeating the current value leaves the
          // slot and dataset flags untouched.
          if (protectedByChannelAssignment != requestedProcessChannel.ProtectedByChannelAssignment)
          {
            requestedProcessChannel.ProtectedByChannelAssignment = protectedByChannelAssignment;

            // A slot is protected when any of its channels is. If this channel just became
            // protected the answer is already known; otherwise the loop checks the slot's
            // channels, where this one now reads false.
            bool slotProtected = false;
            if (requestedProcessChannel.ProtectedByChannelAssignment)
              slotProtected = true;
            else
            {
              foreach (ProcessChannel processChannel in _fdtAdapterDataset.DeviceSlots[requestedSlotNumber].ProcessChannels)
              {
                if (processChannel.ProtectedByChannelAssignment)
                {
                  slotProtected = true;
                  break;
                }
              }

            }
            // The dataset flag is recomputed only when the slot flag actually changed. For
            // example, unprotecting the last protected channel of the only protected slot clears
            // the slot flag, and then the scan finds no protected slot and clears the dataset
            // flag.
            if (slotProtected != _fdtAdapterDataset.DeviceSlots[requestedSlotNumber].ProtectedByChannelAssignment.Value)
            {
              _fdtAdapterDataset.DeviceSlots[requestedSlotNumber].ProtectedByChannelAssignment.Value = slotProtected;

              bool wholeConfigurationProtected = false;
              if (slotProtected)
                wholeConfigurationProtected = true;
              else
              {
                // The scan includes the slot just updated, which already holds its new value.
                foreach (ObtanorDeviceSlotBase deviceSlot in _fdtAdapterDataset.DeviceSlots)
                {
                  if (deviceSlot.ProtectedByChannelAssignment.Value)
                  {
                    wholeConfigurationProtected = true;
                    break;
                  }
                }

              }

              _fdtAdapterDataset.ProtectedByChannelAssignment.Value = wholeConfigurationProtected;
            }
          }
        }
        catch (Exception x)
        {
          // Errors are not rethrown; they are logged with the full document and handed back
          // through the sequence result.
          Log.Error(this, "Exception during SetChannelParameters: " + doc, x);
          context.SetSequenceResult(new BrinoLinException("Unable to parse SetChannelParameter document: " + doc, x));
        }
      }
    }

    #endregion

    #region Helper

    /// <summary>
    /// Maps a PA function block field type to the FDT data type name written into the channel
    /// element; for example, FLOATING_POINT_IEEE gives "float" and UNSIGNED_8 gives "int".
    /// </summary>
    private static string PaDatatype2FdtDatatype(DataType paDatatype)
    {
      switch (paDatatype)
      {
        // Float
        case DataType.FLOATING_POINT_IEEE: return "float";
        // Double-Float
        case DataType.FLOATING_POINT_EXENDED: return "double";
        // String
        case DataType.HEX_OCTET_STRING: return "hexString";
        // Single byte
        case DataType.OCTET: return "byte";
        // 16-Bit unsigned
        case DataType.UNSIGNED_16:
        case DataType.DATE_AND_TIME: return "unsigned";
        // 8-Bit unsigned / signed, 16-Bit signed
        case DataType.UNSIGNED_8:
        case DataType.SIGNED_8:
        case DataType.SIGNED_16: return "int";
        default:
          // Types without a mapping are reported through a contract failure, followed by a null
          // return.
          DbC.Fail(typeof(ObtanorProcessChannelsChannelParametersAdapter), "No conversion to FDT data type known for PA data type: " + paDatatype);
          return null;
      }
    }

    #endregion
  }
}
