using System;
using System.Collections;
using System.ComponentModel;
using BrinoLin.Services.Application.Communication;

namespace PrireLin.Services.Application.Communication.TransactionManagementService
{
    /**
     * @brief Class for holding transaction reference information
    **/
    [Serializable]
    public abstract class TransactionResponseBase : ConnectionParametersBase
    {
        /// <summary>
        /// Public mutable field. It is the only value added to the hash data, so changing it after
        /// the object is used as a key changes its hash.
        /// </summary>
        public UInt32 Reference;

        /**
         * @brief  Constructor for serialization
         *
         * Constructor for serialization of the class
         * 
        **/
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected TransactionResponseBase()
        {
        }

        /**
         * @brief  Parameterized constructor to initialize <code>TransactionResponseBase</code>
         *
         * Constructor for initialize the class with Reference number assigned for the request
         * 
        **/
        protected TransactionResponseBase(UInt32 reference)
        {
            Reference = reference;
        }

        /**
         * @brief  Overridden method to convert <code>TransactionResponseBase</code> to string value
         * 
         * Converts the class variables as string value and returns the value as string
        **/
        public override String ToString()
        {
            // Example: reference 7 appends " Reference: 7" to the base text.
            return base.ToString() + " Reference: " + Reference;
        }

        /**
       *@brief Retrieves the has code which need to be generated for TransactionResposnsebase
       *@param customHashFields ArrayList of hash fields which need to be appended.
     ***********/
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            // Only Reference is hashed; fields that derived classes add do not count unless they
            // override this too.
            customHashFields.Add(Reference);
        }
    }
}
