/*
 * Keeps a registry of ParkedThread objects keyed by request identifier, guarded by a
 * DoEventsSafeMutex. OutgoingCallsManager uses IsEmpty to choose between independent and nested
 * execution, and looks up the thread of an incoming call by its identifier. The list methods copy
 * entries into arrays sorted by ParkedThread's own ordering, so callers can scan them without
 * holding the lock. Callers take the last element of such an array as the newest.
 */
using System;
using PrireLin.Infrastructure.Threading;
using BrinoLin.Infrastructure.DesignByContract;
using System.Collections;

namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents
{
	/// <summary>
	/// Verwaltet die nebenläufigen Aufrufe, welche nicht im GUI Thread ausgeführt werden dürfen.
	/// Sie unterstützt die Annidierung von Aufrufen, in dem für den Aufruf ein Thread vom .NET
	/// ThreadPool zugeordnert wird, welche für eine nachfolgende Ausführung geparkt wird.
	/// </summary>
	internal sealed class ParkedThreadsManager : IDisposable
	{
		/// <summary>
		/// Hashtable.Add throws on a duplicate key, so each request identifier can be parked only
		/// once.
		/// </summary>
		readonly Hashtable		_parkedThreads;
		readonly DoEventsSafeMutex		_mutex;

		public ParkedThreadsManager ()
		{
			_parkedThreads = new Hashtable ();
			_mutex = new DoEventsSafeMutex ();
		}

		public void ParkThread (ParkedThread parkedThread)
		{
			_mutex.WaitOne ();
			try
			{
				// If Add throws, the mutex is still released by the finally block.
				_parkedThreads.Add (parkedThread.RequestIdentifier, parkedThread);
			}
			finally
			{
				_mutex.ReleaseMutex ();
			}
		}

		public void UnparkThread (int identifier)
		{
			_mutex.WaitOne ();
			try
			{
				ParkedThread parkedThread = _parkedThreads[identifier] as ParkedThread;
				DbC.Assert (
					this,
					parkedThread != null,
					"Parked thread not found");
				// Removes by the thread's own RequestIdentifier, which equals the key it was
				// stored under.
				_parkedThreads.Remove (parkedThread.RequestIdentifier);
			}
			finally
			{
				_mutex.ReleaseMutex ();
			}
		}

		/// <summary>
		/// Aborts every parked thread, then empties the table, so later lookups find nothing.
		/// </summary>
		public void AbortAllThreads ()
		{
			_mutex.WaitOne ();
			foreach (DictionaryEntry entry in _parkedThreads)
			{
				ParkedThread parkedThread = entry.Value as ParkedThread;
				parkedThread.Abort ();
			}
			_parkedThreads.Clear ();
			_mutex.ReleaseMutex ();
		}

		public ParkedThread GetParkedThread (int identifier)
		{
			ParkedThread parkedThread;

			_mutex.WaitOne ();
			// The Hashtable indexer yields null for an unknown key, which the check below then
			// reports.
			parkedThread = _parkedThreads[identifier] as ParkedThread;
			_mutex.ReleaseMutex ();

			// The check runs after the mutex is released, so a failing lookup never leaves the
			// lock held.
			DbC.Ensure (
				this,
				parkedThread != null,
				"Parked thread not found");
			return parkedThread;
		}

		public ParkedThread[] GetParkedThreads ()
		{
			ArrayList list = new ArrayList ();

			_mutex.WaitOne ();
			foreach (DictionaryEntry entry in _parkedThreads)
			{
				ParkedThread parkedThread = entry.Value as ParkedThread;
				DbC.Assert (
					this,
					parkedThread != null,
					"Invalid parked thread found");
				list.Add (parkedThread);
			}
			_mutex.ReleaseMutex ();

			// ArrayList.Sort uses ParkedThread's comparison to put the entries in order.
			list.Sort ();
			return (ParkedThread[])(list.ToArray (typeof (ParkedThread)));
		}

		public ParkedThread[] GetParkedThreads (int threadIdentifier)
		{
			ArrayList list = new ArrayList ();

			_mutex.WaitOne ();
			foreach (DictionaryEntry entry in _parkedThreads)
			{
				ParkedThread parkedThread = entry.Value as ParkedThread;
				DbC.Require (
					this,
					parkedThread != null,
					"Invalid parked thread found");
				// The manager passes a managed thread id here to find every entry parked on that
				// thread.
				if (parkedThread.ThreadIdentifier == threadIdentifier)
					list.Add (parkedThread);
			}
			_mutex.ReleaseMutex ();

			list.Sort ();
			return (ParkedThread[])(list.ToArray (typeof (ParkedThread)));
		}

		public bool IsEmpty ()
		{
			int count;

			_mutex.WaitOne ();
			count = _parkedThreads.Count;
			_mutex.ReleaseMutex ();

			// The count is only a snapshot, since parking may change it right after the lock is
			// released.
			return count == 0;
		}

		public void Dispose ()
		{
			_mutex.Dispose ();
		}
	}
}
