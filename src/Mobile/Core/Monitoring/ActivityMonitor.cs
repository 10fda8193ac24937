/*
 * Watches for user inactivity. Each reported activity restarts a countdown, and the stored action
 * runs if the countdown reaches its limit while the monitor is running. Init must be called first
 * to set the limit and action, and Start then begins the first countdown. ReportTouch and
 * ReportActivity run in the background, while ReportAsync lets the caller await the work. An
 * EndlessLoop throttles reports, so the countdown is restarted at most once per recording
 * interval. A lock-guarded CancellationTokenSource makes sure only the latest countdown can fire.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Mobile.Interfaces.Monitoring;

namespace Mobile.Core.Monitoring;


public class ActivityMonitor : IActivityMonitor, IDisposable
{
    bool _isRunning = false;
    public bool IsRunning
    {
        get { return _isRunning; }
        protected set { _isRunning = value; }
    }

    protected EndlessLoop _loopActivityFrequency;
    protected Action _inactivityAction;
    protected TimeSpan _maxInactivityTimeSpan;
    protected CancellationTokenSource _inactivityTimerCancellationTokenSource;

    /// <summary>
    /// The recording frequency is the throttle interval. With 1000 ms, a burst of touches within
    /// one second restarts the countdown only once.
    /// </summary>
    public ActivityMonitor(int recordingFrequencyMilliseconds = 1000)
    {
        _loopActivityFrequency = new EndlessLoop(recordingFrequencyMilliseconds);
    }

    public void Init(int maxInactivityMilliseconds, Action actionToExecuteAfterMaxInactivityTimeout)
    {
        // Without Init the limit stays zero and the action null, so a countdown ends at once and
        // does nothing.
        _maxInactivityTimeSpan = TimeSpan.Zero;
        _inactivityAction = null;

        _maxInactivityTimeSpan = TimeSpan.FromMilliseconds(maxInactivityMilliseconds);
        _inactivityAction = actionToExecuteAfterMaxInactivityTimeout;

    }

    public void Start()
    {
        IsRunning = true;
        // The countdown runs on a pool thread, so Start returns right away.
        System.Threading.Tasks.Task.Run(async () =>
        {
            await RestartInactivityTimer();
        });
    }

    public void Stop()
    {
        IsRunning = false;
        StopInactivityTimer();
    }

    /// <summary>
    /// Pause behaves the same as Stop, and Resume the same as Start. They are kept separate for
    /// callers.
    /// </summary>
    public void Pause()
    {
        IsRunning = false;
        StopInactivityTimer();
    }  
    
    public void Resume()
    {
        IsRunning = true;
        System.Threading.Tasks.Task.Run(async () =>
        {
            await RestartInactivityTimer();
        });
    }

    /// <summary>
    /// Ready to use public method to report activity that was detected in the calling thread.
    /// User touch event detected... execute and forget...
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public virtual void ReportTouch(double x = 0, double y = 0)
    {
        ReportActivity();
    }

    /// <summary>
    /// Ready to use public method to report activity that was detected asynchronously.
    /// User touch event detected... await...
    /// </summary>
    public virtual async Task ReportAsync()
    {
        await ReportActivityAsync();
    }

    /// <summary>
    /// Ready to use public method to report activity that was detected in the calling thread on background.
    /// User touch event detected... execute and forget...
    /// </summary>
    public virtual void ReportActivity()
    {
        System.Threading.Tasks.Task.Run(() =>
        {
            return ReportActivityAsync();
        });
    }

    public virtual async Task ReportActivityAsync()
    {
        // Reports are ignored while stopped or paused, and also within the throttle interval of
        // the last accepted report.
        if (!IsRunning) return;
        if (!_loopActivityFrequency.IsExpired()) return;

        await RestartInactivityTimer();
    }  

    public void Dispose()
    {
        IsRunning = false;
        // Clearing the action makes sure a countdown still finishing cannot run it after disposal.
        _inactivityAction = null;
        StopInactivityTimer();
    }


    private object syncLock = new();
    protected async Task RestartInactivityTimer()
    {
        //restart inactivity timer
        this.StopInactivityTimer();
        // Each restart uses a fresh token source, because a cancelled one cannot be reused.
        await this.StartInactivityTimer(new());
    }

    protected void StopInactivityTimer()
    {
        lock (syncLock)
        {
            if (_inactivityTimerCancellationTokenSource == null) return;

            // Cancelling makes the pending Task.Delay throw TaskCanceledException, which
            // StartInactivityTimer catches, so the old countdown ends without running the action.
            _inactivityTimerCancellationTokenSource.Cancel();
            _inactivityTimerCancellationTokenSource.Dispose();
            _inactivityTimerCancellationTokenSource = null;
        }
    }

    protected async Task StartInactivityTimer(CancellationTokenSource tokenSource)
    {
        try
        {
            // A countdown started concurrently is cancelled here, so only one stays running.
            lock (syncLock)
            {
                // Lock re-entry is allowed for the same thread, so calling StopInactivityTimer
                // while holding syncLock does not deadlock.
                StopInactivityTimer();
                _inactivityTimerCancellationTokenSource = tokenSource;
            }
            await Task.Delay(_maxInactivityTimeSpan, tokenSource.Token);
            // IsRunning is checked again after the wait, because Stop or Pause may have been
            // called while the delay was still running without cancelling it in time.
            if (!IsRunning)                             return;
            if (_inactivityAction == null)              return;

            _inactivityAction.Invoke();

        }
        catch (TaskCanceledException) { }
    }
}


/// <summary>
/// Time-based throttle. IsExpired returns true at most once per interval and starts a new interval
/// each time it does.
/// </summary>
public class EndlessLoop
{
    private DateTime _nextTimeToReset;
    private int intervalMillis;
    private object syncLock = new();

    public EndlessLoop(int intervalLengthInMilliseconds = 500)
    {
        // Starting at the current time makes the first IsExpired call return true.
        _nextTimeToReset = DateTime.Now;
        intervalMillis = intervalLengthInMilliseconds;
    }

    public bool IsExpired()
    {
        lock (syncLock)
        {
            DateTime now = DateTime.Now;
            if (now < _nextTimeToReset) return false;

            // Example with 500 ms: a call at t=0 returns true and sets the next time to 500, a
            // call at t=300 returns false, and a call at t=520 returns true and sets it to 1020.
            _nextTimeToReset = now.AddMilliseconds(intervalMillis);
            return true;
        }
    } 

    public void IfExpired(Action ifExp)
    {
        if (!IsExpired()) return;

        if (ifExp != null)
            ifExp();

    }
}
