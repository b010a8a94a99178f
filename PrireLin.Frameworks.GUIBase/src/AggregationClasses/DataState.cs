using System;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.GUIBase.AggregationClasses
{
    /// <summary>
    /// This is an enumeration containing the possible DataState types for
    /// objects.
    /// </summary>
    /// <category>Codia .NET: Frameworks.GUIBase</category>
    [Flags]
    public enum DataState : int
    {
        /// <summary>
        /// Everything is normal. Data is editable.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        Normal = 1,
        /// <summary>
        /// Object is read only.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        ReadOnly = 2,
        /// <summary>
        /// Object is gone into simulation.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        Simulation = 4,
        /// <summary>
        /// Object is not valid.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        NotValid = 8,
    }
}
