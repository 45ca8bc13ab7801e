using System;
using System.Threading;

namespace Engine
{
  /// <summary>
  /// Wraps System.Threading.Mutex with a timed wait and an _isLocked flag so a repeated Lock from
  /// the thread that holds it, or a repeated Unlock, logs a warning and returns true instead of
  /// waiting again or releasing twice.
  /// </summary>
  public class Mutex
  {
    #region VARIABLES

    private System.Threading.Mutex _mutex;
    private bool _mutexSetup;
    /// <summary>
    /// Holds milliseconds for WaitOne: SetLockTime(2.5) stores 2500, and any value of zero or less
    /// falls back to 1000.
    /// </summary>
    private int _lockTime; //Measured in ticks (1000 = 1 second)
    private string _name;
    private bool _isLocked;
    private int _ownerThreadId;
    private const int _defaultLockTicks = 1000;

    #endregion

    #region CONSTRUCTORS

    /// <summary>
    /// A lockTime of zero or less leaves the mutex not set up; Setup or SetupIfNeeded must run
    /// before Lock, or Lock returns false.
    /// </summary>
    public Mutex(double lockTime, string name = null)
    {
      _lockTime = _defaultLockTicks;
      _name = name;
      if (lockTime > 0)
      {
        Setup(lockTime);
      }
    }

    #endregion

    #region SETUP

    /// <summary>
    /// A null _name gives an unnamed mutex local to this object; a non-null name lets other
    /// wrappers with the same name share one OS mutex.
    /// </summary>
    public bool Setup(double lockTime = 0) //NOTE: isGlobal not supported on Mono
    {
      if (_mutexSetup)
      {
        Log.ErrorShort(@"Already setup.");
        return false;
      }
      if (lockTime > 0)
      {
        SetLockTime(lockTime);
      }
      try
      {
        // The mutex is created unowned (false), so the first Lock call does the acquiring.
        _mutex = new System.Threading.Mutex(false, _name);
        if (_mutex == null)
        {
          Log.Error("Could not create mutex");
          return false;
        }
      }
      catch (Exception ex)
      {
        Log.Exception(ex);
        return false;
      }
      _mutexSetup = true;
      return true;
    }
    public bool IsSetup()
    {
      return _mutexSetup;
    }
    public bool SetupIfNeeded()
    {
      if (_mutexSetup) { return true; }
      return Setup();
    }
    public bool SetupIfNeeded(double lockTime)
    {
      if (_mutexSetup) { return true; }
      return Setup(lockTime);
    }
    public void SetLockTime(double lockTime)
    {
      if (lockTime <= 0)
      {
        _lockTime = _defaultLockTicks;
        return;
      }
      // Seconds to milliseconds, truncated: 0.0015 becomes 1.
      _lockTime = (int)(lockTime * 1000);
    }

    #endregion

    #region WAIT
    
    /// <summary>
    /// Waits at most _lockTime milliseconds and returns false on timeout, so callers must check the
    /// result before touching shared state.
    /// </summary>
    public bool Lock()
    {
      if (this == null)
      {
        Log.ErrorDoesNotExist();
        return false;
      }

      //Error checking.
      if (!_mutexSetup)
      {
        Log.ErrorShort(@"Mutex not setup.");
        return false;
      }
      if (_mutex == null)
      {
        Log.ErrorShort(@"No mutex.");
        return false;
      }
      // Because of this flag, a second Lock from the holding thread returns true without waiting
      // and one Unlock fully releases it; other threads wait.
      if (_isLocked && _ownerThreadId == Environment.CurrentManagedThreadId)
      {
        Log.Warning(@"The mutex is already locked.");
        return true;
      }

      //Do it.
      var success = false;
      try
      {
        // WaitOne throws AbandonedMutexException if another thread ended while holding the mutex;
        // that path returns false even though the mutex may now be owned.
        success = _mutex.WaitOne(_lockTime);
      }
      catch (Exception ex)
      {
        Log.Exception(ex);
        return false;
      }

      //Did it work?
      if (!success)
      {
        Log.ErrorShort(@"Could not lock mutex.");
        return false;
      }
      _ownerThreadId = Environment.CurrentManagedThreadId;
      _isLocked = true;
      return true;
    }

    /// <summary>
    /// Returns true if locked, otherwise false. 
    /// </summary>
    public bool Lock(double lockTimeIfNotSetup)
    {
      if (this == null)
      {
        Log.ErrorDoesNotExist();
        return false;
      }
      if (!_mutexSetup)
      {
        // The argument only applies when not yet set up; an existing setup keeps its own lock
        // time.
        if (!Setup(lockTimeIfNotSetup) || !_mutexSetup)
        {
          Log.ErrorShort(@"Mutex not setup.");
          return false;
        }
      }

      return Lock();
    }

    public bool LockDebug(string gameName, string funcName)
    {
      if (funcName != null && gameName != null) { Log.DebugShort(gameName + ": " + funcName + "(): Locking mutex."); }
      else if (funcName != null) { Log.DebugShort(funcName + "(): Locking mutex."); }
      return Lock();
    }
    public bool UnlockDebug(string gameName, string funcName)
    {
      if (funcName != null && gameName != null) { Log.DebugShort(gameName + ": " + funcName + "(): Unlocking mutex."); }
      else if (funcName != null) { Log.DebugShort(funcName + "(): Unlocking mutex."); }
      return Unlock();
    }
    public bool LockWaitForever()
    {
      if (this == null)
      {
        Log.ErrorDoesNotExist();
        return false;
      }

      //Error checking.
      if (!_mutexSetup)
      {
        Log.ErrorShort(@"Mutex not setup (forever).");
        return false;
      }
      if (_mutex == null)
      {
        Log.ErrorShort(@"No mutex.");
        return false;
      }
      if (_isLocked && _ownerThreadId == Environment.CurrentManagedThreadId)
      {
        Log.Warning(@"The mutex is already locked.");
        return true;
      }

      //Do it.
      var success = false;
      try
      {
        // -1 is Timeout.Infinite, so this call can block forever if the owner never releases.
        success = _mutex.WaitOne(-1); //Wait forever
      }
      catch (Exception ex)
      {
        Log.Exception(ex);
        return false;
      }

      //Did it work?
      if (!success)
      {
        Log.ErrorShort(@"Could not lock mutex.");
        return false;
      }
      _ownerThreadId = Environment.CurrentManagedThreadId;
      _isLocked = true;
      return true;
    }

    /// <summary>
    /// ReleaseMutex must run on the thread that called Lock; from any other thread it throws, this
    /// returns false, and _isLocked stays true.
    /// </summary>
    public bool Unlock()
    {
      if (this == null)
      {
        Log.ErrorDoesNotExist();
        return false;
      }

      //Error checking.
      if (!_mutexSetup)
      {
        // Returns false without logging, so Unlock can be called on an instance that was never set
        // up.
        return false;
      }
      if (_mutex == null)
      {
        Log.ErrorShort(@"No mutex.");
        return false;
      }
      if (!_isLocked)
      {
        Log.Warning(@"Not locked.");
        return true;
      }

      //Do it. The flag is cleared first, as another thread may take the mutex as soon as it is
      // released.
      try
      {
        _isLocked = false;
        _mutex.ReleaseMutex();
      }
      catch (Exception ex)
      {
        Log.Exception(ex);
        _isLocked = true;
        return false;
      }
      return true;
    }

    #endregion
  }
}
