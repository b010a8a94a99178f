/*
 * Builds oscilloscope CSV exports of Manchester-coded fieldbus telegrams in temporary files and
 * loads them through the converter with an amplitude of 1250. The tests check the analyser's
 * decoded frames, the frame list and analysis menu of the Oscilloscope control, CRC error
 * reporting and saturation of out-of-range samples. WriteExport turns the telegram into a string
 * of half bits of sixteen samples each. LoadExport converts the file and deletes it, and
 * AnalyseExport runs the analyser and expects exactly one frame.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.Oscilloscope;
using PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis;
using PrireLin.Components.GUI.NativeControls.Oscilloscope.Converters;
using Xunit;

namespace NativeControls.Tests
{
    public class OscilloscopeAnalyserTests
    {
        // One sample per microsecond; a half bit of the 31.25 kbit/s Manchester code lasts 16 µs.
        private const int SamplesPerHalfBit = 16;

        /// <summary>
        /// Writes a LeCroy WavePro CSV export of a telegram: idle line, preamble, start delimiter,
        /// the bytes (each bit as a Manchester half-bit pair, the delimiters as raw half bits),
        /// end delimiter, idle line. Levels are +-0.5 V, times in seconds.
        /// </summary>
        private static string WriteExport(byte[] telegram)
        {
            StringBuilder halfBits = new StringBuilder();
            // 200 idle half bits, i.e. 3200 samples at low level, before and after the frame.
            halfBits.Append('0', 200);
            AppendByte(halfBits, 0x55);
            // The delimiters go in as their 16 half bits as given, without the pairing that
            // AppendByte applies.
            AppendRaw(halfBits, 45645);
            foreach (byte b in telegram)
                AppendByte(halfBits, b);
            AppendRaw(halfBits, 45862);
            halfBits.Append('0', 200);

            // For the 4-byte token telegram: 200 + 16 preamble + 16 + 4 × 16 + 16 + 200 = 512 half
            // bits, so 8192 samples.
            int samples = halfBits.Length * SamplesPerHalfBit;
            string path = Path.Combine(Path.GetTempPath(), "lecroy-" + Guid.NewGuid().ToString("N") + ".csv");
            using (StreamWriter w = new StreamWriter(path, false, Encoding.ASCII))
            {
                w.WriteLine("LECROYWP7000,C1--Trace");
                w.WriteLine("Segments,1,SegmentSize," + samples);
                w.WriteLine("Segment,TrigTime,TimeSinceSegment1");
                w.WriteLine("#1,13-Dec-2026 21:00:00,0");
                w.WriteLine("Time,Ampl");
                for (int i = 0; i < samples; i++)
                {
                    // Each half bit covers 16 consecutive samples; '1' is +0.5 V and '0' is -0.5
                    // V.
                    double level = halfBits[i / SamplesPerHalfBit] == '1' ? 0.5 : -0.5;
                    // Invariant culture keeps the decimal point a dot; sample i lies at i
                    // microseconds.
                    w.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:E6},{1:F3}", i * 1e-6, level));
                }
            }
            return path;
        }

        private static void AppendByte(StringBuilder halfBits, byte value)
        {
            // Most significant bit first; a 1 becomes high-then-low "10" and a 0 becomes "01".
            // Example: 0x30 = 00110000 gives 01 01 10 10 01 01 01 01.
            for (int i = 7; i >= 0; i--)
                halfBits.Append(((value >> i) & 1) != 0 ? "10" : "01");
        }

        private static void AppendRaw(StringBuilder halfBits, ushort pattern)
        {
            for (int i = 15; i >= 0; i--)
                halfBits.Append(((pattern >> i) & 1) != 0 ? '1' : '0');
        }

        private static OscilloscopeData LoadExport(byte[] telegram)
        {
            string path = WriteExport(telegram);
            try
            {
                return LeCroyWaveProConverter.ConvertCsv(path, FieldbusType.FoundationFieldbus, 1250);
            }
            finally
            {
                // Runs even when the conversion throws, so no export is left behind in the
                // temporary folder.
                File.Delete(path);
            }
        }

        private static ILayer2CommonInterface AnalyseExport(byte[] telegram)
        {
            Analyser analyser = new Analyser(new OscilloscopeDataStore(LoadExport(telegram)));
            // The layer 1 sections must include one named Data, and exactly one frame must be
            // found.
            Assert.Contains(analyser.GetL1Sections().Values, v => v == "Data");
            return Assert.Single(analyser.Frames);
        }

        private static byte[] TokenTelegram(int crcError)
        {
            // A token frame: frame control, destination address, CRC of the two
            byte[] payload = { 0x30, 0x11 };
            // XORing crcError into the CRC corrupts chosen bits: 0 leaves a valid CRC, and 0x0100
            // flips the lowest bit of the high byte.
            ushort crc = (ushort)(Layer2Common.CalculateIec61158Crc(payload) ^ crcError);
            // The CRC follows the payload, high byte first.
            return new byte[] { payload[0], payload[1], (byte)(crc >> 8), (byte)crc };
        }

        [Fact]
        public void AnalyserDecodesExportedSignalIntoTelegram()
        {
            byte[] telegram = TokenTelegram(0);
            ILayer2CommonInterface frame = AnalyseExport(telegram);

            // The decoded layer 1 data is the whole telegram, CRC included.
            Assert.Equal(telegram, frame.Layer1.DataSection.Data);
            Assert.Equal(FFErrorTypes.None, ((Layer2FFTelegram)frame).Error);
        }

        [Fact]
        public void OscilloscopeListsAnalysedTelegrams()
        {
            using (Form form = new Form())
            {
                // Analysed before it is shown: under Mono an exposed panel of zero height is
                // painted, and the analysis panel has no buffer before there is an analysis.
                Oscilloscope osc = new Oscilloscope { Dock = DockStyle.Fill };
                osc.DataStore = new OscilloscopeDataStore(LoadExport(TokenTelegram(0)));
                osc.AnalyzeData();
                form.Controls.Add(osc);
                form.Show();
                Application.DoEvents();

                // The single full-telegram text of the layer 2 analysis must match what the frame
                // list shows in its second column.
                string telegram = Assert.Single(osc.AnalysisData[AnalysisLayer.Layer2_Short_FullTelLength].Data.Values);
                ListViewItem listed = Assert.Single(FindFrameList(osc).Items.Cast<ListViewItem>());
                Assert.Equal(telegram, listed.SubItems[1].Text);
            }
        }

        [Fact]
        public void AnalysingAgainKeepsTheAnalysisMenu()
        {
            using (Oscilloscope osc = new Oscilloscope())
            {
                osc.DataStore = new OscilloscopeDataStore(LoadExport(TokenTelegram(0)));
                // The menu is taken before any analysis, and the same menu object is compared
                // after the first and the second analysis.
                ContextMenu menu = FindAnalysisButton(osc).DropDownMenu;
                osc.AnalyzeData();
                string[] items = menu.MenuItems.Cast<MenuItem>().Select(item => item.Text).ToArray();

                // The second analysis replaces the layer items; Show All and Hide All stay.
                osc.AnalyzeData();
                Assert.Equal(items, menu.MenuItems.Cast<MenuItem>().Select(item => item.Text).ToArray());
            }
        }

        private static ImageOfficeXpDropDownButton FindAnalysisButton(Control parent)
        {
            // Depth first: the control itself if it is the button, otherwise the first match among
            // its children; FirstOrDefault stops the lazy Select at the first hit.
            return parent as ImageOfficeXpDropDownButton ?? parent.Controls.Cast<Control>().Select(FindAnalysisButton).FirstOrDefault(b => b != null);
        }

        private static ListView FindFrameList(Control parent)
        {
            // Unlike FindAnalysisButton, this does not check the parent itself; it returns the
            // first ListView in depth-first order, or null.
            foreach (Control child in parent.Controls)
            {
                ListView list = child as ListView ?? FindFrameList(child);
                if (list != null)
                    return list;
            }
            return null;
        }

        [Fact]
        public void WrongChecksumIsReported()
        {
            ILayer2CommonInterface frame = AnalyseExport(TokenTelegram(0x0100));

            // Error is a set of flags, so only the CRCinvalid bit is tested; other flags may be
            // set as well.
            Assert.True((((Layer2FFTelegram)frame).Error & FFErrorTypes.CRCinvalid) != 0);
        }

        [Fact]
        public void SamplesBeyondTheAmplitudeSaturate()
        {
            string path = Path.Combine(Path.GetTempPath(), "lecroy-" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllLines(path, new[] {
                "LECROYWP7000,C1--Trace", "Segments,1,SegmentSize,3", "Segment,TrigTime,TimeSinceSegment1",
                "#1,13-Dec-2026 21:00:00,0", "Time,Ampl", "0.0,2.0", "1e-6,-2.0", "2e-6,0.0" });
            try
            {
                // 2 V and -2 V lie beyond the 1.25 V amplitude: they read as the top and bottom value.
                OscilloscopeData data = LeCroyWaveProConverter.ConvertCsv(path, FieldbusType.FoundationFieldbus, 1250);
                // 0 V, in the middle of the range, reads as 127.
                Assert.Equal(new byte[] { 255, 0, 127 }, data.Data);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
