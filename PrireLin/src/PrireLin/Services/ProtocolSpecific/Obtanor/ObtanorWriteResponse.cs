/*
 * A write response that carries the reference, slot and index of the request it answers. It adds
 * its own type to the hash data on top of the fields from ObtanorResponse.
 */
using System;
using System.Collections;
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    [Serializable]
    public class ObtanorWriteResponse : ObtanorResponse
    {
        public ObtanorWriteResponse(uint reference, byte slot, byte index)
            : base(reference, slot, index) { }
        /// <summary>
        /// Copies the reference, slot and index from the request, so the response is addressed the
        /// same way.
        /// </summary>
        public ObtanorWriteResponse(ObtanorWriteRequest request)
            : this(request.Reference, request.Slot, request.Index) { }
        #region IPayLoad Members
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            base.OnGetHashData(customHashFields);
            customHashFields.Add(typeof(ObtanorWriteResponse));
        }
        #endregion
    }
}
