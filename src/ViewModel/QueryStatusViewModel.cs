/*
 * Runs a caller-supplied action on a background worker while a view binds to its status: a
 * message, a running flag and an elapsed-time string that a dispatcher timer refreshes each
 * second. RunQuery stores the work and completion actions in fields, resets the clock and starts
 * the worker. DoWorkQuery invokes the stored action off the UI thread, and QueryCompleted clears
 * the flag, stops the timer and calls the completion action.
 */
using File_Query_Unix_Launcher.com.meltavan.www;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using File_Query_Unix_Launcher.Views;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace File_Query_Unix_Launcher.ViewModel
{
    public class QueryStatusViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// The constructor wires this worker and every query reuses it, so RunQuery must not be
        /// called again until the previous run has completed.
        /// </summary>
        private BackgroundWorker bgw = new BackgroundWorker();
        private Action queryAction;
        private Action completionAction;
        /// <summary>
        /// RunQuery resets this value and TimerTick reads it to compute elapsed time.
        /// </summary>
        private DateTime startTime = DateTime.Now;
        /// <summary>
        /// The timer starts disabled. RunQuery enables it and QueryCompleted disables it, so
        /// RunTime only advances while a query runs.
        /// </summary>
        private DispatcherTimer tmrRunTime = new DispatcherTimer();

        #endregion Fields

        #region Properties

        /// <summary>
        /// The <see cref="IsRunning" /> property's name.
        /// </summary>
        public const string IsRunningPropertyName = "IsRunning";
        private bool isRunning;

        /// <summary>
        /// Sets and gets the IsRunning property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return isRunning;
            }

            set
            {
                if (isRunning == value)
                {
                    return;
                }

                var oldValue = isRunning;
                isRunning = value;
                // Passing true also broadcasts the change as a message through the MvvmLight
                // messenger, in addition to raising PropertyChanged.
                RaisePropertyChanged(IsRunningPropertyName, oldValue, value, true);
            }
        }

        /// <summary>
        /// The <see cref="QueryMessage" /> property's name.
        /// </summary>
        public const string QueryMessagePropertyName = "QueryMessage";
        private string queryMessage = "";

        /// <summary>
        /// Sets and gets the QueryMessage property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string QueryMessage
        {
            get
            {
                return queryMessage;
            }

            set
            {
                if (queryMessage == value)
                {
                    return;
                }

                var oldValue = queryMessage;
                queryMessage = value;
                RaisePropertyChanged(QueryMessagePropertyName, oldValue, value, true);
            }
        }

        /// <summary>
        /// The <see cref="RunTime" /> property's name.
        /// </summary>
        public const string RunTimePropertyName = "RunTime";
        private string runTime = "00:00:00";

        /// <summary>
        /// Sets and gets the RunTime property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string RunTime
        {
            get
            {
                return runTime;
            }

            set
            {
                if (runTime == value)
                {
                    return;
                }

                var oldValue = runTime;
                runTime = value;
                RaisePropertyChanged(RunTimePropertyName, oldValue, value, true);
            }
        }

        #endregion Properties

        #region Constructors and Destructors

        public QueryStatusViewModel()
        {
            // In the designer nothing is wired, so the worker and the timer stay inert.
            if (IsInDesignMode)
            {
                return;
            }

            bgw.DoWork += new DoWorkEventHandler(DoWorkQuery);
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(QueryCompleted);

            tmrRunTime.IsEnabled = false;
            tmrRunTime.Interval = TimeSpan.FromSeconds(1);
            tmrRunTime.Tick += new EventHandler(TimerTick);
        }

        #endregion Constructors and Destructors

        #region Methods

        public void RunQuery(string queryMessage, Action queryAction, Action completionAction = null)
        {
            QueryMessage = queryMessage;

            // The actions are stored before the worker starts because DoWorkQuery and
            // QueryCompleted read them from these fields.
            this.queryAction = queryAction;
            this.completionAction = completionAction;

            startTime = DateTime.Now;
            RunTime = "00:00:00";

            // If the worker is still busy, RunWorkerAsync throws InvalidOperationException and the
            // timer is not enabled.
            bgw.RunWorkerAsync();
            tmrRunTime.IsEnabled = true;
            IsRunning = true;
        }

        private void DoWorkQuery(object sender, DoWorkEventArgs e)
        {
            try
            {
                // This runs on a thread-pool thread. An exception is shown in a message box and
                // swallowed, so completion proceeds as if the action had succeeded.
                queryAction();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Error running the query: " + ex.Message);
            }
        }

        private void QueryCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This runs after the work action returns or fails. The completion action is optional
            // and is skipped when null.
            IsRunning = false;
            tmrRunTime.IsEnabled = false;
            if (completionAction != null)
            {
                completionAction();
            }
        }

        private void TimerTick(object sender, EventArgs e)
        {
            TimeSpan ts = DateTime.Now - startTime;
            // Example: a query started at 10:00:00 and ticking at 10:01:05 gives a span of 65
            // seconds, shown as 00:01:05 after each part is padded to two digits.
            RunTime = string.Join(":", new string[] { ts.Hours.ToString().PadLeft(2, '0'), ts.Minutes.ToString().PadLeft(2, '0'), ts.Seconds.ToString().PadLeft(2, '0') });
        }

        #endregion
    }
}
