/*
 * Drives clsSearchHelper through RecordingSearch, a fake view model search. For each call,
 * RecordingSearch records whether the search ran in the background and whether the helper counted
 * a background search as cancelled at that moment. One test checks foreground searches, including
 * one that throws. The other pumps the WPF dispatcher so that repeated triggers can lead to a
 * background search.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Interfaces;
using Xunit;

namespace IxmeLix.WPF.Tests
{
    /// <summary>A view model's search as the search helper drives it.</summary>
    internal class RecordingSearch : ISearch
    {
        /// <summary>
        /// Set by SetSearchHelper; SearchItems reads it, so a search that comes before that call
        /// throws a NullReferenceException.
        /// </summary>
        public clsSearchHelper Helper;
        public List<bool> Calls = new List<bool>();
        public List<bool> CancelledSeen = new List<bool>();
        public Exception Throw;
        public Action OnSearch;

        public bool IsResetAllButtonVisible => true;
        public void ResetAllFilters() { }
        public string SearchText { get; set; }
        public event EventHandler SearchTextChanged;
        public float Progress { get; set; }
        public void SetSearchHelper(clsSearchHelper searchhelper) { Helper = searchhelper; }

        public void SearchItems(bool backgroundsearch)
        {
            Calls.Add(backgroundsearch);
            CancelledSeen.Add(Helper.BackgroundSearchCancled);
            OnSearch?.Invoke();
            if (Throw != null)
            {
                // Cleared before throwing, so only the next search fails and later ones run
                // normally.
                var e = Throw;
                Throw = null;
                throw e;
            }
        }
    }

    public class SearchHelperTests
    {
        [Fact]
        public void ForegroundSearchRunsTheViewModelSearchAndSurvivesAFailingOne()
        {
            var search = new RecordingSearch();
            var helper = SearchBox.NewHelper(search);

            search.Throw = new InvalidOperationException("search failed");
            // helper.SearchItems lets no exception out, or the test would end here.
            helper.SearchItems();
            helper.SearchItems();

            // Both runs are foreground runs; while one runs, a background search counts as
            // cancelled; the exception of the first did not leave the helper stuck.
            Assert.Equal(new[] { false, false }, search.Calls);
            Assert.Equal(new[] { true, true }, search.CancelledSeen);
            Assert.True(helper.BackgroundSearchCancled);
            helper.Dispose();
        }

        [Fact]
        public void TriggeredSearchRunsOnceInTheBackgroundUntilAForegroundSearchTakesOver()
        {
            var search = new RecordingSearch();
            var helper = SearchBox.NewHelper(search);
            var done = new System.Threading.ManualResetEvent(false);
            bool cancelledAfterForeground = false;
            search.OnSearch = () =>
            {
                if (search.Calls.Count == 1)
                {
                    done.Set();
                }
            };

            // Three quick triggers restart the 400 ms timer: one background search follows.
            helper.TriggerSearch();
            helper.TriggerSearch();
            helper.TriggerSearch();

            // Pumps this thread's dispatcher for 1500 ms, longer than the trigger delay, so that
            // ticks queued to it are processed; the stop timer then ends the frame.
            var frame = new DispatcherFrame();
            var stop = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(1500) };
            stop.Tick += (s, e) => { stop.Stop(); frame.Continue = false; };
            stop.Start();
            Dispatcher.PushFrame(frame);

            // The wait also covers a search that runs on another thread and has not finished when
            // the frame ends.
            Assert.True(done.WaitOne(5000));
            Assert.Equal(new[] { true }, search.Calls);
            Assert.Equal(new[] { false }, search.CancelledSeen);

            // Records the flag during the foreground search that follows, which must read as
            // cancelled.
            search.OnSearch = () => cancelledAfterForeground = helper.BackgroundSearchCancled;
            helper.SearchItems();
            Assert.True(cancelledAfterForeground);
            helper.Dispose();
        }
    }
}
