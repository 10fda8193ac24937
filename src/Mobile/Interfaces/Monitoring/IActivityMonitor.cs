/*
 * Inactivity monitor contract: Init takes a timeout in milliseconds and an action to run when it
 * expires, and Start, Stop, Pause and Resume control the monitoring.
 */
using System;
using System.Threading.Tasks;

namespace Mobile.Interfaces.Monitoring
{
    public interface IActivityMonitor : IDisposable
    {
        bool IsRunning { get; }

        void Init(int maxInactivityMilliseconds, Action actionToExecuteAfterMaxInactivityTimeout);
        void Start();
        void Stop();
        void Pause();
        void Resume();
        /// <summary>
        /// Touch coordinates and plain activity reports are separate entry points, and two async
        /// variants exist.
        /// </summary>
        void ReportTouch(double x, double y);
        void ReportActivity();
        Task ReportAsync();
        Task ReportActivityAsync();

   
    }
}
