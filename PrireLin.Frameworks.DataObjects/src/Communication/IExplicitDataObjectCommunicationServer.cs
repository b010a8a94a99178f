/*
 * Declares the server side of explicit data-object communication. Every request method takes a
 * SequenceContext first. Reads and writes each come in a single-object form and a multiple-object
 * form. The multiple forms also carry an integer client reference and an array of data objects.
 * The multiple device-value read also passes an array of IDictionary contexts.
 */
using System.Collections.Generic;
using BrinoLin.Services.AbstractService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using PrireLin.Frameworks.DataObjects.Framework;
using System.ComponentModel;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.Communication
{
	public interface IExplicitDataObjectCommunicationServer : IAbstractServer
	{
		void Sequence_ReadDataObjectRequest( SequenceContext context, IDataObjectBase dataObject );
		void Sequence_ReadMultipleDataObjectsRequest( SequenceContext context, int clientRef, IDataObjectBase[] dataObjects );
		void Sequence_ReadDataObjectDeviceValueRequest( SequenceContext context, IDataObjectBase dataObject );
		void Sequence_ReadMultipleDataObjectDeviceValuesRequest( SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, System.Collections.IDictionary[] contexts );
		void Sequence_WriteDataObjectRequest( SequenceContext context, IDataObjectBase dataObject );
		void Sequence_WriteMultipleDataObjectsRequest( SequenceContext context, int clientRef, IDataObjectBase[] dataObjects );
		/// <summary>
		/// EditorBrowsable set to Never hides the following value-write overload from IntelliSense
		/// listings, but code can still call it.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		void Sequence_WriteMultipleDataObjectValuesRequest( SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, CoDIAValue[] values );
		void Sequence_MonitoredParametersInvalidRequest( SequenceContext context, IDataObjectBase[] dataObjects );
	}
}
