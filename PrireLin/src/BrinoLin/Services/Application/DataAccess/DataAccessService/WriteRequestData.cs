using System;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;


namespace BrinoLin.Services.Application.DataAccess.DataAccessService
{
	/// <summary>
	/// DataObject for DataAccessService.WriteDataObjectsRequest
	/// </summary>
	[Serializable]
	public class WriteRequestData : DataContainer
	{
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// reference of the data object which should be written
        /// </summary>
        public readonly DataObjectReferenceValue DataObjectReference;

        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// constructor using the default name "Write request"
        /// </summary>
        /// <param name="dataObjectReference"></param>
        /// <param name="clientReference"></param>
        /// <param name="value"></param>
        public WriteRequestData(
            DataObjectReferenceValue dataObjectReference,
            int clientReference, 
            CoDIAValue value
            ):
            this(dataObjectReference,clientReference,value,"Write request")
        {
        }

        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// standard constructor
        /// To check precondition you may use the singleton in 
        /// DataServiceAssertions.ValidDataObjectReference to check the validity
        /// of the input data 
        /// </summary>
        /// <param name="dataObjectReference"> the DataObject-name which should be
        /// changed, and which is transfered for consitency checks </param>
        /// <param name="clientReference">a refernce transfered to identify one seletected
        /// DataObject </param>
        /// <param name="value"> the new data for this dataobject</param>
        /// <param name="name">unqiue name also transfered for consitency checks</param>
        public WriteRequestData(
            DataObjectReferenceValue dataObjectReference, 
            int clientReference, 
            CoDIAValue value, 
            string name):
            base(null,
                clientReference,
                value,
                name)
        {
            // Checked after the base constructor has already cloned the value, so a null reference
            // fails only once that work is done.
            DbC.RequireParameterNotNull(this,dataObjectReference);

            // Write requests carry their own object reference because the base container holds no
            // reference of its own.
            DataObjectReference  = dataObjectReference;
        }
        /*---------------------------------------------------------------------------*/
        protected override void OnGetHashData(System.Collections.ArrayList customHashFields)
        {
            // The reference is added before the base fields, so the hash order here is reference,
            // value, flags, client reference.
            customHashFields.Add(DataObjectReference);
            base.OnGetHashData(customHashFields);
        }
        /*---------------------------------------------------------------------------*/
    }
}
