namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis
{
	using System;
	using System.Collections.Generic;
	using System.Resources;
	using System.Text;

	/// <summary>
	/// Analyses a FF layer 2 telegram based on an underlying layer 1 telegram.
	/// </summary>
	public class Layer2FFTelegram: ILayer2CommonInterface
	{
		#region Constants

		/// <summary>
		/// Resource keys are built as 0x01 in the top byte plus a category offset plus an enum
		/// value, formatted as six hex digits; e.g. frame type SD (0xEF) maps to key "0x0101EF".
		/// </summary>
		private const int ResFFOffset			= 0x010000;
		private const int ResTelTypeOffset		= 0x000100;
		private const int ResPriorityOffset		= 0x000200;
		private const int ResFinalTokenOffset	= 0x000300;
		private const int ResErrorDescOffset	= 0x000400;

		#endregion

		#region Public Constants

		/// <summary> Mask to get whether long (32 Bit) addresses are used from the Frame Control. </summary>
		public const byte FFLongAddressMask		= 0x08;

		/// <summary> Mask to get whether no buffer is required from the Frame Control. </summary>
		public const byte FFFinalTokenMask		= 0x04;

		/// <summary> Mask to get the priority from the Frame Control. </summary>
		public const byte FFPriorityMask		= 0x03;

		#endregion Public Constants

		#region Private Fields

		private System.Resources.ResourceManager resourceManager;

		#endregion Private Fields

		#region Protected Fields

		/// <summary>
		/// Layer1Telegram
		/// </summary>
		protected Layer1Telegram mLayer1;

		/// <summary>
		/// TotalTime
		/// </summary>
		protected double mOverallLength = 0.0;

		/// <summary>
		/// FrameControl
		/// </summary>
		protected byte mFrameControl;

		/// <summary>
		/// Destination Address
		/// </summary>
		protected long mDestinationAddress	= -1;

		/// <summary>
		/// Source Address
		/// </summary>
		protected long mSourceAddress		= -1;

		/// <summary>
		/// Source2 Address
		/// </summary>
		protected long mSource2Address		= -1;

		/// <summary>
		/// Data in this level of the telegram
		/// </summary>
		protected byte[] data;

		/// <summary>
		/// Error
		/// </summary>
		protected FFErrorTypes mError;

		/// <summary>
		/// TelegramType
		/// </summary>
		protected FFFrameTypes mType;

		/// <summary>
		/// Whether FF long addresses are used or not.
		/// </summary>
		protected bool mLongAddresses;

		/// <summary>
		/// The final token type, only defined for certain frame types.
		/// </summary>
		protected FFFinalTokens mFinalToken;

		/// <summary>
		/// The priority, only defined for certqain frame types.
		/// </summary>
		protected FFPriorities mPriorty;

		#endregion Protected Fields
		
		#region Constructors

		/// <summary>
		/// Creates a new Layer2FFTelegram object,
		/// which is also performing the necessary action to get the advanced FF level telegram.
		/// </summary>
		/// <param name="layer1Telegram">FF Layer1Telegram.</param>
		/// <param name="resourceManager">The resourcemanager to use for getting descriptions.</param>
		/// <param name="overallLength">The Overall length of the first layer telegram!</param>
		public Layer2FFTelegram
		(Layer1Telegram layer1Telegram, double overallLength, ResourceManager resourceManager)
		{
			// The resource manager is stored before the null check, so it is kept even when
			// construction then throws.
			this.resourceManager = resourceManager;
			
			if (layer1Telegram == null)
				throw new ArgumentException("Parameter 'layer1Telegram' must not be null!", "layer1Telegram");

			#region Set some beginning properties

			// Error
			mError = FFErrorTypes.NoDataToParse;

			// FF Level 1 Telegram
			mLayer1		= layer1Telegram;

			// Overall Length of the first layer telegram
			this.mOverallLength = overallLength;

			#endregion Set some beginning properties
			
			#region Do Analysis

			// Analysis runs inside the constructor, so every field below reflects the decoded
			// telegram once construction returns.
			Analyse();

			#endregion Do analysis
		}

		#endregion Constructors
		
		#region Public-Access Properties

		/// <summary>
		/// Underlying Layer 1 Telegram.
		/// </summary>
		public Layer1Telegram Layer1
		{
			get { return mLayer1; }
		}

		/// <summary>
		/// Errors which were found during analysis.
		/// </summary>
		public FFErrorTypes Error
		{
			get { return mError; }
		}

		/// <summary>
		/// What type of telegram this is.
		/// </summary>
		public FFFrameTypes TelegramType
		{
			get { return mType; }
		}

		/// <summary>
		/// Address where the telegram goes to.
		/// </summary>
		public long DestinationAddress
		{
			get { return mDestinationAddress; }
		}

		#endregion Public-Access Properties
		
		#region Public-Access Methods

		/// <summary>
		/// Gets the analysis description strings for the telegram, including overall length.
		/// Mostly to be used in Wide-chart mode, i.e. analysis inspector only.
		/// </summary>
		/// <returns>Output data, or <b>null</b>.</returns>
		public AnalysisOutputData GetL2ShortDataWithFullLength()
		{
			AnalysisOutputData aod = GetL2ShortData();
			
			if (aod != null)
			{
				// Widens the single output section from the first to the last layer 1 section,
				// instead of only the data section that GetL2ShortData uses.
				aod.StartTimes[0]	= mLayer1.Bits.GetStartTime(mLayer1.Sections[0].Start);
				aod.SectionWidths[0]= mLayer1.Bits.GetEndTime(mLayer1.Sections[mLayer1.Sections.Count-1].End) - aod.StartTimes[0];
			}

			return aod;
		}

		/// <summary>
		/// Gets the short analysis description strings for the telegram.
		/// </summary>
		/// <returns>Output data, or <b>null</b>.</returns>
		public AnalysisOutputData GetL2ShortData()
		{
			#region Telegram Errors?

			// Any error other than NoDataToParse falls back to the detailed description, because
			// the short form assumes a fully decoded frame type.
			if (mError != 0)
			{
				if ((mError & FFErrorTypes.NoDataToParse) == FFErrorTypes.NoDataToParse)
				{
					return null;
				}
				else
				{
					return GetL2Data();
				}
			}

			#endregion Telegram Errors?
			#region Build description...

			// The indexer throws for a type missing from the table, so every defined FFFrameTypes
			// value must have an entry.
			FFFrameDefinition td = FFFrameDefinitions[mType];
			StringBuilder desc = new StringBuilder("");

			// A negative address means the field is unused or could not be read, so it is left out
			// of the text.
			if (mSourceAddress >= 0)
			{
				if (td.SourceAddress == FFAddressTypes.HLNS && mLongAddresses)
				{
					desc.AppendFormat("0x{0:X8}", mSourceAddress);
				}
				else if (td.SourceAddress == FFAddressTypes.HLNS)
				{
					desc.AppendFormat("0x{0:X4}", mSourceAddress);
				}
				else
				{
					desc.AppendFormat("{0}", mSourceAddress);
				}
			}

			if (mSource2Address >= 0)
			{
				if (td.Source2Address == FFAddressTypes.HLNS && mLongAddresses)
				{
					desc.AppendFormat(" (0x{0:X8})", mSource2Address);
				}
				else if (td.Source2Address == FFAddressTypes.HLNS)
				{
					desc.AppendFormat(" (0x{0:X4})", mSource2Address);
				}
				else
				{
					desc.AppendFormat(" ({0})", mSource2Address);
				}
			}

			desc.Append(" » ");
			
			if (  mDestinationAddress >= 0 )
			{
				if (td.DestAddress == FFAddressTypes.HLNS && mLongAddresses)
				{
					desc.AppendFormat("0x{0:X8}", mDestinationAddress);
				}
				else if (td.DestAddress == FFAddressTypes.HLNS)
				{
					desc.AppendFormat("0x{0:X4}", mDestinationAddress);
				}
				else
				{
					desc.AppendFormat("{0}", mDestinationAddress);
				}
			}

			// With no address appended only the separator " » " (3 chars) is present, so the arrow
			// is dropped and just "FF" is shown.
			if (desc.Length > 3)
			{
				desc.Insert(0, "FF   ");
			}
			else
			{
				desc = new StringBuilder("FF");
			}

			String resourceName = String.Format("0x{0:X6}", ResFFOffset+ResTelTypeOffset+(byte)mType);
			desc.Append("   ");
			desc.AppendFormat("   {0} ({1})", resourceManager.GetString(resourceName), System.Enum.GetName(typeof(FFFrameTypes), mType));

			#endregion Build description...
			#region Build returning AnalysisOutputData

			AnalysisOutputData aod = new AnalysisOutputData(1, "");
			
			aod.StartTimes[0]	= mLayer1.Bits.GetStartTime(mLayer1.DataSection.Start);
			aod.SectionWidths[0]= mLayer1.Bits.GetEndTime(mLayer1.DataSection.End) - aod.StartTimes[0];
			aod.Values[0]		= desc.ToString();

			#endregion Build returning AnalysisOutputData
			return aod;
		}

		/// <summary>
		/// Gets the analysis description strings for the telegram.
		/// Mostly to be used in Narrow-chart mode only, i.e. not used for
		/// analysis inspector or csv output.
		/// </summary>
		/// <returns>Output data, or <b>null</b>.</returns>
		public AnalysisOutputData GetL2Data()
		{
			if ((mError & FFErrorTypes.NoDataToParse) == FFErrorTypes.NoDataToParse)
			{
				return null;
			}


			#region Build description...

			StringBuilder desc = new StringBuilder("FF   ");
			int nErrorType;

			// Walks single bits 0x01 to 0x80 so each set flag of FFErrorTypes gets its own
			// resource text; key = 0x010400 + bit.
			for (nErrorType = 0x0001; nErrorType <= 0x00FF; nErrorType <<= 1)
			{
				if ((mError & (FFErrorTypes)nErrorType) != 0)
				{
					String resourceName = String.Format("0x{0:X6}", ResFFOffset + ResErrorDescOffset + nErrorType);

					desc.AppendFormat("[Error: {0}!]", resourceManager.GetString(resourceName));
				}
			}

			// The description body is only built for complete telegrams, or incomplete ones whose
			// start was seen; otherwise only the error tags remain.
			if ((mError & FFErrorTypes.IncompleteTelegram) == 0 ||
				(mLayer1.DataSection.Align & Section.Alignment.Left) != 0)
			{
				// Separates the trailing "[Error: ...]" tag from the frame description that
				// follows.
				if (desc[desc.Length - 1] == ']')
				{
					desc.Append("   ");
				}

				if ((mError & FFErrorTypes.UnknownType) == 0)
				{
					String resourceName = String.Format("0x{0:X6}", ResFFOffset + ResTelTypeOffset + (byte)mType);
					desc.Append(System.Enum.GetName(typeof(FFFrameTypes), mType));
					desc.Append(" - ");
					desc.Append(resourceManager.GetString(resourceName));
				}

				FFFrameDefinition	td = FFFrameDefinitions[mType];
				int					n;
				String				resDescPri, resDescFT;
                long                val = 0;
				String				AddrTypeDesc = String.Empty;
				FFAddressTypes		addrType;

				// Index 0, 1, 2 map to source, second source and destination, in that display
				// order.
				for (n = 0; n < 3; n++)
				{
					val			= 0;
					AddrTypeDesc= String.Empty;
					addrType	= FFAddressTypes.NotUsed;

					switch (n)
					{
						case 0:				// Source Addr
							val			= mSourceAddress;
							addrType	= td.SourceAddress;
							AddrTypeDesc= "   |   SA: ";
							break;

						case 1:				// Source2 Addr
							val			= mSource2Address;
							addrType	= td.Source2Address;
							AddrTypeDesc= "   |   2nd SA: ";
							break;

						case 2:				// Dest Addr
							val			= mDestinationAddress;
							addrType	= td.DestAddress;
							AddrTypeDesc= "   |   DA: ";
							break;
					}
					//
					// Draw address type...
					//
					if ( addrType != FFAddressTypes.NotUsed &&
						val >= 0)
					{
						desc.Append(AddrTypeDesc);

						if (addrType == FFAddressTypes.HLNS && mLongAddresses)
						{
							// Long HLNS example: 0x12345678 gives Link 0x1234 = 4660, Address 0x56
							// = 86, Selector 0x78 = 120.
							desc.AppendFormat("0x{0:X8} - Link: {1}, Address: {2}, Selector: {3}",
												val,
												(val & 0xffff0000) >> 0x10,
												(val & 0x00000000ff00) >> 0x08,
												(val & 0x0000000000ff)
												);
						}
						else if (addrType == FFAddressTypes.HLNS)
						{
							// Short HLNS example: 0x1234 gives Address 0x12 = 18, Selector 0x34 =
							// 52.
							desc.AppendFormat("0x{0:X4} - Address: {1}, Selector: {2}",
												val,
												(val & 0xff00) >> 0x08,
												(val & 0x00ff)
												);
						}
						else
						{
							desc.Append(val);
						}
					}
				} // for (n)

				//
				// Priority and/or final token is there???
				//
				resDescFT		= String.Format("0x{0:X6}", (ResFFOffset + ResFinalTokenOffset + (byte)mFinalToken));
				// mFinalToken and mPriorty keep their zero default when the frame type does not
				// declare them, so the zero-valued text is shown then.
				resDescPri		= String.Format("0x{0:X6}", (ResFFOffset + ResPriorityOffset + (byte)mPriorty));
				desc.AppendFormat("   |   FC: 0x{0:X2} - Final Token: {1}, Priority: {2}", mFrameControl, resourceManager.GetString(resDescFT), resourceManager.GetString(resDescPri));

				if ( data != null && data.Length > 0)
				{
					desc.Append("   |   Data:");
							
					for ( int n2=0; n2 < data.Length; n2++)
					{
						desc.AppendFormat(" 0x{0:X2},", data[n2] );
					}
							
					// Drops the trailing comma left by the last byte.
					desc.Remove(desc.Length-1, 1);
				}
			} // if (!=)
		
			#endregion Build description...
			#region Build returning AnalysisOutputData

			AnalysisOutputData aod = new AnalysisOutputData(1, "");
			
			aod.StartTimes[0]	= mLayer1.Bits.GetStartTime(mLayer1.DataSection.Start);
			aod.SectionWidths[0]= mLayer1.Bits.GetEndTime(mLayer1.DataSection.End) - aod.StartTimes[0];
			aod.Values[0]		= desc.ToString();
			
			// An incomplete telegram is only flagged faulty when a missing start or end frame is
			// farther than 0.032 from the capture's edges; a frame cut by the capture edge is
			// shown as normal.
			if ((mError & FFErrorTypes.IncompleteTelegram) != 0)
			{
				#region Telegram may be incomplete...

				if (
					(mLayer1.Sections.GetSection(Section.Types.StartOfFrame) == null &&
					mLayer1.Bits[0].StartTime > 0.032) ||
					(mLayer1.Sections.GetSection(Section.Types.EndOfFrame) == null &&
					mLayer1.Bits[mLayer1.Sections.Last.End].EndTime < (mOverallLength-0.032))
					)
				{
					aod.States[0] = AnalysisOutputData.Status.Faulty;
				}
				
				#endregion Telegram may be incomplete...
			}

			// All error bits except IncompleteTelegram mark the output faulty unconditionally.
			if ((mError & (FFErrorTypes)(0xFF ^ (byte)FFErrorTypes.IncompleteTelegram)) != 0)
			{
				aod.States[0] = AnalysisOutputData.Status.Faulty;
			}

			#endregion Build returning AnalysisOutputData
			return aod;
		}

		/// <summary>
		/// Checks whether an object is able to be parsed by this class.
		/// </summary>
		/// <param name="layer1Telegram">An instance of a L1 FF Telegram class.</param>
		/// <returns><b>true</b> if object can be parsed, <b>false</b> otherwise.</returns>
		public static bool CanParse(Layer1Telegram layer1Telegram)
		{
			// Unlike the constructor, this check needs a complete telegram: both alignment ends
			// set and no bytes lost between raw and decoded data.
			if (layer1Telegram.DataSection != null &&
				layer1Telegram.DataSection.Data != null &&
				layer1Telegram.DataSection.Data.Length > 0)
			{
				byte[]	data = layer1Telegram.DataSection.Data;

				// See special checks for incompletely started or ended data sections
				if ( ((layer1Telegram.DataSection.Align & Section.Alignment.Left) &
						Section.Alignment.Right) != 0 ||
						data.Length != layer1Telegram.DataSection.RawData.Length)
				{
					return false;
				}

				// Initial value is only needed for the out argument; DecodeFrameType overwrites
				// it.
				FFFrameTypes	frameType	= FFFrameTypes.WK;

				if (DecodeFrameType(data, out frameType))
				{
					FFFrameDefinition td = FFFrameDefinitions[frameType];
					int currentEnd		= 0;

					// try to find each address.
					if (td.DestAddress != FFAddressTypes.NotUsed) 
					{
						DecodeAddress(data, td.DestAddress, ((data[0] & FFLongAddressMask) == FFLongAddressMask), ref currentEnd);
					}
						
					if (td.SourceAddress != FFAddressTypes.NotUsed) 
					{
						DecodeAddress(data, td.SourceAddress, ((data[0] & FFLongAddressMask) == FFLongAddressMask), ref currentEnd);
					}
						
					if (td.Source2Address != FFAddressTypes.NotUsed) 
					{
						DecodeAddress(data, td.Source2Address, ((data[0] & FFLongAddressMask) == FFLongAddressMask), ref currentEnd);
					}
					
					// now, there should at least be one byte left -> the frame control.
					if (currentEnd < (data.Length - 2) &&								
						(!td.NoData || currentEnd == (data.Length-3)))
					{
						return Layer2Common.CrcValidAccordingIec61158(data);
					}
				}
			}

			return false;
		}

		#endregion Public-Access Methods
		#region Private Methods

		/// <summary>
		/// Performs all the (requested) steps to analyse this L2 FF telegram.
		/// </summary>
		private void Analyse()
		{
			// get data in telegram
			byte[] data = null;
			if (mLayer1.DataSection != null) 
			{
				data = mLayer1.DataSection.Data;
			}

			if (data != null && data.Length > 0)
			{
				// Without the left alignment the header is missing, so no frame type or address
				// can be decoded.
				if ((mLayer1.DataSection.Align & Section.Alignment.Left) == 0)
				{
					mError = FFErrorTypes.IncompleteTelegram;
					return;
				}

				// Incomplete telegram
				if ((mLayer1.DataSection.Align & Section.Alignment.Right) == 0 ||
					data.Length != mLayer1.DataSection.RawData.Length)
				{
					mError = FFErrorTypes.IncompleteTelegram;
				}
				else
				{
					mError = FFErrorTypes.None;
				}
	
				#region type

				// type of telegram
				mFrameControl = data[0];

				if (!DecodeFrameType(data, out mType))
				{
					mError |= FFErrorTypes.UnknownType;
					return;
				}

				FFFrameDefinition currentTd = FFFrameDefinitions[mType];


				// if the long address bit is set...
				if ((mFrameControl & FFLongAddressMask) == FFLongAddressMask)
				{
					mLongAddresses = true;
				}

				// If priority is used.
				if (currentTd.PriorityUsed)
				{
					mPriorty = (FFPriorities)(mFrameControl & FFPriorityMask);
				}

				if (currentTd.FinalTokenUsageDeclared)
				{
					if ((mFrameControl & FFFinalTokenMask) != 0)
					{
						// The same bit means Continue or Restart for PT and ES, but Final or
						// NotFinal for other frame types.
						if (mType == FFFrameTypes.PT || mType == FFFrameTypes.ES)
							mFinalToken = FFFinalTokens.Continue;
						else
							mFinalToken = FFFinalTokens.Final;
					}
					else
					{
						if (mType == FFFrameTypes.PT || mType == FFFrameTypes.ES)
							mFinalToken = FFFinalTokens.Restart;
						else
							mFinalToken = FFFinalTokens.NotFinal;
					}
				}

				#endregion type
				#region addresses

				// Index of the last byte read; starts at the frame control byte and is advanced by
				// each DecodeAddress call in table order DA, SA, second SA.
				int	currentEnd = 0;

				// try to find each address.
				if (currentTd.DestAddress != FFAddressTypes.NotUsed) 
				{
					mDestinationAddress = DecodeAddress(data, currentTd.DestAddress, mLongAddresses, ref currentEnd);
				}
						
				if (currentTd.SourceAddress != FFAddressTypes.NotUsed) 
				{
					mSourceAddress = DecodeAddress(data, currentTd.SourceAddress, mLongAddresses, ref currentEnd);
				}
						
				if (currentTd.Source2Address != FFAddressTypes.NotUsed) 
				{
					mSource2Address = DecodeAddress(data, currentTd.Source2Address, mLongAddresses, ref currentEnd);
				}
						
				// now check the frame control.
				if (currentEnd >= data.Length || data.Length > 0xFF/*255 Bytes maximum data allowed!*/)
				{
					if ((mError & FFErrorTypes.IncompleteTelegram) == 0)
					{
						mError |= FFErrorTypes.UnknownFrameLenght;
					}
				}

				// The CRC is only checked on complete telegrams, since a truncated one cannot
				// match.
				if ((mError & FFErrorTypes.IncompleteTelegram) == 0 &&
					!Layer2Common.CrcValidAccordingIec61158(data))
				{
					mError |= FFErrorTypes.CRCinvalid;
				}

				// if there is still some data left...
				if ((data.Length - (currentEnd+1)) > 0)
				{
					// 2 byte CRC not yet counted (but should!)...
					if (((mError & FFErrorTypes.UnknownFrameLenght) != 0) ||
						((mError & FFErrorTypes.IncompleteTelegram) != 0) ||
						((mError & FFErrorTypes.CRCinvalid) != 0))
					{
						this.data = new byte[data.Length - (currentEnd+1)];
					}
					else		// strip from CRC too.
					{
						this.data = new byte[Math.Max(0, data.Length - (currentEnd+1) - 2)];
					}

					Array.Copy(data, currentEnd+1, this.data, 0, this.data.Length);
				}

				#endregion addresses
			} // if (data.Count > 0)
		}

		/// <summary>
		/// Decodes frame (type) from (raw) data.
		/// </summary>
		/// <param name="data">Data including Layer 2 header.</param>
		/// <param name="frameType">out [FFFrameTypes] Frame type that has been decoded.</param>
		/// <returns><b>true</b> if frame type is a defined type, <b>false</b> if not.</returns>
		private static bool DecodeFrameType(Byte[] data, out FFFrameTypes frameType)
		{
			if (data != null && data.Length > 0)
			{
				// 0xF3 clears the long address (0x08) and final token (0x04) bits, leaving the
				// type and priority bits.
				byte currentFrameTypeVal = (byte)(data[0] & 0xF3);

				//
				// Masquerading...
				//
				if ((currentFrameTypeVal & FFPriorityMask) != 0 &&
					((currentFrameTypeVal >> 4) > 2))
				{
					currentFrameTypeVal |= 0x0F;
				}

				if (System.Enum.IsDefined(typeof(FFFrameTypes), currentFrameTypeVal))
				{
					frameType = (FFFrameTypes)currentFrameTypeVal;

					return true;
				}
			}

			// WK is a placeholder when decoding fails; callers must check the return value.
			frameType = FFFrameTypes.WK;

			return false;
		}

		/// <summary>
		/// Decodes an address from Layer 1 raw data.
		/// </summary>
		/// <param name="l1Data">Raw data from Layer 1 parsing.</param>
		/// <param name="addressType">The intended type of the address.</param>
		/// <param name="longAddresses">Whether the Bit specifying whether or not long (32 bit) addresses are used.</param>
		/// <param name="currentEnd">In-/Output [int] Current index to read from, output the last index slot read from.</param>
		/// <returns>The decoded raw address if successful, or -1 on failure.</returns>
		private static long DecodeAddress(byte[] l1Data, FFAddressTypes addressType, bool longAddresses, ref int currentEnd)
		{
			long returnVal = -1;

			switch (addressType)
			{
				case FFAddressTypes.HLNS:

					if (longAddresses)
					{
					   // currentEnd is advanced even when the bytes are not there, so later fields
					   // stay out of range and also return -1.
					   currentEnd += 4;

						if (currentEnd < l1Data.Length)
						{
							// Big-endian: the byte read first is the most significant.
							returnVal = ((long)l1Data[currentEnd-3] << 24) + (l1Data[currentEnd-2] << 16) +
										(l1Data[currentEnd-1] << 8) + l1Data[currentEnd];
						}
					}
					else
					{
						currentEnd += 2;

						if (currentEnd < l1Data.Length)
						{
							returnVal = ((l1Data[currentEnd-1] << 8) + l1Data[currentEnd]);
						}
					}
					break;

				case FFAddressTypes.N0:
					currentEnd += 2;

					if (currentEnd < l1Data.Length)
					{
						// Only the first byte of an N0 field is kept, shifted into the high byte;
						// the second byte is skipped.
						returnVal = (l1Data[currentEnd-1] << 8);
					}
					break;

				case FFAddressTypes.N:
					currentEnd++;
					if (currentEnd < l1Data.Length)
					{
						returnVal = l1Data[currentEnd];
					}
					break;
			}

			return returnVal;
		}

		#endregion Private Methods
		#region Private Static Methods

		/// <summary>
		/// Creates a dictionary which describes the the possible telegram types on FF level.
		/// </summary>
		/// <returns>Generated Dictionary.</returns>
		private static Dictionary<FFFrameTypes, FFFrameDefinition> BuildFFFrameDefinitionTable()
		{
			// Constructor order is destination, source, second source, priority used, final token
			// declared, and optionally no data.
			Dictionary<FFFrameTypes, FFFrameDefinition> ffFrameDefinitions =
				new Dictionary<FFFrameTypes, FFFrameDefinition>();

			ffFrameDefinitions.Add(FFFrameTypes.DMD, new FFFrameDefinition(FFAddressTypes.HLNS,FFAddressTypes.HLNS,FFAddressTypes.HLNS,false,true));
			ffFrameDefinitions.Add(FFFrameTypes.DMA, new FFFrameDefinition(FFAddressTypes.NotUsed,FFAddressTypes.HLNS, FFAddressTypes.HLNS,false,true));
			ffFrameDefinitions.Add(FFFrameTypes.DAD, new FFFrameDefinition(FFAddressTypes.HLNS,FFAddressTypes.HLNS, FFAddressTypes.NotUsed,false,true));
			ffFrameDefinitions.Add(FFFrameTypes.DAA, new FFFrameDefinition(FFAddressTypes.NotUsed,FFAddressTypes.HLNS, FFAddressTypes.NotUsed,false,true));

			ffFrameDefinitions.Add(FFFrameTypes.MSD, new FFFrameDefinition(FFAddressTypes.HLNS,FFAddressTypes.HLNS,FFAddressTypes.NotUsed,true,true));
			ffFrameDefinitions.Add(FFFrameTypes.MSA, new FFFrameDefinition(FFAddressTypes.NotUsed,FFAddressTypes.HLNS,FFAddressTypes.NotUsed,true,true));

			ffFrameDefinitions.Add(FFFrameTypes.SD, new FFFrameDefinition(FFAddressTypes.HLNS,FFAddressTypes.HLNS,FFAddressTypes.NotUsed,true,true));
			ffFrameDefinitions.Add(FFFrameTypes.SDA, new FFFrameDefinition(FFAddressTypes.HLNS,FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,true,true));

			ffFrameDefinitions.Add(FFFrameTypes.SC, new FFFrameDefinition(FFAddressTypes.HLNS,FFAddressTypes.HLNS,FFAddressTypes.NotUsed,true,true,true));
			ffFrameDefinitions.Add(FFFrameTypes.SCA, new FFFrameDefinition(FFAddressTypes.HLNS,FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,true,true,true));

			ffFrameDefinitions.Add(FFFrameTypes.CD, new FFFrameDefinition(FFAddressTypes.HLNS,FFAddressTypes.HLNS,FFAddressTypes.NotUsed,true,true));
			ffFrameDefinitions.Add(FFFrameTypes.CDA, new FFFrameDefinition(FFAddressTypes.HLNS,FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,true,true));
			ffFrameDefinitions.Add(FFFrameTypes.MD, new FFFrameDefinition(FFAddressTypes.HLNS,FFAddressTypes.HLNS,FFAddressTypes.NotUsed,true,true));
			ffFrameDefinitions.Add(FFFrameTypes.MA, new FFFrameDefinition(FFAddressTypes.HLNS,FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,true,true));
			ffFrameDefinitions.Add(FFFrameTypes.MSR, new FFFrameDefinition(FFAddressTypes.NotUsed,FFAddressTypes.HLNS,FFAddressTypes.NotUsed,true,true));

			ffFrameDefinitions.Add(FFFrameTypes.TD, new FFFrameDefinition(FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,false,true));
			ffFrameDefinitions.Add(FFFrameTypes.TK, new FFFrameDefinition(FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,false,true));
			ffFrameDefinitions.Add(FFFrameTypes.ER, new FFFrameDefinition(FFAddressTypes.NotUsed,FFAddressTypes.N,FFAddressTypes.NotUsed,false,true));
			ffFrameDefinitions.Add(FFFrameTypes.LRE, new FFFrameDefinition(FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,false,true,true));
			ffFrameDefinitions.Add(FFFrameTypes.LA, new FFFrameDefinition(FFAddressTypes.NotUsed,FFAddressTypes.N,FFAddressTypes.NotUsed,false,true));

			ffFrameDefinitions.Add(FFFrameTypes.LM, new FFFrameDefinition(FFAddressTypes.N0,FFAddressTypes.N0,FFAddressTypes.NotUsed,false,true));
			ffFrameDefinitions.Add(FFFrameTypes.VD, new FFFrameDefinition(FFAddressTypes.N0,FFAddressTypes.N0,FFAddressTypes.NotUsed,false,true));

			ffFrameDefinitions.Add(FFFrameTypes.DAT, new FFFrameDefinition(FFAddressTypes.N,FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,false,false));
			ffFrameDefinitions.Add(FFFrameTypes.DET, new FFFrameDefinition(FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,false,false));

			ffFrameDefinitions.Add(FFFrameTypes.AC, new FFFrameDefinition(FFAddressTypes.N,FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,true,true));
			ffFrameDefinitions.Add(FFFrameTypes.PCD, new FFFrameDefinition(FFAddressTypes.HLNS,FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,false,true));

			ffFrameDefinitions.Add(FFFrameTypes.ES, new FFFrameDefinition(FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,false,false,true));
			ffFrameDefinitions.Add(FFFrameTypes.PT, new FFFrameDefinition(FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,false,false));

			ffFrameDefinitions.Add(FFFrameTypes.LPDU_DW, new FFFrameDefinition(FFAddressTypes.NotUsed,FFAddressTypes.N,FFAddressTypes.NotUsed,false,false,true));
			ffFrameDefinitions.Add(FFFrameTypes.LPDU_UP, new FFFrameDefinition(FFAddressTypes.N,FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,false,false));

			ffFrameDefinitions.Add(FFFrameTypes.WK, new FFFrameDefinition(FFAddressTypes.N,FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,false,false));		

			ffFrameDefinitions.Add(FFFrameTypes.AK, new FFFrameDefinition(FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,FFAddressTypes.NotUsed,false,true));		

			return ffFrameDefinitions;
		}

		#endregion Private Static Methods
		
		#region Private Static Fields and Properties

		/// <summary>
		/// Table of frame definitions.
		/// </summary>
		private static readonly Dictionary<FFFrameTypes, FFFrameDefinition> FFFrameDefinitions = BuildFFFrameDefinitionTable();


		#endregion Private Static Fields and Properties
		
		#region Overrides

		/// <summary>
		/// ToString()
		/// </summary>
		/// <returns>name of telegram type</returns>
		public override string ToString()
		{
			StringBuilder desc = new StringBuilder();
	
			FFFrameDefinition td = FFFrameDefinitions[mType];

			// Missing addresses print "?"; a present but unread address prints as the hex of -1.
			bool frameHasSA = !(td.SourceAddress == FFAddressTypes.NotUsed);
			bool frameHasDA = !(td.DestAddress == FFAddressTypes.NotUsed);

			// create first part of description
			if (frameHasSA || frameHasDA)
			{
				// SA -
				if (frameHasSA)
				{
					desc.Append("0x");
					desc.Append(mSourceAddress.ToString("X"));
				}
				else 
				{
					desc.Append("?");
				}

				// -> DA 
				desc.Append(" -> ");

				if (frameHasDA)
				{
					desc.Append("0x");
					desc.Append(mDestinationAddress.ToString("X"));
				}
				else
				{
					desc.Append("?");
				}
			}

			desc.Append(" ");
			desc.Append(mType);

			if (mError != FFErrorTypes.None)
			{
				desc.Append(" Errors: ");
				desc.Append(mError);
			}

			return desc.ToString();
		}

		#endregion Overrides
	}

	/// <summary>
	/// Flags to specify the types of errors an object has.
	/// </summary>
	[FlagsAttribute]
	public enum FFErrorTypes : byte
	{
		/// <summary> No error occured. </summary>
		None				= 0x00,

		/// <summary> Telegram incomplete, i.e. start or end is missing. </summary>
		IncompleteTelegram	= 0x01,

		/// <summary> Unknown type of telegram. </summary>
		UnknownType			= 0x04,

		/// <summary> Telegram frame length is unknown. </summary>
		UnknownFrameLenght	= 0x08,

		/// <summary> Checksum is invalid. </summary>
		CRCinvalid			= 0x80,

		/// <summary> No parsable data was available. </summary>
		NoDataToParse		= 0x02
	}

	/// <summary>
	/// Known FF frame types.
	/// </summary>
	public enum FFFrameTypes : byte
	{
		DMD			= 0xF0,
		DMA			= 0xE0,
		DAD			= 0x70,
		DAA			= 0x60,

		MSD			= 0x7F,
		MSA			= 0x6F,

		SD			= 0xEF,
		SDA			= 0xAF,

		SC			= 0xFF,
		SCA			= 0xBF,

		CD			= 0xCF,
		CDA			= 0x8F,
		MD			= 0xDF,
		MA			= 0x9F,
		MSR			= 0x5F,

		TD			= 0x90,
		TK			= 0x50,
		ER			= 0x13,
		LRE			= 0x10,
		LA			= 0x11,

		LM			= 0xC0,
		VD			= 0xD0,

		DAT			= 0x22,
		DET			= 0x23,

		AC			= 0x3F,
		PCD			= 0x80,

		ES			= 0x30,
		PT			= 0x20,

		LPDU_DW		= 0x01,
		LPDU_UP		= 0x02,

		WK			= 0x00,

		AK			= 0x12
	}

	/// <summary>
	/// Describes a definition of a FF frame or telegram.
	/// Means which data and which addresses are used and which are not..
	/// </summary>
	internal class FFFrameDefinition
	{
		/// <summary>
		/// Constructor FFFrameDefinition
		/// </summary>
		public FFFrameDefinition(FFAddressTypes destinationAddressType,
			FFAddressTypes sourceAddressType, FFAddressTypes source2AddressType,
			bool priorityUsed, bool finalTokenUsageDeclared)
		{
			mDestinationAddressType	= destinationAddressType;
			mSourceAddressType		= sourceAddressType;
			mSource2AddressType		= source2AddressType;
			mPriorityUsed			= priorityUsed;
			mFinalTokenDeclared		= finalTokenUsageDeclared;
		}

		/// <summary>
		/// Constructor FFFrameDefinition
		/// </summary>
		public FFFrameDefinition(FFAddressTypes destinationAddressType,
			FFAddressTypes sourceAddressType, FFAddressTypes source2AddressType,
			bool priorityUsed, bool finalTokenUsageDeclared, bool noData)
		{
			mDestinationAddressType = destinationAddressType;
			mSourceAddressType = sourceAddressType;
			mSource2AddressType = source2AddressType;
			mPriorityUsed = priorityUsed;
			mFinalTokenDeclared = finalTokenUsageDeclared;
			mNoData = noData;
		}

		internal FFAddressTypes DestAddress
		{
			get { return mDestinationAddressType;}
			set { mDestinationAddressType = value;}
		}

		internal FFAddressTypes SourceAddress
		{
			get { return mSourceAddressType;}
			set { mSourceAddressType = value;}
		}

		internal FFAddressTypes Source2Address
		{
			get { return mSource2AddressType;}
			set { mSource2AddressType = value;}
		}

		public bool PriorityUsed
		{
			get { return mPriorityUsed;}
			set { mPriorityUsed = value;}
		}

		public bool FinalTokenUsageDeclared
		{
			get { return mFinalTokenDeclared;}
			set { mFinalTokenDeclared = value;}
		}

		public bool NoData
		{
			get { return mNoData; }
		}

		private FFAddressTypes mDestinationAddressType, mSourceAddressType, mSource2AddressType;
		private bool mPriorityUsed, mFinalTokenDeclared;
		/// <summary>
		/// Defaults to false when the five-argument constructor is used.
		/// </summary>
		bool mNoData = false;
	}

	/// <summary>
	/// Address types for describing the address fields in FF telegrams.
	/// </summary>
	internal enum FFAddressTypes: byte
	{
		/// <summary> [HLNS] can have long (4-byte) or short (2-byte) addresses. </summary>
		HLNS		= 2,

		/// <summary> [N] address is 1-byte long. </summary>
		N			= 1,

		/// <summary> [N0] address is 2 bytes long, only the first byte is used. </summary>
		N0			= 3,

		/// <summary> Not used. </summary>
		NotUsed		= 0
	}

	/// <summary>
	/// Contains the different final token values.
	/// </summary>
	public enum FFFinalTokens : byte
	{
		/// <summary> Not final. </summary>
		NotFinal	= 0x00,

		/// <summary> Final. </summary>
		Final		= 0x04,

		/// <summary> Continue. </summary>
		Continue	= 0x00,

		/// <summary> Restart. </summary>
		Restart		= 0x04
	}

	/// <summary>
	/// Contains the different priority values.
	/// </summary>
	public enum FFPriorities : byte
	{
		/// <summary> Alarm priority. </summary>
		Alarm		= 0x01,

		/// <summary> High priority. </summary>
		High		= 0x02,

		/// <summary> Mid priority. </summary>
		Mid			= 0x00,

		/// <summary> The lowest possible priority. </summary>
		Low			= 0x03
	}
}
