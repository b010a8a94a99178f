using System;
using System.Collections;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using System.Text;

namespace BrinoLin.Services.Application.DataAccess
{
	/// <summary>
	/// Base class for all Service Parameters which hold general data
	/// </summary>
	[Serializable]
	public abstract class DataContainer : CustomHashDataServiceParameterBase	
	{
        /// <summary>
        /// Value
        /// </summary>
        public readonly CoDIAValue Value;

        /// <summary>
        /// ClientReference. (Usually identical with DataReference in Response)
        /// </summary>
        public readonly int ClientReference;

        /// <summary>
        /// Flags may be null; WriteRequestData always passes null here, so code reading Flags must
        /// allow for it.
        /// </summary>
        public readonly IBasicDataObjectFlagsValue Flags;

        public readonly string Name;

        protected DataContainer(
            IBasicDataObjectFlagsValue flags, int clientReference, CoDIAValue value, string name)
		{
            Name = name;
            Flags = flags;
            ClientReference    = clientReference;
            // The value is cloned so later changes to the caller's object do not alter this
            // container or its hash; a null value stays null.
            if( value != null)
            {
			    Value  = (CoDIAValue) value.Clone();
            }
            else
            {
                Value = null;
            }
        }

		public override string ToString()
		{
			StringBuilder s = new StringBuilder();       
			s.Append("ClientReference: ");
			s.Append(ClientReference);
			s.Append(", Value: ");
			s.Append(Value);
			s.Append(", Flags: ");
			s.Append(Flags);
			
			return s.ToString();
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
            // normally we would use value.Hash, however,
            // the 'Hash'-createrTime is not well defined (when it is
            // calculated), therefore we use a deep hashing of the value
            customHashFields.Add(Value); 
            // Value, Flags and ClientReference together form the hash, so two containers with
            // equal values but different references hash differently.
            customHashFields.Add(Flags);
		    customHashFields.Add(ClientReference);
		}
	}
}
