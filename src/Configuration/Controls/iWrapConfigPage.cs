/*
 * Edits the iWrap section on a settings page: a COM port combo box, which takes typed text or a
 * port found by a search, and the RSSI request interval in seconds. The search button starts a new
 * iWrapPortDiscoverer, whose progress and result events update the page through BeginInvoke; the
 * button stays disabled until the result arrives. When the page's handle is destroyed, a search
 * still running is told to abort. Store writes the port and the interval back to the section.
 */
using System;
using System.Windows.Forms;

using Dorbevel.Logger.Communication;
using Dorbevel.Logger.Objects;


namespace eTuber.Configuration.Controls
{
    /// <summary>
    /// iWrap settings: the COM port of the module (typed or searched) and the RSSI request
    /// interval in seconds.
    /// </summary>
    public class iWrapConfigPage : ConfigPageBase
    {
        private Label _lblComPort = new Label();
        private ComboBox _cmbBxComPort = new ComboBox();
        private Button _btnSearchPort = new Button();
        private Label _lblSearchInfo = new Label();
        private Label _lblRssiRequestInterval = new Label();
        private NumericUpDown _numRssiRequestInterval = new NumericUpDown();
        /// <summary>
        /// Replaced on each search click and kept so that OnHandleDestroyed can reach the running
        /// search.
        /// </summary>
        private iWrapPortDiscoverer _portDiscoverer;

        public iWrapConfigPage() : base("iWrap")
        {
            // The DropDown style lets the user type a port name that is not in the list.
            _cmbBxComPort.DropDownStyle = ComboBoxStyle.DropDown;
            _cmbBxComPort.Name = "_cmbBxComPort";
            _btnSearchPort.Text = "...";
            _btnSearchPort.Name = "_btnSearchPort";
            _btnSearchPort.Click += new EventHandler(OnClickSearchPort);
            _lblSearchInfo.AutoSize = true;
            _lblSearchInfo.Name = "_lblSearchInfo";
            _numRssiRequestInterval.DecimalPlaces = 1;
            _numRssiRequestInterval.Increment = 0.5M;
            _numRssiRequestInterval.Minimum = 0.1M;
            _numRssiRequestInterval.Maximum = 3600;
            _numRssiRequestInterval.Name = "_numRssiRequestInterval";

            AddRow(_lblComPort, _cmbBxComPort, _btnSearchPort);
            AddRow(new Label(), _lblSearchInfo);
            AddRow(_lblRssiRequestInterval, _numRssiRequestInterval);

            iWrapConfiguration config = ConfigManager.GetSection<iWrapConfiguration>("iWrap");
            _cmbBxComPort.Text = config.ComPort;
            // The interval is rounded to one decimal to match DecimalPlaces (2.345 s becomes 2.3)
            // and then clamped to 0.1..3600 so that setting Value can't throw.
            decimal seconds = (decimal)Math.Round(config.RssiRequestInterval.TotalSeconds, 1);
            _numRssiRequestInterval.Value = Math.Max(_numRssiRequestInterval.Minimum, Math.Min(_numRssiRequestInterval.Maximum, seconds));

            HandleDestroyed += new EventHandler(OnHandleDestroyed);
        }

        protected override void LocalizeControls()
        {
            _lblComPort.Text = GetString("iWrapConfigComPort");
            _toolTip.SetToolTip(_cmbBxComPort, GetString("iWrapConfigComPortTooltip"));
            _toolTip.SetToolTip(_btnSearchPort, GetString("iWrapConfigSearchPortsToolTip"));
            _lblRssiRequestInterval.Text = GetString("iWrapConfigRssiRequestInterval");
            _toolTip.SetToolTip(_numRssiRequestInterval, GetString("iWrapConfigRssiRequestIntervalTooltip"));
        }

        protected override void Store()
        {
            iWrapConfiguration config = ConfigManager.GetSection<iWrapConfiguration>("iWrap");
            config.ComPort = _cmbBxComPort.Text.Trim();
            // Seconds become milliseconds through decimal arithmetic, so 2.5 becomes 2500 ms.
            config.RssiRequestInterval = TimeSpan.FromMilliseconds((double)(_numRssiRequestInterval.Value * 1000));
        }

        private void OnClickSearchPort(object sender, EventArgs e)
        {
            // The button stays disabled until OnPortDiscoveryResult enables it again, so this page
            // can't start a second search while one is waiting for its result.
            _btnSearchPort.Enabled = false;
            _lblSearchInfo.Text = string.Empty;
            // A new discoverer is created for each search, so the handlers are attached only to
            // the instance that is about to run.
            _portDiscoverer = new iWrapPortDiscoverer();
            _portDiscoverer.OnProgress += OnPortDiscoveryProgress;
            _portDiscoverer.OnResult += OnPortDiscoveryResult;
            _portDiscoverer.FindComPort(new iWrapPortDiscovererParams());
        }

        /// <summary>
        /// Comes from the search thread, so the label is set on the UI thread.
        /// </summary>
        private void OnPortDiscoveryProgress(object source, iWrapPortDiscoveryProgressEventArgs args)
        {
            try
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    _lblSearchInfo.Text = string.Format("{0} ({1}/{2})", args.Info, args.CurrentPortIndex, args.PortCount);
                }));
            }
            catch (InvalidOperationException)
            {
                // the page is gone (no handle)
            }
        }

        /// <summary>
        /// Comes from the search thread; a found port is put into the field (stored on apply).
        /// </summary>
        private void OnPortDiscoveryResult(object source, iWrapPortDiscoveryResultEventArgs args)
        {
            try
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    // A found port is added to the list only once, so repeated searches don't
                    // duplicate it.
                    if (!string.IsNullOrEmpty(args.ComPort))
                    {
                        if (!_cmbBxComPort.Items.Contains(args.ComPort))
                        {
                            _cmbBxComPort.Items.Add(args.ComPort);
                        }
                        _cmbBxComPort.Text = args.ComPort;
                    }
                    // A dash shows that no port was found; the button is enabled again either way.
                    _lblSearchInfo.Text = string.IsNullOrEmpty(args.ComPort) ? "-" : args.ComPort;
                    _btnSearchPort.Enabled = true;
                }));
            }
            catch (InvalidOperationException)
            {
                // the page is gone (no handle)
            }
        }

        private void OnHandleDestroyed(object sender, EventArgs e)
        {
            // A search still running when the dialog closes is stopped.
            if ((_portDiscoverer != null) && _portDiscoverer.Running)
            {
                _portDiscoverer.Abort = true;
            }
        }
    }
}
