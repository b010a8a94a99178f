using System;
using System.Collections;
using System.Globalization;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects;
using Zenlavex.Components.DeviceModel.DataObjects;

namespace Zenlavex.Components.DeviceModel
{
	/// <summary>
	/// This class provides functions to load the model from an old persistence file
	/// </summary>
	/// <remarks>
	/// the portable processing firmware in 2003 used a somewhat different approach of the model than 
	/// we now use in version 02.xx mostly because the device model did not exist in this form back then.
	/// the old version used a structure nesting and nomenclature that fit the command set of the devices
	/// used back then to command the portable firmwares. For compatibility reasons the save and load functions
	/// ot the old versions are included to deal with the old parsistence format.
	/// </remarks>
	class OldPersistenceLoader
	{
		/// <summary>
		/// Copies every value of the old flat key/value format into the new model; keys are
		/// path-like strings, and most are read without checking whether they exist.
		/// </summary>
		public static void Load ( Structure.SystemOfflineDeviceModel dataset, Hashtable data )
		{
			// Load The Zenlavex INformation
			dataset.Sk3DeviceInformation.TAG.Value = Convert.ToString ( data [ "~/tag" ] );

            // Load the Master Address
            dataset.ObtanorAddress.Address.Value = Convert.ToByte(data[ "~/address" ]);

			// Load The Segments
			dataset.Segment[ 0 ].TAG.Value = Convert.ToString ( data [ "mbpchannel/1/tag" ] );
			// The segments are numbered 1..4 in the old keys and 0..3 in the model.
			dataset.Segment[ 1 ].TAG.Value = Convert.ToString ( data [ "mbpchannel/2/tag" ] );
			dataset.Segment[ 2 ].TAG.Value = Convert.ToString ( data [ "mbpchannel/3/tag" ] );
			dataset.Segment[ 3 ].TAG.Value = Convert.ToString ( data [ "mbpchannel/4/tag" ] );

			// Load The IdentificationMaintenancegroup
			dataset.IdentificationMaintenance.LOCATION.Value = (string)data[ "devicedata/location" ];
			// Only files containing the signature key also carry descriptor and install date, so
			// all three are loaded together or not at all.
			if ( data.ContainsKey( "devicedata/signature" ) )
			{
				dataset.IdentificationMaintenance.DESCRIPTOR.Value = (string)data[ "devicedata/descriptor" ];
				dataset.IdentificationMaintenance.INSTALL_DATE.Value = (string)data[ "devicedata/install_date" ];
				dataset.IdentificationMaintenance.SIGNATURE.Value = (string)data[ "devicedata/signature" ];
			}

			// Load The MBP Master group
			dataset.MbpMasterSettings.NUM_MBP_SEGMENTS.Value = (Int32)Convert.ToByte( data[ "devicedata/num_mbp_segments" ] );
			dataset.MbpMasterSettings.RESPONDER_PARAMETER.Value = Convert.ToByte( data[ "mbpmaster/responder_parameter" ] );
			dataset.MbpMasterSettings.RETRY_LIMIT.Value = (Int32)Convert.ToByte( data[ "mbpmaster/retry_limit" ] );

			// The watchdog is written as a 2-byte device value in the order mode, then time.
			dataset.MbpMasterSettings.WATCHDOG.DeviceValue = new ByteArrayValue ( new byte[] {
				Convert.ToByte( data[ "mbpmaster/watchdog/mode" ] ),
				Convert.ToByte( data[ "mbpmaster/watchdog/time" ] )
				}, false );

			dataset.MbpMasterSettings.MASTER_ADDRESS.Value = Convert.ToByte( data[ "mbpmaster/master_address" ] );

			// Each cycle field is assigned on its own here rather than through RecordDeviceValue,
			// so the 7-byte layout plays no part in loading.
			dataset.MbpMasterSettings.CYCLE_PARAMETER.MaxSetAddress.Value = Convert.ToByte( data[ "mbpmaster/cycle_parameter/max_set_address" ] );
			dataset.MbpMasterSettings.CYCLE_PARAMETER.MaxHpGap.Value = Convert.ToByte( data[ "mbpmaster/cycle_parameter/max_hpgap" ] );
			dataset.MbpMasterSettings.CYCLE_PARAMETER.MaxGC.Value = Convert.ToByte( data[ "mbpmaster/cycle_parameter/max_gc" ] );
			dataset.MbpMasterSettings.CYCLE_PARAMETER.MaxC2.Value = Convert.ToByte( data[ "mbpmaster/cycle_parameter/max_c2" ] );
			dataset.MbpMasterSettings.CYCLE_PARAMETER.MaxGapScan.Value = Convert.ToByte( data[ "mbpmaster/cycle_parameter/max_gap_scan" ] );
			dataset.MbpMasterSettings.CYCLE_PARAMETER.MinSlaveInterval.Value = Convert.ToUInt16( data[ "mbpmaster/cycle_parameter/min_slave_interval" ] );

			dataset.MbpMasterSettings.MASTER_PARAMETER.PreambleLength.Value = Convert.ToByte( data[ "mbpmaster/master_parameter/preamble_length" ] );
			dataset.MbpMasterSettings.MASTER_PARAMETER.TQui.Value = Convert.ToByte( data[ "mbpmaster/master_parameter/t_qui" ] );
			dataset.MbpMasterSettings.MASTER_PARAMETER.TSet.Value = Convert.ToByte( data[ "mbpmaster/master_parameter/t_set" ] );
			dataset.MbpMasterSettings.MASTER_PARAMETER.MaxTsdr.Value = Convert.ToUInt16( data[ "mbpmaster/master_parameter/max_tsdr" ] );
			dataset.MbpMasterSettings.MASTER_PARAMETER.MinTsdr.Value = Convert.ToUInt16( data[ "mbpmaster/master_parameter/min_tsdr" ] );
			dataset.MbpMasterSettings.MASTER_PARAMETER.TSlot.Value = Convert.ToUInt16( data[ "mbpmaster/master_parameter/t_slot" ] );

			// Load the ADM parameters
			if ( data.ContainsKey ( "devicedata/dma_observer_enable" ) )
			{
				// The observer flag and the ADM tag are loaded only when the old file has the
				// enable key; files without it keep the model's current values.
				dataset.AdmParameters.DMA_OBSERVER_ENABLE.Value = Convert.ToBoolean ( data [ "devicedata/dma_observer_enable" ] );
				// The same key the FDT adapter reads the ADM tag from.
				dataset.AdmParameters.TAG.Value = Convert.ToString ( data [ "identification/dmatag" ] );
			}
            
			// this parameters we have to load for backward compatibility
			// there is no expresseion for the new assignment name in the structured persistence
			// so we take the old one for loading
			dataset.ChannelAssignment.ModuleConfiguration.Value = (DataObjects.EModuleConfiguration)(Convert.ToInt32 ( data [ "mbpmaster/modul" ] )-1);
			// The old module number counts from 1 while the enumeration counts from 0, so a stored
			// 1 maps to enumeration value 0.
			dataset.ChannelAssignment.ProtectedByChannelAssignment.Value = Convert.ToBoolean ( data [ "protectedbychannelassignment" ] );

			string slaveBusParameterSet;
			// The newer key "~/busmasterconfigurationpart" takes precedence, and
			// "mbpmaster/slavebusparamset" is used only when it is absent.
			if ( data.ContainsKey ( "~/busmasterconfigurationpart" ) ) slaveBusParameterSet = (string)data [ "~/busmasterconfigurationpart" ];
			else slaveBusParameterSet = (string)data [ "mbpmaster/slavebusparamset" ];
			
			dataset.ChannelAssignment.SlaveBusParameterSet.Value = Hex2Bytes ( slaveBusParameterSet );			

		}

		/// <summary>
		/// Converts pairs of hex characters to bytes; "0AFF" gives { 0x0A, 0xFF }. An odd trailing
		/// character is ignored, and an empty string gives an empty array.
		/// </summary>
		private static byte[] Hex2Bytes ( string data )
		{
			int dataLength = data.Length >> 1;
			byte[] buffer = new byte[ dataLength ];

			for ( int i = 0 ; i < dataLength ; i++ )
			{
				// Each pair is parsed with HexNumber, so any pair that is not hex throws
				// FormatException.
				buffer[ i ] = byte.Parse ( data.Substring ( i<<1, 2 ), NumberStyles.HexNumber );
			}
			return buffer;
		}
	}
}
