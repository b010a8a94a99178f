/*
 * Declares the result types that service clients return after reading or writing data objects.
 * DataObjectValue pairs one data object with a value and a result for that object. Each response
 * class passes the request id and overall result to ServiceClientBaseData and adds the objects,
 * values or client reference of the request. The device-value responses add no members of their
 * own and only give reads of device values a distinct type.
 */
using System;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Implementation.Clients;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Logging;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.DataObjects.Communication
{
  public class DataObjectValue
  {
    public IDataObjectBase DataObject { get; private set; }
    public CoDIAValue Value { get; private set; }
    public CoDIAException Result { get; private set; }
    /// <summary>
    /// Without an explicit result, the pair is marked CoDIAException.Success.
    /// </summary>
    public DataObjectValue(IDataObjectBase dataObject, CoDIAValue value) : this(dataObject, value, CoDIAException.Success) { }
    public DataObjectValue(IDataObjectBase dataObject, CoDIAValue value, CoDIAException result)
    {
      DataObject = dataObject;
      Value = value;
      Result = result;
    }
  }

  public class ExplicitDataObjectCommunicationClientData
  {
    /// <summary>
    /// The private constructor stops the outer class from being instantiated from outside, so it
    /// only groups the nested response types.
    /// </summary>
    private ExplicitDataObjectCommunicationClientData() { }

    public class ReadMultipleDataObjectsResponse : ServiceClientBaseData
    {
      public readonly DataObjectValue[] DataObjectValues;
      /// <summary>
      /// Copied unchanged from the constructor argument into the response, alongside the per-object
      /// values.
      /// </summary>
      public readonly Int32 ClientRef;
      public ReadMultipleDataObjectsResponse(Int32 requestId, CoDIAException result, Int32 clientRef, DataObjectValue[] dataObjectValues) : base(requestId, result)
      {
        ClientRef = clientRef;
        DataObjectValues = dataObjectValues;
      }
    }

    public class ReadMultipleDataObjectDeviceValuesResponse : ReadMultipleDataObjectsResponse
    {
      /// <summary>
      /// Passes every argument straight to ReadMultipleDataObjectsResponse; only the type differs.
      /// </summary>
      public ReadMultipleDataObjectDeviceValuesResponse(Int32 requestId, CoDIAException result, Int32 clientRef, DataObjectValue[] dataObjectValues)
        : base(requestId, result, clientRef, dataObjectValues)
      {
      }
    }

    public class ReadDataObjectResponse : ServiceClientBaseData
    {
      public readonly IDataObjectBase DataObject;
      public readonly CoDIAValue Value;

      public ReadDataObjectResponse(Int32 requestId, CoDIAException result, IDataObjectBase dataObject, CoDIAValue value)
        : base(requestId, result)
      {
        DataObject = dataObject;
        Value = value;
      }
    }

    public class ReadDataObjectDeviceValueResponse : ReadDataObjectResponse
    {
      public ReadDataObjectDeviceValueResponse(Int32 requestId, CoDIAException result, IDataObjectBase dataObject, CoDIAValue value)
        : base(requestId, result, dataObject, value)
      {
      }
    }

    public class WriteMultipleDataObjectsResponse : ServiceClientBaseData
    {
      public readonly IDataObjectBase[] DataObjects;
      public readonly Int32 ClientRef;
      public WriteMultipleDataObjectsResponse(Int32 requestId, CoDIAException result, Int32 clientRef, IDataObjectBase[] dataObjects) : base(requestId, result)
      {
        ClientRef = clientRef;
        DataObjects = dataObjects;
      }
    }

    public class WriteDataObjectResponse : ServiceClientBaseData
    {
      public readonly IDataObjectBase DataObject;
      public WriteDataObjectResponse(Int32 requestId, CoDIAException result, IDataObjectBase dataObject) : base(requestId, result)
      {
        DataObject = dataObject;
      }
    }

    /// <summary>
    /// Carries only the request id and the result, with no data objects.
    /// </summary>
    public class MonitoredParametersInvalidResponse : ServiceClientBaseData
    {
      public MonitoredParametersInvalidResponse(Int32 requestId, CoDIAException result) : base(requestId, result) { }
    }
  }
}
