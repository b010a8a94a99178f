/*
 * Declares internal device values as typed data objects whose behaviour is set entirely by
 * attributes, since the class has no methods or initialisers. Each field gets a label from the
 * Sk3DeviceModel.Strings resource, with a key, an identifier and default English text. Fields
 * marked only DeviceParameter carry no write attribute. Fields that also have
 * DeviceParameterWritable and DAWritable can be set through data access as well. Device filters
 * sit between raw device data and the exposed type: byte arrays become ASCII strings for the text
 * fields, and a U32 becomes a boolean for the one flag.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Services.Units;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using Zenlavex.Components.DeviceModel.Container;

namespace Zenlavex.Components.DeviceModel.Container
{
    /// <summary>
    /// Public fields are left unassigned here, so any code that reads them relies on the
    /// surrounding data-object framework having populated the container first.
    /// </summary>
    public class OnlineInternalParameters : DataObjectContainerBase
    {
        #region Parameters

        /// <summary>
        /// <para>Firmware ID of the device</para>
        /// <para>This parameter is filled by the DeviceModelCommunicationService</para>
        /// </summary>
        [NoConstraints]
        [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.RefreshAllowed)]
        [ConstantLabel("Sk3DeviceModel.Strings", "FWID", "92f61a29-4acb-4d23-a163-1cd40354c0fe", "Firmware ID", "Fabrikam Internal device model parameter")]
        [DeviceParameter]
        public U32DataObject FWID;

        /// <summary>
        /// Carries the same read-only attribute set as FWID, including the RefreshAllowed context
        /// entry, and differs only in its resource key and label.
        /// </summary>
        [ConstantLabel("Sk3DeviceModel.Strings", "R_FWID", "4ca2a1d5-13af-4478-ab65-3e18da4c9f6d", "R Firmware ID", "Fabrikam Internal device model parameter")]
        [NoConstraints]
        [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.RefreshAllowed)]
        [DeviceParameter]
        public U32DataObject R_FWID;

        /// <summary>
        /// The device holds this flag as a U32 while the container exposes a BooleanDataObject; the
        /// U32ToBoolean filter converts between the two. Together with DX_ALLOWED and the three MBP
        /// values, it is one of the few writable entries here.
        /// </summary>
        [ConstantLabel("Sk3DeviceModel.Strings", "FORCE_BIS_IN_DX", "34d8e633-6f4f-4c90-87bf-10f591cba445", "Force BIS in DX", "Fabrikam Internal device model parameter")]
        [DeviceParameterWritable]
        [ConstantDeviceFilter(typeof(U32ToBoolean))]
        [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.RefreshAllowed)]
        [NoConstraints]
        [DAWritable]
        public BooleanDataObject FORCE_BIS_IN_DX;
        
        /// <summary>
        /// <para> Not a constraint. Setting value allowed since this is a dummy parameter not existing in the device</para>
        /// </summary>
        [ConstantLabel("Sk3DeviceModel.Strings", "DX_ALLOWED", "881052f7-f054-4f0d-a1dc-c25cac9259e1", "DX Allowed Timeout", "Fabrikam Internal device model parameter")]
        [DAWritable]
        [ConstantUnit(UnitEnum.Time)]
        [NoConstraints]
        [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.RefreshAllowed)]
        [DeviceParameterWritable]
        public U32DataObject DX_ALLOWED;

        /// <summary>
        /// <para>Eventpool Level of the device</para>
        /// <para>This parameter is filled by the DeviceModelCommunicationService</para>
        /// </summary>
        [ConstantLabel("Sk3DeviceModel.Strings", "EVENTPOOL_LEVEL", "2fccf132-617e-4ac9-bbe7-dbd24ca2e095", "Eventpool Level", "Fabrikam Internal device model parameter")]
        [DeviceParameter]
        [NoConstraints]
        public U32DataObject EVENTPOOL_LEVEL;

        /// <summary>
        /// Like EVENTPOOL_LEVEL above and the four pool fields below, this field has no RefreshType
        /// context entry, unlike the other entries in this container.
        /// </summary>
        [ConstantLabel("Sk3DeviceModel.Strings", "R_EVENTPOOL_LEVEL", "d9db5034-7748-4fde-a2e8-b42e749238dc", "R Eventpool Level", "Fabrikam Internal device model parameter")]
        [DeviceParameter]
        [NoConstraints]
        public U32DataObject R_EVENTPOOL_LEVEL;

        /// <summary>
        /// A read-only U32 with only a label, DeviceParameter and NoConstraints; it has no unit and
        /// no filter.
        /// </summary>
        [ConstantLabel("Sk3DeviceModel.Strings", "BIS_C2_POOL", "032a576c-dd5d-46e8-9fd2-e89c1060f4af", "BIS C2 Pool", "Fabrikam Internal device model parameter")]
        [DeviceParameter]
        [NoConstraints]
        public U32DataObject BIS_C2_POOL;

        [ConstantLabel("Sk3DeviceModel.Strings", "R_BIS_C2_POOL", "98cf6abf-312c-4033-8fc8-f9f5e146149a", "R BIS C2 Pool", "Fabrikam Internal device model parameter")]
        [DeviceParameter]
        [NoConstraints]
        public U32DataObject R_BIS_C2_POOL;

        /// <summary>
        /// Has the same attribute set as BIS_C2_POOL, listed in a different order, which has no
        /// effect on the attributes applied.
        /// </summary>
        [ConstantLabel("Sk3DeviceModel.Strings", "SIS_C2_POOL", "3c3b3ab7-628b-477a-8d77-ac3e733ccfbe", "SIS C2 Pool", "Fabrikam Internal device model parameter")]
        [NoConstraints]
        [DeviceParameter]
        public U32DataObject SIS_C2_POOL;

        [ConstantLabel("Sk3DeviceModel.Strings", "R_SIS_C2_POOL", "c134f561-163d-4352-804e-bb23259cae89", "R SIS C2 Pool", "Fabrikam Internal device model parameter")]
        [DeviceParameter]
        [NoConstraints]
        public U32DataObject R_SIS_C2_POOL;

        /// <summary>
        /// <para>Compiletime of the device</para>
        /// <para>This parameter is filled by the DeviceModelCommunicationService</para>
        /// </summary>
        [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.RefreshAllowed)]
        [ConstantLabel("Sk3DeviceModel.Strings", "COMPILETIME", "5248fda9-7a80-4ac7-a630-77dd1dbf3b19", "Compiletime", "Fabrikam Internal device model parameter")]
        [NoConstraints]
        [DeviceParameter]
        [ConstantDeviceFilter(typeof(ByteArrayToASCIIString))]
        public StringDataObject COMPILETIME;

        /// <summary>
        /// <para>SVN Revision of the device</para>
        /// <para>This parameter is filled by the DeviceModelCommunicationService</para>
        /// </summary>
        [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.RefreshAllowed)]
        [NoConstraints]
        [DeviceParameter]
        [ConstantLabel("Sk3DeviceModel.Strings", "SVNREVISION", "6c5d41a3-3a05-41c7-8cfa-1219e3ffb1d3", "SVN Revision", "Fabrikam Internal device model parameter")]
        public U32DataObject SVNREVISION;

        /// <summary>
        /// The label text is shortened to fit, so search by the resource key rather than by the
        /// displayed text. Unlike DX_ALLOWED, none of the three MBP values carries a ConstantUnit.
        /// </summary>
        [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.RefreshAllowed)]
        [DeviceParameterWritable]
        [DAWritable]
        [NoConstraints]
        [ConstantLabel("Sk3DeviceModel.Strings", "MBP_DIAGNOSIS_TIMEOUT_PRILOC", "238fd17b-4326-49d2-9af1-e028fd6c08c4", "MBP Diag Timeout Pri/Loc", "Fabrikam Internal device model parameter")]
        public U32DataObject MBP_DIAGNOSIS_TIMEOUT_PRILOC;

        /// <summary>
        /// Its attributes match MBP_DIAGNOSIS_TIMEOUT_PRILOC: it is writable to the device and
        /// through data access, and refresh is allowed.
        /// </summary>
        [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.RefreshAllowed)]
        [NoConstraints]
        [DeviceParameterWritable]
        [ConstantLabel("Sk3DeviceModel.Strings", "MBP_DIAGNOSIS_TIMEOUT_BACKUP", "9a6cd91c-6bb0-4cf2-a1f1-457aca25c08b", "MBP Diag Timeout Bak", "Fabrikam Internal device model parameter")]
        [DAWritable]
        public U32DataObject MBP_DIAGNOSIS_TIMEOUT_BACKUP;

        /// <summary>
        /// Although it is a count, not a timeout, it is declared with the same writable U32
        /// attributes as the two MBP timeouts above.
        /// </summary>
        [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.RefreshAllowed)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DAWritable]
        [ConstantLabel("Sk3DeviceModel.Strings", "MBP_NUM_KILLED_SLAVES", "08da6182-a2d4-4600-a7a6-1763757faffb", "MBP Num Killed Slaves", "Fabrikam Internal device model parameter")]
        public U32DataObject MBP_NUM_KILLED_SLAVES;

        /// <summary>
        /// Raw device bytes pass through ByteArrayToASCIIString, so the StringDataObject holds the
        /// ASCII text and not a byte array.
        /// </summary>
        [ConstantLabel("Sk3DeviceModel.Strings", "PRODUCTION_DATA_1", "3ca6555d-79c0-4eaf-9ff8-558432f79653", "Production Data 1", "Fabrikam Internal device model parameter")]
        [DeviceParameter]
        [NoConstraints]
        [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.RefreshAllowed)]
        [ConstantDeviceFilter(typeof(ByteArrayToASCIIString))]
        public StringDataObject PRODUCTION_DATA_1;

        [ConstantLabel("Sk3DeviceModel.Strings", "PRODUCTION_DATA_2", "a3b794c9-d09f-4cf0-ba45-b974fa80da04", "Production Data 2", "Fabrikam Internal device model parameter")]
        [DeviceParameter]
        [NoConstraints]
        [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.RefreshAllowed)]
        [ConstantDeviceFilter(typeof(ByteArrayToASCIIString))]
        public StringDataObject PRODUCTION_DATA_2;

        /// <summary>
        /// The resource key is HW_REV and not the field name, and the description reads Device
        /// Model Parameter rather than the internal text used above. The value is 16-bit, unlike
        /// the U32 fields.
        /// </summary>
        [ConstantLabel("Sk3DeviceModel.Strings", "HW_REV", "5eb9f8b1-4901-4e60-b728-33229f86e9fb", "Hardware Revision", "Device Model Parameter")]
        [NoConstraints]
        [DeviceParameter]
        [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.RefreshAllowed)]
        public U16DataObject HARDWARE_REVISION;

        /// <summary>
        /// Another 16-bit read-only value, with the same attribute set as HARDWARE_REVISION.
        /// </summary>
        [DeviceParameter]
        [NoConstraints]
        [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.RefreshAllowed)]
        [ConstantLabel("Sk3DeviceModel.Strings", "MANUFACTURER_ID", "3a2b280a-20a9-4ed0-8ece-e2888e783083", "Manufacturer ID", "Device Model Parameter")]
        public U16DataObject MANUFACTURER_ID;

        #endregion
    }
}
