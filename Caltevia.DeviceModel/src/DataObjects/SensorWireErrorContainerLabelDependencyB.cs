/*
 * Chooses the label for a sensor wire error entry from a mode argument. When the argument's value
 * is 1, the generic "Sensor wire error" text is used; any other value selects the "Sensor B wire
 * error" text. Each label is built from a resource name, key, identifier and fallback text.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
 
using PrireLin;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using PrireLin.DataTypes;
using PrireLin.Services;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Units;


namespace Caltevia.DeviceModel.DataObjects
{
    class SensorWireErrorContainerLabelDependencyB : ArgumentListeningDependencyBase<LocalizedStringDataObject, NonExtendableEnumerationDataObject>
    {
        public override void Calculate(object sender)
        {
            // Argument1 is read through a cast to I32DataObject; the cast throws
            // InvalidCastException if the object is not of that type.
            if (((I32DataObject)Argument1).Value == 1)
            {
                TargetObject.Value = new LocalizedStringValue(@"Caltevia.DeviceModel.Strings", @"PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_Cx_SENSOR_B_EL_ERROR.LabelBiMode", @"aef721b7-5aac-4985-be72-6bf93700f06d",@"Sensor wire error", @".");
            }
            else
            {
                TargetObject.Value = new LocalizedStringValue(@"Caltevia.DeviceModel.Strings", @"PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_Cx_SENSOR_B_EL_ERROR.Label", @"ce6f62ef-6b16-449d-9f62-83d69ebdbf3e",@"Sensor B wire error", @".");
            }
            
        }
    }
}
