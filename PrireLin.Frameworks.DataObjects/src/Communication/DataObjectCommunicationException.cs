/*
 * Abstract, serializable base for data object communication exceptions, deriving from
 * CoDIAException; its protected constructors only pass the message, inner exception or
 * serialization data on to the base class.
 */
using System;
using System.Runtime.Serialization;
using BrinoLin.Infrastructure.Exceptions;

namespace PrireLin.Frameworks.DataObjects.Communication
{
    [Serializable]
    public abstract class DataObjectCommunicationException 
        : CoDIAException
    {
        #region Constructors
        
        protected DataObjectCommunicationException() : base()
        {
        }

		protected DataObjectCommunicationException(string msg) : base(msg)
		{
		}
		
		protected DataObjectCommunicationException(string msg, Exception inner) 
			: base(msg, inner)
		{
		}

		/// <summary>
		/// Serialization constructor, used when a serialized instance is deserialized.
		/// </summary>
		protected DataObjectCommunicationException(
			SerializationInfo si,
			StreamingContext sc
			) : base(si, sc)
		{
		}
        #endregion
    }
}
