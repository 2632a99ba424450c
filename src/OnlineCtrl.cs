/*
 * Shows one live value as a single vertical bar. When the control loads, it requires the parent
 * form to implement IAppInfo and to be MainForm, then sets up the chart and adds bar 0 with a
 * localized label and unit. Starting registers a callback on the parent's DevComHandler, and each
 * response value goes to Acceleration, which redraws bar 0 on the UI thread. The _running flag
 * stops the callback from being registered twice, and start and stop do nothing unless the handler
 * is initialized and a logger is selected.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Dorbevel.Logger.Objects;
using Dorbevel.Logger.Communication;


namespace eTuber
{
    public partial class OnlineCtrl : UserControl
    {
        #region PRIVATE FIELDS

        private int _requestPeriod = 1000;
        /// <summary>
        /// Becomes YWorldMaxAbsolute in CreateBarChart, so the vertical scale runs from 0 to 250.
        /// </summary>
        private int _ordinateMax = 250;

        private bool _running;
        private ushort _decimalPlaces;
        /// <summary>
        /// Read only by StartPeriodicOnline(bool) when checkDefaultStart is true.
        /// </summary>
        private bool _startRequest;

        #endregion


        #region CONSTRUCTION AND DESTRUCTION

        public OnlineCtrl()
        {
            InitializeComponent();
        }

        #endregion


        #region PRIVATE METHODS

        private void LoadControl(Object sender, EventArgs e)
        {
            // ParentForm is only available once the control is sited, so the check runs at Load
            // and not in the constructor; every later "as MainForm" and "as IAppInfo" cast depends
            // on these checks.
            if (this.ParentForm == null || !(this.ParentForm is IAppInfo))
            {
                throw new ArgumentNullException("IAppInfo");
            }

            if (!(this.ParentForm is MainForm))
            {
                throw new ArgumentNullException("MainForm");
            }

            Localize();

            CreateBarChart();
        }

        private void CreateBarChart()
        {
            _barChart.XWorldMinAbsolute = 0;
            _barChart.XWorldMaxAbsolute = 100;

            _barChart.YWorldMinAbsolute = 0;
            _barChart.YWorldMaxAbsolute = _ordinateMax;


            _barChart.SpacingLeft = 10;
            _barChart.SpacingRight = 10;

            _barChart.SpacingBottom = 30;
            _barChart.SpacingTop = 40;

            _barChart.BarCount = 1;
            _barChart.SpacingBar = 10;


            _barChart.DecimalPlaces = _decimalPlaces;

            _barChart.ChartAlignment = Dorbevel.Controls.BarChartAlignment.VERTICAL;

            // All properties are set before InitDiagram so the diagram is built with them; bar
            // index 0 is the one Acceleration later updates.
            _barChart.InitDiagram();
            _barChart.AddBar(0, LocalizationManager.GetString("OnlineBarIdentifier", (this.ParentForm as IAppInfo).ResourceKey), LocalizationManager.GetString("OnlineUnit", (this.ParentForm as IAppInfo).ResourceKey), System.Drawing.Color.Blue);
        }




        #endregion


        #region PUBLIC METHODS

        public void Localize()
        {
           
        }

        public void ClearControl()
        {
            _barChart.Clear();
        }

        /// <summary>
        /// With checkDefaultStart true, the start happens only if _startRequest is set; with false,
        /// it always tries to start.
        /// </summary>
        public void StartPeriodicOnline(bool checkDefaultStart)
        {
            if (checkDefaultStart)
            {
                if (_startRequest)
                {
                    this.StartPeriodicOnline();
                }
            }
            else
            {
                this.StartPeriodicOnline();
            }
        }

        public void StartPeriodicOnline()
        {
            // If any condition fails, the call returns silently without an error.
            if ((this.ParentForm as MainForm).DevComHandler != null &&
                (this.ParentForm as MainForm).DevComHandler.Initialized &&
                (this.ParentForm as MainForm).CurrentlySelectedLogger != null &&
                !_running)
            {
                // The flag is set before the callback is assigned; from then on each online
                // response's Value is passed to Acceleration.
                _running = true;
                (this.ParentForm as MainForm).DevComHandler.SetETOnlineCallback = delegate(ETOnlineResponseArgs args) { Acceleration = args.Value; };

                _barChart.AddBar(0, LocalizationManager.GetString("OnlineBarIdentifier", (this.ParentForm as IAppInfo).ResourceKey), LocalizationManager.GetString("OnlineUnit", (this.ParentForm as IAppInfo).ResourceKey), System.Drawing.Color.Blue);
            }
        }

        public void StopPeriodicOnline()
        {
            // The same guards apply, and stopping only clears the flag and the online callback;
            // the bar stays on the chart.
            if ((this.ParentForm as MainForm).DevComHandler != null &&
                (this.ParentForm as MainForm).DevComHandler.Initialized &&
                (this.ParentForm as MainForm).CurrentlySelectedLogger != null &&
                _running)
            {
                _running = false;
                (this.ParentForm as MainForm).DevComHandler.SetETOnlineCallback = null;
            }
        }

        #endregion


        #region PROPERTIES



        public double Acceleration
        {
            set
            {
                // BeginInvoke posts the update to the chart's UI thread and returns at once, so
                // the caller never waits for the redraw.
                this._barChart.BeginInvoke((MethodInvoker)delegate
                {
                    // The double is narrowed to float because the chart takes float values.
                    _barChart.SetBarValue(0, (float)value);
                    _barChart.Refresh();
                });
            }
        }

        public bool Running
        {
            get
            {
                return _running;
            }
            set
            {
                // Setting this changes only the flag and leaves the device callback as it is.
                _running = value;
            }
        }


        #endregion

    }
}
