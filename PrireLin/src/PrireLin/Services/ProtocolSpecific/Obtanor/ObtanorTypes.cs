/*
 * Describes fixed function blocks by their input and output data layouts, and packs a status byte
 * from two codes. The byte helpers put a quality code in the upper six bits and a limits code in
 * the lower two, and the masks split them apart again. A PAFunctionBlock holds one block's
 * identifier, names, configuration bytes and an input and an output FunctionBlockData, each an
 * ordered list of fields with offsets and lengths. Nested static classes build one shared instance
 * per known identifier when the type initializes. PAFunctionBlock.FromIdentifer picks the class by
 * the identifier's second-lowest byte and then the instance by the full value, returning null
 * otherwise.
 */
using BrinoLin.Infrastructure.DesignByContract;
using System;

namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    public static class ObtanorTypes
    {
        /// <summary>
        /// The two masks do not overlap and together cover all eight bits: 0xFC keeps bits 2 to 7
        /// (quality) and 0x03 keeps bits 0 and 1 (limits).
        /// </summary>
        public const byte
            EValueQualityMask = 0xFC,
            EValueLimitsMask = 0x03;

        /// <summary>
        /// Shifts quality up two bits and ORs limits into the freed bits, e.g. quality 2, limits 1
        /// gives (2 &lt;&lt; 2) | 1 = 9. Neither argument is masked, so callers must keep quality
        /// within 0..63 and limits within 0..3. A limits of 4 would set bit 2 and decode as quality
        /// + 1, and in an unchecked context the byte cast drops bits above 7, so quality 64 packs
        /// to 0.
        /// </summary>
        public static byte ByteFromQualityLimits(int quality, int limits)
        {
            return (byte)((quality << 2) | limits);
        }

        /// <summary>
        /// Same packing as the int overload, applied to the enums' underlying numbers, so the same
        /// ranges apply to their values.
        /// </summary>
        public static byte ByteFromQualityLimits(EValueQuality quality, EValueLimits limits)
        {
            return (byte)(((int)quality << 2) | (int)limits);
        }

        /// <summary>
        /// Inverse of the packing for the upper six bits: 9 &amp; 0xFC = 8, and 8 &gt;&gt; 2 = 2.
        /// The cast yields an EValueQuality even when no named member has that number.
        /// </summary>
        public static EValueQuality ByteToValueQuality(byte value)
        {
            return (EValueQuality)((value & EValueQualityMask) >> 2);
        }

        /// <summary>
        /// Keeps only the lowest two bits, so the result is always 0..3, e.g. 9 &amp; 0x03 = 1.
        /// </summary>
        public static EValueLimits ByteToValueLimits(byte value)
        {
            return (EValueLimits)(value & EValueLimitsMask);
        }

        /// <summary>
        /// readonly fixes only the array reference; its elements stay writable and every reader
        /// shares the same array, so code that needs different bytes should work on a copy.
        /// </summary>
        public static readonly byte[] CondStatusUserPrmStructure = new byte[] { 0x05, 0x41, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Immutable after construction from the outside: all properties have private setters, and
        /// the data layouts are set only by the constructor.
        /// </summary>
        public class PAFunctionBlock
        {
            public const uint BlockIdMask = 0xFF00; //        mask for blocks (11 pattern)
            /// <summary>
            /// Compared with bits 8 to 15 of an identifier after BlockIdMask and a shift of 8, not
            /// with the whole value.
            /// </summary>
            public const uint CustomBlockIdentifer = 0xFE; //    custom modul (11 0)


            public string Name { get; private set; }
            public string ShortName { get; private set; }
            public string NameExt { get; private set; }

            /// <summary>
            /// The array passed to the constructor is stored as is, not copied, so the catalog
            /// instances below share their byte arrays with any caller that reads this property.
            /// </summary>
            public byte[] ConfigurationData { get; private set; }
            public uint Identifier { get; private set; }

            /// <summary>
            /// Null inputData or outputData is replaced by an empty layout of length 0, so
            /// InputData and OutputData are never null. A FunctionBlockData passed in is kept by
            /// reference, and the tables below pass one object to several blocks.
            /// </summary>
            public PAFunctionBlock(uint identifier, string name, string shortName, string nameExt, byte[] configurationData, FunctionBlockData inputData = null, FunctionBlockData outputData = null)
            {
                Identifier = identifier;
                Name = name;
                ShortName = shortName;
                NameExt = nameExt;
                ConfigurationData = configurationData;

                this.inputData = inputData ?? new FunctionBlockData(0);
                this.outputData = outputData ?? new FunctionBlockData(0);
            }

            private FunctionBlockData inputData;
            private FunctionBlockData outputData;

            public FunctionBlockData InputData { get { return inputData; } }
            public FunctionBlockData OutputData { get { return outputData; } }

            /// <summary>
            /// True when the identifier's second-lowest byte equals CustomBlockIdentifer; such
            /// blocks have no entry in the catalog below.
            /// </summary>
            public bool IsCustom
            {
                get { return IsCustomIdentifier(Identifier); }
            }

            /// <summary>
            /// Example: 0xFE01 &amp; 0xFF00 = 0xFE00, shifted right by 8 is 0xFE, so it is custom;
            /// 0x0201 gives 0x02 and is not. Bits above 15 are ignored here.
            /// </summary>
            public static bool IsCustomIdentifier(uint identifier)
            {
                return ((identifier & BlockIdMask) >> 8) == CustomBlockIdentifer;
            }

            /// <summary>
            /// Two-step lookup. For 1283 (0x0503), 0x0503 &amp; 0xFF00 = 0x0500 matches
            /// AO.Identifier, and AO.FromIdentifer(1283) then returns SP_READBACK_POSD_short. The
            /// same instance comes back on every call, so callers share it.
            /// </summary>
            public static PAFunctionBlock FromIdentifer(uint identifier)
            {
                if (!IsCustomIdentifier(identifier))
                {
                    // Only bits 8 to 15 choose the group. An identifier with higher bits set, such
                    // as 0x10201, still lands in a group, but that group's own switch compares the
                    // full value and returns null.
                    switch (identifier & BlockIdMask)
                    {
                        case Empty.Identifier:
                            return Empty.FromIdentifer(identifier);
                        case AO.Identifier:
                            return AO.FromIdentifer(identifier);
                        case AI.Identifier:
                            return AI.FromIdentifer(identifier);
                        case DO.Identifier:
                            return DO.FromIdentifer(identifier);
                        case DI.Identifier:
                            return DI.FromIdentifer(identifier);
                        default:
                            break;
                    }
                }
                // Reached for custom identifiers and for unknown groups; a known group with an
                // unknown member also yields null, from the group's own lookup.
                return null;
            }

            /// <summary>
            /// Describes one field inside a block's data by position and size. The constructor
            /// stores its arguments without checks; FunctionBlockData's computed-length path is the
            /// only place that validates offsets.
            /// </summary>
            public class FunctionBlockField
            {
                public string Name { get; private set; }
                public int Offset { get; private set; }
                public int Length { get; private set; }
                public DataType Type { get; private set; }

                public FunctionBlockField(string name, int offset, int length, DataType type)
                {
                    Name = name;
                    Offset = offset;
                    Length = length;
                    Type = type;
                }
            }

            /// <summary>
            /// Ordered field layout for one direction of a block's data, plus its total length. In
            /// the tables below, a Float field has length 32 and an Unsigned8 field 8, so offsets
            /// and lengths there are counted in bits.
            /// </summary>
            public class FunctionBlockData
            {
                private System.Collections.Generic.List<FunctionBlockField> fields;

                /// <param name="length">Length (all fields are read an we can skip this unclear fields). If length &lt; 0 then length is calculated from fields.</param>
                public FunctionBlockData(int length, params FunctionBlockField[] fields)
                {
                    // The params array is copied into a new list; with no fields given it is
                    // empty, so new FunctionBlockData(0) is a zero-length layout with no fields.
                    this.fields = new System.Collections.Generic.List<FunctionBlockField>(fields);

                    // A negative length asks for the total to be derived from the fields. The
                    // fields must then be in order and back to back, each starting where the
                    // previous one ends.
                    if (length < 0)
                    {
                        int calculatedLength = 0;
                        foreach (var field in fields)
                        {
                            // A gap, overlap or out-of-order field makes its offset differ from
                            // the running sum, e.g. fields (0, 32) then (40, 8) fail at the second
                            // field, since the sum is 32.
                            if (field.Offset != calculatedLength)
                            {
                                // The failure is handed to DbC.Fail. If that call returns, summing
                                // carries on with the remaining fields.
                                DbC.Fail(this, "Invalid oredered fields!");
                            }

                            calculatedLength += field.Length;
                        }

                        // Worked sum for AO SP_READBACK_POSD_short: 32 + 8 + 8 + 8 = 56.
                        Length = calculatedLength;
                    }
                    else
                    {
                        // An explicit length of zero or more is stored unchanged and is not
                        // compared with the fields, so it can be shorter or longer than they are.
                        Length = length;
                    }
                }

                public int Length { get; private set; }

                /// <summary>
                /// Returns the live list, not a copy: fields added or removed through it change
                /// this layout for every block that shares it, and Length is not recomputed.
                /// </summary>
                public System.Collections.Generic.List<FunctionBlockField> Fields { get { return fields; } }
            }

            /// <summary>
            /// Identifier 0x100 is the group value; Id_EmptyBlock 257 is 0x101, which masks to
            /// 0x100 and so reaches this class through PAFunctionBlock.FromIdentifer.
            /// </summary>
            public static class Empty
            {
                public const string Name = "Empty";
                public const string ShortName = "Empty";


                public const uint
                    Identifier = 0x00000100, // 00000000 00000000 00000001 00000000
                    Id_EmptyBlock = 257;

                /// <summary>
                /// Built with no data layouts, so its input and output are both zero-length.
                /// </summary>
                public static readonly PAFunctionBlock EmptyBlock = new PAFunctionBlock(Id_EmptyBlock, Name, ShortName, "", new byte[] { 0x00 });

                /// <summary>
                /// Only the exact value 257 matches; any other identifier gives null.
                /// </summary>
                public static PAFunctionBlock FromIdentifer(uint identifier)
                {
                    if (identifier == Id_EmptyBlock)
                    {
                        return EmptyBlock;
                    }
                    return null;
                }
            }

            /// <summary>
            /// Both members share one input layout and have no output data. Their identifiers 513
            /// and 514 are 0x201 and 0x202, which mask to this class's 0x200.
            /// </summary>
            public static class AI
            {
                public const string Name = "Analog input";
                public const string ShortName = "AI";

                public const uint
                    Identifier = 0x00000200, // 00000000 00000000 00000010 00000000
                    Id_OUT_short = 513, // 00000000 00000000 00000010 00000001
                    Id_OUT_long = 514; // 00000000 00000000 00000010 00000010

                /// <summary>
                /// The computed input length is 32 + 8 = 40.
                /// </summary>
                public static readonly PAFunctionBlock OUT_short = new PAFunctionBlock(Id_OUT_short, Name, ShortName, "short", new byte[] { 0x94 }, inputData: new FunctionBlockData(-1,
                    new FunctionBlockField("OUT_Value", 0, 32, DataType.Float),
                    new FunctionBlockField("OUT_Status", 32, 8, DataType.Unsigned8)
                    ));

                /// <summary>
                /// Passes OUT_short's InputData object itself, so both blocks share one layout and
                /// a change made through either one's Fields shows in both. Static fields
                /// initialize in textual order, so this must stay below OUT_short; otherwise
                /// OUT_short is still null here and type initialization fails.
                /// </summary>
                public static readonly PAFunctionBlock OUT_long = new PAFunctionBlock(Id_OUT_long, Name, ShortName, "long", new byte[] { 0x42, 0x84, 0x08, 0x05 }, inputData: OUT_short.InputData);

                public static PAFunctionBlock FromIdentifer(uint identifier)
                {
                    switch (identifier)
                    {
                        case Id_OUT_short: return OUT_short;
                        case Id_OUT_long: return OUT_long;
                        default: return null;
                    }
                }
            }

            /// <summary>
            /// A single member with identifier 769 (0x301); its computed input length is 8 + 8 =
            /// 16.
            /// </summary>
            public static class DI
            {
                public const string Name = "Discrete input";
                public const string ShortName = "DI";

                public const uint
                    Identifier = 0x00000300, // 00000000 00000000 00000011 00000000
                    Id_OUTD = 769; // 00000000 00000000 00000011 00000001

                public static readonly PAFunctionBlock OUTD = new PAFunctionBlock(Id_OUTD, Name, ShortName, "", new byte[] { 0x91 }, inputData: new FunctionBlockData(-1,
                    new FunctionBlockField("OUTD_Value", 0, 8, DataType.Unsigned8),
                    new FunctionBlockField("OUTD_Status", 8, 8, DataType.Unsigned8)
                    ));

                public static PAFunctionBlock FromIdentifer(uint identifier)
                {
                    switch (identifier)
                    {
                        case Id_OUTD: return OUTD;
                        default: return null;
                    }
                }
            }

            public static class DO
            {
                public const string Name = "Discrete output";
                public const string ShortName = "DO";

                /// <summary>
                /// The member identifiers 1025 to 1031 are 0x401 to 0x407, all of which mask to the
                /// group value 0x400.
                /// </summary>
                public const uint
                    Identifier = 0x00000400, // 00000000 00000000 00000100 00000000

                    Id_SPD = 1025,
                    Id_SPD_READBACKD = 1026,
                    Id_SPD_CHECKBACK = 1027,
                    Id_SPD_READBACKD_CHECKBACK = 1028,
                    Id_RCASIN_RCASOUT = 1029,
                    Id_RCASIN_RCASOUT_CHECKBACK = 1030,
                    Id_SPD_READBACKD_RCASIN_RCASOUT_CHECKBACK = 1031;


                /// <summary>
                /// Output only; the computed output length is 16. Several later blocks in this
                /// class reuse this exact output object.
                /// </summary>
                public static readonly PAFunctionBlock SPD = new PAFunctionBlock(Id_SPD, Name, ShortName, "", new byte[] { 0xa1 }, outputData: new FunctionBlockData(-1,
                    new FunctionBlockField("SP_D_Value", 0, 8, DataType.Unsigned8),
                    new FunctionBlockField("SP_D_Status", 8, 8, DataType.Unsigned8)
                    ));

                /// <summary>
                /// Reuses SPD.OutputData by reference, so SPD must be declared above it, as must
                /// any block whose data is borrowed further down.
                /// </summary>
                public static readonly PAFunctionBlock SPD_READBACKD = new PAFunctionBlock(Id_SPD_READBACKD, Name, ShortName, "", new byte[] { 0xC1, 0x81, 0x81, 0x83 }, inputData: new FunctionBlockData(-1,
                    new FunctionBlockField("RB_D_Value", 0, 8, DataType.Unsigned8),
                    new FunctionBlockField("RB_D_Status", 8, 8, DataType.Unsigned8)
                    ), outputData: SPD.OutputData);

                /// <summary>
                /// The computed input length is 24, three single-byte fields with no value or
                /// status pair.
                /// </summary>
                public static readonly PAFunctionBlock SPD_CHECKBACK = new PAFunctionBlock(Id_SPD_CHECKBACK, Name, ShortName, "", new byte[] { 0xC1, 0x81, 0x82, 0x92 }, inputData: new FunctionBlockData(-1,
                    new FunctionBlockField("CB_D_Byte1", 0, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_D_Byte2", 8, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_D_Byte3", 16, 8, DataType.Unsigned8)
                    ), outputData: SPD.OutputData);

                /// <summary>
                /// Same output as SPD; the computed input length is 5 × 8 = 40.
                /// </summary>
                public static readonly PAFunctionBlock SPD_READBACKD_CHECKBACK = new PAFunctionBlock(Id_SPD_READBACKD_CHECKBACK, Name, ShortName, "", new byte[] { 0xC1, 0x81, 0x84, 0x93 }, inputData: new FunctionBlockData(-1,
                    new FunctionBlockField("RB_D_Value", 0, 8, DataType.Unsigned8),
                    new FunctionBlockField("RB_D_Status", 8, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_D_Byte1", 16, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_D_Byte2", 24, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_D_Byte3", 32, 8, DataType.Unsigned8)
                    ), outputData: SPD.OutputData);

                /// <summary>
                /// The only DO block besides the last one that builds its own output layout, 16
                /// long. RCASIN_RCASOUT_CHECKBACK below borrows that output.
                /// </summary>
                public static readonly PAFunctionBlock RCASIN_RCASOUT = new PAFunctionBlock(Id_RCASIN_RCASOUT, Name, ShortName, "", new byte[] { 0xC1, 0x81, 0x81, 0x8C }, inputData: new FunctionBlockData(-1,
                    new FunctionBlockField("RIN_Value", 0, 8, DataType.Unsigned8),
                    new FunctionBlockField("RIN_Status", 8, 8, DataType.Unsigned8)
                    ), outputData: new FunctionBlockData(-1,
                    new FunctionBlockField("ROUT_Value", 0, 8, DataType.Unsigned8),
                    new FunctionBlockField("ROUT_Status", 8, 8, DataType.Unsigned8)
                    ));

                /// <summary>
                /// Borrows RCASIN_RCASOUT.OutputData, so it must stay below that field; the
                /// computed input length is 40.
                /// </summary>
                public static readonly PAFunctionBlock RCASIN_RCASOUT_CHECKBACK = new PAFunctionBlock(Id_RCASIN_RCASOUT_CHECKBACK, Name, ShortName, "", new byte[] { 0xC1, 0x81, 0x84, 0x9C }, inputData: new FunctionBlockData(-1,
                    new FunctionBlockField("RIN_Value", 0, 8, DataType.Unsigned8),
                    new FunctionBlockField("RIN_Status", 8, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_D_Byte1", 16, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_D_Byte2", 24, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_D_Byte3", 32, 8, DataType.Unsigned8)
                    ), outputData: RCASIN_RCASOUT.OutputData);

                /// <summary>
                /// Builds both layouts itself rather than borrowing: the input is 7 × 8 = 56 long
                /// and the output 4 × 8 = 32.
                /// </summary>
                public static readonly PAFunctionBlock SPD_READBACKD_RCASIN_RCASOUT_CHECKBACK = new PAFunctionBlock(Id_SPD_READBACKD_RCASIN_RCASOUT_CHECKBACK, Name, ShortName, "", new byte[] { 0xC1, 0x83, 0x86, 0x9F }, inputData: new FunctionBlockData(-1,
                    new FunctionBlockField("RB_D_Value", 0, 8, DataType.Unsigned8),
                    new FunctionBlockField("RB_D_Status", 8, 8, DataType.Unsigned8),
                    new FunctionBlockField("RIN_Value", 16, 8, DataType.Unsigned8),
                    new FunctionBlockField("RIN_Status", 24, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_D_Byte1", 32, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_D_Byte2", 40, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_D_Byte3", 48, 8, DataType.Unsigned8)
                    ), outputData: new FunctionBlockData(-1,
                    new FunctionBlockField("SP_D_Value", 0, 8, DataType.Unsigned8),
                    new FunctionBlockField("SP_D_Status", 8, 8, DataType.Unsigned8),
                    new FunctionBlockField("ROUT_Value", 16, 8, DataType.Unsigned8),
                    new FunctionBlockField("ROUT_Status", 24, 8, DataType.Unsigned8)
                    ));

                /// <summary>
                /// Exact-value lookup; identifiers in the 0x400 group beyond 1031 give null.
                /// </summary>
                public static PAFunctionBlock FromIdentifer(uint identifier)
                {
                    switch (identifier)
                    {
                        case Id_SPD: return SPD;
                        case Id_SPD_READBACKD: return SPD_READBACKD;
                        case Id_SPD_CHECKBACK: return SPD_CHECKBACK;
                        case Id_SPD_READBACKD_CHECKBACK: return SPD_READBACKD_CHECKBACK;
                        case Id_RCASIN_RCASOUT: return RCASIN_RCASOUT;
                        case Id_RCASIN_RCASOUT_CHECKBACK: return RCASIN_RCASOUT_CHECKBACK;
                        case Id_SPD_READBACKD_RCASIN_RCASOUT_CHECKBACK: return SPD_READBACKD_RCASIN_RCASOUT_CHECKBACK;

                        default: return null;
                    }
                }
            }

            /// <summary>
            /// Each short/long pair shares its layout objects, with the long variant borrowing from
            /// the short one. The identifiers 1281 to 1294 are 0x501 to 0x50E, which mask to the
            /// group value 0x500.
            /// </summary>
            public static class AO
            {
                public const uint Identifier = 0x00000500; // 00000000 00000000 00000101 00000000

                public const uint Id_SP_short = 1281,
                    Id_SP_long = 1282,
                    Id_SP_READBACK_POSD_short = 1283,
                    Id_SP_READBACK_POSD_long = 1284,
                    Id_SP_CHECKBACK_short = 1285,
                    Id_SP_CHECKBACK_long = 1286,
                    Id_SP_READBACK_POSD_CHECKBACK_short = 1287,
                    Id_SP_READBACK_POSD_CHECKBACK_long = 1288,
                    Id_RCASIN_RCASOUT_short = 1289,
                    Id_RCASIN_RCASOUT_long = 1290,
                    Id_RCASIN_RCASOUT_CHECKBACK_short = 1291,
                    Id_RCASIN_RCASOUT_CHECKBACK_long = 1292,
                    Id_SP_READBACK_RCASIN_RCASOUT_POSD_CHECKBACK_short = 1293,
                    Id_SP_READBACK_RCASIN_RCASOUT_POSD_CHECKBACK_long = 1294;


                /// <summary>
                /// Unlike the other groups these are static readonly, not const, so they only have
                /// values once their initializers have run. They must stay above the block fields
                /// that read them, or those blocks would be built with null names.
                /// </summary>
                public static readonly string Name = "Analog output";
                public static readonly string ShortName = "AO";

                /// <summary>
                /// The computed output length is 32 + 8 = 40; several later blocks reuse this
                /// output object.
                /// </summary>
                public static readonly PAFunctionBlock SP_short = new PAFunctionBlock(Id_SP_short, Name, ShortName, "short", new byte[] { 0xa4 }, outputData: new FunctionBlockData(-1,
                    new FunctionBlockField("SP_Value", 0, 32, DataType.Float),
                    new FunctionBlockField("SP_Status", 32, 8, DataType.Unsigned8)
                    ));

                /// <summary>
                /// Shares SP_short's output object. Its input is a fresh empty layout, not
                /// SP_short's.
                /// </summary>
                public static readonly PAFunctionBlock SP_long = new PAFunctionBlock(Id_SP_long, Name, ShortName, "long", new byte[] { 0x82, 0x84, 0x08, 0x05 }, outputData: SP_short.OutputData);

                public static readonly PAFunctionBlock SP_READBACK_POSD_short = new PAFunctionBlock(Id_SP_READBACK_POSD_short, Name, ShortName, "short", new byte[] { 0x96, 0xA4 }, inputData: new FunctionBlockData(-1,
                    new FunctionBlockField("RB_Value", 0, 32, DataType.Float),
                    new FunctionBlockField("RB_Status", 32, 8, DataType.Unsigned8),
                    new FunctionBlockField("POSD_Value", 40, 8, DataType.Unsigned8),
                    new FunctionBlockField("POSD_Status", 48, 8, DataType.Unsigned8)
                    ), outputData: SP_short.OutputData);

                /// <summary>
                /// Shares both the input and the output object of SP_READBACK_POSD_short; only the
                /// identifier, extension name and configuration bytes differ.
                /// </summary>
                public static readonly PAFunctionBlock SP_READBACK_POSD_long = new PAFunctionBlock(Id_SP_READBACK_POSD_long, Name, ShortName, "long", new byte[] { 0xc6, 0x84, 0x86, 0x08, 0x05, 0x08, 0x05, 0x05, 0x05 }, inputData: SP_READBACK_POSD_short.InputData, outputData: SP_READBACK_POSD_short.OutputData);

                public static readonly PAFunctionBlock SP_CHECKBACK_short = new PAFunctionBlock(Id_SP_CHECKBACK_short, Name, ShortName, "short", new byte[] { 0x92, 0xA4 }, inputData: new FunctionBlockData(-1,
                    new FunctionBlockField("CB_Byte1", 0, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_Byte2", 8, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_Byte3", 16, 8, DataType.Unsigned8)
                    ), outputData: SP_short.OutputData);

                public static readonly PAFunctionBlock SP_CHECKBACK_long = new PAFunctionBlock(Id_SP_CHECKBACK_long, Name, ShortName, "long", new byte[] { 0xC3, 0x84, 0x82, 0x08, 0x05, 0x0A }, inputData: SP_CHECKBACK_short.InputData, outputData: SP_CHECKBACK_short.OutputData);

                /// <summary>
                /// The computed input length is 32 + 8 + 8 + 8 + 8 + 8 + 8 = 80.
                /// </summary>
                public static readonly PAFunctionBlock SP_READBACK_POSD_CHECKBACK_short = new PAFunctionBlock(Id_SP_READBACK_POSD_CHECKBACK_short, Name, ShortName, "short", new byte[] { 0x99, 0xA4 }, inputData: new FunctionBlockData(-1,
                    new FunctionBlockField("RB_Value", 0, 32, DataType.Float),
                    new FunctionBlockField("RB_Status", 32, 8, DataType.Unsigned8),
                    new FunctionBlockField("POSD_Value", 40, 8, DataType.Unsigned8),
                    new FunctionBlockField("POSD_Status", 48, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_Byte1", 56, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_Byte2", 64, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_Byte3", 72, 8, DataType.Unsigned8)
                    ), outputData: SP_short.OutputData);

                public static readonly PAFunctionBlock SP_READBACK_POSD_CHECKBACK_long = new PAFunctionBlock(Id_SP_READBACK_POSD_CHECKBACK_long, Name, ShortName, "long", new byte[] { 0xc7, 0x84, 0x89, 0x08, 0x05, 0x08, 0x05, 0x05, 0x05, 0x0A }, inputData: SP_READBACK_POSD_CHECKBACK_short.InputData, outputData: SP_READBACK_POSD_CHECKBACK_short.OutputData);

                /// <summary>
                /// Input and output have the same shape, each 32 + 8 = 40 long, but they are
                /// separate objects.
                /// </summary>
                public static readonly PAFunctionBlock RCASIN_RCASOUT_short = new PAFunctionBlock(Id_RCASIN_RCASOUT_short, Name, ShortName, "short", new byte[] { 0xb4 }, inputData: new FunctionBlockData(-1,
                    new FunctionBlockField("RIN_Value", 0, 32, DataType.Float),
                    new FunctionBlockField("RIN_Status", 32, 8, DataType.Unsigned8)
                    ), outputData: new FunctionBlockData(-1,
                    new FunctionBlockField("ROUT_Value", 0, 32, DataType.Float),
                    new FunctionBlockField("ROUT_Status", 32, 8, DataType.Unsigned8)
                    ));

                public static readonly PAFunctionBlock RCASIN_RCASOUT_long = new PAFunctionBlock(Id_RCASIN_RCASOUT_long, Name, ShortName, "long", new byte[] { 0xc4, 0x84, 0x84, 0x08, 0x05, 0x08, 0x05 }, inputData: RCASIN_RCASOUT_short.InputData, outputData: RCASIN_RCASOUT_short.OutputData);

                /// <summary>
                /// The computed input length is 32 + 8 + 3 × 8 = 64; the output is
                /// RCASIN_RCASOUT_short's.
                /// </summary>
                public static readonly PAFunctionBlock RCASIN_RCASOUT_CHECKBACK_short = new PAFunctionBlock(Id_RCASIN_RCASOUT_CHECKBACK_short, Name, ShortName, "short", new byte[] { 0x97, 0xA4 }, inputData: new FunctionBlockData(-1,
                    new FunctionBlockField("RIN_Value", 0, 32, DataType.Float),
                    new FunctionBlockField("RIN_Status", 32, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_Byte1", 40, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_Byte2", 48, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_Byte3", 56, 8, DataType.Unsigned8)
                    ), outputData: RCASIN_RCASOUT_short.OutputData);

                public static readonly PAFunctionBlock RCASIN_RCASOUT_CHECKBACK_long = new PAFunctionBlock(Id_RCASIN_RCASOUT_CHECKBACK_long, Name, ShortName, "long", new byte[] { 0xc5, 0x84, 0x87, 0x08, 0x05, 0x08, 0x05, 0x0A }, inputData: RCASIN_RCASOUT_CHECKBACK_short.InputData, outputData: RCASIN_RCASOUT_CHECKBACK_short.OutputData);

                /// <summary>
                /// The largest layouts here: the input sums to 32 + 8 + 32 + 8 + 8 + 8 + 3 × 8 =
                /// 120, and the output to 32 + 8 + 32 + 8 = 80.
                /// </summary>
                public static readonly PAFunctionBlock SP_READBACK_RCASIN_RCASOUT_POSD_CHECKBACK_short = new PAFunctionBlock(Id_SP_READBACK_RCASIN_RCASOUT_POSD_CHECKBACK_short, Name, ShortName, "short", new byte[] { 0x9e, 0xA9 }, inputData: new FunctionBlockData(-1,
                    new FunctionBlockField("RB_Value", 0, 32, DataType.Float),
                    new FunctionBlockField("RB_Status", 32, 8, DataType.Unsigned8),
                    new FunctionBlockField("RIN_Value", 40, 32, DataType.Float),
                    new FunctionBlockField("RIN_Status", 72, 8, DataType.Unsigned8),
                    new FunctionBlockField("POSD_Value", 80, 8, DataType.Unsigned8),
                    new FunctionBlockField("POSD_Status", 88, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_Byte1", 96, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_Byte2", 104, 8, DataType.Unsigned8),
                    new FunctionBlockField("CB_Byte3", 112, 8, DataType.Unsigned8)
                    ), outputData: new FunctionBlockData(-1,
                    new FunctionBlockField("SP_Value", 0, 32, DataType.Float),
                    new FunctionBlockField("SP_Status", 32, 8, DataType.Unsigned8),
                    new FunctionBlockField("ROUT_Value", 40, 32, DataType.Float),
                    new FunctionBlockField("ROUT_Status", 72, 8, DataType.Unsigned8)
                    ));

                /// <summary>
                /// Shares both layout objects with the short variant above it, so it must stay
                /// below that field.
                /// </summary>
                public static readonly PAFunctionBlock SP_READBACK_RCASIN_RCASOUT_POSD_CHECKBACK_long = new PAFunctionBlock(Id_SP_READBACK_RCASIN_RCASOUT_POSD_CHECKBACK_long, Name, ShortName, "long", new byte[] { 0xcb, 0x89, 0x8e, 0x08, 0x05, 0x08, 0x05, 0x08, 0x05, 0x08, 0x05, 0x05, 0x05, 0x0A }, inputData: SP_READBACK_RCASIN_RCASOUT_POSD_CHECKBACK_short.InputData, outputData: SP_READBACK_RCASIN_RCASOUT_POSD_CHECKBACK_short.OutputData);

                /// <summary>
                /// Exact-value lookup. The identifier has already been routed here by its group
                /// byte, so only the low byte decides among the 14 members.
                /// </summary>
                public static PAFunctionBlock FromIdentifer(uint identifier)
                {
                    switch (identifier)
                    {
                        case Id_SP_short: return SP_short;
                        case Id_SP_long: return SP_long;
                        case Id_SP_READBACK_POSD_short: return SP_READBACK_POSD_short;
                        case Id_SP_READBACK_POSD_long: return SP_READBACK_POSD_long;
                        case Id_SP_CHECKBACK_short: return SP_CHECKBACK_short;
                        case Id_SP_CHECKBACK_long: return SP_CHECKBACK_long;
                        case Id_SP_READBACK_POSD_CHECKBACK_short: return SP_READBACK_POSD_CHECKBACK_short;
                        case Id_SP_READBACK_POSD_CHECKBACK_long: return SP_READBACK_POSD_CHECKBACK_long;
                        case Id_RCASIN_RCASOUT_short: return RCASIN_RCASOUT_short;
                        case Id_RCASIN_RCASOUT_long: return RCASIN_RCASOUT_long;
                        case Id_RCASIN_RCASOUT_CHECKBACK_short: return RCASIN_RCASOUT_CHECKBACK_short;
                        case Id_RCASIN_RCASOUT_CHECKBACK_long: return RCASIN_RCASOUT_CHECKBACK_long;
                        case Id_SP_READBACK_RCASIN_RCASOUT_POSD_CHECKBACK_short: return SP_READBACK_RCASIN_RCASOUT_POSD_CHECKBACK_short;
                        case Id_SP_READBACK_RCASIN_RCASOUT_POSD_CHECKBACK_long: return SP_READBACK_RCASIN_RCASOUT_POSD_CHECKBACK_long;

                        default: return null;
                    }
                }
            }

            /// <summary>
            /// Value type of a FunctionBlockField; the catalog above uses only Float and Unsigned8.
            /// </summary>
            public enum DataType
            {
                //one field all data
                ByteArray = 0,
                //one field
                Float = 1,
                Double = 2,
                //multiple fields
                Unsigned8 = 3,
                Unsigned16 = 4,
                Unsigned32 = 5,
                Signed8 = 6,
                Signed16 = 7,
                Signed32 = 8,
                // The PA profile's names of these types (FDT channel parameters), and two more of its types.
                HEX_OCTET_STRING = ByteArray,
                FLOATING_POINT_IEEE = Float,
                FLOATING_POINT_EXENDED = Double,
                UNSIGNED_8 = Unsigned8,
                UNSIGNED_16 = Unsigned16,
                SIGNED_8 = Signed8,
                SIGNED_16 = Signed16,
                /// <summary>
                /// OCTET and DATE_AND_TIME take new numbers, 9 and 10, and have no counterpart
                /// among the members above.
                /// </summary>
                OCTET = 9,
                DATE_AND_TIME = 10
            }
        }
    }
}
