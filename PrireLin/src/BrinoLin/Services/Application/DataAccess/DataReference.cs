using System;
using System.Collections;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using System.Text;
using System.ComponentModel;
namespace BrinoLin.Services.Application.DataAccess
{
	/// <summary>
	/// Defines a single data object
	/// </summary>
	[Serializable]
	public class DataReference : CustomHashDataServiceParameterBase
	{
        /// <summary>
        /// clientReference
        /// </summary>
		public readonly int ClientReference;

        /// <summary>
        /// object ream name reference
        /// </summary>
        public readonly DataObjectReferenceValue DataObjectReference;

        /// <summary>
        /// Parameterless constructor leaves DataObjectReference null and ClientReference zero; it
        /// is hidden from editors and not meant for normal construction.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DataReference() { }

		/// <summary>
		/// standard constructor
        /// TO check precondition use DataServiceAssertions.ValidDataObjectReference
		/// </summary>
		/// <param name="dataObjectReference">the name of the data object</param>
		/// <param name="clientReference">the reference used later to identifiy the data object</param>
        public DataReference(DataObjectReferenceValue dataObjectReference, int clientReference)
		{
            // Rejects a null reference before any field is set, so a constructed instance always
            // names a data object.
            DbC.RequireParameterNotNull(this,dataObjectReference);

			ClientReference    = clientReference;
			DataObjectReference	   = dataObjectReference;
		}


		public override string ToString()
		{
			StringBuilder s = new StringBuilder();

			s.Append("DataReference:");
			s.Append(" DataObject: " + DataObjectReference);			
			s.Append(" ClientRef: " + ClientReference);
			
			return s.ToString();
		}


		/// <summary>
		/// The hash covers both fields, so the same data object requested under two client
		/// references yields two distinct hashes.
		/// </summary>
		protected override void OnGetHashData( ArrayList customHashFields)
		{
			customHashFields.Add(ClientReference);
			customHashFields.Add(DataObjectReference);
		}
	}	 
}
