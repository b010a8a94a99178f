/*
 * Abstract IFilter base. Subclasses supply Forward and Reverse, each mapping one CoDIAValue to
 * another, along with the input and output types; Check does nothing unless a subclass overrides
 * it.
 */
using System;
using System.Globalization; // for NumberFormatInfo
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Frameworks.DataObjects.Framework
{
  #region FilterBase

  public abstract class FilterBase : IFilter
  {
    #region Abstract Methods

    public abstract CoDIAValue Forward(CoDIAValue value);

    public abstract CoDIAValue Reverse(CoDIAValue value);

    #endregion

    #region IFilter Members

    public abstract Type InputType { get; }

    public abstract Type OutputType { get; }

    /// <summary>
    /// An empty default, so a filter with nothing to validate needs no override.
    /// </summary>
    public virtual void Check()
    {
    }

    #endregion
  }

  #endregion
}
