using System;
using System.Collections;
using System.ComponentModel;
using BrinoLin.Services.Application.Communication;

namespace PrireLin.Services.Application.Communication.TransactionManagementService
{
    /// <summary>
    /// Base class of a transaction request. <see cref="Reference"/> ties the request to its
    /// <see cref="TransactionResponseBase"/>; <see cref="MayFail"/> tells whether an error response
    /// to this request is expected and must not abort the connection.
    /// </summary>
    [Serializable]
    public abstract class TransactionRequestBase : ConnectionParametersBase, ICloneable
    {
        /// <summary>
        /// Reference number of the request; the response carries the same number.
        /// </summary>
        public UInt32 Reference;

        /// <summary>
        /// True when an error response to this request is acceptable.
        /// </summary>
        public bool MayFail;

        /// <summary>
        /// Constructor for serialization and for requests without reference.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected TransactionRequestBase()
        {
        }

        /// <summary>
        /// Creates a request with the given reference number.
        /// </summary>
        protected TransactionRequestBase(UInt32 reference, bool mayFail)
        {
            Reference = reference;
            MayFail = mayFail;
        }

        /// <summary>
        /// A copy of the request (e.g. to hand the requests of a transaction batch on without sharing them).
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        public override String ToString()
        {
            return base.ToString() + " Reference: " + Reference + " MayFail: " + MayFail;
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(Reference);
            customHashFields.Add(MayFail);
        }
    }
}
