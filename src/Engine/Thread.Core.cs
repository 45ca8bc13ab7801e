/*
 * Runs a callback loop on a background Task, and passes start-up and shut-down to that loop as
 * flags guarded by a shared lock. Create builds the lock and the Task, moves the state from 0 to
 * 1, then queues an init message and sets the state to 2. The loop runs InitCB once, then calls
 * TickCB repeatedly with a sleep between calls until TickCB returns false or Destroy queues an
 * exit; ExitCB then runs and the done flag is set. Destroy waits for that flag and resets the
 * fields, so the object can be created again. WaitThread and CallFunctionWithTimeout use this loop
 * to run one function on its own thread and stop waiting after a time limit.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Engine
{
    public class Thread
	{
		public delegate bool TickDelegate();
		public delegate void ExitDelegate();

		/// <summary>
		/// Checked against thresholds: nonzero logs lifecycle steps, 2 and up logs construction and
		/// resets, 3 and up logs the loop state at most every two seconds, and 4 logs every lock
		/// and release.
		/// </summary>
		sbyte _debugLevel;

		string _id;
		/// <summary>
		/// Pause between ticks, in milliseconds, set by SetThreadTickSleepTime.
		/// </summary>
		int _sleepTicks;
		TickDelegate _threadTickCb;
		ExitDelegate _threadExitCb;
		double _waitForMutexFreeMaxTime;
		double _waitForMutexMaxTime;
		DateTime _debugTime;
		Task _task;
		/// <summary>
		/// Lifecycle state: 0 not created, 1 task started, 2 init message queued; the loop returns
		/// whenever it sees a value outside 1..2.
		/// </summary>
		sbyte _initialised;
		/// <summary>
		/// Together with _mutexOwnerThreadId, this records who holds _mutex, so only the holding
		/// managed thread can release it.
		/// </summary>
		bool _haveMutex;
		int _mutexOwnerThreadId;
		bool _initMsgWaiting;
		bool _exitMsgWaiting;
		bool _threadDone;
		/// <summary>
		/// Set only by Destroy and passed to ExitCB as fromDestroy, so ExitCB can tell a Destroy
		/// request from TickCB or InitCB returning false.
		/// </summary>
		bool _threadIsExiting;
		Mutex _mutex;

		public bool IsCreated()
		{
			if (_initialised > 0) { return true; }
			else { return false; }
		}

		public string GetID()
		{
			return _id;
		}

		public void SetID(string threadId)
		{
			_id = threadId;
		}

		public void SetDebugLevel(sbyte debugLevel = 1) //0-4
		{
			_debugLevel = debugLevel;
		}

		public virtual bool InitCB()
		{
			return true;
		}

		public virtual bool TickCB()
		{
			if (_threadTickCb != null) { return _threadTickCb(); }
			return true;
		}

		public virtual void ExitCB(bool fromDestroy)
		{
			if (_threadExitCb == null) { return; }
			_threadExitCb();
		}

		public Thread(string threadId, sbyte debugOn = 0)
		{
			if (debugOn == 2) { LogDebug("Constructed."); }

			_id = threadId;

			_debugLevel = debugOn;
			SetThreadTickCallback(null);
			SetThreadExitCallback(null);
			// Defaults are 1 ms between ticks and 30 s limits for lock waits.
			SetThreadTickSleepTime(0.001);
			SetWaitForMutexFreeMaxTime(30.0);
			SetWaitForMutexMaxTime(30.0);
			ResetVars();
		}

		void ResetVars()
		{
			if (_debugLevel >= 2) { LogDebug("Vars reset."); }

			_initialised = 0;
			_initMsgWaiting = false;
			_exitMsgWaiting = false;
			_threadDone = false;
			_debugTime = DateTime.MinValue;
			_task = null;
			_mutex = null;
			_threadIsExiting = false;
			_haveMutex = false;
			_mutexOwnerThreadId = 0;
		}

		public void SetThreadTickSleepTime(double sleepTime)
		{
			if (sleepTime < 0.0) { sleepTime = 0.0; }
			// Seconds become whole milliseconds by truncation: 0.001 gives 1 and 0.0005 gives 0,
			// and 0 skips the sleep in the loop.
			_sleepTicks = (int)(sleepTime * 1000);
		}

		public void SetThreadTickCallback(TickDelegate threadTickCb)
		{
			_threadTickCb = threadTickCb;
		}

		public void SetThreadExitCallback(ExitDelegate threadExitCb)
		{
			_threadExitCb = threadExitCb;
		}

		public void SetWaitForMutexFreeMaxTime(double waitForMutexFreeMaxTime)
		{
			if (waitForMutexFreeMaxTime < 0.0) { waitForMutexFreeMaxTime = 0.0; }
			_waitForMutexFreeMaxTime = waitForMutexFreeMaxTime;
		}

		public void SetWaitForMutexMaxTime(double waitForMutexMaxTime)
		{
			if (waitForMutexMaxTime < 0.0) { waitForMutexMaxTime = 0.0; }
			_waitForMutexMaxTime = waitForMutexMaxTime;
		}

		public bool Create(string newId = null)
		{
			if (newId != null) { _id = newId; }
			if (_debugLevel >= 2) { LogDebug("Created."); }

			_id.IsEmpty();
			// A second Create on a live object first tears down the running loop through Destroy.
			if (_initialised != 0) { Log.Error("Already Initialsed [" + _initialised + "]"); Destroy(); }
			if (_haveMutex) { Log.Error("Already have mutex"); }

			if ((_task != null)||(_mutex != null)) { Log.Error("Warning: Not exited correctly"); }

			// A fresh lock is built on each Create, with the configured lock wait limit.
			_mutex = new Mutex(_waitForMutexMaxTime);

			if (_debugLevel != 0) { LogDebug("Create thread: Creating task..."); }

			_task = new Task(ProcessThread);
			// State 1 is set before Start because ProcessThread returns at once if it sees a state
			// outside 1..2.
			_initialised = 1;
            _task.Start();
			// If the task has already ended right after Start, the state is rolled back and Create
			// returns false.
			if (_task.IsFaulted || _task.IsCompleted || _task.IsCanceled)
			{
				Log.Error("Task did not start.");
				_task = null;
				_initialised = 0;
				return false;
			}
			_initialised = 1;
			if (_debugLevel != 0) { LogDebug("Create thread: Sending Init message...."); }

			// The init flag is set under the lock because the loop reads and clears it under the
			// same lock.
			WaitForMutex();
			_threadDone = false;
			_initMsgWaiting = true;
			DoneWithMutex();

			if (_debugLevel != 0) { LogDebug("Create thread: Done."); }
			// State 2 lets the loop call TickCB; until then it only waits for the init message.
			_initialised = 2;
			return true;
		}

		void ProcessThread()
		{
			if ((_initialised < 1)||(_initialised > 2)) { Log.Error("Invalid pointer"); return; }
			while (true)
            {
				if (_debugLevel >= 3)
				{
					// _debugTime starts at DateTime.MinValue, so the first pass logs at once and
					// later passes every two seconds.
					if (DateTime.Now > _debugTime)
					{
						LogDebug("Loop [ it: " + _initialised + "  hm: " + _haveMutex + "  imw: " + _initMsgWaiting + " emw: " + _exitMsgWaiting);
						_debugTime = DateTime.Now.AddSeconds(2);
					}
				}

				if ((_initialised < 1) || (_initialised > 2)) { Log.Error("Thread not initialised (A) (" + _initialised + ")"); return; }

				// If any thread holds the lock, the loop polls every 0.01 s for up to
				// _waitForMutexFreeMaxTime seconds, which is about 3000 polls at the default 30 s.
				// After that only the _haveMutex flag is cleared; the lock itself is not unlocked
				// here.
				if (_haveMutex)
				{
					if (_debugLevel >= 2) { LogDebug("THREAD: Waiting for mutex to be free..."); }

					double timeWaited = 0.0;

					while ((_haveMutex) && (timeWaited < _waitForMutexFreeMaxTime))
					{
						Misc.SleepWithHang(0.01);
						timeWaited += 0.01;
						if (_debugLevel != 0)
						{
							if ((_haveMutex) && ((int)(timeWaited * 10) / 10.0 == timeWaited))
							{
								LogDebug("THREAD: Waiting for mutex to be free [" + timeWaited + "]");
							}
                        }
					}

					if (_haveMutex)
					{
						Log.Error("DoThreadMain:Mutex - mutex locked for longer than max time allowed");
						Log.Error("DoThreadMain:Mutex - forcing free");
						_haveMutex = false;
					}
				}

				// These repeated state checks make the loop return if the object has been reset to
				// 0 in the meantime.
				if ((_initialised < 1) || (_initialised > 2)) { Log.Error("Thread not initialised (B) (" + _initialised + ")"); return; }

				if ((_initMsgWaiting) || (_exitMsgWaiting))
				{
					WaitForMutex();

					if ((_initialised < 1)||(_initialised > 2)) { Log.Error("Thread not initialised (C) (" + _initialised + ")"); return; }

					if (_initMsgWaiting)
					{
						_initMsgWaiting = false;
						if (_debugLevel != 0) { LogDebug("Init: Starting..."); }
						// The lock is released while InitCB runs. If InitCB returns false, an exit
						// is queued and handled in the same pass below.
						DoneWithMutex();
						if (!InitCB())
						{
							WaitForMutex();
							_exitMsgWaiting = true;
							DoneWithMutex();
							if (_debugLevel != 0) { LogDebug("InitCB() returned 0 => Exiting."); }
						}
						// Retaken so that the exit check and the release below happen under the
						// lock.
						WaitForMutex();
						if (_debugLevel != 0) { LogDebug("Init: Done."); }
					}

					if (_exitMsgWaiting)
					{
						_exitMsgWaiting = false;
						if (_debugLevel != 0) { LogDebug("Exit: Starting..."); }
						// ExitCB also runs without the lock; _threadDone is then set under the
						// lock because Destroy polls it under the same lock.
						DoneWithMutex();
						ExitCB(_threadIsExiting);
						WaitForMutex();
						_threadDone = true;
						DoneWithMutex();
						if (_debugLevel != 0) { LogDebug("Exit: Done."); }
						return;
					}

					else if (HasMutex())
					{
						DoneWithMutex();
					}
				}

				// Ticks run only after Create has finished and while no message is pending.
				if (_initialised == 2)
				{
					if (!_initMsgWaiting)
					{
						if (!_exitMsgWaiting)
						{
							// TickCB is called without the lock. Returning false queues an exit,
							// skips the sleep, and the exit is handled on the next pass.
							if (!TickCB())
							{
								_exitMsgWaiting = true;
								if (_debugLevel != 0) { LogDebug("TickCB() returned 0 => Exiting."); }
							}

							if (!_exitMsgWaiting)
							{
								if (_sleepTicks > 0) { Misc.CallSleepFuncMilliseconds(_sleepTicks); }
							}
						}
					}
				}
			}
		}

		public bool WaitForMutex()
		{
			if (_initialised == 0) { Log.Error("Thread not setup"); return false; }
			// A thread that already holds the lock gets false instead of locking again; other
			// threads go on to Lock.
			if (_haveMutex && (_mutexOwnerThreadId == Environment.CurrentManagedThreadId)) { Log.Error("Already have mutex"); return false; }
			if (_mutex == null) { Log.Error("No mutex"); return false; }
			if (_debugLevel >= 4) { LogDebug("Wait for mutex: Starting..."); }
			if (!_mutex.Lock())
			{
				Log.Error("Could not lock mutex.");
				return false;
			}
			if (_mutex == null) { Log.Error("No mutex exists"); return false; }
			if (_debugLevel >= 4) { LogDebug("Wait for mutex: Done."); }
			// The owner is recorded only after Lock succeeds.
			_mutexOwnerThreadId = Environment.CurrentManagedThreadId;
			_haveMutex = true;
			return true;
		}

		public void DoneWithMutex()
		{
			if (_initialised == 0) { Log.Error("Thread not setup"); return; }
			if (!_haveMutex || (_mutexOwnerThreadId != Environment.CurrentManagedThreadId)) { Log.Error("Don't have mutex"); return; }
			if (_mutex == null) { Log.Error("No mutex."); return; }
			if (_debugLevel >= 4) { LogDebug("Release mutex: Starting..."); }
			// Ownership fields are cleared before Unlock, so the next thread to lock never sees
			// the old owner.
			_haveMutex = false;
			_mutexOwnerThreadId = 0;
			_mutex.Unlock();
			if (_debugLevel >= 4) { LogDebug("Release mutex: Done."); }
		}
		
		public bool HasMutex()
		{
			if (_initialised == 0) { return false; }
			return _haveMutex && (_mutexOwnerThreadId == Environment.CurrentManagedThreadId);
        }

		public bool IsInitialised()
		{
			if (_initialised != 2) { return false; }
			return true;
		}

		public bool IsRunning()
		{
			if (_initialised == 0) { return false; }
			// A finished loop is torn down here as a side effect, so IsCreated also returns false
			// afterwards; FunctionWithTimeoutClass relies on this.
			if (_threadDone) { Destroy(); return false; }
			return true;
		}

		public bool IsExiting()
		{
			if (_initialised == 0) { return false; }
			return _threadIsExiting;
		}

		public void Destroy(bool waitForThreadToFinish = true)
		{
			if (_debugLevel != 0) { LogDebug("Destroy [ w:" + waitForThreadToFinish + ", i:" + _initialised + ", e:" + _threadIsExiting + " ] : Starting..."); }

			if ((_initialised != 0) && (!_threadIsExiting) && (_task != null))
			{
				// WaitForMutex refuses a caller that already holds the lock, so the lock is
				// released first.
				if (HasMutex()) { DoneWithMutex(); }
				WaitForMutex();
					_exitMsgWaiting = true;
					// With this flag set, later Destroy calls skip this block and only reset
					// fields.
					_threadIsExiting = true;
				DoneWithMutex();

				if (_debugLevel != 0) { LogDebug("Destroy: Waiting for thread to end..."); }
				if (_initialised >= 1)
				{
					bool threadReportedDone = false;
					int loopCount = 0;
					// Polls every 0.01 s, with no time limit, until the loop sets _threadDone or
					// the task has completed. Every 100 polls, about one second, it logs a
					// progress line.
					while (!threadReportedDone)
					{
						WaitForMutex();
							if (_threadDone) { threadReportedDone = true; }
						DoneWithMutex();
						if ((_task == null) || (_task.IsCompleted)) { threadReportedDone = true; }
						if (!threadReportedDone)
						{
							Misc.SleepWithHang(0.01);
							loopCount++;
							if ((_debugLevel != 0) && (loopCount % 100 == 0)) { LogDebug("Destroy: Waiting... [" + (loopCount/100) + "]"); }
						}
					}
					if (_debugLevel != 0) { LogDebug("Destroy: Done waiting [done: " + threadReportedDone + ", loops: " + loopCount + "]."); }

					if (!threadReportedDone) { Log.Error("Thread did not finish."); }
				}
				else { Log.Error("Not waiting as thread is not initialised [" + _initialised + "]");}

				// Dropped after the loop has stopped, so the next Create builds new ones.
				_mutex = null;
				_task = null;
			}

			ResetVars();

			if (_debugLevel != 0) { LogDebug("Destroy: Done."); }
		}

		void LogDebug(string message)
		{
			Log.DebugShort("Thread " + _id + "> " + message);
		}


		/************************/
		/***  FUNCTION STARTS ***/

		public delegate void WaitThreadFuncToCallDelegate();

		/// <summary>
		/// Runs one function on its own loop: the first TickCB calls it and returns false, so the
		/// loop exits after one call. _state goes to 1 while calling, 2 after, and 3 in ExitCB.
		/// </summary>
		private class WaitThread : Thread
		{
			public WaitThreadFuncToCallDelegate _funcToCall;
			public sbyte _state;
			public string _threadId;
			public bool _debugOn;

			public WaitThread(WaitThreadFuncToCallDelegate funcToCall, string threadId = "EngWait", sbyte debugLevel = 0) : base(threadId, debugLevel)
			{
				_funcToCall = funcToCall;
				_state = 0;
				_threadId = threadId;
				_debugOn = debugLevel > 0;
			}

			public override bool InitCB()
			{
				if (_debugOn) { Log.InfoShort("EWT " + _threadId + "> InitCB()."); }
				return true;
			}

			public override bool TickCB()
			{
				_state = 1;
                if (_funcToCall != null)
                {
                    if (_debugOn) { Log.InfoShort("EWT " + _threadId + "> Calling function..."); }
                    _funcToCall();
                    if (_debugOn) { Log.InfoShort("EWT " + _threadId + "> Done calling function."); }
                }
                else
                {
                    if (_debugOn) { Log.InfoShort("EWT " + _threadId + "> No function to call."); }
                }
                _state = 2;
				return false; //Kill thread
			}

			public override void ExitCB(bool fromDestroy)
			{
				if (_debugOn) { Log.InfoShort("EWT " + _threadId + "> ExitCB(" + fromDestroy + ")."); }
				_state = 3;
			}
		}

		/// <summary>
		/// The constructor does all the work: it starts a WaitThread, waits up to timeout seconds,
		/// and destroys the thread only if it finished.
		/// </summary>
		private class FunctionWithTimeoutClass
		{
            private WaitThread _waitThread;
			private sbyte _debugLevel;
			private string _threadId;

			public FunctionWithTimeoutClass(WaitThreadFuncToCallDelegate funcToCall, double timeout, string threadId, sbyte debugLevel)
			{
				_threadId = null;
				if (threadId != null) { _threadId = threadId; }
				_debugLevel = debugLevel;

                if (_debugLevel > 0) { Log.InfoShort("ETCFWT " + _threadId + "> Starting WaitThread..."); }

                // The wait thread logs one level lower: 2 gives 1, and 0 gives -1, which is
                // clamped to 0.
                sbyte newDebugLevel = (sbyte)(_debugLevel - 1);
				if (newDebugLevel < 0) { newDebugLevel = 0; }

				_waitThread = new WaitThread(funcToCall, threadId, newDebugLevel);
				if (_waitThread == null) { Log.ErrorNoMemory(); return; }
				if (!_waitThread.Create())
				{
					Log.Error("Could not create thread");
					return;
				}

				if (_debugLevel > 0) { Log.InfoShort("ETCFWT " + _threadId + "> Waiting for thread to finish..."); }

                DateTime endTime = DateTime.Now.AddSeconds(timeout);
				// Polls every 0.025 s; IsRunning destroys the thread once it reports done, which
				// ends this loop early.
				while ((DateTime.Now < endTime) && (_waitThread.IsRunning()))
				{
					Misc.SleepWithHang(0.025);
				}

                // If the thread is still created, IsRunning never saw it finish, so the time ran
                // out; the thread is left running with the function still going.
                if (_waitThread.IsCreated())
                {
                    if (_debugLevel > 0) { Log.InfoShort("ETCFWT " + _threadId + "> Timeout => Leaving thread running and returning."); }
                }
				else
				{
					if (_debugLevel > 0) { Log.InfoShort("ETCFWT " + _threadId + "> Thread finished ok."); }
					// Reached only after IsRunning has already destroyed the thread, so this call
					// only resets fields again.
					_waitThread.Destroy();
				}
			}
		}

		/// <summary>
		/// Returns true whether the function finished or timed out, so callers cannot tell the two
		/// apart from the result.
		/// </summary>
		public static bool CallFunctionWithTimeout(WaitThreadFuncToCallDelegate funcToCall, double timeout, string threadId, sbyte debugLevel = 0)
		{
			new FunctionWithTimeoutClass(funcToCall, timeout, threadId, debugLevel);
			return true;
		}
	}
}
