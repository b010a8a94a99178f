using System;
using System.Collections;

namespace PrireLin.Services.ProtocolSpecific.Profinet
{
  /// <summary>
  ///   Request which reads data from an IO-Controller / IO-Device
  /// </summary>
  [Serializable]
  public sealed class ProfinetReadRequest : ProfinetRequest
  {
    /// <summary>
    ///   Length
    /// </summary>
    public readonly UInt32 Length;

    /// <summary>
    ///   Constructs an instance of a Profinet read-request
    /// </summary>
    /// <param name="reference"> A reference </param>
    /// <param name="mayFail"> Determines if this sequence may fail </param>
    /// <param name="api"> API </param>
    /// <param name="slot"> Slot </param>
    /// <param name="subslot"> Subslot </param>
    /// <param name="index"> Index </param>
    /// <param name="length"> Length </param>
    public ProfinetReadRequest(UInt32 reference, bool mayFail, UInt32 api, UInt16 slot, UInt16 subslot, UInt16 index, UInt32 length)
      : base(reference, mayFail, api, slot, subslot, index)
    {
      Length = length;
    }

    /// <seealso>
    ///   CommandSequencing.RequestBase.OnGetHashData
    /// </seealso>
    protected override void OnGetHashData(ArrayList customHashFields)
    {
      // The base request fields are hashed first, and Length is added after them.
      base.OnGetHashData(customHashFields);

      // Adding Length makes two read requests that differ only in length hash differently.
      customHashFields.Add(Length);
    }
  }
}
