namespace eTuber
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using System.Reflection;
    using Dorbevel.Control;
    using Dorbevel.Logger.Communication;
    using Dorbevel.Logger.Objects;
    using InTheHand.Net;

    using eTuber.Properties;

    using BLC = Dorbevel.Logger.Communication.BasicLogger.ConnectivityState;

    /// <summary>
    /// Form to select eTuber logger
    /// </summary>
    public partial class LoggerListForm : Form
    {
        #region Fields

        /// <summary>
        /// Created with the form and kept for its whole life, so the event subscriptions made in
        /// the constructor stay valid across every later discovery, including those started by the
        /// Update button.
        /// </summary>
        private Discoverer _discoverer = new Discoverer();
        /// <summary>
        /// Progress form
        /// </summary>
        ProgressForm _progressForm = new ProgressForm();
        /// <summary>
        /// ImageList
        /// </summary>
        private ImageList _imageList;
        /// <summary>
        /// Localization done
        /// </summary>
        private bool _initialized;

        #endregion

        #region Construktoren/Destruktoren
        /// <summary>
        /// Intializes LoggerListForm
        /// </summary>
        public LoggerListForm()
        {
            // Must run before the event hookups and before OnLoad, because the handlers and OnLoad
            // use the list view and buttons created here.
            InitializeComponent();

            // Each logger the discoverer reports goes through OnAddLogger, which adds it to the
            // owner's list and, only if it was new there, to the list view.
            _discoverer.OnAddLogger += OnAddLogger;
            // Status events drive the owner's status line and, once discovery reports Ready, the
            // saving of the known-devices file and the reset of the wait cursor.
            _discoverer.OnStatusInfo += DiscovererStatusInfo;
        }

        #endregion

        /// <summary>
        /// Localization and first discovery when opening this form
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void OnLoad(object sender, EventArgs e)
        {
            // Skipped in the designer, where there is no owner and no configuration to read.
            if (!this.DesignMode)
            {
                // The image list, the localized texts and the column are built only on the first
                // load; later loads of the same form instance only clear the lists and discover
                // again.
                if (!_initialized)
                {
                    // not done when DesignMode == true
                    if (Owner == null || Owner as IAppInfo == null)
                    {
                        // Every later step reads ResourceKey and MainForm members through Owner,
                        // so the form must be shown with an owner that implements IAppInfo.
                        throw new ArgumentNullException("IAppInfo");
                    }

                    if (Owner as MainForm == null)
                    {
                        // The owner must also be a MainForm, since Loggers, DevComHandler and
                        // MainDirectory are read from it.
                        throw new ArgumentNullException("MainForm");
                    }

                    // The image index of a list item is computed as connectivity * 5 + logger
                    // type, so the order of the Add calls below is fixed: three blocks of five
                    // images, one block per connectivity state, with the same five device kinds in
                    // the same order inside each block.
                    _imageList = new ImageList();

                    // Prepare imageslist for listview
                    _imageList.ColorDepth = ColorDepth.Depth32Bit;
                    // Matches the 32x32 resources added below; the list view uses this list as its
                    // small image list.
                    _imageList.ImageSize = new Size(32, 32);

                    // Imagestates for loggers depending on device type and connectivity - not connectable
                    _imageList.Images.Add(Resources.BTLoggerNotConnectable_32x32);
                    // Indices 0 to 4 form the not-connectable block.
                    _imageList.Images.Add(Resources.FTDILoggerNotConnectable_32x32);
                    _imageList.Images.Add(Resources.ThesyconLoggerNotConnectable_32x32);
                    _imageList.Images.Add(Resources.iWrapLoggerNotConnectable_32x32);
                    _imageList.Images.Add(Resources.ComLoggerNotConnectable_32x32);
                    
                    // Imagestates for loggers depending on device type and connectivity - unknown
                    _imageList.Images.Add(Resources.BTLoggerConnectableUnknown_32x32);
                    // Indices 5 to 9 form the connectable-unknown block.
                    _imageList.Images.Add(Resources.FTDILoggerConnectableUnknown_32x32);
                    _imageList.Images.Add(Resources.ThesyconLoggerConnectableUnknown_32x32);
                    _imageList.Images.Add(Resources.iWrapLoggerConnectableUnknown_32x32);
                    _imageList.Images.Add(Resources.ComLoggerConnectableUnknown_32x32);
                    
                    // Imagestates for loggers depending on device type and connectivity - connectable
                    _imageList.Images.Add(Resources.BTLoggerConnectable_32x32);
                    // Indices 10 to 14 form the connectable block; for example connectivity 2 with
                    // type 3 gives 2 * 5 + 3 = 13, the fourth image of this block.
                    _imageList.Images.Add(Resources.FTDILoggerConnectable_32x32);
                    _imageList.Images.Add(Resources.ThesyconLoggerConnectable_32x32);
                    _imageList.Images.Add(Resources.iWrapLoggerConnectable_32x32);
                    _imageList.Images.Add(Resources.ComLoggerConnectable_32x32);
                    
                    // Set before any item is added so items created by OnAddLogger pick their icon
                    // from this list.
                    _listViewLoggers.SmallImageList = _imageList;

                    // Localize and AdaptListView both read Owner as IAppInfo, which the checks
                    // above have ensured.
                    Localize();
                    AdaptListView();

                    // Set only after all setup succeeded; an exception above leaves it false so
                    // the next load tries again.
                    _initialized = true;                    
                }

                (Owner as MainForm).Loggers.Clear();
                // Cleared together with the owner's Loggers list so both hold the same set of
                // loggers; otherwise AddOnce could reject loggers that are no longer shown.
                _listViewLoggers.Items.Clear();

                // Read on every load so a COM port saved by an earlier port search is seen here.
                Configuration.CommTypesConfiguration commTypes = ConfigManager.GetSection<Configuration.CommTypesConfiguration>("CommTypes");
                Configuration.iWrapConfiguration iWrap = ConfigManager.GetSection<Configuration.iWrapConfiguration>("iWrap");
                // The port search runs only when the iWrap section exists, is enabled and has no
                // COM port yet; once OnPortDiscoveryResult stores a port, later loads go straight
                // to FastDiscovery.
                if (commTypes.CommTypes.Exists("iWrap") && commTypes.CommTypes["iWrap"].Enabled && string.IsNullOrEmpty(iWrap.ComPort))
                {
                    // Resets the reused progress form before it is shown again.
                    _progressForm.Progress(0, 0, 0, string.Empty);
                    _progressForm.Text = LocalizationManager.GetString("ProgressComTitle", (Owner as IAppInfo).ResourceKey);
                    _progressForm.CancelButtonText = LocalizationManager.GetString("ProgressCancel", (Owner as IAppInfo).ResourceKey);

                    // A fresh port discoverer per search; its progress and result events update
                    // the progress form and, at the end, close it and start FastDiscovery.
                    iWrapPortDiscoverer portDiscoverer = new iWrapPortDiscoverer();
                    portDiscoverer.OnProgress += OnPortDiscoveryProgress;
                    portDiscoverer.OnResult += OnPortDiscoveryResult;

                    // The search is started before ShowDialog, which then blocks here until
                    // OnPortDiscoveryResult closes the dialog or the user cancels it.
                    portDiscoverer.FindComPort(new iWrapPortDiscovererParams());
                    if (_progressForm.ShowDialog() == DialogResult.Cancel)
                    {
                        // On cancel with the search still running, only the abort flag is set and
                        // no discovery is started; if the search already ended, the queued result
                        // handler has started FastDiscovery.
                        if (portDiscoverer.Running)
                        {
                            portDiscoverer.Abort = true;
                            return;
                        }
                    }
                }
                else
                {
                    // With no iWrap port search needed, loggers come straight from the
                    // known-devices file without connection checks.
                    FastDiscovery();
                }
            }
        }

        /// <summary>
        /// Localizes this form
        /// </summary>
        public void Localize()
        {
            // All texts come from the owner's resource key, so this needs an IAppInfo owner.
            Text = LocalizationManager.GetString("LoggerListCaption", (Owner as IAppInfo).ResourceKey);
            _btnSelect.Text = LocalizationManager.GetString("LoggerListBtnSelect", (Owner as IAppInfo).ResourceKey);
            _btnUpdate.Text = LocalizationManager.GetString("LoggerListBtnUpdate", (Owner as IAppInfo).ResourceKey);
        }

        /// <summary>
        /// Builds list view columns
        /// </summary>
        private void AdaptListView()
        {
            // Layout is suspended while the columns are rebuilt so the list view redraws once at
            // ResumeLayout.
            _listViewLoggers.SuspendLayout();
            // ListView.Clear removes both items and columns, leaving only the single name column
            // added below.
            _listViewLoggers.Clear();

            // The column has no Tag, so AddLoggerToListView adds only the device name for each
            // item.
            ColumnHeader col = new ColumnHeader();
            col.TextAlign = HorizontalAlignment.Left;
            col.Text = LocalizationManager.GetString("LoggerListColName", (Owner as IAppInfo).ResourceKey);
            _listViewLoggers.Columns.Add(col);

            // A width of -2 makes the list view size the column to fit both its header and its
            // content.
            _listViewLoggers.Columns[0].Width = -2;

            _listViewLoggers.ResumeLayout();
        }

        /// <summary>
        /// Callback for OnAddLogger Event
        /// </summary>
        /// <param name="source">The object that sent the event</param>
        /// <param name="args">Eventdata</param>
        public void OnAddLogger(object source, AddLoggerEventArgs args)
        {
            // Null loggers from the discoverer are ignored.
            if (args.Logger != null)
            {
                // The list view is updated only when AddOnce reports true, so a logger already in
                // the owner's list does not get a second row.
                if ((Owner as MainForm).Loggers.AddOnce(args.Logger))
                {
                    // The list view is changed only through BeginInvoke, so this handler can be
                    // raised from any thread; the width is reset afterwards to fit the new name.
                    MethodInvoker invoker = () =>
                    {
                        AddLoggerToListView(args.Logger);
                        _listViewLoggers.Columns[0].Width = -2;
                    };
                    // Queued without waiting, so the discoverer is not held up by drawing.
                    BeginInvoke(invoker);
                } 
            }
        }

        /// <summary>
        /// Add one logger to the list view
        /// </summary>
        /// <param name="logger">Logger to add</param>
        private void AddLoggerToListView(BasicLogger logger)
        {
            // Guard for direct calls; OnAddLogger already filters nulls.
            if (logger != null)
            {
                // The first text becomes the item text in column 0, which SelectLogger later reads
                // to find the logger again.
                List<String> topRow = new List<String>();
                Dictionary<int, string> tagList = new Dictionary<int, string>();

                topRow.Add(logger.DeviceName);

                // Only columns with a Tag add a sub-item; with the one untagged column from
                // AdaptListView, each row holds just the device name.
                for (int columnIndex = 0; columnIndex < _listViewLoggers.Columns.Count; columnIndex++)
                {
                    if (_listViewLoggers.Columns[columnIndex].Tag != null)
                    {
                        topRow.Add(logger.LoggerName);
                    }
                }

                // The image index uses the same connectivity * 5 + type layout as the image list
                // built in OnLoad, and the background and tooltip follow the connectivity state.
                ListViewItem lvi = _listViewLoggers.Items.Add(new ListViewItem(
                    topRow.ToArray(),
                    (int)logger.Connectivity * 5 + logger.Type,
                    Color.Black,
                    GetConnectivityColor((int)logger.Connectivity),
                    Font));

                // The Name is the key that Items.Find in UpdateLoggerStates searches, so it must
                // equal the device name.
                lvi.Name = logger.DeviceName;
                // The type stored in Tag tells apart loggers with the same device name over
                // different connections; SelectLogger and UpdateLoggerStates both cast it back to
                // int.
                lvi.Tag = logger.Type;

                lvi.ToolTipText = GetConnectivityInfoString((int)logger.Connectivity);

                // Copies any column tags onto the matching sub-items.
                foreach (KeyValuePair<int, string> pair in tagList)
                {
                    lvi.SubItems[pair.Key].Tag = pair.Value;
                }
            }
        }

        /// <summary>
        /// Callback when updating
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void OnClickUpdate(object sender, EventArgs e)
        {
            (Owner as IAppInfo).SetState(LocalizationManager.GetString("LoggerListUpdateInfo", (Owner as IAppInfo).ResourceKey), Color.Black);
            // The wait cursor stays until DiscovererStatusInfo receives a Ready status and resets
            // it.
            this.Cursor = Cursors.WaitCursor;

            (Owner as MainForm).Loggers.Clear();
            // Both lists are emptied so every logger found by the new discovery passes AddOnce and
            // gets a row again.
            _listViewLoggers.Items.Clear();

            // Runs the full discovery with connection checks, unlike the fast one used on load.
            SlowDiscovery();
        }

        /// <summary>
        /// OnClick eventhandler for select button
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void OnClickSelect(object sender, EventArgs e)
        {
            // The form closes whatever SelectLogger did, including when nothing was selected or
            // the selection failed; errors are shown on the owner's status line.
            SelectLogger();
            Close();
        }

        /// <summary>
        /// OnDoubleClick eventhandler for logger list
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void OnLoggerListDoubleClick(object sender, EventArgs e)
        {
            // Same path as the select button.
            SelectLogger();
            Close();
        }

        /// <summary>
        /// OnKeyDown eventhandler for logger list
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">KeyEventArgs</param>
        private void OnKeyDownLoggers(object sender, KeyEventArgs e)
        {
            // Only Return selects; other keys keep the list view's default handling.
            if (e.KeyCode == Keys.Return)
            {
                SelectLogger();
                Close();
            }
        }

        /// <summary>
        /// Fast discovery (known devices only, without connection check)
        /// </summary>
        private void FastDiscovery()
        {
            // Reads the Bluetooth device filter, the enabled connection types and the stored iWrap
            // COM port.
            Configuration.BluetoothConfiguration bluetoothCfg = ConfigManager.GetSection<Configuration.BluetoothConfiguration>("Bluetooth");
            Configuration.CommTypesConfiguration commTypes = ConfigManager.GetSection<Configuration.CommTypesConfiguration>("CommTypes");
            Configuration.iWrapConfiguration iWrap = ConfigManager.GetSection<Configuration.iWrapConfiguration>("iWrap");

            // Only remembered Bluetooth devices and known iWrap and COM devices are listed, with
            // no connection check; FTDI discovery is always off here.
            DiscovererParams discovererParams = new DiscovererParams();
            // Upper limit on the number of Bluetooth devices passed to the discoverer.
            discovererParams.btMaxDevices = 64;
            discovererParams.btAuthenticated = false;
            discovererParams.btRemembered = true;
            discovererParams.btUnknown = false;
            // Each connection type is searched only when enabled in the CommTypes section.
            discovererParams.btDiscover = commTypes.CommTypes["Bluetooth"].Enabled;
            discovererParams.ftdiDiscover = false;
            discovererParams.thesyconDiscover = commTypes.CommTypes["Thesycon"].Enabled;
            // iWrap is searched only when enabled and a COM port is stored, which the port search
            // in OnLoad may have just saved.
            discovererParams.iWrapDiscover = (commTypes.CommTypes["iWrap"].Enabled && !string.IsNullOrEmpty(iWrap.ComPort));
            discovererParams.iWrapUnknown = false;
            discovererParams.iWrapComPort = iWrap.ComPort;
            discovererParams.comDiscover = commTypes.CommTypes["Com"].Enabled;
            discovererParams.comUnknown = false;
            // The known-devices file that DiscovererStatusInfo writes when a discovery is ready is
            // read from here.
            discovererParams.path = KnownDevicesXmlPath;
            discovererParams.checkConnection = false;
            discovererParams.deviceFilter = bluetoothCfg.DeviceFilter;

            // Puts the controls into the discovery state; DiscovererStatusInfo switches to
            // "OUTDisco" when status 2 arrives.
            ControlStateManager.SetState("INDisco");

            // Starts the discovery; results come back through OnAddLogger and
            // DiscovererStatusInfo.
            _discoverer.GetLoggerInfo(discovererParams);
        }

        /// <summary>
        /// Slow discovery (all known and unkown devices to be checked)
        /// </summary>
        private void SlowDiscovery()
        {
            // Same configuration sections as FastDiscovery.
            Configuration.BluetoothConfiguration bluetoothCfg = ConfigManager.GetSection<Configuration.BluetoothConfiguration>("Bluetooth");
            Configuration.CommTypesConfiguration commTypes = ConfigManager.GetSection<Configuration.CommTypesConfiguration>("CommTypes");
            Configuration.iWrapConfiguration iWrap = ConfigManager.GetSection<Configuration.iWrapConfiguration>("iWrap");
            
            DiscovererParams discovererParams = new DiscovererParams();
            discovererParams.btMaxDevices = 64;
            discovererParams.btAuthenticated = false;
            discovererParams.btRemembered = true;
            // Unlike FastDiscovery, Bluetooth devices not yet remembered are also searched.
            discovererParams.btUnknown = true;
            discovererParams.btDiscover = commTypes.CommTypes["Bluetooth"].Enabled;
            discovererParams.ftdiDiscover = false;
            discovererParams.thesyconDiscover = commTypes.CommTypes["Thesycon"].Enabled;
            discovererParams.iWrapDiscover = (commTypes.CommTypes["iWrap"].Enabled && !string.IsNullOrEmpty(iWrap.ComPort));
            // Unlike FastDiscovery, this also looks for unknown Bluetooth, iWrap and COM devices and checks
            // each connection. That is why it is used for the Update button and not on load.
            discovererParams.iWrapUnknown = true;
            discovererParams.iWrapComPort = iWrap.ComPort;
            discovererParams.comDiscover = commTypes.CommTypes["Com"].Enabled;
            // Unknown COM devices are included as well.
            discovererParams.comUnknown = true;
            discovererParams.path = KnownDevicesXmlPath;
            // Each found logger's connection is tested, so rows can show any of the three
            // connectivity states.
            discovererParams.checkConnection = true;
            discovererParams.deviceFilter = bluetoothCfg.DeviceFilter;

            // Same control state switch as in FastDiscovery, ended by status 2 in
            // DiscovererStatusInfo.
            ControlStateManager.SetState("INDisco");

            // Results again arrive through OnAddLogger and DiscovererStatusInfo.
            _discoverer.GetLoggerInfo(discovererParams);
        }

        /// <summary>
        /// called by mainform when closing
        /// </summary>
        public void AbortDiscovery()
        {
            // Stops a running discovery started by FastDiscovery or SlowDiscovery.
            _discoverer.Abort();
        }

        /// <summary>
        /// Selects one logger and gets eTuber information
        /// </summary>
        private void SelectLogger()
        {
            // MultiSelect is off in the designer, so at most the first selected item is used; with
            // no selection nothing happens.
            ListView.SelectedListViewItemCollection items = _listViewLoggers.SelectedItems;
            if (items.Count > 0)
            {
                // The logger is found by device name from column 0 and by the type in the item's
                // Tag, the same pair used when the row was added.
                BasicLogger logger = (Owner as MainForm).Loggers.Find(o => o.DeviceName == items[0].SubItems[0].Text && o.Type == (int)items[0].Tag);
                // A row with no matching logger in the owner's list leads to the select error on
                // the status line.
                if (logger != null)
                {
                    (Owner as MainForm).CurrentlySelectedLogger = logger;
                    (Owner as MainForm).DevComHandler.Reset();

                    // Reset runs first; if the handler is still not initialized afterwards, no
                    // command is queued.
                    if ((Owner as MainForm).DevComHandler.Initialized)
                    {
                        // Only Bluetooth port loggers may need pairing; every other type goes
                        // directly to GetDeviceInfo.
                        if ((Owner as MainForm).CurrentlySelectedLogger.Type == (int)DeviceCommunicationType.COMMTYPE_BTPORT)
                        {
                            // A Bluetooth logger that is not authenticated must be paired first;
                            // the device info is then requested from PairingCallback.
                            if (!((Owner as MainForm).CurrentlySelectedLogger as BTLogger).Authenticated)
                            {
                                // The dialog asks for the PIN; the using block disposes it after
                                // the request is queued or the dialog is cancelled.
                                using (PairingForm form = new PairingForm())
                                {
                                    form.DeviceName = (Owner as MainForm).CurrentlySelectedLogger.DeviceName;
                                    // If the dialog is cancelled, nothing is queued and the logger
                                    // stays selected without device info.
                                    if (form.ShowDialog() == DialogResult.OK)
                                    {
                                        // The request keeps the device selected, so
                                        // PairingCallback goes on to GetDeviceInfo after a
                                        // successful pairing.
                                        QueuedCmdPairingRequest request = new QueuedCmdPairingRequest(true);
                                        request.Pin = form.Pin;
                                        request.RequestData = true;
                                        request.UnSelectDevice = false;
                                        // The pairing request targets the Bluetooth address of the
                                        // selected logger.
                                        request.Address = (BluetoothEndPoint)((BTLogger)((Owner as MainForm).CurrentlySelectedLogger)).Address.Clone();
                                        // The response goes to the handler's callback, which in
                                        // turn calls PairingCallback set just below.
                                        request.PairingResponse += new PairingResponseHandler((Owner as MainForm).DevComHandler.PairingResponseCallback);
                                        (Owner as MainForm).DevComHandler.SetPairingCallback = PairingCallback;
                                        (Owner as MainForm).DevComHandler.AddOnceSyncCmd(request);
                                    }
                                }
                            }
                            else
                            {
                                // Already authenticated Bluetooth loggers skip pairing.
                                GetDeviceInfo();
                            }
                        }
                        else
                        {
                            // Non-Bluetooth loggers need no pairing.
                            GetDeviceInfo();
                        }
                    }
                    else
                    {
                        (Owner as IAppInfo).SetState(LocalizationManager.GetString("DevComHandlerInitializationError", (Owner as IAppInfo).ResourceKey), Color.Red);
                    }
                }
                else
                {
                    (Owner as IAppInfo).SetState(LocalizationManager.GetString("LoggerListSelectError", (Owner as IAppInfo).ResourceKey), Color.Red);
                }
            }
        }

        /// <summary>
        /// Get device information after selecting a new device
        /// </summary>
        private void GetDeviceInfo()
        {
            // Checked again because this method is also called from PairingCallback after an
            // asynchronous pairing.
            if ((Owner as MainForm).DevComHandler != null && (Owner as MainForm).DevComHandler.Initialized)
            {
                // Only real loggers get device commands; a missing selection or a non-real logger
                // shows an error instead.
                if ((Owner as MainForm).CurrentlySelectedLogger != null && (Owner as MainForm).CurrentlySelectedLogger.IsRealLogger)
                {
                    (Owner as IAppInfo).SetState(string.Format(LocalizationManager.GetString("LoggerListSelectInfo", (Owner as IAppInfo).ResourceKey), (Owner as MainForm).CurrentlySelectedLogger.DeviceName), Color.Black);

                    // The three commands are collected and then sent as one sequence command.
                    List<Dorbevel.Logger.Objects.QueuedWorkerItem> cmds = new List<Dorbevel.Logger.Objects.QueuedWorkerItem>();

                    // Switches test output off; the main form's callback is registered on the
                    // handler right after creating the command, before the sequence is queued.
                    cmds.Add((Owner as MainForm).CurrentlySelectedLogger.CmdFactory().CreateCmdETTestOutput(new ETTestOutputResponseHandler((Owner as MainForm).DevComHandler.ETTestOutputResponseCallback), true, TestOutputMode.Off));
                    (Owner as MainForm).DevComHandler.SetETTestOutputCallback = (Owner as MainForm).TestOutputCallback;

                    // The allowed date and time difference from the measurement configuration is
                    // passed in seconds to the operation-mode command.
                    Configuration.MeasurementConfiguration cfg = ConfigManager.GetSection<Configuration.MeasurementConfiguration>("MeasurementConfiguration");
                    // Reads the operation mode; the main form's callback receives the response
                    // through the handler.
                    cmds.Add((Owner as MainForm).CurrentlySelectedLogger.CmdFactory().CreateCmdETOperationMode(new ETOperationModeResponseHandler((Owner as MainForm).DevComHandler.ETOperationModeResponseCallback), true, cfg.DateTimeSyncDiff.TotalSeconds));
                    (Owner as MainForm).DevComHandler.SetETOperationModeCallback = (Owner as MainForm).OperationModeCallback;

                    // Reads the battery level of the selected logger.
                    cmds.Add((Owner as MainForm).CurrentlySelectedLogger.CmdFactory().CreateCmdETAkkuLevel(new ETAkkuLevelResponseHandler((Owner as MainForm).DevComHandler.ETAkkuLevelResponseCallback), true));
                    (Owner as MainForm).DevComHandler.SetETAkkuLevelCallback = (Owner as MainForm).AkkuLevelCallback;

                    // Wraps the three commands in one sequence with progress and abort callbacks;
                    // the progress and sequence callbacks are registered before the sequence is
                    // queued so no response is missed.
                    Dorbevel.Logger.Objects.QueuedWorkerItem cmd = (Owner as MainForm).CurrentlySelectedLogger.CmdFactory().CreateCmdSequence(new SequenceResponseHandler((Owner as MainForm).DevComHandler.SequenceResponseCallback), new ProgressInfoEventHandler((Owner as MainForm).DevComHandler.ProgressInfoResponseCallback), new DoActionAbortCallback((Owner as MainForm).DevComHandler.DoActionAbort), false, cmds, true);
                    (Owner as MainForm).DevComHandler.SetProgressCallback = (Owner as MainForm).ProgressInfoCallback;
                    (Owner as MainForm).DevComHandler.SetSequenceCallback = (Owner as MainForm).LoggerSelectionSequenceCallback;
                    (Owner as MainForm).DevComHandler.AddOnceSyncCmd(cmd);

                    // Puts the controls into the selection state while the sequence runs.
                    ControlStateManager.SetState("INSel");
                }
                else
                {
                    (Owner as IAppInfo).SetState(LocalizationManager.GetString("NoDeviceSelectedError", (Owner as IAppInfo).ResourceKey), Color.Red);
                }
            }
            else
            {
                (Owner as IAppInfo).SetState(LocalizationManager.GetString("DevComHandlerInitializationError", (Owner as IAppInfo).ResourceKey), Color.Red);
            }
        }

        /// <summary>
        /// Handles eventhandler for progress infos while discovering com port
        /// </summary>
        /// <param name="source">Sender</param>
        /// <param name="args">Eventargs - deliver discover port progress information</param>
        public void OnPortDiscoveryProgress(object source, iWrapPortDiscoveryProgressEventArgs args)
        {
            // Progress is shown only while the dialog is visible; events before ShowDialog or
            // after closing are dropped.
            if (_progressForm.Visible)
            {
                // The update runs on the progress form's thread through its BeginInvoke.
                MethodInvoker invoker = () =>
                {
                    // The bar goes from 0 to the port count, with the current port index as value
                    // and the info text shown.
                    _progressForm.Progress(0, args.PortCount, args.CurrentPortIndex, args.Info);
                };
                _progressForm.BeginInvoke(invoker);
            }
        }

        /// <summary>
        /// Handles eventhandler for result infos while discovering com port
        /// </summary>
        /// <param name="source">Sender</param>
        /// <param name="args">Eventargs - deliver discover port result information</param>
        public void OnPortDiscoveryResult(object source, iWrapPortDiscoveryResultEventArgs args)
        {
            // Queued to this form, so a search that ends before the dialog is shown still closes
            // it: the close then runs in the dialog's own message loop.
            MethodInvoker invoker = () =>
            {
                // Closes the dialog only if it is still shown, for example when the user has
                // already cancelled.
                if (_progressForm.Visible)
                    _progressForm.Close();
            };
            // Queued first, so the dialog is closed before the port is saved and the fast
            // discovery starts.
            BeginInvoke(invoker);

            // Runs after the close on the same thread, so OnLoad's ShowDialog has returned before
            // discovery begins.
            BeginInvoke(new MethodInvoker(() =>                     
                {
                    // The found port is stored in the iWrap section and saved, so FastDiscovery
                    // below and later loads use it and skip the port search.
                    Configuration.iWrapConfiguration iWrap = ConfigManager.GetSection<Configuration.iWrapConfiguration>("iWrap");
                    iWrap.ComPort = args.ComPort;
                    ConfigManager.Save();
                    // Now that the port is set, FastDiscovery includes iWrap.
                    FastDiscovery();
                }));
        }

        /// <summary>
        /// Callback for OnStatusInfo Event
        /// </summary>
        /// <param name="source">The object that sent the event</param>
        /// <param name="args">Eventdata</param>
        public void DiscovererStatusInfo(object source, DiscoveryStatusInfoEventArgs args)
        {
            // Events arriving after the form has lost its owner are ignored.
            if (Owner != null)
            {
                // The status text is shown on the main form, so the update is queued there with
                // the main form's BeginInvoke.
                MainForm mainform = Owner as MainForm;
                // The status values select the message; status 2 also ends the discovery control
                // state, and values not listed, such as 5, clear the status line.
                MethodInvoker invokerInfo = () =>
                {
                    switch (args.Status)
                    {
                        case -1: // Info
                            (Owner as IAppInfo).SetState(args.Info, Color.Black);
                            break;
                        case 0: // ReadingKnownDevices
                            (Owner as IAppInfo).SetState(LocalizationManager.GetString("DiscoveryReadingKnownDevices", (Owner as IAppInfo).ResourceKey), Color.Black);
                            break;
                        case 1: // Started
                            (Owner as IAppInfo).SetState(LocalizationManager.GetString("DiscoveryStarted", (Owner as IAppInfo).ResourceKey), Color.Black);
                            break;
                        case 2: // Finished
                            (Owner as IAppInfo).SetState(LocalizationManager.GetString("DiscoveryFinished", (Owner as IAppInfo).ResourceKey), Color.Black);
                            ControlStateManager.SetState("OUTDisco");
                            break;
                        case 3: // Not available
                            (Owner as IAppInfo).SetState(LocalizationManager.GetString("DiscoveryBluetoothNotAvailable", (Owner as IAppInfo).ResourceKey), Color.Red);
                            break;
                        case 4: // Error
                            (Owner as IAppInfo).SetState(LocalizationManager.GetString("DiscoveryBluetoothError", (Owner as IAppInfo).ResourceKey), Color.Red);
                            break;
                        case 6:
                            (Owner as IAppInfo).SetState(LocalizationManager.GetString("DiscoveryThesyconError", (Owner as IAppInfo).ResourceKey), Color.Red);
                            break;
                        case 7:
                            (Owner as IAppInfo).SetState(LocalizationManager.GetString("DiscoveryiWrapError", (Owner as IAppInfo).ResourceKey), Color.Red);
                            break;
                        case 8:
                            (Owner as IAppInfo).SetState(LocalizationManager.GetString("DiscoveryComError", (Owner as IAppInfo).ResourceKey), Color.Red);
                            break;
                        default:
                            (Owner as IAppInfo).SetState(string.Empty, Color.Black);
                            break;
                    }
                };
                // Queued without waiting, like the other UI updates from discovery events.
                mainform.BeginInvoke(invokerInfo);

                // Ready means the discovery has finished, so the collected loggers are saved.
                if (args.Ready)
                {
                    // The owner's loggers are sorted and written to the known-devices file that
                    // the next fast discovery reads; this runs on the thread that raised the
                    // event.
                    LoggerXmlManager<BasicLogger> xmlManager = new LoggerXmlManager<BasicLogger>();
                    xmlManager.SetFilePath(KnownDevicesXmlPath);
                    (Owner as MainForm).Loggers.Sort();
                    xmlManager.List.AddRange((Owner as MainForm).Loggers);
                    // Writes the sorted list to the path set above.
                    xmlManager.Serialize();

                    // Restores the cursor set to waiting by OnClickUpdate.
                    MethodInvoker invokerReady = () =>
                    {
                        this.Cursor = Cursors.Default;
                    };
                    // Queued on this form, since the cursor belongs to it.
                    BeginInvoke(invokerReady);
                }
            }
        }

        /// <summary>
        /// Called after a pairing attempt; it unregisters itself first so it runs only once for
        /// each request.
        /// </summary>
        public void PairingCallback(PairingResponseArgs e)
        {
            // Without an owner there is no handler or selected logger to work with.
            if (Owner != null)
            {
                (Owner as MainForm).DevComHandler.SetPairingCallback = null;

                // The logger is looked up by type and device name of the current selection and
                // refreshed, so its state reflects the pairing result.
                BasicLogger logger = (Owner as MainForm).Loggers.Find(o => o.Type == (Owner as MainForm).CurrentlySelectedLogger.Type && o.DeviceName == (Owner as MainForm).CurrentlySelectedLogger.DeviceName);
                // A selection no longer in the list is not refreshed, but the result is still
                // reported.
                if (logger != null)
                {
                    (logger as BTLogger).Refresh();
                }

                // On success a confirmation is shown and logged as okay.
                if (e._result)
                {
                    (Owner as IAppInfo).SetState(string.Format(LocalizationManager.GetString("CommPairingSuccess", (Owner as IAppInfo).ResourceKey), (Owner as MainForm).CurrentlySelectedLogger.DeviceName), Color.Black, (ushort)StatusLogWriter.LogState.Okay);

                    // SelectLogger sends its request with UnSelectDevice false, so in that path
                    // the device info is requested next.
                    if (e._unSelectDevice)
                    {
                        (Owner as MainForm).DevComHandler.Reset();
                    }
                    else
                    {
                        // Continues the selection that SelectLogger left open for unpaired
                        // Bluetooth loggers.
                        GetDeviceInfo();
                    }
                }
                else
                {
                    (Owner as IAppInfo).SetState(string.Format(LocalizationManager.GetString("CommPairingError", (Owner as IAppInfo).ResourceKey), (Owner as MainForm).CurrentlySelectedLogger.DeviceName), Color.Red, (ushort)StatusLogWriter.LogState.Error);
                }
            }
        }

        /// <summary>
        /// Counterpart of PairingCallback for unpairing: it unregisters itself, refreshes the
        /// logger and resets the handler whatever the result.
        /// </summary>
        public void UnpairingCallback(UnpairingResponseArgs e)
        {
            // Ignored when the form has no owner.
            if (Owner != null)
            {
                (Owner as MainForm).DevComHandler.SetUnpairingCallback = null;

                // Same lookup by type and device name as in PairingCallback.
                BasicLogger logger = (Owner as MainForm).Loggers.Find(o => o.Type == (Owner as MainForm).CurrentlySelectedLogger.Type && o.DeviceName == (Owner as MainForm).CurrentlySelectedLogger.DeviceName);
                // Only a logger still present in the list is refreshed.
                if (logger != null)
                {
                    (logger as BTLogger).Refresh();
                }
                (Owner as MainForm).DevComHandler.Reset();

                // Success and failure are both shown on the status line and logged.
                if (e._result)
                {
                    (Owner as IAppInfo).SetState(LocalizationManager.GetString("CommUnpairingSuccess", (Owner as IAppInfo).ResourceKey), Color.Black, (ushort)StatusLogWriter.LogState.Okay);
                }
                else
                {
                    (Owner as IAppInfo).SetState(string.Format(LocalizationManager.GetString("CommUnpairingError", (Owner as IAppInfo).ResourceKey), (Owner as MainForm).CurrentlySelectedLogger.DeviceName), Color.Red, (ushort)StatusLogWriter.LogState.Error);
                }
            }
        }

        /// <summary>
        /// Get connectivity background color for item
        /// </summary>
        /// <param name="connectivity">Connectivity state</param>
        /// <returns>Connectivity state color</returns>
        private Color GetConnectivityColor(int connectivity)
        {
            // Values outside the three connectivity states keep a white background.
            Color result = Color.White;

            // Not connectable gets a light red tint, unknown a light yellow and connectable a
            // light green.
            switch ((BLC)connectivity)
            {
                case BLC.NotConnectable:
                    result = Color.FromArgb(255, 235, 235);
                    break;
                case BLC.ConnectableUnknown:
                    result = Color.FromArgb(255, 255, 235);
                    break;
                case BLC.Connectable:
                    result = Color.FromArgb(235, 255, 235);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Get connectivity info string
        /// </summary>
        /// <param name="connectivity">Connectivity state</param>
        /// <returns>Connectivity state info string</returns>
        private string GetConnectivityInfoString(int connectivity)
        {
            // Values outside the three states give an empty tooltip.
            string result = string.Empty;

            // The resource key comes from the owner when there is one, otherwise from the
            // application's own string resources.
            Pair<string, Assembly> resourceKey;
            // Falls back when the form has no owner, so this can still produce text.
            if (Owner != null)
            {
                resourceKey = (Owner as IAppInfo).ResourceKey;
            }
            else
            {
                resourceKey = new Pair<string, Assembly>("eTuber.AppStrings", typeof(AppStrings).Assembly);
            }

            // Same three connectivity states as GetConnectivityColor.
            switch ((BLC)connectivity)
            {
                case BLC.NotConnectable:
                    result = LocalizationManager.GetString("LoggerListNotConnectable", resourceKey);
                    break;
                case BLC.ConnectableUnknown:
                    result = LocalizationManager.GetString("LoggerListConnectableUnknown", resourceKey);
                    break;
                case BLC.Connectable:
                    result = LocalizationManager.GetString("LoggerListConnectable", resourceKey);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Update logger information only (connectivity state, background color, icon)
        /// </summary>
        /// <param name="deviceName">Devicename to find</param>
        /// <param name="loggerType">Logger communication type</param>
        /// <param name="connectivity">Connectivity state (not connectable/unknown/connectable)</param>
        public void UpdateLoggerStates(string deviceName, int loggerType, int connectivity)
        {
            // Does nothing while the list is empty.
            if (_listViewLoggers.Items.Count > 0)
            {
                // Find searches item names, which AddLoggerToListView sets to the device name; the
                // second argument also searches sub-items.
                ListViewItem[] found = _listViewLoggers.Items.Find(deviceName, true);

                // Several rows can share a device name, so the logger type in each Tag decides
                // which one is updated.
                foreach (ListViewItem item in found)
                {
                    // The Tag holds the logger type as an int, set in AddLoggerToListView.
                    if ((int)item.Tag == loggerType)
                    {
                        item.BackColor = GetConnectivityColor(connectivity);
                        item.ToolTipText = GetConnectivityInfoString(connectivity);
                        // Uses the same connectivity * 5 + type image layout as when the row was
                        // added.
                        item.ImageIndex = connectivity * 5 + loggerType;
                    }
                }
            }
        }

        /// <summary>
        /// Gets known devices xml path
        /// </summary>
        public string KnownDevicesXmlPath
        {
            get
            {
                // Built from the owner's main directory and a localized file name, so it needs a
                // MainForm owner implementing IAppInfo.
                return (Owner as MainForm).MainDirectory + "\\" + LocalizationManager.GetString("KnownDevicesXmlName", (Owner as IAppInfo).ResourceKey);
            }
        }

        /// <summary>
        /// Gets a value indicating whether is discovery running or not.
        /// </summary>
        public bool IsDiscoveryRunning
        {
            get
            {
                // Reports whether the discoverer is still running, so callers can know whether to
                // call AbortDiscovery.
                return _discoverer.IsAlive;
            }
        }

        /// <summary>
        /// Enable/Disable button select
        /// </summary>
        public bool EnableBtnSelect
        {
            set
            {
                // Enables or disables the select button.
                _btnSelect.Enabled = value;
            }
        }

        /// <summary>
        /// Enable/Disable button update
        /// </summary>
        public bool EnableBtnUpdate
        {
            set 
            {
                // Enables or disables the update button.
                _btnUpdate.Enabled = value;
            }
        }
    }
}
