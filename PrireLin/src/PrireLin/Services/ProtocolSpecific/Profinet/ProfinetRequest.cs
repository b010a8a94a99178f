/*
 * Profinet acyclic requests carry the record address (api, slot, subslot, index) next to the
 * reference and may-fail flag that the base class holds; the write request adds the payload.
 * ToString and the hash data both extend the base output with these fields, in the same order.
 */
using System;
using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace PrireLin.Services.ProtocolSpecific.Profinet
{
  /// <summary>
  /// Base of the Profinet acyclic requests: the record they address (api, slot, subslot, index).
  /// </summary>
  [Serializable]
  public abstract class ProfinetRequest : TransactionRequestBase
  {
    public readonly UInt32 Api;
    public readonly UInt16 Slot;
    public readonly UInt16 Subslot;
    public readonly UInt16 Index;

    protected ProfinetRequest(UInt32 reference, bool mayFail, UInt32 api, UInt16 slot, UInt16 subslot, UInt16 index)
      : base(reference, mayFail)
    {
      Api = api;
      Slot = slot;
      Subslot = subslot;
      Index = index;
    }

    public override String ToString()
    {
      return base.ToString() + " Api: " + Api + " Slot: " + Slot + " Subslot: " + Subslot + " Index: " + Index;
    }

    protected override void OnGetHashData(ArrayList customHashFields)
    {
      base.OnGetHashData(customHashFields);
      customHashFields.Add(Api);
      customHashFields.Add(Slot);
      customHashFields.Add(Subslot);
      customHashFields.Add(Index);
    }
  }

  /// <summary>
  /// Writes a record.
  /// </summary>
  [Serializable]
  public sealed class ProfinetWriteRequest : ProfinetRequest
  {
    public readonly byte[] Data;

    public ProfinetWriteRequest(UInt32 reference, bool mayFail, UInt32 api, UInt16 slot, UInt16 subslot, UInt16 index, byte[] data)
      : base(reference, mayFail, api, slot, subslot, index)
    {
      DbC.RequireParameterNotNull(this, data);
      // The array is kept by reference, not copied, so changing the caller's array afterwards also
      // changes Data and the hash data.
      Data = data;
    }

    public override String ToString()
    {
      return base.ToString() + " DataLength: " + Data.Length;
    }

    protected override void OnGetHashData(ArrayList customHashFields)
    {
      base.OnGetHashData(customHashFields);
      // AddRange adds each byte as its own entry, so a 3-byte payload adds 3 entries after the
      // four address fields.
      customHashFields.AddRange(Data);
    }
  }
}
