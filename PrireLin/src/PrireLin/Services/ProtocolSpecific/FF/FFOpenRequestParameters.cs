using System;
using System.Collections;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace PrireLin.Services.ProtocolSpecific.FF {

  /// <summary>
  /// Open request parameters for the foundation fieldbus protocol.
  /// </summary>
  [Serializable()]
  public class FFOpenRequestParameters : OpenRequestParameters {

    /// <summary>
    /// The fixed address used on the connected bus in the range 0..255. 
    /// </summary>
    public readonly byte Address;
    /// <summary>
    /// The PD Tag which should be used inside the Tag/Descriptor Service.
    /// </summary>
    public readonly string PDTag;
    /// <summary>
    /// The Link ID which should be used for PD messages. 
    /// </summary>
    public readonly ushort LinkId;
    /// <summary>
    /// The selector byte. This byte is used to distinguish PD messages from each other. 
    /// It is defined by protocol standard. 
    /// </summary>
    public readonly byte Selector;

    /// <summary>
    /// Open request parameters class for a foundation fieldbus device. 
    /// </summary>
    /// <param name="channel">The channel to use. </param>
    /// <param name="address">The device Address to use. </param>
    /// <param name="pdTag">The device pdTag to use</param>
    /// <param name="linkId">The device link-ID to use</param>
    /// <param name="selector">The device selector byte to use. </param>
    public FFOpenRequestParameters(string channel,
      byte address, string pdTag, UInt16 linkId, byte selector)
      : base(channel) {

      // Stored as given; a null pdTag prints as empty in ToString and is added to the hash as
      // null.
      Address = address;
      PDTag = pdTag;
      LinkId = linkId;
      Selector = selector;
    }

    /// <summary>
    /// Dumps a string with the data. 
    /// </summary>
    public override string ToString() {

      // Lists only the FF fields; the channel passed to the base is not included.
      return "FFOpenRequestParameters: " + "Address: " + Address + " PDTag: " + PDTag + " LinkId: " + LinkId + " Selector: " + Selector;
    }

    /// <summary>
    /// Implementation of the GetHashData method.
    /// </summary>
    /// <param name="customHashFields">An array list containing more fields to hash.</param>
    protected override void OnGetHashData(ArrayList customHashFields) {

      // Base fields go first, then these four in declaration order; a new field must be added here
      // so that requests differing only in it hash differently.
      base.OnGetHashData(customHashFields);
      customHashFields.Add(Address);
      customHashFields.Add(PDTag);
      customHashFields.Add(LinkId);
      customHashFields.Add(Selector);
    }

  }


}
