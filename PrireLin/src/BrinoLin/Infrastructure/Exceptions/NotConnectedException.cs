using System;
using System.Runtime.Serialization;

namespace BrinoLin.Infrastructure.Exceptions
{
  /// <summary>
  /// The application server answers an open-port request with this exception when the requested
  /// port is marked as not connected (which is fine for an optional required service).
  /// </summary>
  [Serializable]
  public class NotConnectedException : ApplicationServerException
  {
    public NotConnectedException() : base()
    {
    }

    public NotConnectedException(string message) : base(message)
    {
    }

    protected NotConnectedException(SerializationInfo info, StreamingContext context) :
      base(info, context)
    {
    }
  }
}
