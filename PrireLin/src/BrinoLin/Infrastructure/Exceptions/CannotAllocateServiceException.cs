using System;
using System.Runtime.Serialization;

namespace BrinoLin.Infrastructure.Exceptions
{
  /// <summary>
  /// An application module answers a get-service request with this exception when its service
  /// provider returned no service.
  /// </summary>
  [Serializable]
  public class CannotAllocateServiceException : ApplicationModuleException
  {
    public CannotAllocateServiceException(string message) : base(message)
    {
    }

    protected CannotAllocateServiceException(SerializationInfo info, StreamingContext context) :
      base(info, context)
    {
    }
  }
}
