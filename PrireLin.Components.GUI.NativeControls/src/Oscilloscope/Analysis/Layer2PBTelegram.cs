using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;
namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis
{
    /// <summary>
    /// Represents a OBTANOR-DP layer 2 telegram respectively a sequence of layer 2 telegrams.
    /// </summary>
    public class Layer2PBTelegram : ILayer2CommonInterface
    {
        #region Constructors
        /// <summary>
        /// Constructs a new L2 PB telegram from a given L1 telegram.
        /// </summary>
        /// <param name="layer1Telegram">
        /// L1 telegram of the L2 telegram.
        /// </param>
        /// <param name="overallLength">
        /// Length of the complete data which contains the L1 telegram.
        /// </param>
        /// <param name="resourceManager">
        /// ResourceManager object to use.
        /// </param>
        public Layer2PBTelegram(Layer1Telegram layer1Telegram, double overallLength, 
            ResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
            
            if (layer1Telegram == null)
                throw new ArgumentException("Parameter 'layer1Telegram' must not be null!", "layer1Telegram");

            // Stays set only when there is no data section or it is empty, because Analyse
            // overwrites the error only for non-empty data. In that case GetL2ShortData and
            // GetL2Data return null.
            mError = PBErrorTypes.NoDataToParse;

            this.mLayer1 = layer1Telegram;
            this.mOverallLength = overallLength;

            // Decoding happens once, here, so every property is fixed after construction.
            Analyse();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets the corresponding layer 1 telegram for this layer 2 telegram.
        /// </summary>
        public Layer1Telegram Layer1
        {
            get { return mLayer1; }
        }
        /// <summary>
        /// Gets an enum member of type 'PBErrorTypes' specifying which error occurred during the decoding.
        /// </summary>
        public PBErrorTypes Error
        {
            get { return mError; }
        }
        /// <summary>
        /// Gets an enum member of type 'PBFrameTypes' specifying the type of the telegram.
        /// </summary>
        public PBFrameTypes TelegramType
        {
            get { return mType; }
        }
        /// <summary>
        /// Gets the destination address or -1 if the telegram doesn't contain an destination address.
        /// </summary>
        public int DA
        {
            get { return mDA; }
        }
        /// <summary>
        /// Gets the source address or -1 if the telegram doesn't contain an source address.
        /// </summary>
        public int SA
        {
            get { return mSA; }
        }
        /// <summary>
        /// Gets the destination SAP or -1 if the telegram doesn't contain a destination SAP.
        /// </summary>
        public int DSAP
        {
            get { return mDSAP; }
        }
        /// <summary>
        /// Gets the source SAP or -1 if the telegram doesn't contain a source SAP.
        /// </summary>
        public int SSAP
        {
            get { return mSSAP; }
        }
        /// <summary>
        /// Gets the function code or -1 if the telegram doesn't contain a function code.
        /// </summary>
        public int FC
        {
            get { return mFC; }
        }
        /// <summary>
        /// Gets the data of this telegram or null if it doesn't contain any data.
        /// </summary>
        public byte[] PDU
        {
            get { return mPDU; }
        }
        /// <summary>
        /// Gets an enum member of type 'PBFunctionCodes' specifying the function code.
        /// </summary>
        public PBFunctionCodes FunctionCode
        {
            get { return mFunctionCode; }
        }
        /// <summary>
        /// Gets an enum member of type 'PBFCRespStationType' specifying the station type.
        /// </summary>
        public PBFCRespStationType StationType
        {
            get { return mStationType; }
        }
        /// <summary>
        /// Gets the frame count value (FCV).
        /// </summary>
        public int FCV
        {
            get { return Convert.ToInt32(mFCV); }
        }
        /// <summary>
        /// Gets the frame count bit (FCB).
        /// </summary>
        public int FCB
        {
            get { return Convert.ToInt32(mFCB); }
        }
        /// <summary>
        /// Gets true if the function code is a request function code.
        /// </summary>
        public bool IsRequest
        {
            // Bit 0x40 of the raw function code marks a request. With no function code mFC is -1,
            // and -1 & 0x40 is non-zero, so IsRequest is true and IsResponse is false.
            get { return ((mFC & PBFCIsRequest) != 0); }
        }
        /// <summary>
        /// Gets true if the function code is a response function code.
        /// </summary>
        public bool IsResponse
        {
            get { return ((mFC & PBFCIsRequest) == 0); }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Returns a custom string containing all important information about the telegram
        /// and sets the correct times for the entire telegram.
        /// </summary>
        /// <returns>
        /// An instance of AnalysisOutputData.
        /// </returns>
        public AnalysisOutputData GetL2ShortDataWithFullLength()
        {
            AnalysisOutputData output = GetL2ShortData();
            if (output != null)
            {
                // Widens the span to run from the first layer 1 section to the last one, so
                // framing sections are included and not only the data section.
                output.StartTimes[0] = this.mLayer1.Bits.GetStartTime(this.mLayer1.Sections[0].Start);
                output.SectionWidths[0] = this.mLayer1.Bits.GetEndTime(this.mLayer1.Sections[this.mLayer1.Sections.Count - 1].End) - output.StartTimes[0];
            }
            return output;
        }
        
        /// <summary>
        /// Returns a custom string containing all important information about the telegram.
        /// </summary>
        /// <returns>
        /// An instance of AnalysisOutputData.
        /// </returns>
        public AnalysisOutputData GetL2ShortData()
        {
            if (mError != PBErrorTypes.None)
            {
                // An undecodable telegram yields no text. Any other error switches to the detailed
                // form so that the error messages are shown.
                if ((mError & PBErrorTypes.NoDataToParse) == PBErrorTypes.NoDataToParse)
                    return null;

                return GetL2Data();
            }

            StringBuilder strBuilder = new StringBuilder("Obtanor");            

            string shortError = string.Empty;
            string dir = string.Empty;

            string index;
            // SC and SD4 frames carry no function code or SAP, so the frame type name is the only
            // description available.
            if (mType == PBFrameTypes.SC)
            {
                index = String.Format("0x{0:X6}", (int)ResTelTypeOffset + (int)mType);
                shortError = resourceManager.GetString(index) + " (" 
                    + Enum.GetName(typeof(PBFrameTypes), mType) + ")";
            }
            else if (mType == PBFrameTypes.SD4)
            {
                index = String.Format("0x{0:X6}", (int)ResTelTypeOffset + (int)mType);
                shortError += resourceManager.GetString(index) + " (" 
                    + Enum.GetName(typeof(PBFrameTypes), mType) + ")";
            }
            else
            {
                int sapvalue = -1;
                // SAP values below 48 are raised to 48 for the lookup. For example, DSAP 20 gives
                // key 0x500 + 48, formatted as "0x000530".
                if (IsRequest && mDSAP >= 0)
                {
                    dir = "Request";
                    sapvalue = Math.Max(mDSAP, 48);
                }
                else if (IsResponse && mSSAP >= 0)
                {
                    dir = "Response";
                    sapvalue = Math.Max(mSSAP, 48);
                }

                if (sapvalue >= 0)
                {
                    // Resource keys are the offset plus the value, written as six hex digits. For
                    // example, SAP 61 gives "0x00053D".
                    index = String.Format("0x{0:X6}", (int)ResSlaveSAPOffset + (int)sapvalue);
                    shortError = resourceManager.GetString(index);
                }
                else if (mFC >= 0)
                {
                    index = String.Format("0x{0:X6}", (int)ResFunctionCodeOffset + (int)mFunctionCode);
                    shortError = resourceManager.GetString(index);
                }
            }

            if (mDA >= 0 && mSA >= 0)
            {
                strBuilder.Append("   ");
                strBuilder.AppendFormat("{0} » {1}  ", mSA, mDA);
            }

            strBuilder.Append("   ");
            strBuilder.Append(shortError);
            if (dir != string.Empty)
            {
                strBuilder.Append(" ");
                strBuilder.Append(dir);
            }

            AnalysisOutputData output = new AnalysisOutputData(1,"",null);
            output.StartTimes[0] = this.mLayer1.Bits.GetStartTime(this.mLayer1.DataSection.Start);
            output.SectionWidths[0] = this.mLayer1.Bits.GetEndTime(this.mLayer1.DataSection.End) - output.StartTimes[0];
            output.Values[0] = strBuilder.ToString();  
          
            return output;
        }
        /// <summary>
        /// Returns a custom string containing all important information about the telegram.
        /// </summary>
        /// <returns>
        /// An instance of AnalysisOutputData.
        /// </returns>
        public AnalysisOutputData GetL2Data()
        {
            if ((mError & PBErrorTypes.NoDataToParse) == PBErrorTypes.NoDataToParse)
                return null;

            StringBuilder strBuilder = new StringBuilder("Obtanor   ");

            // Walks the single flag bits 0x01, 0x02 … 0x80 and stops once i reaches 0x100. Each
            // set flag adds the message stored at 0x600 + bit; bit 0x04 gives "0x000604".
            for (int i = 0x01; i <= 0xFF; i <<= 1)
            {
                if ((mError & (PBErrorTypes)i) != 0)
                {
                    String index = String.Format("0x{0:X6}", (int)ResErrorDescOffset + i);
                    strBuilder.AppendFormat("[Error: {0}!]", resourceManager.GetString(index));
                }
            }

            // Fields are listed only if the telegram is complete, or if at least its start is
            // aligned, so that the leading bytes were decoded from the real frame start.
            if ((mError & PBErrorTypes.IncompleteTelegram) == 0
                || (mLayer1.DataSection.Align & Section.Alignment.Left) != 0)
            {
                // Separates the error block from the fields that follow.
                if (strBuilder[strBuilder.Length - 1] == ']')
                    strBuilder.Append("   ");

                if ((mError & PBErrorTypes.WrongTelegramType) == 0)
                {
                    string index = String.Format("0x{0:X6}", (int)ResTelTypeOffset + (int)mType);
                    strBuilder.AppendFormat("{0} ({1})", Enum.GetName(typeof(PBFrameTypes), mType),
                        resourceManager.GetString(index));
                }

                if (mSA >= 0)
                    strBuilder.AppendFormat("   |   SA: {0}", mSA);
                if (mDA >= 0)
                    strBuilder.AppendFormat("   |   DA: {0}", mDA);

                if (IsRequest && mFC >= 0)
                {
                    string index = String.Format("0x{0:X6}", (int)ResFunctionCodeOffset + (int)mFunctionCode);

                    strBuilder.AppendFormat("   |   FC: 0x{0:X2} - {1}, FCV:{2}, FCB:{3}",
                        mFC, resourceManager.GetString(index), Convert.ToInt32(mFCV), Convert.ToInt32(mFCB));
                }
                else if (mFC >= 0)
                {
                    string indexFC = String.Format("0x{0:X6}", (int)ResFunctionCodeOffset + (int)mFunctionCode);
                    string indexST = String.Format("0x{0:X6}", (int)ResStationTypeOffset + (int)mStationType);

                    strBuilder.AppendFormat("   |   FC: 0x{0:X2} - {1}, StationType:{2}",
                        mFC, resourceManager.GetString(indexFC), resourceManager.GetString(indexST));
                }


                if (mDSAP >= 0)
                {
                    string index;
                    if (IsRequest)
                        index = String.Format("0x{0:X6}", (int)ResSlaveSAPOffset + Math.Max(mDSAP, 48));
                    else
                        index = String.Format("0x{0:X6}", (int)ResMasterSAPOffset + (int)mDSAP);
                    
                    // 64 is the value stored when no SAP byte is present, so only the resource
                    // text is shown, without a number.
                    if (mDSAP == 64)
                        strBuilder.AppendFormat("   |   DSAP: {0}",
                            resourceManager.GetString(index));
                    else
                        strBuilder.AppendFormat("   |   DSAP: {0} - {1}", mDSAP,
                            resourceManager.GetString(index));
                }
                if (mSSAP >= 0)
                {
                    string index;
                    if (IsRequest)
                        index = String.Format("0x{0:X6}", (int)ResMasterSAPOffset + (int)mSSAP);
                    else
                        index = String.Format("0x{0:X6}", (int)ResSlaveSAPOffset + Math.Max(mSSAP, 48));

                    if (mSSAP == 64)
                        strBuilder.AppendFormat("   |   SSAP: {0}",
                            resourceManager.GetString(index));
                    else
                        strBuilder.AppendFormat("   |   SSAP: {0} - {1}", mSSAP,
                            resourceManager.GetString(index));
                }
                if (mPDU != null && mPDU.Length > 0)
                {
                    strBuilder.Append("   |   PDU:");
                    for (int i = 0; i < mPDU.Length; i++)
                        strBuilder.AppendFormat(" 0x{0:X2},", mPDU[i]);

                    // Drops the comma after the last PDU byte.
                    strBuilder.Remove(strBuilder.Length - 1, 1);
                }
            }

            AnalysisOutputData output = new AnalysisOutputData(1,"",null);
            output.StartTimes[0] = this.mLayer1.Bits.GetStartTime(this.mLayer1.DataSection.Start);
            output.SectionWidths[0] = this.mLayer1.Bits.GetEndTime(this.mLayer1.DataSection.End) - output.StartTimes[0];
            output.Values[0] = strBuilder.ToString();

            if ((mError & PBErrorTypes.IncompleteTelegram) != 0)
            {
                // && binds tighter than ||. A truncated telegram counts as faulty only if the cut
                // is not explained by the capture edge: the start is missing although the first
                // bit begins more than 0.032 after the capture start, or the end is missing
                // although the last section ends more than 0.032 before mOverallLength.
                if (mLayer1.Sections.GetSection(Section.Types.StartOfFrame) == null
                    && mLayer1.Bits[0].StartTime > 0.032
                    || mLayer1.Sections.GetSection(Section.Types.EndOfFrame) == null
                    && mLayer1.Bits[mLayer1.Sections.Last.End].EndTime < mOverallLength - 0.032)
                {
                    output.States[0] = AnalysisOutputData.Status.Faulty;
                }
            }
            
            // Any error other than truncation always marks the output faulty.
            if ((mError & ~PBErrorTypes.IncompleteTelegram) != 0)
            {
                output.States[0] = AnalysisOutputData.Status.Faulty;
            }

            return output;
        }
        /// <summary>
        /// Check, if the bits can be decoded by this parser and if the frame has a valid CRC.
        /// </summary>
        /// <param name="layer1Telegram">The inspected layer 1 telegram.</param>
        /// <returns>true, if the bits can be decoded and contain a valid frame.</returns>
        public static bool CanParse(Layer1Telegram layer1Telegram)
        {
            // Requires every raw symbol to be decoded into data, the length rule of the frame type
            // to hold, and the checksum to match.
            if (layer1Telegram.DataSection != null && layer1Telegram.DataSection.Data != null
               && layer1Telegram.DataSection.Data.Length > 0)
            {
                byte[] data = layer1Telegram.DataSection.Data;

                return (layer1Telegram.DataSection.Align & Section.Alignment.Left & Section.Alignment.Right)
                        == 0
                    && data.Length == layer1Telegram.DataSection.RawData.Length
                    && FrameLengthValid(data)
                    && Layer2Common.CrcValidAccordingIec61158(data);
            }

            return false;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Analyses and decodes the L2 telegram.
        /// </summary>
        private void Analyse()
        {   
            byte[] data = null;

            if (mLayer1.DataSection != null)
                data = mLayer1.DataSection.Data;

            if (data != null && data.Length > 0)
            {
                // Without left alignment the first byte is not known to be the start byte. Nothing
                // is decoded, and all fields keep their -1 or default values.
                if ((mLayer1.DataSection.Align & Section.Alignment.Left) == 0)
                {                    
                    mError = PBErrorTypes.IncompleteTelegram;
                    return;
                }

                // A missing end, or fewer decoded bytes than raw symbols, marks the telegram
                // truncated, but the leading bytes are still decoded.
                if ((mLayer1.DataSection.Align & Section.Alignment.Right) == 0
                    || data.Length != mLayer1.DataSection.RawData.Length)
                {
                    mError = PBErrorTypes.IncompleteTelegram;
                }
                else
                {
                    mError = PBErrorTypes.None;
                }

                if (!Enum.IsDefined(typeof(PBFrameTypes), data[0]))
                {
                    mError |= PBErrorTypes.WrongTelegramType;
                }
                else
                {
                    mType = (PBFrameTypes)data[0];

                    // Length rules are checked only on complete telegrams, since a truncated frame
                    // never matches them.
                    if ((mError & PBErrorTypes.IncompleteTelegram) == 0 && !FrameLengthValid(data))
                    {
                        mError |= PBErrorTypes.WrongTelegramLength;
                    }

                    if ((mError & PBErrorTypes.IncompleteTelegram) == 0 )
                    {
                        if (data.Length > 255)
                            mError |= PBErrorTypes.WrongTelegramLength;
                    }

                    // The goto chain makes SD3 also run the SD1 and SD4 steps, and SD1 also run
                    // the SD4 step. SD3 thus gets PDU, function code and addresses; SD1 gets
                    // function code and addresses.
                    switch (mType)
                    {
                        case PBFrameTypes.SD3:
                            {
                                if (data.Length >= 5)
                                {
                                    mPDU = new byte[Math.Min(data.Length - 4, 5)];
                                    Array.Copy(data, 4, mPDU, 0, mPDU.Length);
                                }
                                goto case PBFrameTypes.SD1;
                            }
                        case PBFrameTypes.SD1:
                            {
                                if (data.Length >= 4)
                                {
                                    DecodeFunctionCode(data[3]);
                                }

                                if (mFunctionCode == PBFunctionCodes.SRDHigh
                                    || mFunctionCode == PBFunctionCodes.SRDLow
                                    || mFunctionCode == PBFunctionCodes.SDNHigh
                                    || mFunctionCode == PBFunctionCodes.SDNLow
                                    || mFunctionCode == PBFunctionCodes.SDAHigh
                                    || mFunctionCode == PBFunctionCodes.SDALow
                                    || mFunctionCode == PBFunctionCodes.DL
                                    || mFunctionCode == PBFunctionCodes.DH)
                                {
                                    // These frames have no SAP bytes, so both SAPs are set to 64
                                    // to mark them as present but not sent.
                                    mDSAP = 64;
                                    mSSAP = 64;
                                }

                                goto case PBFrameTypes.SD4;
                            }
                        case PBFrameTypes.SD4:
                            {
                                if (data.Length >= 3)
                                    mSA = data[2];
                                if (data.Length >= 2)
                                    mDA = data[1];
                                break;
                            }
                        case PBFrameTypes.SD2:
                            {
                                // SD2 header bytes: start, two length bytes, start again, DA, SA,
                                // FC. Data begins at index 7, and each SAP byte that is present
                                // moves it on by one.
                                int offsetcnt = 7;
                                if (data.Length >= 5)
                                    mDA = data[4] & 127;
                                if (data.Length >= 6)
                                    mSA = data[5] & 127;
                                if (data.Length >= 7)
                                    DecodeFunctionCode(data[6]);

                                if (data.Length >= 8)
                                {
                                    // Bit 7 of the DA byte announces a DSAP byte; the low 7 bits
                                    // are the address. The same applies to SA and SSAP below.
                                    if ((data[4] & 128) != 0)
                                    {
                                        mDSAP = data[7];
                                        offsetcnt++;

                                        if (IsResponse && !Enum.IsDefined(typeof(PBMasterSAPs), data[7]))
                                            mError |= PBErrorTypes.WrongSAP;
                                        else if (!Enum.IsDefined(typeof(PBSlaveSAPs), data[7]) && data[7] > 48)
                                            mError |= PBErrorTypes.WrongSAP;
                                    }
                                    else
                                        mDSAP = 64;
                                }
                                if (data.Length >= 9)
                                {
                                    if ((data[5] & 128) != 0)
                                    {
                                        mSSAP = data[8];
                                        offsetcnt++;

                                        if (IsRequest && !Enum.IsDefined(typeof(PBMasterSAPs), data[8]))
                                            mError |= PBErrorTypes.WrongSAP;
                                        else if (!Enum.IsDefined(typeof(PBSlaveSAPs), data[8]) && data[8] > 48)
                                            mError |= PBErrorTypes.WrongSAP;
                                    }
                                    else
                                        mSSAP = 64;
                                }
                                // On a valid, complete frame the last two bytes (checksum and end
                                // byte) are excluded. Otherwise their position is unknown and
                                // every remaining byte is kept. For example, 11 bytes with no SAPs
                                // gives a PDU of 11 - 7 - 2 = 2 bytes.
                                if (data.Length > offsetcnt)
                                {
                                    if ((mError & PBErrorTypes.WrongTelegramLength) != 0
                                        || (mError & PBErrorTypes.IncompleteTelegram) != 0)
                                    {
                                        mPDU = new byte[data.Length - offsetcnt];
                                    }
                                    else
                                    {
                                        mPDU = new byte[Math.Max(0, data.Length - offsetcnt - 2)];
                                    }


                                    Array.Copy(data, offsetcnt, mPDU, 0, mPDU.Length);
                                }
                                break;
                            }
                    }
                }

                // The checksum is checked only when the frame is complete and its length is valid,
                // because otherwise the checksum byte cannot be located.
                if ((mError & PBErrorTypes.WrongTelegramLength) == 0
                    && (mError & PBErrorTypes.IncompleteTelegram) == 0
                    && !Layer2Common.CrcValidAccordingIec61158(data))
                {
                    mError |= PBErrorTypes.CrcError;
                }
            }
        }
       
        /// <summary>
        /// Checks the exact total length the start byte requires. For 0x68 both length bytes must
        /// match and the total must be that length plus 6; for example, a length byte of 4 requires
        /// 10 bytes.
        /// </summary>
        private static bool FrameLengthValid(byte[] data)
        {
            if (data != null && data.Length > 0)
            {
                switch (data[0])
                {
                    case 0xE5:
                        return (data.Length == 3);
                    case 0x10:
                        return (data.Length == 6);
                    case 0x68:
                        return ((data.Length >= 3) && (data[1] == data[2])
                            && (data[1] == (data.Length - 6)));
                    case 0xA2:
                        return (data.Length == 11);
                    case 0xDC:
                        return (data.Length == 5);
                    default:
                        return false;
                }
            }

            return false;
        }

        private void DecodeFunctionCode(byte fc)
        {
            // The raw code is kept even if it is undefined, so it can still be displayed.
            mFC = fc;

            if (IsRequest)
            {
                // PBFC_FCB is 0x60 and includes the request bit 0x40, which is set on this path,
                // so this effectively tests bit 0x20. FCV likewise tests bit 0x10.
                mFCB = (mFC & PBFC_FCB) == PBFC_FCB;
                mFCV = (mFC & PBFC_FCV) == PBFC_FCV;
            }
            else
            {
                // In responses, bits 0x70 carry the station type and not the FCB and FCV flags.
                mStationType = (PBFCRespStationType)(byte)(mFC & PBFCStationTypeMask);                
            }

            // The mask 0xCF clears bits 0x10 and 0x20 before the lookup. On an unknown code,
            // mFunctionCode keeps its previous value.
            if (!Enum.IsDefined(typeof(PBFunctionCodes), (byte)(mFC & PBFunctionCodesMask)))
            {
               mError |= PBErrorTypes.WrongFunctionCode;
               return;
            }

            mFunctionCode = (PBFunctionCodes)(byte)(mFC & PBFunctionCodesMask);
        }
        #endregion

        #region Overriden Methods
        /// <summary>
        /// Returns the type of the telegram, the source address, an arrow and the destination address.
        /// </summary>
        /// <returns>
        /// An instance of the type 'System.String'.
        /// </returns>
        public override string ToString()
        {
            // Missing addresses print as -1.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(mType);
            strBuilder.Append(" ");
            strBuilder.Append(mSA);
            strBuilder.Append(" -> ");
            strBuilder.Append(mDA);
            strBuilder.Append(": ");
            strBuilder.Append(mFunctionCode);
            if (mError != PBErrorTypes.None)
            {
                strBuilder.Append(" Errors: ");
                strBuilder.Append(mError);
            }
            return strBuilder.ToString();
        }
        #endregion

        #region Constants
        /// <summary>
        /// Each resource key is one of these base offsets plus the enum or byte value, formatted as
        /// "0x{0:X6}".
        /// </summary>
        private const int ResObtanorOffset = 0x000000;
        private const int ResTelTypeOffset = 0x000100;
        private const int ResFunctionCodeOffset = 0x000200;
        private const int ResStationTypeOffset = 0x000300;
        private const int ResMasterSAPOffset = 0x000400;
        private const int ResSlaveSAPOffset = 0x000500;
        private const int ResErrorDescOffset = 0x000600;
        
        /// <summary>
        /// Masks the function codes without the direction bit for error detection.
        /// </summary>
        public const byte PBFunctionCodesMask = 0xCF;
        /// <summary>
        /// Masks the station type bits out.
        /// </summary>
        public const byte PBFCStationTypeMask = 0x70;
        /// <summary>
        /// Indicates the function code is a request.
        /// </summary>
        public const byte PBFCIsRequest = 0x40;
        /// <summary>
        /// Function code value for a request with FCV.
        /// </summary>
        public const byte PBFC_FCV = 0x50;
        /// <summary>
        /// Function code value for a request with FCV and FCB.
        /// </summary>
        public const byte PBFC_FCB = 0x60;
        #endregion
        private readonly ResourceManager resourceManager;
        #region Private Members
        /// <summary>
        /// Representation of the L1 bits.
        /// </summary>
        protected Layer1Telegram mLayer1;
        /// <summary>
        /// Length of the entire data.
        /// </summary>
        protected double mOverallLength;
        /// <summary>
        /// The actual error(s).
        /// </summary>
        protected PBErrorTypes mError;
        
        /// <summary>
        /// Telegram type.
        /// </summary>
        protected PBFrameTypes mType;
        
        /// <summary>
        /// PDU.
        /// </summary>
        protected byte[] mPDU;

        /// <summary>
        /// Function code.
        /// </summary>
        protected PBFunctionCodes mFunctionCode;

        /// <summary>
        /// Station type of the response.
        /// </summary>
        protected PBFCRespStationType mStationType;

        /// <summary>
        /// Frame count value for requests.
        /// </summary>
        protected bool mFCV;
        /// <summary>
        /// Frame count bit for requests.
        /// </summary>
        protected bool mFCB;

        /// <summary>
        /// Destination address readable value.
        /// </summary>
        protected int mDA = -1;
        /// <summary>
        /// Source address readable value.
        /// </summary>
        protected int mSA = -1;
        /// <summary>
        /// Destination service access point readable value.
        /// </summary>
        protected int mDSAP = -1;
        /// <summary>
        /// Source service access point readable value.
        /// </summary>
        protected int mSSAP = -1;

        /// <summary>
        /// The raw function code.
        /// </summary>
        protected int mFC = -1;
        #endregion
    }
}
