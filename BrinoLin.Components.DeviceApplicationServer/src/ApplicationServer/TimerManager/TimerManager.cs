/*
 * Schedules one-shot delays and repeating timers for application modules and calls each requester
 * back when they fall due. Request methods build TimerTask entries timed against a running
 * Stopwatch and add them to a locked list. Each addition fires the single System.Threading.Timer
 * at once, and its DoDelayedTasks callback runs and removes due tasks, then rearms the timer for
 * the nearest remaining due time. PreInitSetRequiredParts and Initialize must run before any
 * request, because requests look up clients and change the timer.
 */
namespace BrinoLin.Components.DeviceApplicationServer.ApplicationServer.TimerManager
{
	using System;
	using System.Collections;
	using System.Diagnostics;
	using System.Threading;
	using BrinoLin.Components.DeviceApplicationServer.ModuleInformation;
	using BrinoLin.Infrastructure.DesignByContract;
	using BrinoLin.Infrastructure.Exceptions;
	using BrinoLin.Services.AbstractService;
	using BrinoLin.Services.Infrastructure.ApplicationService;
	using BrinoLin.Services.Infrastructure.Base.TimerService;

	public class TimerManager : ITimerServer, IAbstractServer, IDisposable
	{
		#region Required collaborators

		/// <summary>
		/// Filled by PreInitSetRequiredParts; StartTimerRequest, DelayRequest and
		/// SynchronizeRequest read ModuleInformation from it to find the requester's client.
		/// </summary>
		private Collaborators _collaborators;

		private struct  Collaborators
		{
			public readonly CModuleInformation                 ModuleInformation;

			public Collaborators(CModuleInformation ModuleInformation)
			{
				this.ModuleInformation = ModuleInformation;
			}
		};

		#endregion


		/// <summary>
		/// Holds TimerTask entries; request threads and the timer callback both change it, always
		/// under the lock on its SyncRoot.
		/// </summary>
		private readonly ArrayList              _activeTasks;

		/// <summary>
		/// Next cyclic timer id to hand out; delay tasks do not use it and carry -1 instead.
		/// </summary>
		private int                             _lastTimerId;
		private System.Threading.Timer          _timer;

		/// <summary>
		/// Monotonic clock started in the constructor; every task due time is an offset on this
		/// clock, so wall-clock changes do not move timers.
		/// </summary>
		private readonly System.Diagnostics.Stopwatch _stopwatch = new System.Diagnostics.Stopwatch();

		/// <summary>
		/// Passed as the period to Timer.Change so each firing is one-shot and DoDelayedTasks sets
		/// the next due time itself.
		/// </summary>
		private readonly TimeSpan               _minusOneTimeSpan = new TimeSpan(-1);

		

		internal TimerManager()
		{
			_activeTasks = new ArrayList();

			_lastTimerId = 0;
			_timer = null;

			_stopwatch.Start();
		}


		public void PreInitSetRequiredParts(CModuleInformation ModuleInformation)
		{
			_collaborators = new Collaborators(ModuleInformation);
		}

		public void Initialize()
		{
			// Created disarmed (infinite due time), so nothing runs until AddTask triggers it.
			_timer = new Timer(DoDelayedTasks, null, Timeout.Infinite, Timeout.Infinite);
		}
		public void Dispose()
		{
			DbC.Assert(this, _activeTasks.Count == 0, "ActiveTasks not empty");

			StopTimer();
			_timer = null;
		}

		
		private void TriggerTimer()
		{
			// Due time 0 runs DoDelayedTasks at once so a new task is counted in the next
			// schedule.
			_timer.Change(0, 0);
		}

		private void StopTimer()
		{
			_timer.Change(Timeout.Infinite, Timeout.Infinite);
		}

		private void ChangeInterval(TimeSpan interval)
		{
			_timer.Change(interval, _minusOneTimeSpan);
		}

		private int GetTimerId()
		{
			// Post-increment: the first call returns 0 and leaves 1; the assert fires once the
			// counter wraps past int.MaxValue to a negative value.
			int timerId = _lastTimerId++;

			DbC.Assert(this, (_lastTimerId > 0), "timer id overrun");

			return timerId;
		}


		private void AddTask(TimerTask task)
		{
			lock (_activeTasks.SyncRoot)
			{
				_activeTasks.Add(task);
				// Triggered inside the lock; the callback blocks on the same lock until the new
				// task is in the list.
				TriggerTimer();
			}
		}

		private TimerTask RemoveTask(int TimerId)
		{
			var willRemove = false;
			TimerTask task = null;

			lock (_activeTasks.SyncRoot)
			{
				for (var i = 0; i < _activeTasks.Count; i++)
				{
					var current = (TimerTask) _activeTasks[i];

					if (current.TimerId == TimerId)
					{
						// Only a matching element is returned; an unknown id leaves task null.
						task = current;
						_activeTasks.RemoveAt(i);
						willRemove = true;
						break;
					}
				}

				// With no tasks left the timer is disarmed rather than rearmed.
				if (_activeTasks.Count == 0) StopTimer();
			}

			DbC.Assert(this, willRemove, "unknown TimerId to remove");

			return task;
		}

		private void DoDelayedTasks(object state)
		{
			DbC.Require(this, state == null, "state not used");

			const long MinimalDelayWithoutWaitingGranularityTd = 100;
			// 100 ticks is 10 microseconds; tasks due within that window of now are run in this
			// pass instead of arming a very short wait.
			var minimalDelayWithoutWaitingTs = new TimeSpan(MinimalDelayWithoutWaitingGranularityTd);

			var tsNow = _stopwatch.Elapsed;
			var waitingLimit = tsNow + minimalDelayWithoutWaitingTs;

			var remainingDelay = TimeSpan.MaxValue;

			lock (_activeTasks.SyncRoot)
			{
				// Walks from the end so RemoveAt does not shift entries not yet visited.
				for (var i = _activeTasks.Count - 1; i >= 0; i--)
				{
					var task = (TimerTask) _activeTasks[i];

					// Client callbacks run here while the lock is held. Example: at 5.000 s, a
					// cyclic task due at 5.000 s with interval 1 s fires, stays listed and gets
					// its next time about 1 s ahead; the following line then yields a remaining
					// delay of about 1 s.
					if (task.ConditionedPerformTask(waitingLimit))
						_activeTasks.RemoveAt(i); // occurred or perform
					else
					{
						var taskRemainingDelay = task.GetRemainingDelay(tsNow);

						if (taskRemainingDelay < remainingDelay)
							remainingDelay = taskRemainingDelay;
					}
				}

				// A task due just past the window would give a near-zero or negative wait; it is
				// raised to 100 ticks. MaxValue remains only when the list is empty.
				if (remainingDelay < minimalDelayWithoutWaitingTs)
					remainingDelay = minimalDelayWithoutWaitingTs;

				if (_activeTasks.Count > 0) 
					ChangeInterval(remainingDelay);
				else
					StopTimer();
			}
		}

		/// <summary>
		/// implementation of ITimerServer
		/// </summary>
		public void StartTimerRequest(int RequestId, string RequesterModuleId, TimeSpan dueDelay, TimeSpan interval, int payLoad)
		{
			var ex = CoDIAException.Success;

			var client = _collaborators.ModuleInformation.GetModuleApplicationClient(RequesterModuleId);
			// The id is taken before the try, so even a failed start answers with an id.
			var timerId = GetTimerId();

			try
			{
				// The cyclic constructor takes the current time as its start time, fires first
				// after dueDelay and then every interval.
				var task = new TimerTask(RequestId,  RequesterModuleId, client, timerId, payLoad, _stopwatch.Elapsed, dueDelay, interval);
				AddTask(task);
			}
			catch (CoDIAException cex)
			{
				ex = new CannotStartTimerException("can not start timer", cex);
			}

			// The response is sent whether the task was added or the failure was wrapped.
			client.StartTimerResponse(RequestId, ex, timerId);
		}

		/// <summary>
		/// implementation of ITimerServer
		/// </summary>
		public void StopTimerRequest(int RequestId,string RequesterModuleId, int TimerId)
		{
			var ex = CoDIAException.Success;

			var task = RemoveTask(TimerId);
			
			// Answers through the client stored in the task, not one looked up from
			// RequesterModuleId.
			task.ApplicationClient.StopTimerResponse(RequestId, ex);
		}
		
		/// <summary>
		/// implementation of ITimerServer
		/// </summary>
		public void DelayRequest(int RequestId, string RequesterModuleId, TimeSpan dueTime)
		{
			var client = _collaborators.ModuleInformation.GetModuleApplicationClient(RequesterModuleId);

			// Delay tasks use timer id -1 and payload 0; DoDelayedTask answers them with
			// DelayResponse, after which they are removed.
			var task = new TimerTask(RequestId,RequesterModuleId, client, -1, 0, _stopwatch.Elapsed, dueTime);
			AddTask(task);
		}
		
		/// <summary>
		/// implementation of ITimerServer
		/// </summary>
		public void SynchronizeRequest(int RequestId,string RequesterModuleId)
		{
			var client = _collaborators.ModuleInformation.GetModuleApplicationClient(RequesterModuleId);

			// No queue is checked; the reply is sent straight away.
			client.SynchronizeResponse(RequestId, CoDIAException.Success);
		}


		#region TimerTask

		private class TimerTask
		{
			public readonly int TimerId;

			private readonly TimeSpan _interval;
			private TimeSpan _nextTime;

			private readonly bool _cyclic;

			private readonly int _requestId;
			private readonly string _requesterModuleId;

			public readonly IApplicationClient ApplicationClient;
			private readonly int _payLoad;

			// Delay
			public TimerTask(int requestId, string requesterModuleId, IApplicationClient applicationClient, int timerId, int payLoad, TimeSpan now, TimeSpan dueTime)
			{
				_requestId = requestId;
				_requesterModuleId = requesterModuleId;
				ApplicationClient = applicationClient;
				_payLoad = payLoad;

				TimerId = timerId;
				// _cyclic is always false in this constructor, so a delay task runs once and is
				// then removed.
				_interval = TimeSpan.MaxValue;
				_nextTime = now + dueTime;
				_cyclic = false;
			}

			// Cyclic timer
			public TimerTask(int requestId, string requesterModuleId, IApplicationClient applicationClient, int timerId, int payLoad, TimeSpan now, TimeSpan dueDelay, TimeSpan interval)
			{
				_requestId = requestId;
				_requesterModuleId = requesterModuleId;
				ApplicationClient = applicationClient;
				_payLoad = payLoad;

				TimerId = timerId;
				_interval = interval;
				_nextTime = now + dueDelay;
				_cyclic = true;
			}

			public bool ConditionedPerformTask(TimeSpan now)
			{
				// The caller passes its window limit as now, so a task due up to 100 ticks ahead
				// counts as occurred.
				var isOccurred = _nextTime <= now;

				if (isOccurred)
				{
					DoDelayedTask();

					if (_cyclic)
						_nextTime = now + _interval;
				}

				// Only finished one-shot tasks report true for removal; cyclic ones always stay.
				return isOccurred && (!_cyclic);
			}

			public TimeSpan GetRemainingDelay(TimeSpan now)
			{
				return _nextTime - now;
			}

			private void DoDelayedTask()
			{
				if (_cyclic)
				{
					ApplicationClient.TimerElapsedNotification(CoDIAException.Success, _payLoad, TimerId);
				}
				else
				{
					ApplicationClient.DelayResponse(_requestId, CoDIAException.Success);
				}
			}
		}
		#endregion
	}
}
