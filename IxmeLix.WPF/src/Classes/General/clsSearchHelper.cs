/*
 * Debounces search requests and runs them on one lazily created background thread, while still
 * allowing immediate searches on the caller's thread. TriggerSearch restarts a 400 ms
 * DispatcherTimer, whose tick signals an auto-reset event that wakes the thread. The thread runs
 * ISearch.SearchItems(true) only when no other search is in progress. A lock-protected state
 * shared by both paths tells them apart, and each path resets it to Stopped only if the state
 * still holds its own value.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using IxmeLix.WPF.Interfaces;

using IxmeLix5;

namespace IxmeLix.WPF.Classes.General
{
  public class clsSearchHelper : clsBase
  {
    internal clsSearchHelper(ISearch searchobject)
    {
      m_SearchObject = searchobject;
    }

    protected override bool Dispose(bool disposing)
    {
      if (disposing)
      {
        if (m_SearchThread != null)
        {
          m_SearchStartTimer.Stop();
          m_SearchThread.Abort();

          m_SearchWaitEvent.Close();
        }
      }

      m_SearchThread = null;
      m_SearchWaitEvent = null;
      m_SearchStartTimer = null;

      return base.Dispose(disposing);
    }

    private ISearch m_SearchObject;
    private object m_SearchLockObject = new object();
    private Thread m_SearchThread;
    private EventWaitHandle m_SearchWaitEvent;
    private enumSearchState m_SearchState;
    private DispatcherTimer m_SearchStartTimer;

    /// <summary>
    /// True as soon as the state is no longer BackgroundSearch, for example when a foreground
    /// SearchItems call replaced it during a background run.
    /// </summary>
    public bool BackgroundSearchCancled
    {
      get
      {
        bool ret;

        lock(m_SearchLockObject)
        {
          ret = m_SearchState != enumSearchState.BackgroundSearch;       
        }

        return ret;
      }
    }

    private void InitializeBackgroundSearch()
    {
      lock (m_SearchLockObject)
      {
        // The thread, timer and event are created once, and later calls reuse them. The timer
        // ticks on the dispatcher of the thread that makes this first call.
        if (m_SearchThread == null)
        {
          m_SearchThread = new Thread(SearchThread_Callback);
          m_SearchThread.Name = "QuaneVel Background Search";

          m_SearchStartTimer = new DispatcherTimer();
          m_SearchStartTimer.Tick += SearchTimerStart_Tick;
          m_SearchStartTimer.Interval = TimeSpan.FromMilliseconds(400);

          m_SearchWaitEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
          m_SearchThread.Start();
        }
      }
    }

    public void TriggerSearch()
    {
      InitializeBackgroundSearch();

      // retrigger the search after some time in order to not start the search to often
      m_SearchStartTimer.Stop();
      m_SearchStartTimer.Start();
    }

    public void SearchItems()
    {
      SearchItems(false);
    }

    private void SearchItems(bool backgroundsearch)
    {
      lock (m_SearchLockObject)
      {
        if (backgroundsearch)
        {
          InitializeBackgroundSearch();
        }
        else
        {
          // Marking the foreground search makes any background wake-up that arrives meanwhile skip
          // its run.
          m_SearchState = enumSearchState.ForegroundSerach;
        }

        if (m_SearchStartTimer != null)
        {
          m_SearchStartTimer.Stop();
        }
      }

      try
      {
        // The search runs outside the lock so the state can still be read and changed while it is
        // busy. Exceptions are swallowed so that the state below is always reset.
        m_SearchObject.SearchItems(backgroundsearch);
      }
      catch (Exception)
      {
      }

      lock (m_SearchLockObject)
      {
        if (backgroundsearch)
        {
          if (m_SearchState == enumSearchState.BackgroundSearch)
          {
            m_SearchState = enumSearchState.Stopped;
          }
        }
        else
        {
          if (m_SearchState == enumSearchState.ForegroundSerach)
          {
            m_SearchState = enumSearchState.Stopped;
          }
        }
      }
    }

    private void SearchTimerStart_Tick(object sender, EventArgs e)
    {
      m_SearchStartTimer.Stop();
      m_SearchWaitEvent.Set();
    }

    private void SearchThread_Callback(object data)
    {
      try
      {
        while (true)
        {
          m_SearchWaitEvent.WaitOne();

          // Checked after each wake, so a signal that arrives after disposal ends the loop instead
          // of starting a search.
          if (IsDisposed)
          {
            break;
          }

          bool noexecution = false;

          lock (m_SearchLockObject)
          {
            if (m_SearchState == enumSearchState.Stopped)
            {
              m_SearchState = enumSearchState.BackgroundSearch;
            }
            else
            {
              noexecution = true;
            }
          }

          if (!noexecution)
          {
            try
            {
              m_SearchObject.SearchItems(true);
            }
            catch (Exception)
            {
            }

            lock (m_SearchLockObject)
            {
              if (m_SearchState == enumSearchState.BackgroundSearch)
              {
                m_SearchState = enumSearchState.Stopped;
              }
            }
          }
        }
      }
      catch
      {
      }
    }
  }
}
