using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Abstract generic base for Integer like numeric data objects
    /// </summary>
    abstract public class Integer: Numeric
    {
    }
}
