using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;



namespace PrireLin.Components.GUI.NativeControls.Oscilloscope {
   public class OscilloscopeData : ICloneable {
      private static readonly Version DefaultXmlVersion = new Version( 1, 2 );                                          // 2007-11-30
      public static string DefaultFileExtension = "xml";
      #region Events
      public event EventHandler DataChanged;
      public event EventHandler DirtyChanged;
      public event PropertyChangedEventHandler PropertiesChanged;
      #endregion
      #region Fields (20)

      private Version xmlVersion = DefaultXmlVersion;                                                                   // 2007-11-30

      private bool isDirty;
      private byte[] data;

      private DataFilterState dataFilterState;
      private double timeLength;
      private double amplitude;
      private double peakToPeak;

      private DateTime recordDate;
      private FieldbusType fieldbusType;
      private string description;

      private string triggerEvent;
      private double triggerPosition;
      private double triggerLevel;

      private double triggerIndex;
      private double triggerLevelValue;

      private Dictionary<string, string> miscData;

      #endregion Fields

      #region Constructors (3)

      private OscilloscopeData() {
         InitializeData( 0 );
         isDirty = true;
      }

      /// <summary>
      /// Create a OscilloscopeData-Object from an XmlDocument.
      /// </summary>
      /// <param name="xmlDocument">The XmlDocument holding the oscilloscope data</param>
      public OscilloscopeData( XmlDocument xmlDocument ) {
         // On failure, the fields are reset to an empty state before the exception is rethrown to
         // the caller.
         try {
            LoadFromXml( xmlDocument );
         } catch {
            InitializeData( 0 );
            throw;
         }
      }

      /// <summary>
      /// Constructor. Creates new Instance of a OscilloscopeData-Object
      /// </summary>
      /// <param name="dataSize">Size of the oscilloscope data ( byte )</param>
      /// <param name="dataFilterState">Filter state of the provided data</param>
      /// <param name="fieldbusType">Fieldbus type of the measurement</param>
      /// <param name="timeLength">Time ( in milliseconds ) of the complete plot</param>
      /// <param name="amplitude">Amplitude ( in volts ) of the plot</param>
      /// <param name="triggerEvent">Trigger event description string</param>
      /// <param name="triggerIndex">Trigger index ( position ) within the data</param>
      /// <param name="triggerLevelValue">Trigger level ( value between 0 and 255 )</param>
      /// <param name="recordDate">Time/Date of the plot</param>
      /// <param name="description">Description text</param>
      public OscilloscopeData( int dataSize, DataFilterState dataFilterState,
                               FieldbusType fieldbusType, double timeLength, double amplitude,
                               string triggerEvent, double triggerIndex, double triggerLevelValue,
                               DateTime recordDate, string description ) {
         // Checks run before InitializeData, so a rejected call leaves no partially built object.
         // Zero samples are refused because index-to-time math divides by Length-1.
         if( dataSize <= 0 ) {
            throw new OscilloscopeException( "Initialize Data Error! 'dataSize' parameter out of range!" );
         }
         if( timeLength < 0 ) {
            throw new OscilloscopeException( "Initialize Data Error! 'timeLength' parameter out of range!" );
         }
         if( amplitude < 0 ) {
            throw new OscilloscopeException( "Initialize Data Error! 'amplitude' parameter out of range!" );
         }

         InitializeData( dataSize );
         this.dataFilterState = dataFilterState;
         this.fieldbusType = fieldbusType;
         this.recordDate = recordDate;
         this.timeLength = timeLength;
         this.amplitude = amplitude;
         // The trace is symmetric around 0 V, so peak-to-peak is always twice the amplitude. Every
         // place that sets amplitude must also update this.
         peakToPeak = amplitude * 2;
         // Trigger conversion uses timeLength, data length and amplitude, so it must come after
         // those are assigned.
         SetTriggerPosition( triggerIndex );
         SetTriggerLevel( triggerLevelValue );
         if( description != null ) {
            this.description = description;
         }
         if( triggerEvent != null ) {
            this.triggerEvent = triggerEvent;
         }
         isDirty = true;
      }

      #endregion Constructors

      #region Properties (13)
      /// <summary>
      /// Indicates if any value in the OscilloscopeData has been changed
      /// </summary>
      public bool IsDirty {
         get {
            return isDirty;
         }
      }

      /// <summary>
      /// Returns the sample rate in Hz.
      /// </summary>
      public double SampleRate {
         get {
            // Divides by Length samples, not the Length-1 intervals that IndexToTime uses. 65536
            // samples over 32.768 ms gives 2,000,000 Hz. A zero timeLength yields infinity.
            return 1.0 / ( ( timeLength / 1000 ) / data.Length );
         }
      }

      /// <summary>
      /// Direct handle to raw data
      /// </summary>
      public byte[] Data {
         get {
            return data;
         }
      }

      /// <summary>
      /// Size of the OscilloscopeData
      /// </summary>
      public int Size {
         get {
            return data.Length;
         }
      }

      /// <summary>
      /// Filter state of the data
      /// </summary>
      public DataFilterState DataFilterState {
         get {
            return dataFilterState;
         }
      }

      /// <summary>
      /// Time ( in milliseconds ) of the complete plot
      /// </summary>
      public double TimeLength {
         get {
            return timeLength;
         }
      }

      /// <summary>
      /// Amplitude ( in volts ) of the plot
      /// </summary>
      public double Amplitude {
         get {
            return amplitude;
         }
      }

      /// <summary>
      /// Value of the highest - lowest plot amplitude
      /// </summary>
      public double PeakToPeak {
         get {
            return peakToPeak;
         }
      }

      /// <summary>
      /// Trigger event description string
      /// </summary>
      public string TriggerEvent {
         get {
            return triggerEvent;
         }
      }

      /// <summary>
      /// Trigger position ( time in milliseconds ) within the plot
      /// </summary>
      public double TriggerPosition {
         get {
            return triggerPosition;
         }
      }

      /// <summary>
      /// Trigger level ( value in volts )
      /// </summary>
      public double TriggerLevel {
         get {
            return triggerLevel;
         }
      }

      /// <summary>
      /// Fieldbus type of the measurement
      /// </summary>
      public FieldbusType FieldbusType {
         get {
            return fieldbusType;
         }
         set {
            if( value != fieldbusType ) {
               fieldbusType = value;
               OnPropertiesChanged( new PropertyChangedEventArgs( "FieldbusType" ) );
            }
         }
      }

      /// <summary>
      /// Time/Date of the plot.
      /// </summary>
      public DateTime RecordDate {
         get {
            return recordDate;
         }
         set {
            if( value != recordDate ) {
               recordDate = value;
               OnPropertiesChanged( new PropertyChangedEventArgs( "RecordDate" ) );
            }
         }
      }

      /// <summary>
      /// Description for the oscilloscope data
      /// </summary>
      public string Description {
         get {
            return description;
         }
         set {
            if( value != description ) {
               description = value;
               OnPropertiesChanged( new PropertyChangedEventArgs( "Description" ) );
            }
         }
      }

      /// <summary>
      /// MiscData with id and any string value
      /// </summary>
      public Dictionary<string, string> MiscData {
         get {
            if( miscData == null ) {
               miscData = new Dictionary<string, string>();
            }
            return miscData;
         }
         set {
            miscData = value;
         }
      }

      #endregion Properties

      #region Methods (47)


      /// <summary>
      /// Initialize data
      /// </summary>
      /// <param name="dataSize">Size of the data array</param>
      private void InitializeData( int dataSize ) {
         data = new byte[ dataSize ];

         timeLength = 0;
         amplitude = 0;
         peakToPeak = 0;

         triggerEvent = "None";
         SetTriggerPosition( double.NaN );
         SetTriggerLevel( double.NaN );

         description = String.Empty;
      }

      /// <summary>
      /// Reset the dirty-flag raising the DirtyChanged event if value has changed
      /// </summary>
      public void ResetDirtyState() {
         if( isDirty ) {
            isDirty = false;
            OnDirtyChanged( EventArgs.Empty );
         }
      }

      /// <summary>
      /// Set the trigger position ( provide index and time in milliseconds )
      /// </summary>
      /// <param name="newTriggerIndex">The trigger position [index]</param>
      private void SetTriggerPosition( double newTriggerIndex ) {
         // A NaN trigger means no trigger, and it propagates to the time position. Otherwise the
         // index is rounded and converted without a range check, so an index outside the data
         // yields a time outside 0..timeLength.
         if( !double.IsNaN( newTriggerIndex ) ) {
            newTriggerIndex = OscilloscopeCore.Round( newTriggerIndex );
         }

         triggerIndex = newTriggerIndex;

         if( double.IsNaN( triggerIndex ) ) {
            triggerPosition = double.NaN;
         } else {
            triggerPosition = IndexToTime( triggerIndex, false );
         }
      }

      /// <summary>
      /// Set the trigger level ( provide value and voltage )
      /// </summary>
      /// <param name="newTriggerLevelValue">The trigger level [0..255]</param>
      private void SetTriggerLevel( double newTriggerLevelValue ) {
         if( !double.IsNaN( newTriggerLevelValue ) ) {
            // The range is checked before rounding. NaN skips the check and marks the level as
            // absent.
            if( 0 > newTriggerLevelValue || newTriggerLevelValue > 255 ) {
               throw new OscilloscopeException( "Set Data Error! 'newTriggerLevelValue' parameter out of range!" );
            }
            newTriggerLevelValue = OscilloscopeCore.Round( newTriggerLevelValue );
         }

         triggerLevelValue = newTriggerLevelValue;

         if( double.IsNaN( triggerLevelValue ) ) {
            triggerLevel = double.NaN;
         } else {
            // This depends on amplitude and peakToPeak already being set. The constructor assigns
            // them before calling this.
            triggerLevel = ValueToVoltage( triggerLevelValue );
         }
      }

      /// <summary>
      /// Copy a byte array into the data. Control if length is valid (only cut at the end)
      /// </summary>
      /// <param name="newData">New data array</param>
      public void SetData( byte[] newData ) {
         SetData( 0, newData );
      }

      /// <summary>
      /// Copy a byte array into the data at the given offset. if length is not valid length is shortend 
      /// </summary>
      /// <param name="newData">New data array</param>
      public void SetData( int offset, byte[] newData ) {
         // An offset outside the array is silently ignored, with no change and no event. Data that
         // runs past the end is truncated to the space left, and the array length never changes
         // here.
         if( offset >= 0 && offset < data.Length ) {
            Array.Copy( newData,                                                                                        // source array
                        0,                                                                                              // source start index
                        data,                                                                                           // destination array
                        offset,                                                                                         // destination start index
                        Math.Min( newData.Length, ( data.Length - offset ) ) );                                         // number of elements to copy [byte]
            OnDataChanged( EventArgs.Empty );
         }
      }

      /// <summary>
      /// Cut out a segment of the plot
      /// </summary>
      /// <param name="firstIndex">Starting index of the segment to keep</param>
      /// <param name="lastIndex">Ending index of the segment to keep</param>
      /// <param name="preserveTrigger">True to keep the trigger event in sight</param>
      public void CutData( int firstIndex, int lastIndex, bool preserveTrigger ) {
         // modify trigger to preserve bounds
         if( !double.IsNaN( triggerIndex ) ) {
            if( preserveTrigger ) {
               // When preserveTrigger is set and the trigger lies outside the kept range, the
               // range is widened to one sample beyond the trigger, clamped to the array bounds.
               // Only one side is widened, because the trigger cannot be both before firstIndex
               // and after lastIndex.
               if( triggerIndex < firstIndex && triggerIndex >= 0 ) {
                  firstIndex = Math.Max(                                                                                // older code with implicit conversions didn't throw here, so simulation of that behaviour
                                 0,
                                 ( int ) ( triggerIndex - 1 )
                               );
               } else if( triggerIndex > lastIndex && triggerIndex < Size ) {
                  lastIndex = Math.Min( Size - 1, ( int ) ( triggerIndex + 1 ) );
               }
            }

            // The trigger is rebased to the start of the kept segment. Note this runs even when no
            // cut follows. With firstIndex 0 the trigger stays put, and a trigger before
            // firstIndex without preservation becomes negative.
            SetTriggerPosition( triggerIndex - firstIndex );
         }

         // The array is only replaced when something is actually cut off. lastIndex is inclusive,
         // so keeping 0..Size-1 changes nothing and raises no DataChanged.
         if( firstIndex != 0 || lastIndex < ( Size - 1 ) ) {
            int length = lastIndex - firstIndex + 1;
            byte[] newData = new byte[ length ];
            Array.Copy( data,
                        firstIndex,
                        newData,
                        0,
                        length );
            // Time scales by the kept sample count over the old count. Keeping 16384 of 65536
            // samples over 32.768 ms leaves 8.192 ms. This must run before data is replaced,
            // because it reads the old length.
            timeLength *= ( ( double ) length / ( double ) ( data.Length ) );

            data = newData;
            OnDataChanged( EventArgs.Empty );
         }
      }

      /// <summary>
      /// Returns the related index for the given time ( in ms )
      /// </summary>
      /// <param name="time">Time to convert [ms]</param>
      /// <returns>Time related index</returns>
      public double TimeToIndex( double time ) {
         if( time < 0 || time > timeLength ) {
            throw new ArgumentException( "Time out of Range", "time" );
         }

         // Inverse of IndexToTime, using Length-1 steps, so time 0 is index 0 and timeLength is
         // the last index. A zero timeLength makes the range check pass only for time 0, and then
         // 0/0 gives NaN.
         return ( time / timeLength ) * ( data.Length - 1 );
      }

      /// <summary>
      /// Returns the time (in ms) for the related index
      /// </summary>
      /// <param name="index">Index to convert</param>
      /// <returns>Index related time</returns>
      public double IndexToTime( double index, bool checkRange = true ) {
         if( checkRange ) {
            if( index < 0 || index >= data.Length ) {
               throw new ArgumentException( "Index out of Range", "index" );
            }
         }

         // Index runs 0..Length-1 across 0..timeLength, so the last sample sits exactly at
         // timeLength. With 65536 samples and 32.768 ms, index 65535 is 32.768 ms and index
         // 32767.5 is 16.384 ms. A one-sample trace divides by zero.
         return timeLength * ( index / ( data.Length - 1 ) );
      }

      /// <summary>
      /// Translates the given value ( range: 0..255 ) to its actual voltage in the plot
      /// </summary>
      /// <param name="value">Value to translate</param>
      /// <returns>Value as actual voltage in the plot</returns>
      public double ValueToVoltage( double value ) {
         if( value < 0 || value > 255 ) {
            throw new ArgumentException( "Value out of Range", "value" );
         }

         // Maps raw 0..255 linearly onto -amplitude..+amplitude. With amplitude 0.625 V and
         // peakToPeak 1.25 V, value 0 gives -0.625 V, 255 gives +0.625 V and 204 gives 0.375 V.
         return ( peakToPeak / 255.0 * value ) - amplitude;
      }

      /// <summary>
      /// Translates the given voltage to its actual value ( range: 0..255 )
      /// </summary>
      /// <param name="voltage">Voltage to translate</param>
      /// <returns>Voltage as actual value ( range: 0..255 )</returns>
      public double VoltageToValue( double voltage ) {
         if( Math.Abs( voltage ) > amplitude ) {
            throw new ArgumentException( "Voltage out of Range", "voltage" );
         }

         // Inverse of ValueToVoltage. With amplitude 0.625 V, 0 V maps to 127.5, a fractional
         // value that is not rounded here. If amplitude is 0, peakToPeak is 0 and the division
         // yields NaN for voltage 0.
         return ( voltage + amplitude ) / peakToPeak * 255.0;
      }

      /// <summary>
      /// Returns the data value related to the given "index" by linear interpolation
      /// </summary>
      /// <param name="index">The index to ... interpolate</param>
      /// <returns>Value on the interpolation point</returns>
      public double IndexToValue( double index ) {
         // A fractional index blends its two neighbouring samples. Index 10.25 between samples 100
         // and 140 gives 100 + 0.25*40 = 110. A whole index reads the same sample twice. The index
         // must lie in 0..Length-1, or the array access throws.
         double dataIndex = Math.Floor( index );                                                                        // = position of the actual index in the data array
         int v1 = data[ ( int ) dataIndex ];
         int v2 = data[ ( int ) ( Math.Ceiling( index ) ) ];

         return v1 + ( ( index - dataIndex ) * ( v2 - v1 ) );
      }

      /// <summary>
      /// Returns the actual voltage from the plot related to the given time
      /// </summary>
      /// <param name="time">The moment in time</param>
      /// <returns>Actual plot data</returns>
      public double TimeToVoltage( double time ) {
         return ValueToVoltage( IndexToValue( TimeToIndex( time ) ) );
      }

      public bool IsValidTime( double time ) {
         return ( time >= 0 && time <= timeLength );
      }

      /// <summary>
      /// Returns the time limited to the valid time range
      /// </summary>
      /// <param name="time">The moment in time</param>
      /// <returns>Time adjusted to the valid time range</returns>
      public double EnsureValidTime( double time ) {
         return Math.Max( 0, ( Math.Min( timeLength, time ) ) );
      }

      /// <summary>
      /// Returns the voltage limited to the valid voltage range
      /// </summary>
      /// <param name="voltage">The voltage to limit</param>
      /// <returns>Voltage adjusted to the valid voltage range</returns>
      public double EnsureValidVoltage( double voltage ) {
         return Math.Max( -amplitude, ( Math.Min( amplitude, voltage ) ) );
      }

      /// <summary>
      /// Returns the maximum data value
      /// </summary>
      public double GetMaximumVoltage() {
         byte maxValue = 0;
         for( int i = 0; i < data.Length; i++ ) {
            maxValue = Math.Max( maxValue, data[ i ] );
         }

         return ValueToVoltage( maxValue );
      }

      /// <summary>
      /// Returns the maximum data value for a range of the OscilloscopeData
      /// </summary>
      /// <param name="startTime">The start time in ms of the range</param>
      /// <param name="endTime">The end time in ms of the range</param>
      /// <returns>Maximum data in the given range</returns>
      public double GetMaximumVoltage( double startTime, double endTime ) {
         double maxTime;
         return GetMaximumVoltage( startTime, endTime, out maxTime );
      }

      /// <summary>
      /// Returns the maximum data value for a range of the OscilloscopeData and 
      /// outputs the time point of the maximum value (e.g. to find a peak nearby)
      /// </summary>
      /// <param name="startTime">The start time in ms of the range</param>
      /// <param name="endTime">The end time in ms of the range</param>
      /// <param name="maxTime">The time point of the maximum value</param>
      /// <returns>Maximum data in the given range</returns>
      public double GetMaximumVoltage( double startTime, double endTime, out double maxTime ) {
         // The range is clamped to 0..timeLength before conversion, because TimeToIndex throws
         // outside that span.
         startTime = Math.Max( 0, startTime );
         endTime = Math.Min( timeLength, endTime );

         double startIndex = TimeToIndex( startTime );
         double endIndex = TimeToIndex( endTime );

         double maxIndex;
         double maxValue = GetMaximumValue( startIndex, endIndex, out maxIndex );
         // maxIndex can be fractional when an interpolated end wins. IndexToTime accepts
         // fractional indices within the array.
         maxTime = IndexToTime( maxIndex, true );

         return ValueToVoltage( maxValue );
      }

      /// <summary>
      /// Returns the maximum data value
      /// </summary>
      public double GetMaximumValue( double startIndex, double endIndex ) {
         double maxIndex;
         return GetMaximumValue( startIndex, endIndex, out maxIndex );
      }

      /// <summary>
      /// Returns the maximum data value for a range of the OscilloscopeData and 
      /// outputs the data point of the maximum value (e.g. to find a peak nearby)
      /// </summary>
      public double GetMaximumValue( double startIndex, double endIndex, out double maxIndex ) {
         if( endIndex < startIndex ) {
            throw new ArgumentException( "StartTime have to be Smaller than EndTime!", "startTime, endTime" );
         }

         // The whole-number samples strictly inside the range are scanned first. The fractional
         // ends are then checked by interpolation, so a range like 2.3..2.7, which holds no whole
         // sample, still gives a result.
         int firstWholeIndex = ( int ) Math.Ceiling( startIndex );
         int lastWholeIndex = ( int ) Math.Floor( endIndex );
         maxIndex = firstWholeIndex;

         // Starting at 0 means maxIndex keeps firstWholeIndex when every scanned sample is 0, and the
         // interpolated ends win only if they are strictly greater.
         double maxValue = 0;
         for( int i = firstWholeIndex; i <= lastWholeIndex; i++ ) {                                                              // searches integer range max
            if( data[ i ] > maxValue ) {
               maxValue = data[ i ];
               maxIndex = i;
            }
         }

         if( IndexToValue( startIndex ) > maxValue ) {
            maxValue = IndexToValue( startIndex );                                                                      // searches fractional range start max
            maxIndex = startIndex;
         }
         if( IndexToValue( endIndex ) > maxValue ) {
            maxValue = IndexToValue( endIndex );                                                                        // searches fractional range end max
            maxIndex = endIndex;
         }
         return maxValue;
      }

      /// <summary>
      /// Returns the maximum data value for a range of the OscilloscopeData
      /// </summary>
      /// <param name="startIndex">The start index of the range</param>
      /// <param name="endIndex">The end index of the range</param>
      /// <param name="order">Number of the highest values to track</param>
      public int GetMaximumValue( int startIndex, int endIndex, int order ) {
         // Keeps the `order` largest values sorted ascending, with slot 0 the smallest of them.
         // Returns slot 0, the order-th largest value in startIndex..endIndex inclusive, or
         // int.MinValue if fewer than `order` samples exist. The order must be at least 1.
         int[] maxValues = new int[ order ];

         for( int i = 0; i < maxValues.Length; i++ ) {
            maxValues[ i ] = int.MinValue;
         }

         for( int i = startIndex; i <= endIndex; i++ ) {
            if( data[ i ] > maxValues[ 0 ] ) {
               int tmp = data[ i ];
               // Insertion from the top: each larger slot is displaced downward, so the array
               // stays sorted and the smallest tracked value falls out of slot 0.
               for( int j = ( order - 1 ); j >= 0; j-- ) {
                  if( tmp > maxValues[ j ] ) {
                     int tmp2 = maxValues[ j ];
                     maxValues[ j ] = tmp;
                     tmp = tmp2;
                  }
               }
            }
         }

         return maxValues[ 0 ];
      }

      /// <summary>
      /// Returns the minimum data value
      /// </summary>
      public double GetMinimumVoltage() {
         byte minValue = 255;
         for( int i = 0; i < data.Length; i++ ) {
            minValue = Math.Min( minValue, data[ i ] );
         }

         return ValueToVoltage( minValue );
      }

      /// <summary>
      /// Returns the minimum data value for a range of the OscilloscopeData
      /// </summary>
      /// <param name="startTime">The start time in ms of the range</param>
      /// <param name="endTime">The end time in ms of the range</param>
      /// <returns>Minimum data in the given range</returns>
      public double GetMinimumVoltage( double startTime, double endTime ) {
         startTime = Math.Max( 0, startTime );
         endTime = Math.Min( timeLength, endTime );

         double startIndex = TimeToIndex( startTime );
         double endIndex = TimeToIndex( endTime );

         return ValueToVoltage( GetMinimumValue( startIndex, endIndex ) );
      }

      /// <summary>
      /// Returns the minimum data value for a range of the OscilloscopeData and 
      /// outputs the time point of the minimum value (e.g. to find a min nearby)
      /// </summary>
      /// <param name="startTime">The start time in ms of the range</param>
      /// <param name="endTime">The end time in ms of the range</param>
      /// <param name="minTime">The time point of the minimum value</param>
      /// <returns>Minimum data in the given range</returns>
      public double GetMinimumVoltage( double startTime, double endTime, out double minTime ) {
         startTime = Math.Max( 0, startTime );
         endTime = Math.Min( timeLength, endTime );

         double startIndex = TimeToIndex( startTime );
         double endIndex = TimeToIndex( endTime );

         double minIndex;
         double minValue = GetMinimumValue( startIndex, endIndex, out minIndex );
         minTime = IndexToTime( minIndex, true );

         return ValueToVoltage( minValue );
      }

      /// <summary>
      /// Returns the minimum data value
      /// </summary>
      public double GetMinimumValue( double startIndex, double endIndex ) {
         double minIndex;
         return GetMinimumValue( startIndex, endIndex, out minIndex );
      }

      /// <summary>
      /// Returns the minimum data value for a range of the OscilloscopeData and 
      /// outputs the data point of the minimum value (e.g. to find a min nearby)
      /// </summary>
      /// <param name="startIndex">The start index of the range</param>
      /// <param name="endIndex">The end index of the range</param>
      /// <param name="minIndex">The index of the minimal value</param>
      /// <returns>Minimum data in the given range</returns>
      public double GetMinimumValue( double startIndex, double endIndex, out double minIndex ) {
         if( endIndex < startIndex ) {
            throw new ArgumentException( "StartTime have to be Smaller than EndTime!", "startTime, endTime" );
         }

         int firstWholeIndex = ( int ) Math.Ceiling( startIndex );
         int lastWholeIndex = ( int ) Math.Floor( endIndex );
         minIndex = firstWholeIndex;

         // Starting at 255 mirrors the maximum search. The index stays at firstWholeIndex unless a
         // sample is strictly lower.
         double minValue = 255;
         for( int i = firstWholeIndex; i <= lastWholeIndex; i++ ) {                                                              // searches integer range min
            if( data[ i ] < minValue ) {
               minValue = data[ i ];
               minIndex = i;
            }
         }

         if( IndexToValue( startIndex ) < minValue ) {
            minValue = IndexToValue( startIndex );                                                                      // searches fractional range start min
            minIndex = startIndex;
         }
         if( IndexToValue( endIndex ) < minValue ) {
            minValue = IndexToValue( endIndex );                                                                        // searches fractional range end min
            minIndex = endIndex;
         }
         return minValue;
      }

      /// <summary>
      /// Returns the minimum data value for a range of the OscilloscopeData
      /// </summary>
      /// <param name="startIndex">The start index of the range</param>
      /// <param name="endIndex">The end index of the range</param>
      /// <param name="order">Number of the lowest values to track</param>
      public int GetMinimumValue( int startIndex, int endIndex, int order ) {
         // Keeps the `order` smallest values, with slot 0 the largest of them. Returns the
         // order-th smallest value, or int.MaxValue if the range is too short.
         int[] minValues = new int[ order ];

         for( int i = 0; i < minValues.Length; i++ ) {
            minValues[ i ] = int.MaxValue;
         }

         for( int i = startIndex; i <= endIndex; i++ ) {
            if( data[ i ] < minValues[ 0 ] ) {
               int tmp = data[ i ];
               for( int j = ( order - 1 ); j >= 0; j-- ) {
                  if( tmp < minValues[ j ] ) {
                     int tmp2 = minValues[ j ];
                     minValues[ j ] = tmp;
                     tmp = tmp2;
                  }
               }
            }
         }

         return minValues[ 0 ];
      }

      /// <summary>
      /// Returns the time of the first point where the values cross the middle line ( zero Value )
      /// </summary>
      /// <param name="rangeStart">Start time for the search</param>
      /// <param name="rangeEnd">End time for the search</param>
      /// <param name="rightToLeft">True to scan the oscilloscope plot from right to left</param>
      /// <returns>Time where the data is at the middle position (NaN if the data is always above or below the middle)</returns>
      public double GetZeroCrossing( double rangeStart, double rangeEnd, bool rightToLeft ) {
         double rangeStartIndex = TimeToIndex( rangeStart );
         double rangeEndIndex = TimeToIndex( rangeEnd );
         int maxIndex = ( int ) Math.Ceiling( rangeStartIndex );
         int minIndex = ( int ) Math.Floor( rangeEndIndex );
         double zeroCrossing = double.NaN;

         // The bounds have no whole sample between them, so only the straight line between the two
         // interpolated ends is tested.
         if( minIndex < maxIndex ) {                                                                                    // range smaller than one value: try to interpolate
            zeroCrossing = GetZeroCrossing( rangeStartIndex, rangeEndIndex );
            if( !double.IsNaN( zeroCrossing ) ) {
               return IndexToTime( zeroCrossing );
            }
         }

         // The scan order is: the partial interval at the scan-start edge, then each whole-sample
         // interval in scan direction, then the partial interval at the far edge. The first sign
         // change found is returned.
         if( rightToLeft ) {
            zeroCrossing = GetZeroCrossing( minIndex, rangeEndIndex );
            // Each step tests a single interval (i-1, i), so the crossing returned is the one
            // nearest rangeEnd.
            if( double.IsNaN( zeroCrossing ) && minIndex > maxIndex ) {
               for( int i = minIndex; i > maxIndex; i-- ) {
                  zeroCrossing = GetZeroCrossing( i, i - 1 );
                  if( !double.IsNaN( zeroCrossing ) ) {
                     break;
                  }
               }
            }
            if( double.IsNaN( zeroCrossing ) ) {
               zeroCrossing = GetZeroCrossing( rangeStartIndex, maxIndex );
            }
         } else {
            zeroCrossing = GetZeroCrossing( rangeStartIndex, maxIndex );
            if( double.IsNaN( zeroCrossing ) && minIndex > maxIndex ) {
               for( int i = maxIndex; i < minIndex; i++ ) {
                  zeroCrossing = GetZeroCrossing( i, i + 1 );
                  if( !double.IsNaN( zeroCrossing ) ) {
                     break;
                  }
               }
            }
            if( double.IsNaN( zeroCrossing ) ) {
               zeroCrossing = GetZeroCrossing( minIndex, rangeEndIndex );
            }
         }

         if( !double.IsNaN( zeroCrossing ) ) {
            return IndexToTime( zeroCrossing );
         }
         return double.NaN;
      }

      /// <summary>
      /// Returns the time of the first point where the values cross the middle line ( zero Value )
      /// </summary>
      /// <param name="rangeStartIndex">Start index for the search</param>
      /// <param name="rangeEndIndex">End index for the search</param>
      /// <returns>Index where the data is at the middle position (NaN if the data is always above or below the middle)</returns>
      private double GetZeroCrossing( double rangeStartIndex, double rangeEndIndex ) {
         double v1 = ValueToVoltage( IndexToValue( rangeStartIndex ) );
         double v2 = ValueToVoltage( IndexToValue( rangeEndIndex ) );
         // Math.Sign treats exactly 0 V as its own sign, so a sample sitting at 0 V next to a
         // nonzero one counts as a crossing. Two equal nonzero voltages never reach the division
         // in GetIntersectionPoint.
         if( Math.Sign( v1 ) != Math.Sign( v2 ) ) {
            double zeroCrossing = GetIntersectionPoint( rangeStartIndex,
                                                        v1,
                                                        rangeEndIndex,
                                                        v2,
                                                        0 );
            // The result is clamped to the valid index range so that IndexToTime's range check
            // cannot throw on rounding error.
            return Math.Max(
                        0,
                        Math.Min(
                            ( double ) ( data.Length - 1 ),
                            zeroCrossing
                        )
                     );
         }
         return double.NaN;
      }

      /// <summary>
      /// Interpolates the intersection of the line X1/Y1 - Y2/Y2 with a reference Y-value
      /// </summary>
      /// <param name="p1X">Point 1 X position</param>
      /// <param name="p1Y">Point 1 Y position</param>
      /// <param name="p2X">Point 2 X position</param>
      /// <param name="p2Y">Point 2 Y position</param>
      /// <param name="refY">Reference Y position</param>
      /// <returns>The interpolated X value for the refenece Y value</returns>
      public static double GetIntersectionPoint( double p1X, double p1Y, double p2X, double p2Y, double refY ) {
         // This is linear interpolation for x at refY. From (2, -1) to (4, 3) with refY 0, the
         // result is 2 + 1*2/4 = 2.5. If p1Y equals p2Y, the division is by zero.
         return p1X + ( ( refY - p1Y ) * ( p2X - p1X ) / ( p2Y - p1Y ) );
      }

      /// <summary>
      /// 2007-11-29
      /// Loading of xml document
      /// </summary>
      /// <param name="xmlDocument">The XmlDocument to load from</param>
      private void LoadFromXml( XmlDocument xmlDocument ) {
         try {

            // root-element
            XmlElement root = xmlDocument.DocumentElement;
            if( root == null || root.Name != "Oscilloscope" ) {
               throw new OscilloscopeException( "XML-Load Error! Non existent or wrong root element!" );
            }
            if( !root.HasAttribute( "version" ) ) {
               throw new OscilloscopeException( "XML-Load Error! Oscilloscope-data version is missing!" );                    // 2007-11-30
            }
            try {
               this.xmlVersion = new Version( root.Attributes[ "version" ].Value );
            } catch {
               throw new OscilloscopeException( "XML-Load Error! Unable to parse oscillsocope-data version!" );                // 2007-11-30
            }
            // Only newer versions are refused. Versions 1.0 to 1.2 are read, and the version is
            // kept so that saving writes the same format back.
            if( this.xmlVersion > DefaultXmlVersion ) {
               throw new OscilloscopeException( "XML-Load Error! Unknown oscillsocope-data version!" );                        // 2007-11-30
            }

            string str;

            // data
            XmlNode dataNode = xmlDocument.SelectSingleNode( "/Oscilloscope/Data" );
            if( dataNode != null ) {
               try {
                  int size;
                  if( dataNode.Attributes[ "size" ] != null ) {
                     size = Convert.ToInt32( dataNode.Attributes[ "size" ].InnerText );
                  } else {
                     throw new Exception( "Size attribute missing!" );
                  }
                  // Resets all scalar fields and the trigger to NaN before filling them, so
                  // parsing starts from a known state.
                  InitializeData( size );
                  // Version 1.0 stores samples as comma-separated decimals. Later versions store
                  // base64 with a mimetype attribute. The sample count must match the size
                  // attribute in both cases.
                  if( this.xmlVersion == new Version( 1, 0 ) ) {                                                        // 2007-11-30
                     string[] dataString = dataNode.InnerText.Split( ',' );
                     if( size != dataString.Length ) {
                        throw new Exception( "Wrong number of data elements" );
                     }
                     for( int i = 0; i < size; i++ ) {
                        data[ i ] = Convert.ToByte( dataString[ i ] );
                     }
                  } else {
                     if( dataNode.Attributes[ "mimetype" ] == null || dataNode.Attributes[ "mimetype" ].InnerText != "base64" ) {
                        throw new Exception( "Mimetype attribute missing or invalid!" );
                     }
                     byte[] dataBytes = FromBase64WrappedString( dataNode.InnerText );
                     if( size != dataBytes.Length ) {
                        throw new Exception( "Wrong number of data elements" );
                     }
                     data = dataBytes;
                     if( dataNode.Attributes[ "filter_state" ] != null ) {
                        try {
                           dataFilterState = ( DataFilterState ) Enum.Parse( typeof( DataFilterState ), dataNode.Attributes[ "filter_state" ].InnerText, true );
                        } catch {
                           throw new Exception( "Unknown or empty 'filter_state' attribute content!" );
                        }
                     } else {
                        // When filter_state is missing, RealAverage is used.
                        dataFilterState = DataFilterState.RealAverage;
                     }
                  }
               } catch( Exception ex ) {
                  throw new OscilloscopeException( "XML-Load Error! 'Data' parameter corrupt!", ex );
               }
            } else {
               throw new OscilloscopeException( "XML-Load Error! 'Data' parameter missing!" );
            }

            // record time
            str = GetNodeContent( xmlDocument, "DateTime" );
            try {
               if( this.xmlVersion <= new Version( 1, 1 ) ) {                                                           // 2007-11-30
                  recordDate = new DateTime( Convert.ToInt64( str ) );
               } else {
                  // Only the first 27 characters, up to the seven fraction digits, are parsed. The
                  // offset that SaveToXml appends is dropped, and the Kind is left unspecified.
                  // Strings shorter than 27 characters throw.
                  recordDate = DateTime.ParseExact( str.Substring( 0, 27 ), "yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture );
               }
            } catch( Exception ex ) {
               throw new OscilloscopeException( "XML-Load Error! 'DateTime' parameter corrupt!", ex );
            }

            // description
            str = GetNodeContent( xmlDocument, "Description" );
            try {
               description = str;                                                                                       // 2007-11-30
            } catch( Exception ex ) {
               throw new OscilloscopeException( "XML-Load Error! 'Description' parameter corrupt!", ex );
            }

            // timelength
            str = GetNodeContent( xmlDocument, "TimeLength" );
            try {
               // The file holds microseconds and the field holds milliseconds. 32768 in the file
               // gives 32.768 ms.
               timeLength = Convert.ToDouble( str ) / 1e3;
               if( timeLength <= 0 ) {
                  throw new Exception( "Value out of range" );
               }
            } catch( Exception ex ) {
               throw new OscilloscopeException( "XML-Load Error! 'TimeLength' parameter corrupt!", ex );
            }

            // amplitude
            str = GetNodeContent( xmlDocument, "Amplitude" );
            try {
               // The file holds microvolts and the field holds volts. 625000 gives 0.625 V.
               amplitude = Convert.ToDouble( str ) / 1e6;
               peakToPeak = amplitude * 2;
               if( amplitude <= 0 ) {
                  throw new Exception( "Value out of range" );
               }
            } catch( Exception ex ) {
               throw new OscilloscopeException( "XML-Load Error! 'Amplitude' parameter corrupt!", ex );
            }

            // fieldbus type
            str = GetNodeContent( xmlDocument, "FieldbusType" );
            try {
               if( str == "Obtanor PA" ) {
                  fieldbusType = FieldbusType.ObtanorPA;
               } else if( str == "Foundation Fieldbus" ) {
                  fieldbusType = FieldbusType.FoundationFieldbus;
               } else if( str == "Unknown" ) {
                  fieldbusType = FieldbusType.Unknown;
               } else {
                  throw new Exception( "Unknown Value" );
               }
            } catch( Exception ex ) {
               throw new OscilloscopeException( "XML-Load Error! 'FieldbusType' parameter corrupt!", ex );
            }

            // trigger event
            str = GetNodeContent( xmlDocument, "TriggerEvent" );
            try {
               triggerEvent = str;                                                                                      // 2007-11-30
            } catch( Exception ex ) {
               throw new OscilloscopeException( "XML-Load Error! 'TriggerEvent' parameter corrupt!", ex );
            }

            // trigger position
            str = GetNodeContent( xmlDocument, "TriggerPosition" );
            // Empty trigger elements mean no trigger and leave the NaN values set by
            // InitializeData. Trigger position must load before level, since both need the length
            // and amplitude already parsed.
            if( str.Length > 0 ) {
               try {
                  double d = Convert.ToDouble( str );
                  SetTriggerPosition( d );
               } catch( Exception ex ) {
                  throw new OscilloscopeException( "XML-Load Error! 'TriggerPosition' parameter corrupt!", ex );
               }
            }

            // trigger level
            str = GetNodeContent( xmlDocument, "TriggerLevel" );
            if( str.Length > 0 ) {
               try {
                  double d = Convert.ToDouble( str );
                  SetTriggerLevel( d );
               } catch( Exception ex ) {
                  throw new OscilloscopeException( "XML-Load Error! 'TriggerLevel' parameter corrupt!", ex );
               }
            }

            // miscData
            XmlNode miscDataNode = xmlDocument.SelectSingleNode( "/Oscilloscope/MiscData" );                            // 2007-11-30
            if( miscDataNode != null ) {
               XmlNodeList dataNodes = miscDataNode.SelectNodes( "Data" );
               foreach( XmlNode miscDataEntry in dataNodes ) {
                  if( miscDataEntry.Attributes[ "id" ] == null || miscDataEntry.Attributes[ "id" ].Value.Length == 0 ) {
                     throw new OscilloscopeException( "XML-Load Error! 'MiscData' parameter corrupt! It contains a data node without id or with empty id!" );
                  }
                  // Ids must be non-empty and unique. The getter creates the dictionary, so the
                  // following Add can use the field directly.
                  if( MiscData.ContainsKey( miscDataEntry.Attributes[ "id" ].Value ) ) {
                     throw new OscilloscopeException( "XML-Load Error! 'MiscData' parameter corrupt! Detected duplicate id('" + miscDataEntry.Attributes[ "id" ].Value + "')!" );
                  }
                  miscData.Add( miscDataEntry.Attributes[ "id" ].Value, miscDataEntry.InnerText );
               }
            }

         } catch( OscilloscopeException ex ) {
            // OscilloscopeExceptions pass through unwrapped, and any other exception is wrapped in
            // one.
            throw ex;
         } catch( Exception ex ) {
            throw new OscilloscopeException( "Unexpected Exception occured!", ex );
         }
      }

      private string GetNodeContent( XmlDocument xmlDocument, string nodeCaption ) {
         XmlNode xmlNode = xmlDocument.SelectSingleNode( "/Oscilloscope/" + nodeCaption );
         if( xmlNode == null ) {
            throw new OscilloscopeException( "XML-Load Error! '" + nodeCaption + "' parameter missing!" );
         }

         return xmlNode.InnerText;
      }

      /// <summary>
      /// Saves the OscilloscopeData in a corresponding XmlDocument (with declaration)
      /// </summary>
      /// <returns>The newly created XmlDocument with declaration</returns>      
      public XmlDocument SaveToXml() {
         XmlDocument xmlDocument = new XmlDocument();
         SaveToXml( xmlDocument );

         XmlDeclaration xmlDeclaration = xmlDocument.CreateXmlDeclaration( "1.0", null, null );
         XmlElement xmlRootElement = xmlDocument.DocumentElement;
         xmlDocument.InsertBefore( xmlDeclaration, xmlRootElement );

         return xmlDocument;
      }

      /// <summary>
      /// Saves the OscilloscopeData in a corresponding XmlDocument (without declaration)
      /// </summary>
      /// <param name="xmlDocument">An empty XmlDocument</param>
      public void SaveToXml( XmlDocument xmlDocument ) {
         try {
            // root-element
            XmlElement root = xmlDocument.CreateElement( "Oscilloscope" );
            // The version read at load is written back, so a 1.0 or 1.1 file keeps its older
            // layout when saved.
            root.SetAttribute( "version", xmlVersion.ToString( 2 ) );                                                   // 2007-11-30
            xmlDocument.AppendChild( root );

            XmlElement xmlElem;

            // record time
            xmlElem = xmlDocument.CreateElement( "DateTime" );
            if( xmlVersion <= new Version( 1, 1 ) ) {                                                                   // 2007-11-30
               xmlElem.InnerText = recordDate.Ticks.ToString();
            } else {
               xmlElem.InnerText = recordDate.ToString( "yyyy-MM-ddTHH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture );
            }
            root.AppendChild( xmlElem );

            // description
            xmlElem = xmlDocument.CreateElement( "Description" );
            if( description.Length > 0 ) {
               xmlElem.InnerText = description;
            }
            root.AppendChild( xmlElem );

            // timelength
            xmlElem = xmlDocument.CreateElement( "TimeLength" );
            xmlElem.SetAttribute( "si_prefix", "u" );                                                                   // optional: changed 2007-11-30, important: Value referes to microseconds now!
            // Values are written in microseconds and microvolts, rounded to whole units. Very long
            // times or amplitudes overflow Int32, and that error is wrapped.
            Int32 xmlTimeLength = Convert.ToInt32( timeLength * 1e3 );
            xmlElem.InnerText = xmlTimeLength.ToString();
            root.AppendChild( xmlElem );

            // amplitude
            xmlElem = xmlDocument.CreateElement( "Amplitude" );
            xmlElem.SetAttribute( "si_prefix", "u" );                                                                   // optional: changed 2007-11-30, important: Value referes to microvolts now!
            Int32 xmlAmplitude = Convert.ToInt32( amplitude * 1e6 );
            xmlElem.InnerText = xmlAmplitude.ToString();
            root.AppendChild( xmlElem );

            // fieldbus type
            xmlElem = xmlDocument.CreateElement( "FieldbusType" );
            if( fieldbusType == FieldbusType.FoundationFieldbus ) {
               xmlElem.InnerText = "Foundation Fieldbus";
            } else if( fieldbusType == FieldbusType.ObtanorPA ) {
               xmlElem.InnerText = "Obtanor PA";
            } else if( fieldbusType == FieldbusType.Unknown ) {
               xmlElem.InnerText = "Unknown";
            }
            root.AppendChild( xmlElem );

            // trigger event
            xmlElem = xmlDocument.CreateElement( "TriggerEvent" );
            if( triggerEvent.Length > 0 ) {
               xmlElem.InnerText = triggerEvent;
            }
            root.AppendChild( xmlElem );

            // trigger position
            xmlElem = xmlDocument.CreateElement( "TriggerPosition" );
            if( !double.IsNaN( triggerIndex ) ) {
               xmlElem.InnerText = triggerIndex.ToString();
            }
            root.AppendChild( xmlElem );

            // trigger level
            xmlElem = xmlDocument.CreateElement( "TriggerLevel" );
            if( !double.IsNaN( triggerLevel ) ) {
               xmlElem.InnerText = triggerLevelValue.ToString();
            }
            root.AppendChild( xmlElem );

            // data
            xmlElem = xmlDocument.CreateElement( "Data" );
            xmlElem.SetAttribute( "size", data.Length.ToString() );
            root.AppendChild( xmlElem );
            if( xmlVersion == new Version( 1, 0 ) ) {                                                                   // 2007-11-30
               StringBuilder str = new StringBuilder();
               for( int i = 0; i < data.Length; i++ ) {
                  str.Append( data[ i ].ToString() + "," );
               }
               // Removes the trailing comma. An empty data array would make this length -1 and
               // throw.
               xmlElem.InnerText = str.ToString( 0, str.Length - 1 );
            } else {
               xmlElem.SetAttribute( "filter_state", dataFilterState.ToString() );
               xmlElem.SetAttribute( "mimetype", "base64" );
               xmlElem.InnerText = ToBase64WrappedString( data );
            }

            // miscData
            XmlNode miscDataNode;
            // MiscData is written only for version 1.2 and later. Earlier-format files drop it on
            // save.
            if( xmlVersion >= new Version( 1, 2 ) && miscData != null && miscData.Count > 0 ) {                          // 2007-11-30
               miscDataNode = xmlDocument.CreateElement( "MiscData" );
               root.AppendChild( miscDataNode );
               foreach( KeyValuePair<string, string> kvp in miscData ) {
                  xmlElem = xmlDocument.CreateElement( "Data" );
                  xmlElem.SetAttribute( "id", kvp.Key );
                  xmlElem.InnerText = kvp.Value;
                  miscDataNode.AppendChild( xmlElem );
               }
            }

         } catch( Exception ex ) {
            throw new OscilloscopeException( "Unexpected Exception occured!", ex );
         }
      }

      /// <summary>
      /// 2007-11-30
      /// Convert base 64 wrapped string into byte array (even when only whitespaces or spaces are used as seperators)
      /// </summary>
      /// <param name="text">base 64 wrapped string</param>
      /// <returns>base 64 string converted to binary data</returns>
      private static byte[] FromBase64WrappedString( string text ) {
         // Whitespace is stripped only when present, which lets unwrapped text skip the copy.
         if( text.IndexOfAny( new char[] { ' ', '\r', '\n', '\t' } ) == -1 ) {
            return Convert.FromBase64String( text );
         }

         StringBuilder sb = new StringBuilder( text.Length );

         for( int i = 0; i < text.Length; i++ ) {
            switch( text[ i ] ) {
               case '\n':
                  // line feed
                  continue;
               case '\r':
                  // carriage return
                  continue;
               case '\t':
                  // tab
                  continue;
               case ' ':
                  // space
                  continue;
               default:
                  sb.Append( text[ i ] );
                  continue;
            }
         }

         return Convert.FromBase64String( sb.ToString() );
      }

      /// <summary>
      /// 2007-11-30
      /// Convert byte array to base 64 string and add crlf after 80 chars
      /// </summary>
      /// <param name="data">binary data</param>
      /// <returns>binary data converted to a wrapped base 64 string</returns>
      private static string ToBase64WrappedString( byte[] data ) {
         string base64String = Convert.ToBase64String( data );
         if( base64String.Length <= 80 ) {
            return base64String;
         }

         StringBuilder wrappedString = new StringBuilder( base64String.Length + ( base64String.Length / 80 ) * 3 );

         int i;
         // Lines are 80 characters, each preceded by CRLF, and the last line is followed by CRLF.
         // A 200-character string gives lines of 80, 80 and 40.
         for( i = 0; i < ( base64String.Length - 80 ); i += 80 ) {
            wrappedString.Append( "\r\n" );
            wrappedString.Append( base64String, i, 80 );
         }
         wrappedString.Append( "\r\n" );
         wrappedString.Append( base64String, i, ( base64String.Length - i ) );
         wrappedString.Append( "\r\n" );

         return wrappedString.ToString();
      }

      /// <summary>
      /// Handles DataChanged-Event of OscilloscopeData-Object
      /// </summary>
      /// <param name="e">Event-Arguments</param>
      protected virtual void OnDataChanged( EventArgs e ) {
         if( DataChanged != null ) {
            DataChanged( this, e );
         }
         // Any data or property change marks the object dirty. DirtyChanged fires only when the
         // flag actually flips.
         if( !isDirty ) {
            isDirty = true;
            OnDirtyChanged( EventArgs.Empty );
         }
      }

      /// <summary>
      /// Handles PropertyChanged-Event of OscilloscopeData-Object
      /// </summary>
      /// <param name="e">Event-Arguments</param>
      protected virtual void OnPropertiesChanged( PropertyChangedEventArgs e ) {
         if( PropertiesChanged != null ) {
            PropertiesChanged( this, e );
         }
         if( !isDirty ) {
            isDirty = true;
            OnDirtyChanged( EventArgs.Empty );
         }
      }

      /// <summary>
      /// Handles DirtyChanged-Event of OscilloscopeData-Object
      /// </summary>
      /// <param name="e">Event-Arguments</param>
      protected virtual void OnDirtyChanged( EventArgs e ) {
         if( DirtyChanged != null ) {
            DirtyChanged( this, e );
         }
      }

      public static OscilloscopeData LoadTestSinus() {
         OscilloscopeData data = new OscilloscopeData();
         data.InitializeData( 65536 );

         for( int i = 0; i < 65536; i++ ) {
            data.data[ i ] = Convert.ToByte( OscilloscopeCore.Round( ( Math.Sin( i / 1000f ) + 1 ) * 127.5 ) );
         }
         data.description = "Simulated TestSinus";
         // The first and last samples are forced to 0 and 255, so the trace spans the full value
         // range.
         data.data[ 0 ] = 0;
         data.data[ 65535 ] = 255;
         data.amplitude = 0.625;
         data.peakToPeak = data.amplitude * 2;
         data.timeLength = 32.768;
         data.SetTriggerPosition( 10 );
         data.SetTriggerLevel( 210 );

         return data;
      }

      public object Clone() {
         // The clone goes through the public constructor and is therefore dirty. A null
         // description or trigger event keeps the constructor defaults. Samples are copied, and
         // misc entries are copied one by one, so the clone shares no arrays or dictionary with
         // the original.
         OscilloscopeData clone = new OscilloscopeData( data.Length, dataFilterState, fieldbusType, timeLength, amplitude, triggerEvent, triggerIndex, triggerLevelValue, recordDate, description );
         clone.SetData( data );
         if( miscData != null && miscData.Count > 0 ) {
            foreach( KeyValuePair<string, string> kvp in miscData ) {
               clone.MiscData.Add( kvp.Key, kvp.Value );
            }
         }
         return clone;
      }
      #endregion Methods
   }
}
