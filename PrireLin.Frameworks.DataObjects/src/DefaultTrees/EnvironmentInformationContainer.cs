/*
 * Groups the data objects that describe the running environment: a modal dialog setting, several
 * path and environment-name strings, a version string and a localized help file name. Every field
 * carries NoConstraints, so none of them declares constraint attributes.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using BasicDataTypes = BrinoLin.BasicDataTypes;
using DataObjects = PrireLin.Frameworks.DataObjects;

namespace PrireLin.Frameworks.DataObjects.DefaultTrees
{
    public class EnvironmentInformationContainer : DataObjectContainerBase
    {
        [NoConstraints]
        public GenericEnumDataObject<EPrivateDialogSetting> ModalDialogSetting;
        [NoConstraints]
        public StringDataObject DeviceApplicationPath;
        [NoConstraints]
        public StringDataObject SharedDataPath;
        [NoConstraints]
        public StringDataObject ResourcesPath;
        [NoConstraints]
        public StringDataObject TechnicalExecutionEnvironmentName;
        [NoConstraints]
        public StringDataObject ApplicationExecutionEnvironmentName;
        [NoConstraints]
        public StringDataObject ExecutionEnvironmentVersion;
        [NoConstraints]
        public LocalizedStringDataObject HelpFileName;
    }
}
