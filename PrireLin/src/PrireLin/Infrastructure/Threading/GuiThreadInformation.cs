using System.Collections.Generic;
using System.Threading;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Infrastructure.Threading
{
	/// <summary>
	/// Holds information about the singleton GUI thread object 
	/// (mainly asynchronous assertions about its current state).
	/// </summary>
	public class GuiThreadInformation
	{
		#region Methods

		/// <summary>
		/// Registers the current thread as the (unique) GUI thread.
		/// 
		/// WARNING: Calling this works only when no other Thread already registered itself as the GUI thread!
		/// If possible, do not use this method anymore and use the overload with boolean parameter instead!
		/// </summary>
		public static void RegisterGuiThread() {
			RegisterGuiThread(false);
		}

		/// <summary>
		/// Registers the current thread as the (unique) GUI thread.
		/// </summary>
		public static void RegisterGuiThread(bool allowGuiThreadIdChange) {
			// Passing allowGuiThreadIdChange as true lets a new thread take over the GUI role and
			// keeps the replaced ids.
			int currentThreadId = Thread.CurrentThread.ManagedThreadId;

			if (_guiThreadId == -1) {
				Log.Info(typeof (GuiThreadInformation), "RegisterGuiThread: New GUI thread ID registered: " + currentThreadId);
				_guiThreadId = currentThreadId;
			} else if (allowGuiThreadIdChange) {
				if (_guiThreadId != currentThreadId) {
					Log.Warn(typeof (GuiThreadInformation), "RegisterGuiThread: New GUI thread ID! Changed from " +  _guiThreadId + " to " + currentThreadId);

					// Keeps only the 100 most recent replaced ids, dropping the oldest first.
					_oldGuiThreadIds.Add(_guiThreadId);
					while(_oldGuiThreadIds.Count > 100)
						_oldGuiThreadIds.RemoveAt(0);
				} else {
					Log.Info(typeof (GuiThreadInformation), "RegisterGuiThread: Previous thread ID re-registered: " + currentThreadId);
				}

				_guiThreadId = currentThreadId;
			} else {
				// Without permission to change, re-registering from the same thread passes and a
				// different thread fails the assertion.
				DbC.Assert(typeof (GuiThreadInformation), _guiThreadId == currentThreadId, 
					"Multiple RegisterGuiThread() calls: Previously registered GUI thread is different");
			}
			Thread thr = Thread.CurrentThread;
			// An existing thread name is kept; the thread is only named when it has no name yet.
			if(thr.Name == null)
				thr.Name = "GuiThread-"+_guiThreadId;
		}
		#endregion
		#region Properties

		/// <summary>
		/// Determines whether the code is currently in the GuiThread.
		/// </summary>
		public static bool CurrentThreadIsGuiThread {
			// Returns false before any registration, since managed thread ids are never -1.
			get { return CurrentThreadId == _guiThreadId; }
		}

		/// <summary>
		/// Gets the GUI thread ID
		/// </summary>
		public static int GuiThreadId {
			get {
				DbC.Require(typeof (GuiThreadInformation), _guiThreadId != -1, "You need to register the GUI thread before using this function");
				return _guiThreadId;
			}
		}

		/// <summary>
		/// Gets the thread id of the current thread
		/// </summary>
		public static int CurrentThreadId {
			get { return Thread.CurrentThread.ManagedThreadId; }
		}

		/// <summary>
		/// In some cases, the GUI thread ID may change (e.g. in the std. Windows Forms environment). 
		/// This property returns a list of up to 100 previous GUI thread ID's which might have been the GUI thread.
		/// </summary>
		public static List<int> OldGuiThreadIds {
			// Returns the live list rather than a copy.
			get { return _oldGuiThreadIds; }
		}
		#endregion
		#region Variables

		/// <summary>
		/// -1 means no GUI thread has been registered yet.
		/// </summary>
		private static int _guiThreadId = -1;
		private static List<int> _oldGuiThreadIds = new List<int>();

		#endregion
	}
}
