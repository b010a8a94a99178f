/*
 * Turns a raw slave diagnosis byte value into typed data objects and back. The RecordDeviceValue
 * setter drops a 4-byte prefix and keeps the rest in DiagnosisBytes. When at least 6 bytes remain,
 * it splits the first six into station status, master address and ident number fields, then walks
 * the following blocks looking for a PA profile diagnosis block. Each bit enumeration field is
 * filled by masking its source with one of the private constants, and is marked applicable only
 * when the masked result is nonzero. The getter returns only DiagnosisBytes, so it yields the
 * bytes without the prefix.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PnpbDtm.DeviceModel.Structure
{
    public class SlaveDiagRecord : SimpleRecordDataObjectBase
    {
        #region Private constants

        /// <summary>
        /// StationStatus1_Diag_Mask and StationStatus1_Status_Mask share no bits, so byte 0 is
        /// split between two fields; for example 0x5F gives 0x5D to the first and 0x02 to the
        /// second.
        /// </summary>
        private const UInt32 StationStatus1_Diag_Mask   = 0x5D;
        private const UInt32 StationStatus1_Status_Mask = 0x02;
        private const UInt32 StationStatus2_Status_Mask = 0x0B;
        private const UInt32 StationStatus3_Status_Mask = 0x80;
        /// <summary>
        /// These two masks are exact complements: 0x000B2000 | 0xFFF4DFFF is 0xFFFFFFFF with no
        /// overlap, so every bit of the PA profile diagnosis word lands in exactly one of the two
        /// fields.
        /// </summary>
        private const UInt32 PAProfileDiagnosis_Diag_Mask = 0xB2000;
        private const UInt32 PAProfileDiagnosis_Status_Mask = 0xFFF4DFFF;

        #endregion

        #region Public data objects

        [ConstantBitEnumerationDefaultAttribute(0)]
        [NoConstraints]
        [IsNotApplicable]
        [ConstantBitEnumerationEnum(typeof (EDiagnosis_StationStatus1), StationStatus1_Diag_Mask)]
        public NonExtendableBitEnumerationDataObject StationStatus1_Diag;

        [NoConstraints]
        [ConstantBitEnumerationDefaultAttribute(0)]
        [ConstantBitEnumerationEnum(typeof (EDiagnosis_StationStatus1), StationStatus1_Status_Mask)]
        [IsNotApplicable]
        public NonExtendableBitEnumerationDataObject StationStatus1_Status;

        [NoConstraints]
        [ConstantBitEnumerationDefaultAttribute(0)]
        [ConstantBitEnumerationEnum(typeof (EDiagnosis_StationStatus2), StationStatus2_Status_Mask)]
        [IsNotApplicable]
        public NonExtendableBitEnumerationDataObject StationStatus2;

        [ConstantBitEnumerationDefaultAttribute(0)]
        [NoConstraints]
        [ConstantBitEnumerationEnum(typeof (EDiagnosis_StationStatus3), StationStatus3_Status_Mask)]
        [IsNotApplicable]
        public NonExtendableBitEnumerationDataObject StationStatus3;

        /// <summary>
        /// Stays 255 until a value with at least 6 bytes after the prefix sets it from byte 3.
        /// </summary>
        [ConstantU8Default(255)]
        [NoConstraints]
        public U8DataObject MasterAddress;

        [ConstantU16Default(0)]
        [NoConstraints]
        public U16DataObject IdentNumber;

        #region Additional diagnosis records

        [ConstantBitEnumerationDefaultAttribute(0)]
        [NoConstraints]
        [ConstantBitEnumerationEnum(typeof (EDiagnosis_PAProfile), PAProfileDiagnosis_Diag_Mask)]
        [IsNotApplicable]
        public NonExtendableBitEnumerationDataObject PAProfileDiagnosis_Diag;

        [NoConstraints]
        [ConstantBitEnumerationDefaultAttribute(0)]
        [ConstantBitEnumerationEnum(typeof (EDiagnosis_PAProfile), PAProfileDiagnosis_Status_Mask)]
        [IsNotApplicable]
        public NonExtendableBitEnumerationDataObject PAProfileDiagnosis_Status;

        #endregion

        /// <summary>
        /// Holds the received value minus its 4-byte prefix, and is the only source the getter
        /// reads.
        /// </summary>
        [NoConstraints]
        public ByteArrayDataObject DiagnosisBytes;

        #region Record value transfer methods

        public override CoDIAValue RecordDeviceValue
        {
            get { return new ByteArrayValue(DiagnosisBytes.Value, false); }
            set
            {
                ByteArrayValue recordValue = value as ByteArrayValue;
                // The setter accepts only a ByteArrayValue and at least 4 bytes, since those first
                // 4 bytes are skipped below.
                DbC.Assert(this, recordValue != null, "Unexpected data type received!");
                
                DbC.Assert(this, recordValue.Value.Length >= 4,
                           "Diagnosis data value length underruns expected minimum length!");

                // store diagnosis data
                
                Byte[] diagnosisArray = new Byte[recordValue.Value.Length - 4];
                // For a 10-byte input the copy takes bytes 4 to 9, leaving 6 bytes: exactly the
                // header, with no room for further blocks. A 4-byte input leaves an empty array.
                Array.Copy(recordValue.Value, 4, diagnosisArray, 0, recordValue.Value.Length - 4);
                DiagnosisBytes.DeviceValue = new ByteArrayValue(diagnosisArray, false);

                // With fewer than 6 bytes only DiagnosisBytes changes; every other field keeps its
                // previous value.
                if (diagnosisArray.Length >= 6)
                {

                    StationStatus1_Diag.DeviceValue = new U32Value((uint)(diagnosisArray[0] & StationStatus1_Diag_Mask));
                    // A field counts as applicable only when at least one of its masked bits is
                    // set, so an all-clear status is hidden.
                    StationStatus1_Diag.IsApplicable = (StationStatus1_Diag.Value != 0);

                    StationStatus1_Status.DeviceValue = new U32Value((uint)(diagnosisArray[0] & StationStatus1_Status_Mask));
                    StationStatus1_Status.IsApplicable = (StationStatus1_Status.Value != 0);


                    StationStatus2.DeviceValue = new U32Value((uint)(diagnosisArray[1] & StationStatus2_Status_Mask));
                    StationStatus2.IsApplicable = (StationStatus2.Value != 0);

                    StationStatus3.DeviceValue = new U32Value((uint)(diagnosisArray[2] & StationStatus3_Status_Mask));
                    StationStatus3.IsApplicable = (StationStatus3.Value != 0);


                    MasterAddress.DeviceValue = new U8Value((byte)diagnosisArray[3]);

                    // Bytes 4 and 5 form a big-endian value: 0x80 followed by 0x5A gives 0x805A.
                    IdentNumber.DeviceValue = new U16Value((ushort)((diagnosisArray[4] << 8) | diagnosisArray[5]));


                    // parse additional diagnosis records

                    ObtanorHelper.DiagnosisBlock foundDiagnosisBlock = null;
                    if (diagnosisArray.Length > 6)
                    {
                        // Each parsed block's Size moves the offset to the start of the next
                        // block. The loop stops at the first PA profile block or when TryParse
                        // reports no further block.
                        for (int offset = 6; // skip standard header
                             ObtanorHelper.DiagnosisBlock.TryParse(diagnosisArray, offset, out foundDiagnosisBlock);
                             offset += foundDiagnosisBlock.Size)
                            if (foundDiagnosisBlock is ObtanorHelper.DiagnosisBlockPAProfileDiagnosis) break;
                    }

                    // A non-null block is read as a PA profile diagnosis block, and its Diagnosis
                    // word is split by the two complementary masks.
                    if (foundDiagnosisBlock != null)
                    {
                        PAProfileDiagnosis_Diag.DeviceValue =
                            new U32Value((uint)(
                                        ((ObtanorHelper.DiagnosisBlockPAProfileDiagnosis)foundDiagnosisBlock)
                                        .Diagnosis & PAProfileDiagnosis_Diag_Mask));
                        PAProfileDiagnosis_Diag.IsApplicable = (PAProfileDiagnosis_Diag.Value != 0);
                        PAProfileDiagnosis_Status.DeviceValue =
                            new U32Value((uint)(
                                        ((ObtanorHelper.DiagnosisBlockPAProfileDiagnosis)foundDiagnosisBlock)
                                        .Diagnosis & PAProfileDiagnosis_Status_Mask));
                        PAProfileDiagnosis_Status.IsApplicable = (PAProfileDiagnosis_Status.Value != 0);
                    }
                    else
                    {
                        // Without such a block, both PA fields are reset to zero, flagged as not
                        // synchronized with the source and marked not applicable, so values from
                        // an earlier record do not linger.
                        PAProfileDiagnosis_Diag.Value = 0;
                        PAProfileDiagnosis_Status.Value = 0;

                        PAProfileDiagnosis_Diag.IsSourceSynchronized = false;
                        PAProfileDiagnosis_Status.IsSourceSynchronized = false;

                        PAProfileDiagnosis_Diag.IsApplicable = false;
                        PAProfileDiagnosis_Status.IsApplicable = false;
                    }
                }
            }
        }

        #endregion Record value transfer methods

        #endregion
    }
}
