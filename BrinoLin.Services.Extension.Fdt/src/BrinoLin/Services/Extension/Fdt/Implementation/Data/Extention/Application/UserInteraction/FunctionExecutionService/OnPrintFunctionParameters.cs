using System;
using System.Collections;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;

namespace BrinoLin.Services.Extension.Fdt.Implementation.Data.Extention.Application.UserInteraction.FunctionExecutionService
{
    /// <summary>
    /// encapsulates the extension function definition messages
    /// </summary>
    [Serializable]
    public class OnPrintFunctionParameters: FunctionParameters
    {
        /// <summary>
        /// The dataobjectreferencevalue for printing.
        /// </summary>
        private readonly DataObjectReferenceValue _DataObjectReferenceValue;
        

        /// <summary>
        /// Returns the dataObjectReference
        /// </summary>
        public DataObjectReferenceValue DataObjectReferenceValue
        {
            get
            {
                return this._DataObjectReferenceValue;
            }
        }

        /// <summary>
        /// Initializes a new instance of the OnPrintFunctionParameters class.
        /// </summary>
        /// <param name="dataObjectReferenceValue">The dataobjectreferencevalue for printing.</param>
        public OnPrintFunctionParameters(DataObjectReferenceValue dataObjectReferenceValue)
        {
            // A null reference is refused at construction, so the property and the hash data
            // always hold a value.
            DbC.RequireParameterNotNull(this, dataObjectReferenceValue);
            _DataObjectReferenceValue = dataObjectReferenceValue;
        }

        /// <summary>
        /// Implements FinalHashable.OnGetHashData().
        /// </summary>
        /// <param name="customHashFields"> the list to which custom fields are added. </param>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            // Only the data object reference takes part in the hash, so two instances with equal
            // references hash alike.
            customHashFields.Add(this._DataObjectReferenceValue);
        }
    }
}
