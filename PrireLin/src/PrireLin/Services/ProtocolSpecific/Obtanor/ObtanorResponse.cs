/*
 * Base class for responses addressed by a slot byte and an index byte, in addition to the
 * reference handled by TransactionResponseBase. Both ToString and the hash data extend the base's
 * output with the two bytes.
 */
using System;
using System.Collections;
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    [Serializable]
    public abstract class ObtanorResponse : PrireLin.Services.Application.Communication.TransactionManagementService.TransactionResponseBase
    {
        public readonly byte Slot;
        public readonly byte Index;
        protected ObtanorResponse(uint reference, byte slot, byte index)
            : base(reference)
        {
            Slot = slot;
            Index = index;
        }
        public override string ToString()
        {
            return base.ToString() + " Slot: " + Slot + " Index: " + Index;
        }
        #region IPayLoad Members
        /// <summary>
        /// Slot and Index are appended after the fields added by the base class.
        /// </summary>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            base.OnGetHashData(customHashFields);
            customHashFields.Add(Slot);
            customHashFields.Add(Index);
        }
        #endregion
    }
}
