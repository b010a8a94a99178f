using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Extension;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Services.Application.Communication
{
  /// <summary>
  /// Abstract base class for connection parameters which is also used internally for safe casts.
  /// </summary>
  [Serializable]
  public abstract class ConnectionParametersBase : CustomHashDataServiceParameterBase
	{
	}
}
