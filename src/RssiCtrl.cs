/*
 * Shows the RSSI of the selected logger as a single vertical bar and keeps it current by polling.
 * StartPeriodicRssi sets _running, sets the timer interval from the iWrap configuration section
 * and sends the first request at once. After that, each timer tick queues one RSSI command on the
 * owning MainForm's DevComHandler and registers RssiCallback for the answer, as long as a logger
 * is selected. RssiCallback clamps the value into the chart range and redraws, or reports an error
 * through the parent form's SetState. StopPeriodicRssi clears _running, stops the timer and
 * unregisters the callback, so _running is the state that all of these share.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dorbevel.Logger.Communication;
using Dorbevel.Logger.Objects;


namespace eTuber
{
    /// <summary>
    /// Bar of the RSSI (signal strength in dBm) of an iWrap logger, requested periodically at
    /// the iWrap RssiRequestInterval while running.
    /// </summary>
    public partial class RssiCtrl : UserControl
    {
        #region PRIVATE FIELDS

        /// <summary>
        /// Used when no RssiRequestInterval is configured
        /// </summary>
        private int _defaultRequestPeriod = 1000;
        /// <summary>
        /// The bar spans -100 dBm (no signal) to 0 dBm.
        /// </summary>
        private int _ordinateMin = -100;
        /// <summary>
        /// Both bounds are also used in RssiCallback to clamp each reading, so changing them
        /// changes both the axis and the clamp.
        /// </summary>
        private int _ordinateMax = 0;

        /// <summary>
        /// Set by StartPeriodicRssi and cleared by StopPeriodicRssi; OnRssiTimer and RssiCallback
        /// check it, so ticks or answers after a stop do nothing.
        /// </summary>
        private bool _running;

        #endregion


        #region CONSTRUCTION AND DESTRUCTION

        public RssiCtrl()
        {
            InitializeComponent();
        }

        #endregion


        #region PRIVATE METHODS

        /// <summary>
        /// Runs on the control's Load event. Later handlers cast ParentForm to MainForm and
        /// IAppInfo without checks, so a control placed on any other form fails here with
        /// ArgumentNullException.
        /// </summary>
        private void LoadControl(Object sender, EventArgs e)
        {
            if (this.ParentForm == null || !(this.ParentForm is IAppInfo))
            {
                throw new ArgumentNullException("IAppInfo");
            }

            if (!(this.ParentForm is MainForm))
            {
                throw new ArgumentNullException("MainForm");
            }

            CreateBarChart();
        }

        /// <summary>
        /// The ranges and spacings are set before InitDiagram is called, and the one bar (BarCount
        /// 1, index 0) is added after it, labelled with localized strings from the parent form's
        /// resource key.
        /// </summary>
        private void CreateBarChart()
        {
            // The X range 0..100 is fixed; the reading is shown on the Y axis between _ordinateMin
            // and _ordinateMax.
            _barChart.XWorldMinAbsolute = 0;
            _barChart.XWorldMaxAbsolute = 100;

            _barChart.YWorldMinAbsolute = _ordinateMin;
            _barChart.YWorldMaxAbsolute = _ordinateMax;

            _barChart.SpacingLeft = 10;
            _barChart.SpacingRight = 10;

            _barChart.SpacingBottom = 30;
            _barChart.SpacingTop = 40;

            _barChart.BarCount = 1;
            _barChart.SpacingBar = 10;

            _barChart.DecimalPlaces = 0;

            _barChart.ChartAlignment = Dorbevel.Controls.BarChartAlignment.VERTICAL;

            _barChart.InitDiagram();
            _barChart.AddBar(0, LocalizationManager.GetString("RssiBarIdentifier", (this.ParentForm as IAppInfo).ResourceKey), LocalizationManager.GetString("RssiUnit", (this.ParentForm as IAppInfo).ResourceKey), Color.Green);
        }

        /// <summary>
        /// Queues one RSSI request
        /// </summary>
        private void OnRssiTimer(object sender, EventArgs e)
        {
            MainForm mainForm = this.ParentForm as MainForm;
            // Nothing is queued when stopped or when no logger is selected, so a tick that arrives
            // after StopPeriodicRssi sends no request.
            if (_running && mainForm.CurrentlySelectedLogger != null)
            {
                QueuedWorkerItem cmd = mainForm.CurrentlySelectedLogger.CmdFactory().CreateCmdRssi(new RssiResponseHandler(mainForm.DevComHandler.RssiResponseCallback), true);
                // Registered again on every tick, since StopPeriodicRssi sets the handler's RSSI
                // callback back to null.
                mainForm.DevComHandler.SetRssiCallback = RssiCallback;
                mainForm.DevComHandler.AddOnceSyncCmd(cmd);
            }
        }

        #endregion


        #region PUBLIC METHODS

        /// <summary>
        /// Does nothing when the handler is missing or not initialized, or no logger is selected,
        /// and the caller gets no sign of this.
        /// </summary>
        public void StartPeriodicRssi()
        {
            // Repeated calls while running are no-ops.
            if ((this.ParentForm as MainForm).DevComHandler != null &&
                (this.ParentForm as MainForm).DevComHandler.Initialized &&
                (this.ParentForm as MainForm).CurrentlySelectedLogger != null &&
                !_running)
            {
                _running = true;

                // An interval of 2.5 s sets the timer to 2500 ms; anything under 1 ms, including
                // zero, uses _defaultRequestPeriod of 1000 ms.
                eTuber.Configuration.iWrapConfiguration configSection = ConfigManager.GetSection<eTuber.Configuration.iWrapConfiguration>("iWrap");
                // An unset interval (TimeSpan.MinValue) falls back to the default period.
                _timer.Interval = (configSection.RssiRequestInterval.TotalMilliseconds >= 1) ? (int)configSection.RssiRequestInterval.TotalMilliseconds : _defaultRequestPeriod;
                // The timer's first tick comes only after one interval, so the direct call below
                // requests the first value at once.
                _timer.Start();
                OnRssiTimer(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Acts only while running, so a second call or a call before any start does nothing.
        /// </summary>
        public void StopPeriodicRssi()
        {
            if (_running)
            {
                _running = false;
                _timer.Stop();
                if ((this.ParentForm as MainForm).DevComHandler != null)
                {
                    (this.ParentForm as MainForm).DevComHandler.SetRssiCallback = null;
                }
            }
        }

        /// <summary>
        /// Callback for one RSSI answer
        /// </summary>
        /// <param name="args">RSSI arguments</param>
        public void RssiCallback(RssiResponseArgs args)
        {
            // An answer arriving after the stop is dropped.
            if (!_running)
            {
                return;
            }

            // A timeout or a false Result only posts a red status message; the bar keeps its last
            // value and polling goes on.
            if (args.Timeout || !args.Result)
            {
                (this.ParentForm as IAppInfo).SetState(LocalizationManager.GetString("RssiPeriodicRssiError", (this.ParentForm as IAppInfo).ResourceKey), Color.Red);
            }
            else
            {
                // Clamped into the bar range: -120 dBm shows as -100, and a value above 0 shows as
                // 0; Refresh redraws the chart at once.
                _barChart.SetBarValue(0, (float)Math.Max(_ordinateMin, Math.Min(_ordinateMax, args.Rssi)));
                _barChart.Refresh();
            }
        }

        #endregion
    }
}
