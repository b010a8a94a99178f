/*
 * Lets a coroutine sequence wait for a command data object to finish, optionally starting the
 * command first, and then resumes that sequence by its request id. Each public wait method calls
 * Initialize, which subscribes to the command's change notifications. ChangedIndication then
 * either starts a pending command once it reports ready or, if the command was already triggered,
 * calls Stop. Stop unsubscribes and resumes the sequence through the timer server when one was
 * given, otherwise through CoRoutine.ContinueSequence. An optional callback, polled by a thread
 * timer, can end the wait early, and a mutex keeps the timer thread and the notifications from
 * interleaving.
 */
using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using PrireLin.Services.Infrastructure.ModuleTimerService;
using System.Threading;

namespace PrireLin.Frameworks.DataObjects.Framework
{
    public class CoroutineCommandWaiter: ISyncSubscriber
    {
        public delegate bool ContinueWaitCallback();

        /// <summary>
        /// True from Initialize until Stop. It blocks a second wait while one is running and makes
        /// late timer ticks or notifications do nothing.
        /// </summary>
        private bool _active;

        private readonly IModuleTimerServer _timer;

        private int _contextRequestId;
        private CommandDataObjectBase _command;
        private string[] _commandArgs;

        /// <summary>
        /// False only while the when-ready variant waits for a busy command. Once it is true, the
        /// next ready state ends the wait instead of starting the command.
        /// </summary>
        private bool _commandTriggered;
        private ContinueWaitCallback _continueWaitCallback;

        private TimeSpan _continueWaitPollInterval;
        private Timer _continueWaitTimer;
        /// <summary>
        /// Created on the first wait that uses a callback and kept afterwards, so later waits also
        /// take it in ChangedIndication.
        /// </summary>
        private Mutex _continueWaitMutex;

        public CoroutineCommandWaiter() : this(null)
        {
        }

        public CoroutineCommandWaiter(IModuleTimerServer timer)
        {
            _timer = timer;
        }

        #region waiting until conditions are met

        public void WaitFinishedRequest(int requestId, CommandDataObjectBase command)
        {
            WaitFinishedRequest(requestId, null, TimeSpan.Zero, command);
        }

        public void WaitFinishedRequest(int requestId, ContinueWaitCallback continueWaitCallback, TimeSpan continueWaitPollInterval, CommandDataObjectBase command)
        {
            // The command must already be running, because this overload never starts it and only
            // a later ready state can end the wait.
            DbC.Require(this, !command.IsReady, "Command has to be in progress to use this function! " + command.Value.ToString());
            Initialize(requestId, command, null, continueWaitCallback, continueWaitPollInterval);
            _commandTriggered = true;
        }

        public void StartCommandAndWaitFinishedRequest(int requestId, CommandDataObjectBase command, params string[] arguments)
        {
            StartCommandAndWaitFinishedRequest(requestId, null, TimeSpan.Zero, command, arguments);
        }

        public void StartCommandAndWaitFinishedRequest(int requestId, ContinueWaitCallback continueWaitCallback, TimeSpan continueWaitPollInterval, CommandDataObjectBase command, params string[] arguments)
        {
            Initialize(requestId, command, arguments, continueWaitCallback, continueWaitPollInterval);
            // Set before StartCommand so that a notification raised during the start counts as
            // completion and does not start the command a second time.
            _commandTriggered = true;
            _command.StartCommand(arguments);
        }

        public void StartCommandWhenReadyAndWaitFinishedRequest(int requestId, CommandDataObjectBase command, params string[] arguments)
        {
            StartCommandWhenReadyAndWaitFinishedRequest(requestId, null, TimeSpan.Zero, command, arguments);
        }

        public void StartCommandWhenReadyAndWaitFinishedRequest(int requestId, ContinueWaitCallback continueWaitCallback, TimeSpan continueWaitPollInterval, CommandDataObjectBase command, params string[] arguments)
        {
            Initialize(requestId, command, arguments, continueWaitCallback, continueWaitPollInterval);

            if (_command.Value.IsReady)
            {
                _commandTriggered = true;
                _command.StartCommand(arguments);
            }
            else
            {
                _commandTriggered = false;
            }
        }

        #endregion

        #region Private operations

        private void Initialize(int requestId, CommandDataObjectBase command, string[] commandArgs, ContinueWaitCallback continueWaitCallback, TimeSpan continueWaitPollInterval)
        {
            DbC.Require(this, !_active, "Cannot start CoroutineCommandWaiter while its already active!");
            // A poll callback needs the timer server, so an instance built without one supports
            // only plain waits.
            DbC.Require(this, continueWaitCallback == null || _timer != null, "IModuleTimerServer instance has to be passed in constructor for usage of continueWaitCallback!");

            _contextRequestId = requestId;
            _command = command;

            _commandArgs = commandArgs;
            _commandTriggered = false;

            _continueWaitCallback = continueWaitCallback;
            _continueWaitPollInterval = continueWaitPollInterval;

            // subscribe for change
            _command.AddUsingSubscriber(this);

            // The subscription above comes before any caller starts the command, so the
            // notification that ends the wait cannot be missed.
            _active = true;

            if (_continueWaitCallback != null)
            {
                // Poll period in milliseconds is 1000 unless a positive interval is given; for
                // example, 250 ms polls every 250 ms. The first poll comes one period after the
                // start.
                int pollInterval = 1000;
                if (_continueWaitPollInterval > TimeSpan.Zero)
                {
                    pollInterval = (int)_continueWaitPollInterval.TotalMilliseconds;
                }

                if (_continueWaitMutex == null)
                {
                    _continueWaitMutex = new Mutex();
                }

                _continueWaitTimer = new Timer(ContinueWaitTimerCallback, null, pollInterval, pollInterval);
            }
        }

        private void StartCommand()
        {
            _commandTriggered = true;
            _command.StartCommand(_commandArgs);
        }

        private void ContinueWaitTimerCallback(object state)
        {
            // This runs on a thread-pool thread, and the mutex serialises it with
            // ChangedIndication so Stop is not entered from both at once.
            _continueWaitMutex.WaitOne();

            // check if Abort request was issued
            if (_active && _continueWaitCallback() == false)
            {
                // A false return from the callback ends the wait: Stop resumes the sequence even
                // though the command has not reported ready.
                Stop();
            }

            _continueWaitMutex.ReleaseMutex();
        }

        #endregion

        #region ISyncSubscriber Members

        void ISyncSubscriber.ChangedIndication(object sender, IPublishingReasons reason, object argument)
        {
            if (!reason.ValueChanged)
            {
                return;
            }

            if (_continueWaitMutex != null)
            {
                _continueWaitMutex.WaitOne();
            }

            // A notification that arrives after Stop, or before any wait, is ignored, but the
            // mutex is still released.
            if (!_active)
            {
                if (_continueWaitMutex != null)
                {
                    _continueWaitMutex.ReleaseMutex();
                }
                return;
            }

            CommandDataObjectBase command = sender as CommandDataObjectBase;
            DbC.Require(this, command != null, "sender is no CommandDataObject");
            DbC.Require(this, command == _command, "sender is not executor");

            // Ready means either the awaited command finished (triggered), or a busy command
            // became free, in which case it is started now with the stored arguments and the wait
            // continues.
            if (_command.IsReady)
            {
                if (!_commandTriggered)
                {
                    StartCommand();
                }
                else
                {
                    Stop();
                }
            }

            if (_continueWaitMutex != null)
            {
                _continueWaitMutex.ReleaseMutex();
            }
        }

        #endregion

        private void Stop()
        {
            // stop any timer
            if (_continueWaitTimer != null)
            {
                _continueWaitTimer.Dispose();
                _continueWaitTimer = null;
            }

            // cancel listening for changes
            if (_active)
            {
                // The _active guard lets Stop be called from both the timer and a notification,
                // while the sequence is resumed only once.
                _active = false;
                _command.RemoveUsingSubscriber(this);
                _command = null;
                _commandArgs = null;
                _continueWaitCallback = null;

                if (_timer != null)
                {
                    _timer.SynchronizeRequest(_contextRequestId);
                }
                else
                {
                    CoRoutine.ContinueSequence(_contextRequestId);
                }
            }
        }
    }
}
