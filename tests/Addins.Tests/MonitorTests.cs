/*
 * Loads the trace monitor add-in through the shared host, opens its control inside a mocked
 * window, and feeds it log entries by raising LogEvent on the host's log mock. The monitor reads
 * its settings from a registry key under HKEY_CURRENT_USER, so each test writes values there
 * before it opens the monitor. The constructor and Dispose both delete the whole key to keep the
 * tests apart. Recorded rows are read back from the control's non-public grid by reflection. A
 * later change to the settings only takes effect after the non-public GetMonitorSettings is
 * invoked and the mode radio buttons are switched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Moq;
using IxmeLix.GridControl.Controls.Grid;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using Xunit;

namespace Addins.Tests
{
    /// <summary>
    /// The trace monitor (029) as the frame loads it: its Extras menu entry opens the monitor
    /// window, which records the kernel's log entries through its filter.
    /// </summary>
    public class MonitorTests : IDisposable
    {
        private const string CADDINID = "{f6b6122f-c519-435b-97bb-0a88f5e0fc44}";
        // the settings key as IxmeLix5.clsRegistry joins the monitor's path and section
        private const string CSETTINGS = @"Software\QuaneVel\QuaneVel 4.0\" + @"\" + @"Settings\{F6B6122F-C519-435b-97BB-0A88F5E0FC44}";

        private readonly AddinHost m_Host = new AddinHost();
        private readonly Mock<IQuaneVelWindow> m_Wnd = new Mock<IQuaneVelWindow>();
        private readonly Mock<IQuaneVelDescriptor> m_Device = new Mock<IQuaneVelDescriptor>();
        private UserControl m_Monitor;

        public MonitorTests()
        {
            // Cleared before each test so that settings left behind by another test cannot change
            // what the monitor records; false means a missing key raises no error.
            Registry.CurrentUser.DeleteSubKeyTree(CSETTINGS, false);
            // The window mock is also a descriptor with a fixed id, and GetWindow with that id
            // returns it. The second start of the application finds the open window this way and
            // returns this id.
            m_Wnd.As<IQuaneVelDescriptor>().Setup(w => w.Id).Returns("{A1F0D4D2-0C55-4F3B-9D1B-5E1C2B3A4F60}");
            m_Device.Setup(d => d.ObjectTyp).Returns(QuaneVelEnumObjectTyp.ID_PWADDIN);
            m_Host.UiKernel.Setup(u => u.GetWindow("{A1F0D4D2-0C55-4F3B-9D1B-5E1C2B3A4F60}")).Returns(m_Wnd.Object);
        }

        public void Dispose()
        {
            // The control is only created once a test opens the monitor, hence the null check.
            m_Monitor?.Dispose();
            Registry.CurrentUser.DeleteSubKeyTree(CSETTINGS, false);
        }

        private static void SetSetting(string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(CSETTINGS))
            {
                key.SetValue(name, value);
            }
        }

        private IQuaneVelAddinKernel OpenMonitor()
        {
            IQuaneVelAddinKernel addin = m_Host.LoadAddin(CADDINID);
            QuaneVelMenuItem item = Assert.Single(AddinHost.GetMenu(addin, QuaneVelEnumMenuTyp.Extras));
            m_Monitor = m_Host.LoadControl<UserControl>(addin, item.UiTyp, item.UiTypInfo, m_Wnd);
            // Reading Handle forces the control's window to be created, as showing it would,
            // before any entry is logged.
            IntPtr handle = m_Monitor.Handle;
            return addin;
        }

        private void Log(QuaneVelEnumLogTyp typ, string text, IQuaneVelDescriptor destination = null)
        {
            // Raises LogEvent as the kernel would, always with m_Device as the source; a
            // destination is set only when the caller passes one.
            m_Host.Log.Raise(l => l.LogEvent += null, new QuaneVelEventLogDescriptorArgs(new QuaneVelLogDescriptor(m_Device.Object, destination, typ, text)));
        }

        private object Member(string name)
        {
            // Looks for a non-public property first and falls back to a field of that name; the
            // name must exist as one of the two, since a missing field makes this line throw.
            return m_Monitor.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(m_Monitor)
                ?? m_Monitor.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_Monitor);
        }

        private List<string> ShownTexts()
        {
            DataGridControl grid = (DataGridControl)Member("gridData");
            // MsgText is read by reflection because the row type is not referenced here; the rows
            // come in the grid's shown order.
            return grid.GetSortedRowList<object>().Select(r => (string)r.GetType().GetProperty("MsgText").GetValue(r)).ToList();
        }

        [Fact]
        public void MenuEntryOpensTheMonitorWhichRecordsTheKernelLogThroughItsFilter()
        {
            // ^[-+]?Keep passes texts that begin with Keep, either directly or after one + or -.
            // So "+Keep: open" and "-Keep: close" pass, and "Drop: ..." does not.
            SetSetting("RecRegExMsgText", "^[-+]?Keep");
            // Added to the kernel's collection before the add-in loads; the expected list shows it
            // first, so the monitor takes in entries already logged when it opens.
            m_Host.LogCollection.Add(new QuaneVelLogDescriptor(m_Device.Object, QuaneVelEnumLogTyp.ToolInformation, "Keep: logged before the window opened"));

            IQuaneVelAddinKernel addin = m_Host.LoadAddin(CADDINID);
            QuaneVelMenuItem item = Assert.Single(AddinHost.GetMenu(addin, QuaneVelEnumMenuTyp.Extras));
            Assert.Equal("Trace-Monitor", item.Caption);
            // On the first start no window is open yet, so a new one is shown through
            // BeginShowWindow; the returned id only has to be non-empty.
            Assert.NotEqual("", addin.EndStartApplication(addin.BeginStartApplication(item.UiTyp, item.UiTypInfo, null, null)));
            m_Host.UiKernel.Verify(u => u.BeginShowWindow(It.IsAny<string>(), addin, item.UiTyp, item.UiTypInfo, null, null), Times.Once());

            m_Monitor = m_Host.LoadControl<UserControl>(addin, item.UiTyp, item.UiTypInfo, m_Wnd);
            Assert.Equal("PWMonitor.ctrlMonitor", m_Monitor.GetType().FullName);
            IntPtr handle = m_Monitor.Handle;

            Log(QuaneVelEnumLogTyp.ToolInformation, "+Keep: open");
            // Debug entries are left out under the default settings; the next test turns their
            // recording on with RecMsgDebug.
            Log(QuaneVelEnumLogTyp.ToolDebug, "Keep: debug entries are not recorded by default");
            Log(QuaneVelEnumLogTyp.ToolError, "Keep: error");
            Log(QuaneVelEnumLogTyp.ToolInformation, "Drop: does not match the text filter");
            // This entry passes the text filter but has a destination, and it is missing from the
            // expected list, so entries with a destination are not recorded under the default
            // settings.
            Log(QuaneVelEnumLogTyp.ToolInformation, "Keep: FDT call", m_Device.Object);
            Log(QuaneVelEnumLogTyp.ToolInformation, "-Keep: close");

            // The error entry shows with a leading space that the logged text did not have, so the
            // shown text is not always the logged one.
            Assert.Equal(new[] { "Keep: logged before the window opened", "+Keep: open", " Keep: error", "-Keep: close" }, ShownTexts());
            m_Wnd.Verify(w => w.BeginSetCaption(It.IsAny<string>(), "Trace-Monitor", null, null));

            // a second click on the menu entry brings the open window to the front
            Assert.Equal("{A1F0D4D2-0C55-4F3B-9D1B-5E1C2B3A4F60}", addin.EndStartApplication(addin.BeginStartApplication(item.UiTyp, item.UiTypInfo, null, null)));
            // BeginShow is called once: the second start brings the existing window forward and
            // opens no other.
            m_Wnd.Verify(w => w.BeginShow(It.IsAny<string>(), null, null), Times.Once());
        }

        [Fact]
        public void DisplayModeFiltersTheRecordedEntriesByClassSourceAndTime()
        {
            // Debug entries are recorded but hidden in display mode, and the source filter
            // ^Nothing$ matches no entry's source. Both settings act only on display, so recording
            // still keeps both entries.
            SetSetting("RecMsgDebug", "1");
            SetSetting("DispMsgDebug", "0");
            SetSetting("DispRegExSource", "^Nothing$");
            OpenMonitor();
            Log(QuaneVelEnumLogTyp.ToolInformation, "trace");
            Log(QuaneVelEnumLogTyp.ToolDebug, "debug");
            Assert.Equal(new[] { "trace", "debug" }, ShownTexts());

            RadioButton show = (RadioButton)Member("rdModeShow");
            show.Checked = true;
            // Switching to display mode applies the Disp settings to the recorded rows; no source
            // matches ^Nothing$, so nothing is shown.
            Assert.Empty(ShownTexts());

            Registry.CurrentUser.CreateSubKey(CSETTINGS).DeleteValue("DispRegExSource");
            SetSetting("DispFilterTimeStamp", "1");
            // A start date of tomorrow lies after every recorded entry, so nothing can show while
            // the time filter is on.
            SetSetting("DispStartDate", DateTime.Now.AddDays(1).ToShortDateString());
            // The registry is read again only when GetMonitorSettings runs; switching to save mode
            // and back to show mode then applies the new values to the rows.
            m_Monitor.GetType().GetMethod("GetMonitorSettings", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_Monitor, null);
            ((RadioButton)Member("rdModeSave")).Checked = true;
            Assert.Equal(new[] { "trace", "debug" }, ShownTexts());
            show.Checked = true;
            Assert.Empty(ShownTexts());

            // With the time filter off and the source filter deleted, only the debug display
            // setting is left to filter, so "debug" is hidden and "trace" shows.
            SetSetting("DispFilterTimeStamp", "0");
            m_Monitor.GetType().GetMethod("GetMonitorSettings", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_Monitor, null);
            ((RadioButton)Member("rdModeSave")).Checked = true;
            show.Checked = true;
            Assert.Equal(new[] { "trace" }, ShownTexts());
        }

        // The time range is kept in whole seconds, as the settings dialog stores it: its end takes
        // in the entries of its last second.
        [Fact]
        public void DisplayModeTimeRangeKeepsTheEntriesOfItsLastSecond()
        {
            OpenMonitor();
            Log(QuaneVelEnumLogTyp.ToolInformation, "first");
            Log(QuaneVelEnumLogTyp.ToolInformation, "last");
            DataGridControl grid = (DataGridControl)Member("gridData");
            object last = grid.GetSortedRowList<object>().Last();
            DateTime end = (DateTime)last.GetType().GetProperty("TimeStamp").GetValue(last);
            SetSetting("DispFilterTimeStamp", "1");
            // The range runs from a minute before the last entry's timestamp up to that timestamp
            // written down to the second. The entry's fraction of a second usually lies past the
            // stored end, so it is only kept if the end covers its whole second.
            SetSetting("DispStartDate", end.AddMinutes(-1).ToShortDateString());
            SetSetting("DispStartTime", end.AddMinutes(-1).ToLongTimeString());
            SetSetting("DispEndDate", end.ToShortDateString());
            SetSetting("DispEndTime", end.ToLongTimeString());
            m_Monitor.GetType().GetMethod("GetMonitorSettings", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_Monitor, null);
            ((RadioButton)Member("rdModeShow")).Checked = true;
            Assert.Equal(new[] { "first", "last" }, ShownTexts());
        }

        [Fact]
        public void RecordingDropsTheOldestEntriesBeyondTheMaximumLogLength()
        {
            // A low maximum, so that 20 entries go beyond it. The test does not fix how many rows
            // remain, only that there are two to six of them and that they are the newest, in
            // order.
            SetSetting("RecMaxLogLen", "200");
            OpenMonitor();
            for (int i = 1; i <= 20; i++)
            {
                Log(QuaneVelEnumLogTyp.ToolInformation, "entry " + i);
            }
            List<string> shown = ShownTexts();
            Assert.InRange(shown.Count, 2, 6);
            Assert.Equal("entry 20", shown.Last());
            // Enumerable.Range(21 - n, n) gives the last n entry numbers; for example n = 4 gives
            // entries 17 to 20, which shows that older entries were dropped from the front.
            Assert.Equal(Enumerable.Range(21 - shown.Count, shown.Count).Select(i => "entry " + i), shown);
        }
    }
}
