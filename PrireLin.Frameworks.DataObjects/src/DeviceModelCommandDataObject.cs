/*
 * A command data object that reuses CommandDataObject's static template and opts out of session
 * management once its prototype is built. It also clears the session-modified flag on each
 * SetVariantValue call. The parameterless constructor starts from CommandValue.DefaultInstance.
 */
namespace PrireLin.Frameworks.DataObjects
{
    using PrireLin.DataTypes;
    using PrireLin.Frameworks.DataObjects.Framework;

    public sealed class DeviceModelCommandDataObject : CommandDataObjectBase
    {
        /// <summary>
        /// Default Constructor used by reflection for instantiation.
        /// </summary>
        public DeviceModelCommandDataObject()
        {
            _value = CommandValue.DefaultInstance;
        }

        public DeviceModelCommandDataObject(Command value)
            : base(value)
        {
        }

        public override DataObjectTemplate StaticTemplate
        {
            get { return GetStaticTemplate; }
        }

        public static new DataObjectTemplate GetStaticTemplate
        {
            get { return CommandDataObject.GetStaticTemplate; }
        }

        public override void PrototypeCreationFinished()
        {
            base.PrototypeCreationFinished();

            // These are set after the base call, so they replace whatever the base set for these
            // two properties.
            this.BypassSessionManagement = true;
            this.FreezeBeforeWrite = false;            
        }

        protected internal override void SetVariantValue(BrinoLin.BasicDataTypes.CoDIAValue value, EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset)
        {
            // SessionModified is added to the caller's reset flags, so a write never leaves this
            // object marked session-modified.
            base.SetVariantValue(value, flagsToSet, flagsToReset | EDataObjectFlags.SessionModified);
        }
    }
}
