/*
 * Produces the same cycle-time display as BiChannelMeasurementCycleTimeDependency. Because
 * ConstantlyOnSupported is false, a single selected channel shows its on-time in seconds instead
 * of the constantly-on label.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
 
using PrireLin;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using PrireLin.DataTypes;
using PrireLin.Services;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Infrastructure.Helper;


namespace Caltevia.DeviceModel.DataObjects
{
    public class BiChannelMeasurementCycleTime2Dependency : BiChannelMeasurementCycleTimeDependency
    {
        protected override bool ConstantlyOnSupported
        {
            get { return false; }
        }
    }
}
