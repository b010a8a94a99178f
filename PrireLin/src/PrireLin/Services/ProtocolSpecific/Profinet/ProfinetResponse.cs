/*
 * Answers to Profinet requests: a base class that copies the request's reference and record
 * address, and three concrete kinds for read data, write acknowledgement and errors. A response is
 * always built from the request it answers, so its address and reference match that request. Each
 * kind adds its own fields to ToString and to the hash data.
 */
using System;
using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace PrireLin.Services.ProtocolSpecific.Profinet
{
  /// <summary>
  /// Base of the answers to <see cref="ProfinetRequest"/>s; carries the record address of the request.
  /// </summary>
  [Serializable]
  public abstract class ProfinetResponse : TransactionResponseBase
  {
    public readonly UInt32 Api;
    public readonly UInt16 Slot;
    public readonly UInt16 Subslot;
    public readonly UInt16 Index;

    protected ProfinetResponse(ProfinetRequest relatedRequest)
      : base(relatedRequest.Reference)
    {
      Api = relatedRequest.Api;
      Slot = relatedRequest.Slot;
      Subslot = relatedRequest.Subslot;
      Index = relatedRequest.Index;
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
  /// The data of a read record.
  /// </summary>
  [Serializable]
  public sealed class ProfinetReadResponse : ProfinetResponse
  {
    public readonly byte[] Data;

    public ProfinetReadResponse(ProfinetRequest relatedRequest, byte[] data)
      : base(relatedRequest)
    {
      DbC.RequireParameterNotNull(this, data);
      // Kept by reference, like the write request's payload. An empty array is accepted and shows
      // as DataLength: 0.
      Data = data;
    }

    public override String ToString()
    {
      return base.ToString() + " DataLength: " + Data.Length;
    }

    protected override void OnGetHashData(ArrayList customHashFields)
    {
      base.OnGetHashData(customHashFields);
      customHashFields.AddRange(Data);
    }
  }

  /// <summary>
  /// A record was written.
  /// </summary>
  [Serializable]
  public sealed class ProfinetWriteResponse : ProfinetResponse
  {
    public ProfinetWriteResponse(ProfinetRequest relatedRequest)
      : base(relatedRequest)
    {
    }

    protected override void OnGetHashData(ArrayList customHashFields)
    {
      base.OnGetHashData(customHashFields);
      // With no data of its own, the type is added, so a write acknowledgement and a read response
      // with empty data for the same record give different hash data.
      customHashFields.Add(typeof(ProfinetWriteResponse));
    }
  }

  /// <summary>
  /// A request failed: the Profinet error code (ErrorDecode, ErrorCode1, ErrorCode2) and its text.
  /// </summary>
  [Serializable]
  public sealed class ProfinetErrorResponse : ProfinetResponse
  {
    public readonly byte ErrorDecode;
    public readonly byte ErrorCode1;
    public readonly byte ErrorCode2;
    /// <summary>
    /// Shown by ToString but not added to the hash data.
    /// </summary>
    public readonly string Description;

    public ProfinetErrorResponse(ProfinetRequest relatedRequest, byte errorDecode, byte errorCode1, byte errorCode2, string description)
      : base(relatedRequest)
    {
      ErrorDecode = errorDecode;
      ErrorCode1 = errorCode1;
      ErrorCode2 = errorCode2;
      Description = description;
    }

    /// <summary>
    /// The error code as three bytes (decode, code 1, code 2); a missing code counts as zeros.
    /// </summary>
    public ProfinetErrorResponse(ProfinetRequest relatedRequest, byte[] errorCode, string description)
      : this(relatedRequest,
             errorCode != null && errorCode.Length > 0 ? errorCode[0] : (byte)0,
             errorCode != null && errorCode.Length > 1 ? errorCode[1] : (byte)0,
             errorCode != null && errorCode.Length > 2 ? errorCode[2] : (byte)0,
             description)
    {
    }

    /// <summary>
    /// Builds a new three-byte array on each call, so changing it does not touch the response. With
    /// errorCode {5, 7} passed to the array constructor, the bytes stored are 5, 7, 0 and this
    /// returns {5, 7, 0}; bytes past the third are dropped.
    /// </summary>
    public byte[] ErrorCodeAsByteArray
    {
      get { return new byte[] { ErrorDecode, ErrorCode1, ErrorCode2 }; }
    }

    public override String ToString()
    {
      return base.ToString() + " ErrorDecode: " + ErrorDecode + " ErrorCode1: " + ErrorCode1 + " ErrorCode2: " + ErrorCode2 +
             " Description: " + Description;
    }

    protected override void OnGetHashData(ArrayList customHashFields)
    {
      // The three code bytes are added one by one, and Description is not, so two errors with the
      // same code but different text give equal hash data.
      base.OnGetHashData(customHashFields);
      customHashFields.Add(ErrorDecode);
      customHashFields.Add(ErrorCode1);
      customHashFields.Add(ErrorCode2);
    }
  }
}
