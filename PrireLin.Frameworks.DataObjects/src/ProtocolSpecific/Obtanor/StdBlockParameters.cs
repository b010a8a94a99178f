/*
 * Declares the parameters of a standard block as attributed data object fields, and defines two
 * record types that turn their child fields into one byte array and back. Each record overrides
 * RecordDeviceValue: the getter reads every child's DeviceValue and packs it at a fixed offset,
 * and the setter checks the array length and then writes each child in the same order. TARGET_MODE
 * is linked by a path string to the Permitted field of the MODE_BLK record. Children must be set
 * before RecordDeviceValue is used.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.Implementation.Application.Communication;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Infrastructure.Helper;
using DeviceModelCommunicationService = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;


namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
   #region StdBlockParameters
   /// <summary>
   /// The fields below carry no values of their own; all per-field behaviour is set by the
   /// attributes on each one.
   /// </summary>
   [TreenodeCommContext ( "Area", "StdBlock" )]	
   public class StdBlockParameters
      : DataObjectContainerBase
   {
      /// <summary>
      /// BLOCK_OBJECT, MODE_BLK and ALARM_SUM are marked DeviceParameter rather than
      /// DeviceParameterWritable and carry no label, help or refresh attributes here.
      /// </summary>
      [DeviceParameter] public DS_32_DataRecord BLOCK_OBJECT = null;

      /// <summary>
      /// Each DynamicLabel and DynamicHelp takes five strings: a resource namespace, a key, a GUID,
      /// default text and a meta description. When adding a field, copy this pattern with a new key
      /// and a new GUID.
      /// </summary>
      [DeviceParameter, NoConstraints()
      ,DynamicLabel ( "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "StdBlockParameter.ST_REV.Label", "efc28d14-79cd-431c-ae17-ea3344df6ca4", "Static revision", "Label of Standard Block Parameter 'ST_REV' field" )
      ,DynamicHelp ( "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "StdBlockParameter.ST_REV.Help", "a06f65e0-746f-4050-b293-b1716bab3e1c", "Static revision", "Help for Standard Block Parameter 'ST_REV' field" )
      ] public U16DataObject ST_REV = null;

      /// <summary>
      /// The four writable fields share the same Persistent and OnChange RefreshType entries; only
      /// TARGET_MODE adds an enumeration, a device filter and a dependency.
      /// </summary>
      [DeviceParameterWritable] 
      [NoConstraints()]
      [DynamicLabel ( "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "StdBlockParameter.TAG_DESC.Label", "8f17a89c-7b2b-425d-9414-27e67116a878", "Tag", "Label of Standard Block Parameter 'TAG_DESC' field" )]
      [DynamicHelp ( "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "StdBlockParameter.TAG_DESC.Help", "9c749f36-3a20-414e-92eb-8585e1492061", "Tag", "Help for Standard Block Parameter 'TAG_DESC' field" )]
      [Persistent()]
      [ConstantContextEntry ( "RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.OnChange )] 
      public StringDataObject TAG_DESC = null;

      [DeviceParameterWritable] 
      [NoConstraints()]
      [DynamicLabel ( "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "StdBlockParameter.STRATEGY.Label", "a0843a3a-543d-4218-89fd-12daad38cd5b", "Strategy", "Label of Standard Block Parameter 'STRATEGY' field" )]
      [DynamicHelp ( "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "StdBlockParameter.STRATEGY.Help", "5b0d4971-e40c-4efb-93ba-e15f6b78f405", "Strategy", "Help for Standard Block Parameter 'STRATEGY' field" )]
      [Persistent()]
      [ConstantContextEntry ( "RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.OnChange )] 
      public U16DataObject STRATEGY = null;

      [DeviceParameterWritable] 
      [NoConstraints()]
      [DynamicLabel ( "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "StdBlockParameter.ALERT_KEY.Label", "d342cd3c-ab65-4329-9bf8-38d94a5c2a90", "Alert key", "Label of Standard Block Parameter 'ALERT_KEY' field" )]
      [DynamicHelp ( "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "StdBlockParameter.ALERT_KEY.Help", "abab173d-3897-4434-aeb1-a84eac6b919e", "Alert key", "Help for Standard Block Parameter 'ALERT_KEY' field" )]
      [Persistent()]
      [ConstantContextEntry ( "RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.OnChange )] 
      public U8DataObject ALERT_KEY = null;

      /// <summary>
      /// The dependency path "MODE_BLK.Permitted" is matched by name against the MODE_BLK field
      /// below and the Permitted field of DS_37_DataRecord, so renaming either breaks the link. The
      /// enumeration default of 8 is the same value as the default of MODE_BLK.Actual.
      /// </summary>
      [DeviceParameterWritable] 
      [NoConstraints()]
      [DynamicLabel ( "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "StdBlockParameter.TARGET_MODE.Label", "70b5cd45-c444-4c5a-ad5d-a79127bbafa5", "Target Mode", "Label of Standard Block Parameter 'TARGET_MODE' field" )]
      [DynamicHelp ( "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "StdBlockParameter.TARGET_MODE.Help", "65496665-6eef-4326-b95e-21fc7b5f66c9", "Target Mode", "Help for Standard Block Parameter 'TARGET_MODE' field" )]
      [DynamicEnumerationEnum ( typeof ( EBlockMode ) )]
      [DynamicEnumerationDefault ( 8 )]
      [ConstantDeviceFilter ( 0, typeof ( U8ToI32 ) )]
      [Persistent()]
      [ConstantContextEntry ( "RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.OnChange )] 
      [Dependency ( typeof ( EnumListTransformationValueToVisibleDependency ), "MODE_BLK.Permitted" )]
      public NonExtendableEnumerationDataObject TARGET_MODE = null;
      
      /// <summary>
      /// This record packs into three bytes; see DS_37_DataRecord.
      /// </summary>
      [DeviceParameter] public DS_37_DataRecord MODE_BLK = null;
      /// <summary>
      /// This record packs into eight bytes; see DS_42_DataRecord.
      /// </summary>
      [DeviceParameter] public DS_42_DataRecord ALARM_SUM = null;
   }
   #endregion

   #region DS_37_DataRecord
   /// <summary>
   /// DS-37 is three bytes in the order Actual, Permitted, Normal, one byte each.
   /// </summary>
   public class DS_37_DataRecord
      : SimpleRecordDataObjectBase
   {
      /// <summary>
      /// Actual uses a single-choice enumeration, while Permitted and Normal below are bit
      /// enumerations, because those two can hold several modes at once.
      /// </summary>
      [ConstantEnumerationEnum ( typeof ( EBlockMode ) )]
      [DynamicEnumerationDefault ( 8 )]
      [NoConstraints()]
      [DynamicLabel ( "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "StdBlockParameter.MODE_BLK.Actual.Label", "8d575a9f-f7ab-4ff1-aeb6-911f6b369ade", "Actual Mode", "Label of Standard Block Parameter 'MODE_BLK.Actual' field" )]
      [DynamicHelp ( "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "StdBlockParameter.MODE_BLK.Actual.Help", "89a68bd3-e57e-4ae5-8b25-c5d441aa7bfa", "Actual Mode", "Help for Standard Block Parameter 'MODE_BLK.Actual' field" )]
      public NonExtendableEnumerationDataObject Actual = null;  
      
      /// <summary>
      /// A default of 0 means no permitted mode bit is set until the device value arrives.
      /// </summary>
      [NoConstraints()]
      [DynamicBitEnumerationDefault ( 0 )]
      [DynamicLabel ( "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "StdBlockParameter.MODE_BLK.Permitted.Label", "253dd221-4e13-458f-9602-c2a929078bdf", "Permitted Modes", "Label of Standard Block Parameter 'MODE_BLK.Permitted' field" )]
      [DynamicHelp ( "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "StdBlockParameter.MODE_BLK.Permitted.Help", "e9b5658f-facf-4494-8aca-a398e1448eef", "Permitted Modes", "Help for Standard Block Parameter 'MODE_BLK.Permitted' field" )]
      public GenericNonExtendableBitEnumerationDataObject<EBlockMode> Permitted = null;  
      
      /// <summary>
      /// Normal has the same type and default as Permitted and fills the third byte of the record.
      /// </summary>
      [NoConstraints()]
      [DynamicBitEnumerationDefault ( 0 )]
      [DynamicLabel ( "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "StdBlockParameter.MODE_BLK.Normal.Label", "fc29584b-9e47-4b47-b6ce-3903dc9b18b7", "Normal Modes", "Label of Standard Block Parameter 'MODE_BLK.Normal' field" )]
      [DynamicHelp ( "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "StdBlockParameter.MODE_BLK.Normal.Help", "f3bb3086-cc92-443a-ab44-b329a8b21762", "Normal Modes", "Help for Standard Block Parameter 'MODE_BLK.Normal' field" )]
      public GenericNonExtendableBitEnumerationDataObject<EBlockMode> Normal = null;  
      
      #region public override CoDIAValue RecordDeviceValue
      public override CoDIAValue RecordDeviceValue
      {
         get
         {
            // Byte order is fixed at Actual, Permitted, Normal. For example, Actual 8, Permitted
            // 0x88 and Normal 8 pack as [0x08, 0x88, 0x08].
            Byte[] values = new Byte [ 3 ];
            // The cast to Byte keeps only the low 8 bits; a value of 0x108 would be sent as 0x08.
            values [ 0 ] = (Byte) ( Actual.DeviceValue as I32Value ).Value;
            // Permitted's DeviceValue must be a U32Value; any other type makes the "as" cast null
            // and reading .Value throws. Actual is read as an I32Value instead.
            values [ 1 ] = (Byte) ( Permitted.DeviceValue as U32Value ).Value;
            values [ 2 ] = (Byte) ( Normal.DeviceValue as U32Value ).Value;
            return new ByteArrayValue ( values, false );
         }
         set
         {
            // The incoming value must be a ByteArrayValue; any other type makes values null and
            // the length check throws.
            Byte [] values = ( value as ByteArrayValue ).Value;
            // The length check runs before any child is written.
            if ( values.Length != 3 ) DbC.Fail ( this, "DS-37 shall have a size of 3 bytes: " + StringUtils.ArrayToStringBuilder ( values ).ToString() );
            // Each byte widens with no sign extension, so 0xFF becomes 255.
            Actual.DeviceValue = new I32Value ( values [ 0 ] );
            // The value types written here (I32Value for Actual, U32Value for the other two) match
            // the casts in the getter, so changing one side means changing the other.
            Permitted.DeviceValue = new U32Value ( values [ 1 ] );
            Normal.DeviceValue = new U32Value ( values [ 2 ] );
         }
      }
      #endregion
   }
   #endregion

   #region DS_42_DataRecord
   /// <summary>
   /// DS-42 is eight bytes: four 16-bit fields in the order Current, Unacknowledged, Unreported,
   /// Disabled.
   /// </summary>
   public class DS_42_DataRecord
      : SimpleRecordDataObjectBase
   {
      [NoConstraints()]
      [DynamicBitEnumerationDefault ( 0 )]
      public GenericNonExtendableBitEnumerationDataObject<EAlarmSummary> Current = null;  
      
      [NoConstraints()]
      [DynamicBitEnumerationDefault ( 0 )]
      public GenericNonExtendableBitEnumerationDataObject<EAlarmSummary> Unacknowledged = null;
      
      [NoConstraints()]
      [DynamicBitEnumerationDefault ( 0 )]
      public GenericNonExtendableBitEnumerationDataObject<EAlarmSummary> Unreported = null;  
      
      [NoConstraints()]
      [DynamicBitEnumerationDefault ( 0 )]
      public GenericNonExtendableBitEnumerationDataObject<EAlarmSummary> Disabled = null;
      
      #region public override CoDIAValue RecordDeviceValue
      public override CoDIAValue RecordDeviceValue
      {
         get
         {
            // Each field takes two bytes at offsets 0, 2, 4 and 6, giving 8 bytes in total.
            Byte[] valuesAll = new Byte [ 8 ];
            // Reused for each field; each GetBytes call returns a new two-byte array.
            Byte[] valuesBuff;

            // BitConverter uses the machine's byte order, which is little-endian on .NET
            // Framework, so 0x1234 is written as 34 12. The cast to UInt16 drops any bits above
            // 16.
            valuesBuff = BitConverter.GetBytes ( (UInt16) ( Current.DeviceValue as U32Value ).Value );
            // For example, Current 0x0001 fills bytes 0 and 1 with 01 00.
            valuesBuff.CopyTo ( valuesAll, 0 );

            valuesBuff = BitConverter.GetBytes ( (UInt16) ( Unacknowledged.DeviceValue as U32Value ).Value );
            // Unacknowledged 0x0203 would land as 03 02 in bytes 2 and 3.
            valuesBuff.CopyTo ( valuesAll, 2 );

            valuesBuff = BitConverter.GetBytes ( (UInt16) ( Unreported.DeviceValue as U32Value ).Value );
            // Unreported fills bytes 4 and 5.
            valuesBuff.CopyTo ( valuesAll, 4 );

            valuesBuff = BitConverter.GetBytes ( (UInt16) ( Disabled.DeviceValue as U32Value ).Value );
            // Disabled fills the last two bytes, 6 and 7.
            valuesBuff.CopyTo ( valuesAll, 6 );

            return new ByteArrayValue ( valuesAll, false );
         }
         set
         {
            // Any value other than a ByteArrayValue makes values null, so the length check below
            // throws.
            Byte [] values = ( value as ByteArrayValue ).Value;
            // The size is checked before any alarm field is assigned.
            if ( values.Length != 8 ) DbC.Fail ( this, "DS-42 shall have a size of 8 bytes: " + StringUtils.ArrayToStringBuilder ( values ).ToString() );
            // Reads back with the same byte order as the getter, so a get followed by a set
            // returns the same four values.
            Current.DeviceValue = new U32Value ( BitConverter.ToUInt16 ( values, 0 ) );
            // Each offset matches the one the getter writes to, and ToUInt16 reads exactly two
            // bytes from it.
            Unacknowledged.DeviceValue = new U32Value ( BitConverter.ToUInt16 ( values, 2 ) );
            Unreported.DeviceValue = new U32Value ( BitConverter.ToUInt16 ( values, 4 ) );
            // The four fields are written one after another, so listeners on Current may run
            // before Disabled is updated.
            Disabled.DeviceValue = new U32Value ( BitConverter.ToUInt16 ( values, 6 ) );
         }
      }
      #endregion
   }
   #endregion
}
