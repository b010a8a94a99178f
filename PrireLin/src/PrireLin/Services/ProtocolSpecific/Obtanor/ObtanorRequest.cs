using System;
using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
  #region ObtanorRequest

  /// <summary>
  /// Internal base class for Obtanor requests.
  /// </summary>
  [Serializable]
  public abstract class ObtanorRequest : TransactionRequestBase
  {
    /// <summary>
    /// Slot  of descriced  ObtanorDP device .
    /// </summary>
    public readonly byte Slot;
    /// <summary>
    /// Index of described ObtanorDP device.
    /// </summary>
    public readonly byte Index;

    /// <summary>
    /// The constructor of ObtanorRequest.
    /// </summary>
    protected ObtanorRequest(uint reference, bool mayFail, byte slot, byte index) : base(reference, mayFail)
    {
      // Slot and Index are readonly and both are part of the equality fields, so they cannot
      // change after hashing.
      Slot = slot;
      Index = index;
    }

    /// <summary>
    /// Overloaded.
    /// </summary>
    /// <returns>The formatted string with content of the ObtanorRequest.</returns>
    public override String ToString()
    {
      return base.ToString() + " Slot: " + Slot + " Index: " + Index;
    }

    /// <summary>
    /// Adds mandatory data for hashing for equality comparison.
    /// </summary>
    /// <param name="customHashFields">Hash fields.</param>
    protected override void OnGetHashData(ArrayList customHashFields)
    {
      // Adds the base request's fields first so that the field positions stay in the same order
      // through the hierarchy.
      base.OnGetHashData(customHashFields);

      customHashFields.Add(Slot);
      customHashFields.Add(Index);
    }

  }

  #endregion


  #region ObtanorWriteRequest

  /// <summary>
  /// This class contains all information necessary for a ProfiDpm service
  /// write call.
  /// </summary>
  [Serializable]
  public class ObtanorWriteRequest : ObtanorRequest
  {
    /// <summary>
    /// Data which should be send to ProfiDp device .
    /// </summary>
    public readonly byte[] Data;

    /// <summary>
    /// Constructor of ObtanorWriteRequest.
    /// </summary>
    /// <param name="reference">Reference number.</param>
    /// <param name="mayFail">True if request may fail.</param>
    /// <param name="slot">Slot in ProfiDpM.</param>
    /// <param name="index">Index in ProfiDpM.</param>
    /// <param name="data">Data which should be send to ProfiDp device.</param>
    public ObtanorWriteRequest(uint reference, bool mayFail, byte slot, byte index, byte[] data) : 
      base(reference, mayFail, slot, index)
    {
      // Data may not be null because ToString and OnGetHashData read it without a null check.
      DbC.RequireParameterNotNull(this, data);

      // The array is stored as given, so changing it from outside changes equality and the hash
      // code.
      Data = data;
    }

    /// <summary>
    /// Overloaded.
    /// </summary>
    /// <returns>The formatted String with content of ObtanorWriteRequest.</returns>
    public override String ToString()
    {
      return base.ToString() + " DataLength: " + Data.Length;
    }

    /// <summary>
    /// Adds mandatory fields for hashcode comparison.
    /// </summary>
    /// <param name="customHashFields">Hash fields.</param>
    protected override void OnGetHashData(ArrayList customHashFields)
    {
      // Each byte of Data is added as its own field, so payloads of different length are never
      // equal because their field counts differ.
      base.OnGetHashData(customHashFields);

      // Add mandatory fields
      customHashFields.AddRange(Data);
    }
  }

  #endregion
}
