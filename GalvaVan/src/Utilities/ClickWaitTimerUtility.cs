using System;
using System.Windows.Threading;

namespace GalvaVan.Utilities
{
    /// <summary>
    /// Holds back the action of a single click for the system double-click time, so that a double
    /// click can cancel it with Stop before it runs.
    /// </summary>
    public static class ClickWaitTimerUtility
    {
        private static readonly DispatcherTimer _timer = new DispatcherTimer
        {
            Interval = TimeSpan.FromMilliseconds(System.Windows.Forms.SystemInformation.DoubleClickTime)
        };

        private static Action<object> _callback;

        private static object _parameter;

        static ClickWaitTimerUtility()
        {
            _timer.Tick += (sender, e) =>
            {
                // The action runs once per Start.
                _timer.Stop();
                _callback(_parameter);
            };
        }

        /// <summary>
        /// Sets the action the next Start runs, and the object it is given.
        /// </summary>
        public static void Callback(Action<object> callback, object parameter)
        {
            _callback = callback;
            _parameter = parameter;
        }

        /// <summary>
        /// Starts the wait anew; the action runs when no Stop comes within the double-click time.
        /// </summary>
        public static void Start()
        {
            _timer.Stop();
            _timer.Start();
        }

        /// <summary>
        /// Cancels the action that is waiting.
        /// </summary>
        public static void Stop()
        {
            _timer.Stop();
        }
    }
}
