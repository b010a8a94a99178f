/*
 * Maps a 20-byte device record onto fifteen data objects and back. The RecordDeviceValue getter
 * writes each field at a fixed offset, single bytes directly and 16-bit values through
 * BitShifter.SetBytesBE, and the setter reads the same offsets back with WordFromBEArray. Getter
 * and setter must keep identical offsets, so that a value read out and written back lands in the
 * same fields.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using BrinoLin.BasicDataTypes;
using PrireLin.Infrastructure.Helper;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
	public class DS_32_DataRecord : SimpleRecordDataObjectBase
	{
		/// <summary>
		/// Field order here matches the byte order of the record, from Reserved at offset 0 to
		/// Number_of_Views at offset 19.
		/// </summary>
		[NoConstraints]
		public U8DataObject Reserved;

		[NoConstraints]
		public U8DataObject Block_object;

		[NoConstraints]
		public U8DataObject Parent_Class;

		[NoConstraints]
		public U8DataObject Class;

		[NoConstraints]
		public U16DataObject Dev_Rev;

		[NoConstraints]
		public U16DataObject Dev_Rev_Comp;

		[NoConstraints]
		public U16DataObject DD_Revision;

		[NoConstraints]
		public U8DataObject Profile_Class;

		[NoConstraints]
		public U8DataObject Profile_Flags;

		[NoConstraints]
		public U8DataObject Profile_Revision_Major;

		[NoConstraints]
		public U8DataObject Profile_Revision_Minor;

		[NoConstraints]
		public U8DataObject Execution_Time;

		[NoConstraints]
		public U16DataObject Number_of_Parameters;

		[NoConstraints]
		public U16DataObject Address_of_View_1;

		[NoConstraints]
		public U8DataObject Number_of_Views;

		#region IPersistenceSerializer Members

		public override CoDIAValue RecordDeviceValue
		{
			get
			{
				// Ten 8-bit fields and five 16-bit fields give 10 + 5 × 2 = 20 bytes; the array
				// size and the setter's length check both depend on this sum.
				byte[] ret_Val = new byte[20];
				// first bytes
				ret_Val[0] = ((U8Value) Reserved.DeviceValue).Value;
				ret_Val[1] = ((U8Value) Block_object.DeviceValue).Value;
				ret_Val[2] = ((U8Value) Parent_Class.DeviceValue).Value;
				ret_Val[3] = ((U8Value) Class.DeviceValue).Value;
				// Offsets 4, 6 and 8 each take two bytes, so offset 10 is the next free byte.
				BitShifter.SetBytesBE(((U16Value) Dev_Rev.DeviceValue).Value, ret_Val, 4);
				BitShifter.SetBytesBE(((U16Value) Dev_Rev_Comp.DeviceValue).Value, ret_Val, 6);
				BitShifter.SetBytesBE(((U16Value) DD_Revision.DeviceValue).Value, ret_Val, 8);
				ret_Val[10] = ((U8Value) Profile_Class.DeviceValue).Value;
				ret_Val[11] = ((U8Value) Profile_Flags.DeviceValue).Value;
				ret_Val[12] = ((U8Value) Profile_Revision_Major.DeviceValue).Value;
				ret_Val[13] = ((U8Value) Profile_Revision_Minor.DeviceValue).Value;
				ret_Val[14] = ((U8Value) Execution_Time.DeviceValue).Value;
				// Execution_Time at offset 14 pushes the next words onto odd offsets:
				// Number_of_Parameters fills 15 and 16, Address_of_View_1 fills 17 and 18, and
				// Number_of_Views ends at 19.
				BitShifter.SetBytesBE(((U16Value) Number_of_Parameters.DeviceValue).Value, ret_Val, 15);
				BitShifter.SetBytesBE(((U16Value) Address_of_View_1.DeviceValue).Value, ret_Val, 17);
				ret_Val[19] = ((U8Value) Number_of_Views.DeviceValue).Value; 

				return new ByteArrayValue(ret_Val, false);
			}
			set
			{
				byte[] inData = (value as ByteArrayValue).Value;

				// check length
				if (inData.Length != 20)
					DbC.Fail(this, "DS-32 shall have a size of 20 bytes: " + StringUtils.ArrayToStringBuilder(inData));

				// Each field is replaced with a new value object built from the bytes at the same
				// offsets the getter uses.
				Reserved.DeviceValue = new U8Value(inData[0]);
				Block_object.DeviceValue = new U8Value(inData[1]);
				Parent_Class.DeviceValue = new U8Value(inData[2]);
				Class.DeviceValue = new U8Value(inData[3]);
				Dev_Rev.DeviceValue = new U16Value(BitShifter.WordFromBEArray(inData,4));
				Dev_Rev_Comp.DeviceValue = new U16Value(BitShifter.WordFromBEArray(inData, 6));
				DD_Revision.DeviceValue = new U16Value(BitShifter.WordFromBEArray(inData, 8));
				Profile_Class.DeviceValue = new U8Value(inData[10]);
				Profile_Flags.DeviceValue = new U8Value(inData[11]);
				Profile_Revision_Major.DeviceValue = new U8Value(inData[12]);
				Profile_Revision_Minor.DeviceValue = new U8Value(inData[13]);
				Execution_Time.DeviceValue = new U8Value(inData[14]);
				Number_of_Parameters.DeviceValue = new U16Value(BitShifter.WordFromBEArray(inData, 15));
				Address_of_View_1.DeviceValue = new U16Value(BitShifter.WordFromBEArray(inData, 17));
				Number_of_Views.DeviceValue = new U8Value(inData[19]);
			}
		}

		#endregion
	}
}
