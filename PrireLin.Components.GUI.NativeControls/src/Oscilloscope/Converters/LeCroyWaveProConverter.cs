/*
 * Reads an oscilloscope CSV export and turns it into an OscilloscopeData trace of byte samples.
 * ConvertCsv reads the file once, top to bottom, in four stages: the model name from the first
 * line, a header scan for a single segment and its sample count, a line starting with '#' for the
 * timestamp, and the "Time,Ampl" row after which every line is a time and voltage sample. Voltages
 * are mapped to 0-255 using the amplitude, multiplier and offset, and the time span gives the
 * record length and trigger position. Any failure is rethrown wrapped with the file name.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Converters
{
    public class LeCroyWaveProConverter
    {
        /// <summary>
        /// Splits at each comma; an empty line yields a single empty column.
        /// </summary>
        private static string[] GetCsvColumns(string csvLine)
        {
            return csvLine.Split(',');
        }

        public static OscilloscopeData ConvertCsv(string fileName, FieldbusType fieldbusType)
        {
            // Uses an amplitude of 1250 mV, that is 1.25 V, so the byte range covers -1.25 V to
            // +1.25 V.
            return ConvertCsv(fileName, fieldbusType, 1250); //default amplitude
        }

        public static OscilloscopeData ConvertCsv(string fileName, FieldbusType fieldbusType, uint amplitudeMv)
        {
            // A multiplier of 1.0 and an offset of 0.0 leave each measured voltage unchanged.
            return ConvertCsv(fileName, fieldbusType, amplitudeMv, 1.0, 0.0);
        }

        public static OscilloscopeData ConvertCsv(string fileName, FieldbusType fieldbusType, 
            uint amplitudeMv, double multiplier)
        {
            return ConvertCsv(fileName, fieldbusType, amplitudeMv, multiplier, 0.0);
        }

        /// <summary>
        /// Converts the specified CSV file exported by LeCroy WaveRunner 64Xi oscilloscope into a binary OscilloscopeData structure.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fieldbusType"></param>
        /// <returns></returns>
        public static OscilloscopeData ConvertCsv(string fileName, FieldbusType fieldbusType, uint amplitudeMv, double multiplier, double offset)
        {
            //Convert the amplitudeMv into amplitudeV:
            double amplitudeV = amplitudeMv / 1000.0;

            // Declared outside the try block so the catch block can close it.
            TextReader reader = null;
            try
            {
                //Read the whole text file:
                reader = new StreamReader(fileName, Encoding.ASCII, false, 1 << 20); //1MB buffer
                string line = reader.ReadLine();

                //Model name e.g. "C1--Trace" or "C2--Trace"
                string[] cols = GetCsvColumns(line);
                // The first column of the first line is kept as modelName and used in the trigger
                // source text and the data log notes.
                string modelName = cols[0];

                //Skip all lines until segment size is found:
                int segmentSize = 0;
                while ((line = reader.ReadLine()) != null)
                {
                    cols = GetCsvColumns(line);
                    // A Segments row with any value other than "1" aborts, because the sample
                    // array holds only one segment.
                    if (cols.Length > 1 && cols[0] == "Segments" && cols[1] != "1")
                    {
                        throw new Exception("CSV file with more than 1 segment not supported!");
                    }
                    // The sample count is in the fourth column of the row whose third column is
                    // SegmentSize. The scan stops there, so the next loop continues from the
                    // following line.
                    if (cols.Length > 3 && cols[2] == "SegmentSize")
                    {
                        segmentSize = Convert.ToInt32(cols[3]);
                        break;
                    }
                }
                // Zero also covers the case where the file ends without a SegmentSize row.
                if (segmentSize == 0)
                {
                    throw new Exception("Number of data samples not found");
                }

                DateTime timestamp = DateTime.MinValue;
                while ((line = reader.ReadLine()) != null)
                {
                    cols = GetCsvColumns(line);
                    if (cols.Length > 1 && cols[0].StartsWith("#"))
                    {
                        // The second column of the first row starting with '#' is parsed with the
                        // invariant culture, so English month abbreviations are needed on any
                        // machine. A mismatch throws FormatException, which the catch block wraps.
                        timestamp = DateTime.ParseExact(cols[1], "dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                        break;
                    }
                }
                // MinValue serves as the not-found marker.
                if (timestamp == DateTime.MinValue)
                {
                    throw new Exception("Timestamp not found in file " + fileName);
                }

                //Skip all lines until raw data starts:
                bool rawDataFound = false;
                while ((line = reader.ReadLine()) != null)
                {
                    cols = GetCsvColumns(line);
                    // The "Time,Ampl" header row marks the start of the samples; every line after
                    // it is read as data.
                    if (cols.Length > 1 && cols[0] == "Time" && cols[1] == "Ampl")
                    {
                        rawDataFound = true;
                        break;
                    }
                }
                if (!rawDataFound)
                {
                    throw new Exception("No data found in file " + fileName);
                }

                //Create a data source of a known size:
                int numEntries = 0;
                // MinValue marks that no sample has been read yet, so the first sample's time is
                // taken as the start time.
                double startTimeMs = double.MinValue;
                // The array is sized from the header, and the checks below require exactly that
                // many samples.
                byte[] data = new byte[segmentSize];
                string lastDataLine = null;
                while ((line = reader.ReadLine()) != null)
                {
                    cols = GetCsvColumns(line);
                    if (startTimeMs == double.MinValue)
                    {
                        startTimeMs = Convert.ToDouble(cols[0], CultureInfo.InvariantCulture);
                    }

                    // Checked before writing, so an extra row throws instead of indexing past the
                    // end of the array.
                    if (numEntries >= segmentSize)
                    {
                        throw new Exception("More data sample entries found than expected (" + segmentSize + ")");
                    }

                    //Convert the voltage into byte(0-255):
                    double stateOfCharg = Convert.ToDouble(cols[1], CultureInfo.InvariantCulture);
                    // Maps offset-corrected, scaled volts onto 0..255: with amplitude 1.25 V, 0 V
                    // gives 255/2.5*1.25 = 127. Values outside ±amplitude saturate at 0 or 255.
                    data[numEntries++] = (byte)Math.Max(0.0, Math.Min(255.0, (0xff / (2 * amplitudeV) * ((stateOfCharg - offset) * multiplier + amplitudeV))));
                    // Kept so that its time column gives the end time after the loop.
                    lastDataLine = line;
                }
                // segmentSize is positive at this point, so getting past this check means at least
                // one sample was read and lastDataLine is set.
                if (numEntries < segmentSize)
                {
                    throw new Exception("Less data sample entries found than expected (" + segmentSize + ")");
                }
                // Closed here on success; on failure the catch block closes it.
                reader.Close();


                //Last time sample in milisecond:
                cols = GetCsvColumns(lastDataLine);
                double endTimeMs = Convert.ToDouble(cols[0], CultureInfo.InvariantCulture);


                //Total record length in milisecond calculated from start and end time:
                double recordLengthMs = (endTimeMs - startTimeMs) * 1000;
                // The time difference is multiplied by 1000: a start of -0.002 and an end of 0.008
                // give 10. A zero or negative span throws.
                if (recordLengthMs <= 0)
                {
                    throw new Exception("Negative record length value (Start time: " + startTimeMs + " End time: " + endTimeMs + ")");
                }


                // If the start time is not negative, both trigger values stay NaN and
                // triggerSource stays null.
                double triggerPosInMs = double.NaN;
                double triggerChannelRange = double.NaN;
                string triggerSource = null;

                //Check if start time is negative and caluclate the offset to the trigger:
                if (startTimeMs < 0)
                {
                    double pre = -startTimeMs;

                    double post = endTimeMs - startTimeMs;
                    // This works out to data.Length * pre / (end - start), the share of samples
                    // before time zero. With 1000 samples, a start of -0.002 and an end of 0.008,
                    // post / pre is 5 and the position is 200.
                    triggerPosInMs = ((double)data.Length / (post / pre));

                    triggerSource = modelName + " triggered";
                }
                // If the end time is exactly 0, pre equals post and the result equals data.Length,
                // so it is pulled back to the last index. The comparison is false for NaN, so an
                // untriggered record stays NaN.
                if (triggerPosInMs >= data.Length)
                {
                    triggerPosInMs = data.Length - 1;
                }

                //Notes for the datalog:
                string dataLogNotes = "Imported LeCroy oscilloscope data (Model: " + modelName + ")";


                //Create the final trace data:
                OscilloscopeData entry = new OscilloscopeData(segmentSize, DataFilterState.Raw, fieldbusType, recordLengthMs,
                    amplitudeV, triggerSource, triggerPosInMs, triggerChannelRange, timestamp, dataLogNotes);
                // The byte samples are passed to SetData starting at index 0.
                entry.SetData(0, data);
                return entry;
            }
            catch (Exception ex)
            {
                if (reader != null)
                {
                    reader.Close();
                }

                // Every failure, including the format and count errors above, is rethrown as one
                // exception naming the file, with the original exception as InnerException.
                throw new Exception("Import of LeCroy oscilloscope CSV file " + fileName + " failed", ex);
            }
        }
    }
}
