/*
 * Packs and unpacks a 50-byte diagnostic event switch record. Bytes 0–47 each combine two 4-bit
 * fields from one of the 48 Diag_Status_Link entries. Byte 48 carries Slot and byte 49 carries
 * Index.
 */
using System;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
	public class DiagEventSwitchRecord : ComplexRecordDataObjectBase
	{
		#region Record

		public override CoDIAValue RecordDeviceValue
		{
			get
			{
				byte[] value = new byte[50];
				
				// series of 4 bits to a byte, each array element is 1 byte long
				
				for(int i = 0; i < 48; i++)
				{
				// Diagnosis goes into the high nibble and Status into the low one, and the masks
				// drop any bits above four; for example, Diagnosis 3 and Status 5 give 0x35.
				value[i] = (byte)(((Diag_Status_Links[i].Diagnosis.DeviceValue as I32Value).Value << 4) & (0xF0) 
					| (((Diag_Status_Links[i].Status.DeviceValue as I32Value).Value)&(0x0F)));
				}
				value[48] = (byte)(Slot.DeviceValue as U8Value).Value;
				value[49] = (byte)(Index.DeviceValue as U8Value).Value;
				return new ByteArrayValue(value, false);
			}
			set
			{
				byte[] recordValue = (value as ByteArrayValue).Value;
				// The setter accepts only exactly 50 bytes; the getter relies on all 48 links and
				// both byte fields already holding values.
				DbC.Ensure(this, recordValue.Length==50,"DiagEventSwitch record shall have a size of 50 bytes.");
				for(int i = 0; i < 48; i++)
				{
					// Inverse of the getter: 0x35 gives Status 5 and Diagnosis 3.
					Diag_Status_Links[i].Status.DeviceValue = new I32Value((recordValue[i]& 0x0F));
					Diag_Status_Links[i].Diagnosis.DeviceValue = new I32Value((recordValue[i]& 0xF0) >> 4);					
				}
				Slot.DeviceValue = new U8Value(recordValue[48]);
				Index.DeviceValue = new U8Value(recordValue[49]);
			}
		}

		#endregion

		#region Sub Datarecord

		/// <summary>
		/// The 48 here must match the loop bounds and byte offsets in RecordDeviceValue; changing
		/// one without the others breaks the 50-byte layout.
		/// </summary>
		[DataObjectContainerArray(48)]
		public Diag_Status_Link [] Diag_Status_Links = null;			
		[NoConstraints]
		public U8DataObject Slot = null;
		[NoConstraints]
		public U8DataObject Index = null;
		#endregion
	}
}
