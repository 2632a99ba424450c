/*
 * Dialog that turns a comment, a duration and a saving threshold into one queued command sequence
 * for the logger selected in the owning MainForm. Four bit flags in _startingMode are set by the
 * caller through properties, and every setter except ForceDateTimeSync switches named
 * ControlStateManager states whose transitions enable, check or show controls. On load the form
 * fills defaults from configuration, localizes its text and queues a device-info request. Start,
 * or Return in the comment or duration field, checks the errors left by the Validating handlers,
 * builds the sequence in StartMeasurement and closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Dorbevel.Logger.Objects;
using Dorbevel.Controls;
using eTuber.Configuration;
using Dorbevel.Logger.Communication;

namespace eTuber
{
    /// <summary>
    /// The form needs its Owner to be both an IAppInfo and a MainForm. After construction, every
    /// handler casts Owner to one or the other to reach the status text, the resource key, the
    /// device communication handler and the selected logger, so it must be shown with such an
    /// owner.
    /// </summary>
    public class StartMeasurementForm : Form
    {
        #region Constants

        /// <summary>
        /// Bit flags within _startingMode (1, 2, 4, 8). Each has one property that reads and
        /// sets it.
        /// </summary>
        private const int flagDelete = (1 << 0);
        private const int flagDeleteManually = (1 << 1);
        private const int flagByCommand = (1 << 2);
        /// <summary>
        /// Only the time-sync flag has no UI state of its own; ForceDateTimeSync just records it
        /// for StartMeasurement.
        /// </summary>
        private const int flagForceSystemTimeSync = (1 << 3);

        #endregion

        #region Fields

        /// <summary>
        /// Starts at 0, so all four modes are off until the caller sets them. OnFormClosed clears
        /// the two manual flags but leaves DeleteMode and ForceDateTimeSync as they were.
        /// </summary>
        private ushort _startingMode;     // bit flags (e.g. flagDelete)

        #endregion

        #region Constructors

        /// <summary>
        /// States and transitions are registered after InitializeComponent, so the control fields
        /// exist when the transition delegates run. They are also registered before any caller can
        /// set DeleteMode or the manual modes, whose setters switch to these states.
        /// </summary>
        public StartMeasurementForm()
        {
            InitializeComponent();

            CreateControlStates();
            CreateControlTransitions();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Event Handler for onLoad event on StartMeasurementForm.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnLoad(object sender, EventArgs e)
        {
            // The designer also raises Load; skipping there keeps it from reading configuration or
            // requiring an owner.
            if (!DesignMode)
            {
                // Both checks reject a form shown without a suitable owner before any later cast
                // could fail. The type name is passed as the exception's parameter name.
                if((Owner == null) || !(Owner is IAppInfo))
                    throw new ArgumentNullException("IAppInfo");
                if (!(Owner is MainForm))
                    throw new ArgumentNullException("MainForm");

                MeasurementConfiguration measConfig = ConfigManager.GetSection<MeasurementConfiguration>("MeasurementConfiguration"); 

                // Only the Hours, Minutes and Seconds components of the configured TimeSpan reach
                // the picker; whole days are dropped, so a default of 1 day 2 h 30 min shows as
                // 02:30:00. The fixed date plays no part, since the validator and StartMeasurement
                // read only TimeOfDay.
                _pickerMeasDuration.Value = new DateTime(2000, 1, 1, measConfig.DefaultMeasurementDuration.Hours,
                                                         measConfig.DefaultMeasurementDuration.Minutes,
                                                         measConfig.DefaultMeasurementDuration.Seconds);

                // The configured default is shown as text; it is parsed back only when the box is
                // validated or a measurement is started.
                _txtBxThreshold.Text = measConfig.DefaultMeasurementThreshold.ToString();

                // These come last because both rely on the owner checks above. UpdateDeviceInfo
                // also reads the manual mode flags, so the caller must set them before showing the
                // form.
                Localize();
                UpdateDeviceInfo();
            }
        }

        /// <summary>
        /// Called when [form closed] event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FormClosedEventArgs"/> instance containing the event data.</param>
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Clearing ManualExtendedStartMode also clears ManualDeleteMode through its setter.
            // This hides the freetext row again and, when DeleteMode is off, disables the delete
            // checkbox, so a reused instance starts its next showing without the extended
            // controls.
            ManualDeleteMode = false;
            ManualExtendedStartMode = false;
        }

        /// <summary>
        /// Each name is a key for the transitions below. The three IN/OUT pairs are selected only
        /// by the DeleteMode, ManualDeleteMode and ManualExtendedStartMode setters.
        /// </summary>
        private void CreateControlStates()
        {
            ControlStateManager.AddState("INDel");        // "entering" DeleteMode
            ControlStateManager.AddState("OUTDel");       // "leaving" DeleteMode
            ControlStateManager.AddState("INDelMan");     // "entering" ManualDeleteMode
            ControlStateManager.AddState("OUTDelMan");    // "leaving" ManualDeleteMode
            ControlStateManager.AddState("INSpec");       // "entering" ManualExtendedStartMode
            ControlStateManager.AddState("OUTSpec");      // "leaving" ManualExtendedStartMode
        }

        private void CreateControlTransitions()
        {
            // INDel locks the comment, duration, threshold and freetext inputs. It forces the
            // delete checkbox checked but disabled, so the deletion is shown as fixed and cannot
            // be unticked.
            ControlStateManager.AddTransition("INDel", (MethodInvoker)delegate() { _lblComment.Enabled = false; });
            ControlStateManager.AddTransition("INDel", (MethodInvoker)delegate() { _txtBxComment.Enabled = false; });
            ControlStateManager.AddTransition("INDel", (MethodInvoker)delegate() { _lblMeasDuration.Enabled = false; });
            ControlStateManager.AddTransition("INDel", (MethodInvoker)delegate() { _pickerMeasDuration.Enabled = false; });
            ControlStateManager.AddTransition("INDel", (MethodInvoker)delegate() { _lblThreshold.Enabled = false; });
            ControlStateManager.AddTransition("INDel", (MethodInvoker)delegate() { _txtBxThreshold.Enabled = false; });
            ControlStateManager.AddTransition("INDel", (MethodInvoker)delegate() { _lblDeleteData.Enabled = true; });
            ControlStateManager.AddTransition("INDel", (MethodInvoker)delegate() { _chckBxDeleteData.Checked = true; });
            ControlStateManager.AddTransition("INDel", (MethodInvoker)delegate() { _chckBxDeleteData.Enabled = false; });
            ControlStateManager.AddTransition("INDel", (MethodInvoker)delegate() { _labelFreetextCmd.Enabled = false; });
            ControlStateManager.AddTransition("INDel", (MethodInvoker)delegate() { _txtBxFreetextCmd.Enabled = false; });
            // This reads DeleteMode when the transition runs instead of using a constant. The
            // DeleteMode setter flips the bit before calling SetState, so the red forced-delete
            // notice shows when the state is entered through the setter.
            ControlStateManager.AddTransition("INDel", (MethodInvoker)delegate() { _lblInfo.Visible = DeleteMode; });

            // OUTDel reverses INDel but leaves the delete checkbox unchecked and disabled; only
            // INDelMan makes it usable again.
            ControlStateManager.AddTransition("OUTDel", (MethodInvoker)delegate() { _lblComment.Enabled = true; });
            ControlStateManager.AddTransition("OUTDel", (MethodInvoker)delegate() { _txtBxComment.Enabled = true; });
            ControlStateManager.AddTransition("OUTDel", (MethodInvoker)delegate() { _lblMeasDuration.Enabled = true; });
            ControlStateManager.AddTransition("OUTDel", (MethodInvoker)delegate() { _pickerMeasDuration.Enabled = true; });
            ControlStateManager.AddTransition("OUTDel", (MethodInvoker)delegate() { _lblThreshold.Enabled = true; });
            ControlStateManager.AddTransition("OUTDel", (MethodInvoker)delegate() { _txtBxThreshold.Enabled = true; });
            ControlStateManager.AddTransition("OUTDel", (MethodInvoker)delegate() { _lblDeleteData.Enabled = false; });
            ControlStateManager.AddTransition("OUTDel", (MethodInvoker)delegate() { _chckBxDeleteData.Checked = false; });
            ControlStateManager.AddTransition("OUTDel", (MethodInvoker)delegate() { _chckBxDeleteData.Enabled = false; });
            ControlStateManager.AddTransition("OUTDel", (MethodInvoker)delegate() { _labelFreetextCmd.Enabled = true; });
            ControlStateManager.AddTransition("OUTDel", (MethodInvoker)delegate() { _txtBxFreetextCmd.Enabled = true; });
            ControlStateManager.AddTransition("OUTDel", (MethodInvoker)delegate() { _lblInfo.Visible = false; });

            // The ManualDeleteMode setter switches these states only while DeleteMode is off, so
            // they never touch the checkbox that INDel has locked.
            ControlStateManager.AddTransition("INDelMan", (MethodInvoker)delegate() { _lblDeleteData.Enabled = true; });
            ControlStateManager.AddTransition("INDelMan", (MethodInvoker)delegate() { _chckBxDeleteData.Enabled = true; });

            ControlStateManager.AddTransition("OUTDelMan", (MethodInvoker)delegate() { _lblDeleteData.Enabled = false; });
            ControlStateManager.AddTransition("OUTDelMan", (MethodInvoker)delegate() { _chckBxDeleteData.Enabled = false; });

            // The freetext row is hidden in the designer. Only extended start mode makes it
            // visible, and StartMeasurement sends its text only in that mode.
            ControlStateManager.AddTransition("INSpec", (MethodInvoker)delegate() { _labelFreetextCmd.Visible = true; });
            ControlStateManager.AddTransition("INSpec", (MethodInvoker)delegate() { _txtBxFreetextCmd.Visible = true; });

            ControlStateManager.AddTransition("OUTSpec", (MethodInvoker)delegate() { _labelFreetextCmd.Visible = false; });
            ControlStateManager.AddTransition("OUTSpec", (MethodInvoker)delegate() { _txtBxFreetextCmd.Visible = false; });
        }

        /// <summary>
        /// Localizes this instance.
        /// </summary>
        public void Localize()
        {
            // Every text is looked up by key in the resource set named by the owner's ResourceKey,
            // so the form must be owned before this runs. The method is public and can be called
            // again to refresh the texts.
            Text = LocalizationManager.GetString("StartMeasCaption", ((IAppInfo)Owner).ResourceKey);
            
            _lblComment.Text = LocalizationManager.GetString("StartMeasLabelComment", ((IAppInfo)Owner).ResourceKey);
            _lblMeasDuration.Text = LocalizationManager.GetString("StartMeasLabelMeasDuration", ((IAppInfo)Owner).ResourceKey);
            _lblThreshold.Text = LocalizationManager.GetString("StartMeasLabelThreshold", ((IAppInfo)Owner).ResourceKey);
            _lblDeleteData.Text = LocalizationManager.GetString("StartMeasLabelDelete", ((IAppInfo)Owner).ResourceKey);
            _labelFreetextCmd.Text = LocalizationManager.GetString("StartMeasLabelFreetextCmd", ((IAppInfo)Owner).ResourceKey);
            _btnStart.Text = LocalizationManager.GetString("StartMeasBtnStart", ((IAppInfo)Owner).ResourceKey);
            // The info label gets its text here but stays hidden unless the INDel transition shows
            // it.
            _lblInfo.Text = LocalizationManager.GetString("StartMeasLabelInfoForcedDelete", ((IAppInfo)Owner).ResourceKey);

            // Each input and its label get the same tooltip, so hovering over either one shows it.
            _toolTip.SetToolTip(_txtBxComment, LocalizationManager.GetString("StartMeasCommentTooltip", ((IAppInfo)Owner).ResourceKey));
            _toolTip.SetToolTip(_pickerMeasDuration, LocalizationManager.GetString("StartMeasDurationTooltip", ((IAppInfo)Owner).ResourceKey));
            _toolTip.SetToolTip(_txtBxThreshold, LocalizationManager.GetString("StartMeasThresholdTooltip", ((IAppInfo)Owner).ResourceKey));
            _toolTip.SetToolTip(_chckBxDeleteData, LocalizationManager.GetString("StartMeasDelete", ((IAppInfo)Owner).ResourceKey));
            _toolTip.SetToolTip(_txtBxFreetextCmd, LocalizationManager.GetString("StartMeasFreetextCmd", ((IAppInfo)Owner).ResourceKey));

            _toolTip.SetToolTip(_lblComment, LocalizationManager.GetString("StartMeasCommentTooltip", ((IAppInfo)Owner).ResourceKey));
            _toolTip.SetToolTip(_lblMeasDuration, LocalizationManager.GetString("StartMeasDurationTooltip", ((IAppInfo)Owner).ResourceKey));
            _toolTip.SetToolTip(_lblThreshold, LocalizationManager.GetString("StartMeasThresholdTooltip", ((IAppInfo)Owner).ResourceKey));
            _toolTip.SetToolTip(_lblDeleteData, LocalizationManager.GetString("StartMeasDelete", ((IAppInfo)Owner).ResourceKey));
            _toolTip.SetToolTip(_labelFreetextCmd, LocalizationManager.GetString("StartMeasFreetextCmd", ((IAppInfo)Owner).ResourceKey));
        }

        /// <summary>
        /// Called when [click start] event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnClickStart(object sender, EventArgs e)
        {
            ((IAppInfo)Owner).SetState(string.Empty, System.Drawing.Color.Black);

            // AreSettingsValid only reads the error texts left by the Validating handlers.
            // Clicking Start moves focus off the edited field, which raises that field's
            // Validating event before this handler runs.
            if (AreSettingsValid())
            {
                StartMeasurement();
                // StartMeasurement reports its own failures through the owner's status line, so
                // the form closes once it returns, whether or not a sequence was queued.
                Close();
            }
        }
        
        /// <summary>
        /// Called when [key down comment] event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void OnKeyDownComment(object sender, KeyEventArgs e)
        {
            // Return in the comment box takes the same path as the Start button. No validation
            // runs here, and the comment box has no Validating handler, so the check uses whatever
            // errors the duration and threshold handlers last left.
            if (e.KeyCode == Keys.Return)
            {
                ((IAppInfo)Owner).SetState(string.Empty, System.Drawing.Color.Black);
                if (AreSettingsValid())
                {
                    StartMeasurement();
                    Close();
                }
            }
        }

        /// <summary>
        /// Called when [key down duration] event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void OnKeyDownDuration(object sender, KeyEventArgs e)
        {
            // Same start path as OnClickStart, triggered by Return in the duration picker.
            if (e.KeyCode == Keys.Return)
            {
                ((IAppInfo)Owner).SetState(string.Empty, System.Drawing.Color.Black);
                // The picker still has the focus, so it is validated here as a click on Start would.
                ValidateChildren();
                if (AreSettingsValid())
                {
                    StartMeasurement();
                    Close();
                }
            }
        }

        #endregion

        #region Remote Functions

        /// <summary>
        /// Queues a sequence that asks the selected logger for its serial number and, unless either
        /// manual mode is on, for its operation mode. The operation-mode request passes the
        /// configured date/time sync difference in seconds. Responses go to the MainForm callbacks
        /// wired here, and when the whole sequence finishes, UpdateDeviceInfoSequenceCallback on
        /// this form takes over.
        /// </summary>
        private void UpdateDeviceInfo()
        {
            // Without an initialized handler or a real logger, nothing is queued and the owner's
            // status line turns red with the matching localized error.
            if ((((MainForm)Owner).DevComHandler != null) && (((MainForm)Owner).DevComHandler.Initialized))
            {
                if ((((MainForm)Owner).CurrentlySelectedLogger != null) && (((MainForm)Owner).CurrentlySelectedLogger.IsRealLogger))
                {
                    List<QueuedWorkerItem> cmdList = new List<QueuedWorkerItem>();

                    // Each command item is paired with a response handler on DevComHandler, and
                    // the matching Set...Callback assignment routes the handled result on to
                    // MainForm. The same pattern repeats for every command in this form.
                    cmdList.Add(((MainForm)Owner).CurrentlySelectedLogger.CmdFactory().CreateCmdSerialNo(new SerialResponseHandler(
                        ((MainForm)Owner).DevComHandler.SerialResponseCallback), true));
                    ((MainForm)Owner).DevComHandler.SetSerialCallback = 
                        new DeviceCommunicationHandler.SerialCallback(((MainForm)Owner).SerialCallback);

                    // The manual modes skip the operation-mode query. TotalSeconds turns the
                    // configured TimeSpan into a double; for example, 00:01:30 gives 90.0.
                    if (!ManualDeleteMode && !ManualExtendedStartMode)
                    {
                        MeasurementConfiguration measConfig = ConfigManager.GetSection<MeasurementConfiguration>("MeasurementConfiguration"); 
                        cmdList.Add(((MainForm)Owner).CurrentlySelectedLogger.CmdFactory().CreateCmdETOperationMode(new ETOperationModeResponseHandler(
                            ((MainForm)Owner).DevComHandler.ETOperationModeResponseCallback), true, measConfig.DateTimeSyncDiff.TotalSeconds));
                        ((MainForm)Owner).DevComHandler.SetETOperationModeCallback = 
                            new DeviceCommunicationHandler.ETOperationModeCallback(((MainForm)Owner).OperationModeCallback);
                    }

                    // The list is wrapped in one sequence item with its own sequence, progress and
                    // abort handlers. The same arguments are used for the start sequence in
                    // StartMeasurement.
                    QueuedWorkerItem cmdSequence = ((MainForm)Owner).CurrentlySelectedLogger.CmdFactory().CreateCmdSequence(
                        new SequenceResponseHandler(((MainForm)Owner).DevComHandler.SequenceResponseCallback), 
                        new ProgressInfoEventHandler(((MainForm)Owner).DevComHandler.ProgressInfoResponseCallback), 
                        new DoActionAbortCallback(((MainForm)Owner).DevComHandler.DoActionAbort), false, cmdList, true);

                    ((MainForm)Owner).DevComHandler.SetProgressCallback = new DeviceCommunicationHandler.ProgressCallback(((MainForm)Owner).ProgressInfoCallback);
                    ((MainForm)Owner).DevComHandler.SetSequenceCallback = new DeviceCommunicationHandler.SequenceCallback(UpdateDeviceInfoSequenceCallback);

                    // Set before the sequence is queued and undone by OUTStrtDevInf in
                    // UpdateDeviceInfoSequenceCallback, so this state lasts until that callback
                    // runs.
                    ControlStateManager.SetState("INStrtDevInf");

                    ((MainForm)Owner).DevComHandler.AddOnceSyncCmd(cmdSequence);
                }
                else
                    ((IAppInfo)Owner).SetState(LocalizationManager.GetString("NoDeviceSelectedError", ((IAppInfo)Owner).ResourceKey), System.Drawing.Color.Red);
            }
            else
                ((IAppInfo)Owner).SetState(LocalizationManager.GetString("DevComHandlerInitializationError", ((IAppInfo)Owner).ResourceKey), System.Drawing.Color.Red);       
        }

        /// <summary>
        /// Starts the measurement.
        /// </summary>
        private void StartMeasurement()
        {
            // Same guards as UpdateDeviceInfo. The two handler flags below are reset whenever the
            // handler is initialized, even if no real logger is selected and nothing gets queued.
            if ((((MainForm)Owner).DevComHandler != null) && (((MainForm)Owner).DevComHandler.Initialized))
            {
                ((MainForm)Owner).DevComHandler.CurrentActionAbort = false;                     // Be sure, that the Action can be done
                ((MainForm)Owner).DevComHandler.ActionShouldBeReady = false;

                if ((((MainForm)Owner).CurrentlySelectedLogger != null) && (((MainForm)Owner).CurrentlySelectedLogger.IsRealLogger))
                {
                    // proceed becomes false only when the user answers No to a delete
                    // confirmation. threshold stays NaN when the box is empty.
                    bool proceed = true;
                    double threshold = double.NaN;

                    // Any exception from parsing, building or queuing is caught and reported with
                    // the conversion error text, so the user sees one message whatever failed.
                    try
                    {
                        if (!string.IsNullOrEmpty(_txtBxThreshold.Text))
                            threshold = Convert.ToDouble(_txtBxThreshold.Text);

                        // Commands are added in a fixed order: freetext, date/time, deletion,
                        // vibration threshold, saving threshold, start. For example, extended mode
                        // with text and sync forced, without deletion, gives freetext, date/time,
                        // vibration threshold, saving threshold (if parsed) and start.
                        List<QueuedWorkerItem> cmdList = new List<QueuedWorkerItem>();

                        // The freetext command is added only in extended start mode and only with
                        // non-empty text, which is passed to the factory as typed.
                        if (ManualExtendedStartMode && !string.IsNullOrEmpty(_txtBxFreetextCmd.Text))
                        {
                            cmdList.Add(((MainForm)Owner).CurrentlySelectedLogger.CmdFactory().CreateCmdFreetextCommand(new FreetextCommandResponseHandler(
                            ((MainForm)Owner).DevComHandler.FreetextCommandResponseCallback), true, _txtBxFreetextCmd.Text));
                            ((MainForm)Owner).DevComHandler.SetFreetextCommandCallback = new DeviceCommunicationHandler.FreetextCommandCallback(((MainForm)Owner).FreetextCommandCallback);
                        }

                        // DateTime.Now is taken while the list is built, not when the command
                        // reaches the logger.
                        if (ForceDateTimeSync)
                        {
                            cmdList.Add(((MainForm)Owner).CurrentlySelectedLogger.CmdFactory().CreateCmdDateTime(
                            new DateTimeResponseHandler(((MainForm)Owner).DevComHandler.DateTimeResponseCallback), true, DateTime.Now, true));
                            ((MainForm)Owner).DevComHandler.SetDateTimeCallback = new DeviceCommunicationHandler.DateTimeCallback(((MainForm)Owner).DateTimeCallback);
                        }

                        // In DeleteMode the deletion is the last command. The else branch holding
                        // the threshold and start commands is skipped, so this sequence erases
                        // data but starts no measurement.
                        if (DeleteMode)
                        {
                            // Answering No sets proceed to false, so nothing at all is queued,
                            // including the freetext and date/time commands already in the list.
                            if (MessageBox.Show(LocalizationManager.GetString("StartMeasDeleteBoxQuestion", ((IAppInfo)Owner).ResourceKey),
                                LocalizationManager.GetString("StartMeasDeleteBoxCaption", ((IAppInfo)Owner).ResourceKey), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation)
                                == DialogResult.Yes)
                            {
                                // The password and block count come from the LoggerData section,
                                // so both delete paths send the same parameters.
                                LoggerDataConfiguration loggerDataConfig = ConfigManager.GetSection<LoggerDataConfiguration>("LoggerData"); 
                                cmdList.Add(((MainForm)Owner).CurrentlySelectedLogger.CmdFactory().CreateCmdETDeleteData(new DeleteDataResponseHandler(
                                    ((MainForm)Owner).DevComHandler.DeleteDataResponseCallback), 
                                    new ProgressInfoEventHandler(((MainForm)Owner).DevComHandler.ProgressInfoResponseCallback), 
                                    true, true, loggerDataConfig.DeletePassword, loggerDataConfig.DeleteBlockCount));
                                ((MainForm)Owner).DevComHandler.SetDeleteDataCallback = 
                                    new DeviceCommunicationHandler.DeleteDataCallback(((MainForm)Owner).DeleteDataCallback);
                            }
                            else
                                proceed = false;
                        }
                        else
                        {
                            // Manual deletion needs both the mode flag and a ticked box. A No here
                            // also cancels the whole sequence, although the commands below are
                            // still added to the list that is then dropped.
                            if (ManualDeleteMode && _chckBxDeleteData.Checked)
                            {
                                if (MessageBox.Show(LocalizationManager.GetString("StartMeasDeleteBoxQuestion", ((IAppInfo)Owner).ResourceKey),
                                    LocalizationManager.GetString("StartMeasDeleteBoxCaption", ((IAppInfo)Owner).ResourceKey), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation)
                                    == DialogResult.Yes)
                                {
                                    LoggerDataConfiguration loggerDataConfig = ConfigManager.GetSection<LoggerDataConfiguration>("LoggerData"); 
                                    cmdList.Add(((MainForm)Owner).CurrentlySelectedLogger.CmdFactory().CreateCmdETDeleteData(new DeleteDataResponseHandler(
                                        ((MainForm)Owner).DevComHandler.DeleteDataResponseCallback),
                                        new ProgressInfoEventHandler(((MainForm)Owner).DevComHandler.ProgressInfoResponseCallback), true, true,
                                        loggerDataConfig.DeletePassword, loggerDataConfig.DeleteBlockCount));
                                    ((MainForm)Owner).DevComHandler.SetDeleteDataCallback =
                                        new DeviceCommunicationHandler.DeleteDataCallback(((MainForm)Owner).DeleteDataCallback);
                                }
                                else
                                    proceed = false;
                            }

                            // The vibration threshold comes from the Bluetooth configuration
                            // section, not from the dialog, and is added on every non-delete
                            // start.
                            BluetoothConfiguration btConfig = ConfigManager.GetSection<BluetoothConfiguration>("Bluetooth"); 
                            cmdList.Add(((MainForm)Owner).CurrentlySelectedLogger.CmdFactory().CreateCmdETVibrationThreshold(
                                new ETVibrationThresholdResponseHandler(((MainForm)Owner).DevComHandler.ETVibrationThresholdResponseCallback),
                                true, btConfig.VibrationThreshold));
                            ((MainForm)Owner).DevComHandler.SetETVibrationThresholdCallback =
                                        new DeviceCommunicationHandler.ETVibrationThresholdCallback(((MainForm)Owner).VibrationThresholdCallback);

                            // Only a parsed threshold is sent; an empty box leaves NaN, and no
                            // saving-threshold command is added.
                            if (!double.IsNaN(threshold))
                            {
                                cmdList.Add(((MainForm)Owner).CurrentlySelectedLogger.CmdFactory().CreateCmdETThresholdForSaving(
                                    new ETThresholdForSavingResponseHandler(((MainForm)Owner).DevComHandler.ETThresholdForSavingResponseCallback),
                                    true, threshold));
                                ((MainForm)Owner).DevComHandler.SetETThresholdForSavingCallback =
                                    new DeviceCommunicationHandler.ETThresholdForSavingCallback(((MainForm)Owner).ThresholdForSavingCallback);
                            }

                            // The duration is the picker's TimeOfDay, so 01:30:00 becomes a
                            // 90-minute TimeSpan. An empty comment is replaced by the localized
                            // default name. Online mode is enabled by logger type, using the
                            // configured request interval.
                            OnlineConfiguration onlineConfig = ConfigManager.GetSection<OnlineConfiguration>("Online"); 
                            cmdList.Add(((MainForm)Owner).CurrentlySelectedLogger.CmdFactory().CreateCmdETStartMeasurement(
                                new ETStartMeasurementResponseHandler(((MainForm)Owner).DevComHandler.ETStartMeasurementResponseCallback), 
                                new ETOnlineResponseHandler(((MainForm)Owner).DevComHandler.ETOnlineResponseCallback), 
                                new ETOnlineFinishedResponseHandler(((MainForm)Owner).DevComHandler.ETOnlineFinishedResponseCallback), 
                                new DoActionAbortCallback(((MainForm)Owner).DevComHandler.DoActionAbort), true, _pickerMeasDuration.Value.TimeOfDay,
                                string.IsNullOrEmpty(_txtBxComment.Text) ? LocalizationManager.GetString("StartMeasurementDefaultName", ((IAppInfo)Owner).ResourceKey) : _txtBxComment.Text,
                                // if no comment is available, take localized default name
                                ((MainForm)Owner).CurrentlySelectedLogger.DeviceName, onlineConfig.IsEnabledForLoggerTypes(((MainForm)Owner).DevComHandler.CurrentlySelectedLogger.Type), 
                                onlineConfig.RequestInterval));
                            ((MainForm)Owner).DevComHandler.SetETStartMeasurementCallback = new DeviceCommunicationHandler.ETStartMeasurementCallback(((MainForm)Owner).StartMeasurementCallback);
                        }

                        // The status text names the device. Completion goes to
                        // MainForm.StartSequenceCallback rather than to this form, because
                        // OnClickStart closes the form right after this call.
                        if (proceed)
                        {
                            ((IAppInfo)Owner).SetState(string.Format(LocalizationManager.GetString("StartMeasurementStartInfo", ((IAppInfo)Owner).ResourceKey), ((MainForm)Owner).CurrentlySelectedLogger.DeviceName), System.Drawing.Color.Black);

                            QueuedWorkerItem cmdSequence = ((MainForm)Owner).CurrentlySelectedLogger.CmdFactory().CreateCmdSequence(
                                new SequenceResponseHandler(((MainForm)Owner).DevComHandler.SequenceResponseCallback),
                                new ProgressInfoEventHandler(((MainForm)Owner).DevComHandler.ProgressInfoResponseCallback), 
                                new DoActionAbortCallback(((MainForm)Owner).DevComHandler.DoActionAbort), false, cmdList, true);

                            ((MainForm)Owner).DevComHandler.SetProgressCallback =
                                new DeviceCommunicationHandler.ProgressCallback(((MainForm)Owner).ProgressInfoCallback);
                            ((MainForm)Owner).DevComHandler.SetSequenceCallback =
                                new DeviceCommunicationHandler.SequenceCallback(((MainForm)Owner).StartSequenceCallback);

                            ((MainForm)Owner).DevComHandler.AddOnceSyncCmd(cmdSequence);
                        }
                    }
                    catch(Exception)
                    {
                        ((IAppInfo)Owner).SetState(LocalizationManager.GetString("StartMeasConversionError", ((IAppInfo)Owner).ResourceKey), System.Drawing.Color.Red);
                    }
                }
                else
                    ((IAppInfo)Owner).SetState(LocalizationManager.GetString("NoDeviceSelectedError", ((IAppInfo)Owner).ResourceKey), System.Drawing.Color.Red);
            }
            else
                ((IAppInfo)Owner).SetState(LocalizationManager.GetString("DevComHandlerInitializationError", ((IAppInfo)Owner).ResourceKey), System.Drawing.Color.Red);
        }

        /// <summary>
        /// Runs when the device-info sequence finishes. It first clears the handler's sequence
        /// callback so it no longer points at this form, then applies the OUTStrtDevInf state and
        /// has MainForm refresh its status bar without the flag it would pass as true.
        /// </summary>
        public void UpdateDeviceInfoSequenceCallback(SequenceResponseArgs args)
        {
            ((MainForm)Owner).DevComHandler.SetSequenceCallback = null;

            ControlStateManager.SetState("OUTStrtDevInf");

            ((MainForm)Owner).UpdateStatusBar(false);
        }

        #endregion

        #region Validation

        /// <summary>
        /// Only the time of day counts: anything above 60000 s gets an error, so 17:00:00 (61200 s)
        /// fails and 16:40:00 (60000 s) passes. e.Cancel is never set, so focus is not held; the
        /// error text is what AreSettingsValid checks.
        /// </summary>
        private void OnValidateMeasDuration(object sender, CancelEventArgs e)
        {
            try
            {
                if (_pickerMeasDuration.Value.TimeOfDay.TotalSeconds > 60000)
                    _errorProvider.SetError(_pickerMeasDuration, LocalizationManager.GetString("StartMeasDurationError", ((IAppInfo)Owner).ResourceKey));    
                else
                    _errorProvider.SetError(_pickerMeasDuration, string.Empty);
            }
            catch (System.Exception)
            {
                _errorProvider.SetError(_pickerMeasDuration, LocalizationManager.GetString("StartMeasDurationError", ((IAppInfo)Owner).ResourceKey));
            }
        }

        /// <summary>
        /// Empty or unparsable text throws in double.Parse and is flagged the same way as a value
        /// below MinThreshold. For example, with a MinThreshold of 0, "-3" is flagged in normal
        /// mode but accepted in extended start mode, which skips the minimum.
        /// </summary>
        private void OnValidateThreshold(object sender, CancelEventArgs e)
        {
            try
            {
                MeasurementConfiguration measConfig = ConfigManager.GetSection<MeasurementConfiguration>("MeasurementConfiguration"); 

                if ((double.Parse(_txtBxThreshold.Text, System.Globalization.NumberStyles.Any) < measConfig.MinThreshold) && !ManualExtendedStartMode)
                    _errorProvider.SetError(_txtBxThreshold, LocalizationManager.GetString("StartMeasThresholdError", ((IAppInfo)Owner).ResourceKey));
                else
                    _errorProvider.SetError(_txtBxThreshold, string.Empty);
            }
            catch (System.Exception)
            {
                _errorProvider.SetError(_txtBxThreshold, LocalizationManager.GetString("StartMeasThresholdError", ((IAppInfo)Owner).ResourceKey));
            }
        }

        /// <summary>
        /// Returns  value indicating whether the settings are valid
        /// </summary>
        /// <returns>TRUE if settings are valid, else FALSE</returns>
        private bool AreSettingsValid()
        {
            // True only when both error texts are empty. It checks no values itself, so it
            // reflects the last Validating run of each control, and a control that was never
            // validated counts as valid.
            return _errorProvider.GetError(_pickerMeasDuration).Length == 0 && _errorProvider.GetError(_txtBxThreshold).Length == 0;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the dialog is opened for deletion mode.
        /// </summary>
        /// <value><c>true</c> if dialog is opened for deleting; otherwise, <c>false</c>.</value>
        public bool DeleteMode
        {
            // Each flag getter masks its own bit. With _startingMode at 5 (bits 1 and 4),
            // DeleteMode and ManualExtendedStartMode are true and ManualDeleteMode is false.
            get
            {
                return (_startingMode & flagDelete) == flagDelete;
            }
            set
            {
                // The bit is toggled only when the requested value differs, so XOR acts as set or
                // clear. SetState runs on every assignment, even an unchanged one, so setting
                // DeleteMode again reapplies the INDel or OUTDel transitions.
                if (value != ((_startingMode & flagDelete) == flagDelete))
                    _startingMode ^= flagDelete;
                ControlStateManager.SetState(value ? "INDel" : "OUTDel");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog was opened manually, so that the user
        /// can affect about the deletion.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [manual delete mode]; otherwise, <c>false</c>.
        /// </value>
        public bool ManualDeleteMode
        {
            get
            {
                return (_startingMode & flagDeleteManually) == flagDeleteManually;
            }
            set
            {
                // The order of setting matters. Setting ManualDeleteMode while DeleteMode is on
                // changes no controls, and clearing DeleteMode later applies OUTDel, which leaves
                // the checkbox disabled.
                if (value != ((_startingMode & flagDeleteManually) == flagDeleteManually))
                    _startingMode ^= flagDeleteManually;
                if (!DeleteMode)        // only need to change UI, if DeleteMode = false!
                    ControlStateManager.SetState(value ? "INDelMan" : "OUTDelMan");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether dialog was opened in Manually Extended Mode, so that the user can enter a freetext command.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this dialog has been started by command; otherwise, <c>false</c>.
        /// </value>
        public bool ManualExtendedStartMode
        {
            get
            {
                return (_startingMode & flagByCommand) == flagByCommand;
            }
            set
            {
                if (value != ((_startingMode & flagByCommand) == flagByCommand))
                    _startingMode ^= flagByCommand;
                // This flag also relaxes the MinThreshold check in OnValidateThreshold and skips
                // the operation-mode query in UpdateDeviceInfo.
                ControlStateManager.SetState(value ? "INSpec" : "OUTSpec");
                // Manual deletion follows extended start in both directions. OnFormClosed relies
                // on this to clear both flags.
                ManualDeleteMode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [force date time sync].
        /// </summary>
        /// <value><c>true</c> if [force date time sync]; otherwise, <c>false</c>.</value>
        public bool ForceDateTimeSync
        {
            get
            {
                return (_startingMode & flagForceSystemTimeSync) == flagForceSystemTimeSync;
            }
            set
            {
                // No UI state: only StartMeasurement reads this flag, adding a date/time command
                // that carries the local system time.
                if (value != ((_startingMode & flagForceSystemTimeSync) == flagForceSystemTimeSync))
                    _startingMode ^= flagForceSystemTimeSync;
            }
        }

        /// <summary>
        /// Sets the value to en-/disable the _btnStart button
        /// </summary>
        /// <value><c>true</c> if [enable BTN start]; otherwise, <c>false</c>.</value>
        public bool EnableBtnStart
        {
            // Write-only; lets the owner enable or disable Start regardless of the validation
            // errors.
            set
            {
                _btnStart.Enabled = value;
            }
        }

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The error provider and tooltip are not child controls, so they are disposed through
            // components; base.Dispose handles the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Two-column table with labels in column 0 and inputs in column 1. Rows 0 to 4 hold
        /// comment, duration, threshold, delete and freetext; row 5 holds the info label, which
        /// spans both columns and takes the spare height; row 6 holds Start. This method also wires
        /// the Validating, KeyDown, Click, Load and FormClosed handlers used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartMeasurementForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._lblComment = new System.Windows.Forms.Label();
            this._lblMeasDuration = new System.Windows.Forms.Label();
            this._txtBxComment = new System.Windows.Forms.TextBox();
            this._pickerMeasDuration = new System.Windows.Forms.DateTimePicker();
            this._lblThreshold = new System.Windows.Forms.Label();
            this._txtBxThreshold = new Dorbevel.Controls.LimitedCharSetTextBox();
            this._chckBxDeleteData = new System.Windows.Forms.CheckBox();
            this._txtBxFreetextCmd = new System.Windows.Forms.TextBox();
            this._labelFreetextCmd = new System.Windows.Forms.Label();
            this._lblDeleteData = new System.Windows.Forms.Label();
            this._btnStart = new System.Windows.Forms.Button();
            this._lblInfo = new System.Windows.Forms.Label();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this._lblComment, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._lblMeasDuration, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._txtBxComment, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this._pickerMeasDuration, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this._lblThreshold, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this._txtBxThreshold, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this._chckBxDeleteData, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this._txtBxFreetextCmd, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this._labelFreetextCmd, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this._lblDeleteData, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this._btnStart, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this._lblInfo, 0, 5);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(634, 314);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // _lblComment
            // 
            this._lblComment.AutoSize = true;
            this._lblComment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblComment.Location = new System.Drawing.Point(3, 0);
            this._lblComment.Name = "_lblComment";
            this._lblComment.Size = new System.Drawing.Size(169, 35);
            this._lblComment.TabIndex = 3;
            this._lblComment.Text = "_lblComment";
            this._lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lblMeasDuration
            // 
            this._lblMeasDuration.AutoSize = true;
            this._lblMeasDuration.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblMeasDuration.Location = new System.Drawing.Point(3, 35);
            this._lblMeasDuration.Name = "_lblMeasDuration";
            this._lblMeasDuration.Size = new System.Drawing.Size(169, 35);
            this._lblMeasDuration.TabIndex = 4;
            this._lblMeasDuration.Text = "_lblMeasDuration";
            this._lblMeasDuration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _txtBxComment
            // 
            this._txtBxComment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._txtBxComment.Location = new System.Drawing.Point(178, 3);
            this._txtBxComment.MaxLength = 106;
            this._txtBxComment.Name = "_txtBxComment";
            this._txtBxComment.Size = new System.Drawing.Size(453, 29);
            this._txtBxComment.TabIndex = 0;
            this._txtBxComment.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownComment);
            // 
            // _pickerMeasDuration
            // 
            this._pickerMeasDuration.CustomFormat = "HH:mm:ss";
            this._pickerMeasDuration.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pickerMeasDuration.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this._pickerMeasDuration.Location = new System.Drawing.Point(178, 38);
            this._pickerMeasDuration.Name = "_pickerMeasDuration";
            this._pickerMeasDuration.ShowUpDown = true;
            this._pickerMeasDuration.Size = new System.Drawing.Size(453, 29);
            this._pickerMeasDuration.TabIndex = 5;
            this._pickerMeasDuration.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidateMeasDuration);
            this._pickerMeasDuration.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownDuration);
            // 
            // _lblThreshold
            // 
            this._lblThreshold.AutoSize = true;
            this._lblThreshold.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblThreshold.Location = new System.Drawing.Point(3, 70);
            this._lblThreshold.Name = "_lblThreshold";
            this._lblThreshold.Size = new System.Drawing.Size(169, 35);
            this._lblThreshold.TabIndex = 6;
            this._lblThreshold.Text = "_lblThreshold";
            this._lblThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _txtBxThreshold
            // 
            this._txtBxThreshold.CharacterSet = "-0123456789";
            this._txtBxThreshold.CheckDecimalSeparator = true;
            this._txtBxThreshold.Culture = new System.Globalization.CultureInfo("de-DE");
            this._txtBxThreshold.Dock = System.Windows.Forms.DockStyle.Fill;
            this._txtBxThreshold.Location = new System.Drawing.Point(178, 73);
            this._txtBxThreshold.Name = "_txtBxThreshold";
            this._txtBxThreshold.Size = new System.Drawing.Size(453, 29);
            this._txtBxThreshold.TabIndex = 10;
            this._txtBxThreshold.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidateThreshold);
            // 
            // _chckBxDeleteData
            // 
            this._chckBxDeleteData.AutoSize = true;
            this._chckBxDeleteData.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chckBxDeleteData.Enabled = false;
            this._chckBxDeleteData.Location = new System.Drawing.Point(178, 108);
            this._chckBxDeleteData.Name = "_chckBxDeleteData";
            this._chckBxDeleteData.Size = new System.Drawing.Size(453, 18);
            this._chckBxDeleteData.TabIndex = 13;
            this._chckBxDeleteData.UseVisualStyleBackColor = true;
            // 
            // _txtBxFreetextCmd
            // 
            this._txtBxFreetextCmd.Dock = System.Windows.Forms.DockStyle.Fill;
            this._txtBxFreetextCmd.Location = new System.Drawing.Point(178, 132);
            this._txtBxFreetextCmd.Name = "_txtBxFreetextCmd";
            this._txtBxFreetextCmd.Size = new System.Drawing.Size(453, 29);
            this._txtBxFreetextCmd.TabIndex = 14;
            this._txtBxFreetextCmd.Visible = false;
            // 
            // _labelFreetextCmd
            // 
            this._labelFreetextCmd.AutoSize = true;
            this._labelFreetextCmd.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelFreetextCmd.Location = new System.Drawing.Point(3, 129);
            this._labelFreetextCmd.Name = "_labelFreetextCmd";
            this._labelFreetextCmd.Size = new System.Drawing.Size(169, 35);
            this._labelFreetextCmd.TabIndex = 12;
            this._labelFreetextCmd.Text = "_labelFreetextCmd";
            this._labelFreetextCmd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._labelFreetextCmd.Visible = false;
            // 
            // _lblDeleteData
            // 
            this._lblDeleteData.AutoSize = true;
            this._lblDeleteData.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblDeleteData.Enabled = false;
            this._lblDeleteData.Location = new System.Drawing.Point(3, 105);
            this._lblDeleteData.Name = "_lblDeleteData";
            this._lblDeleteData.Size = new System.Drawing.Size(169, 24);
            this._lblDeleteData.TabIndex = 11;
            this._lblDeleteData.Text = "_lblDeleteData";
            this._lblDeleteData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _btnStart
            // 
            this._btnStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnStart.AutoSize = true;
            this._btnStart.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._btnStart.Image = ((System.Drawing.Image)(resources.GetObject("_btnStart.Image")));
            this._btnStart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnStart.Location = new System.Drawing.Point(507, 273);
            this._btnStart.Name = "_btnStart";
            this._btnStart.Size = new System.Drawing.Size(124, 38);
            this._btnStart.TabIndex = 2;
            this._btnStart.Text = "_btnStart";
            this._btnStart.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnStart.UseVisualStyleBackColor = true;
            this._btnStart.Click += new System.EventHandler(this.OnClickStart);
            // 
            // _lblInfo
            // 
            this._lblInfo.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this._lblInfo, 2);
            this._lblInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblInfo.ForeColor = System.Drawing.Color.Red;
            this._lblInfo.Location = new System.Drawing.Point(3, 164);
            this._lblInfo.MaximumSize = new System.Drawing.Size(640, 0);
            this._lblInfo.Name = "_lblInfo";
            this._lblInfo.Size = new System.Drawing.Size(628, 106);
            this._lblInfo.TabIndex = 15;
            this._lblInfo.Text = "_lblInfo";
            this._lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._lblInfo.Visible = false;
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // StartMeasurementForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(634, 314);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(6);
            this.MinimumSize = new System.Drawing.Size(650, 350);
            this.Name = "StartMeasurementForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "StartMeasurementForm";
            this.Load += new System.EventHandler(this.OnLoad);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The transition delegates in CreateControlTransitions read these fields only when they
        /// run, so they must be assigned by InitializeComponent first.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button _btnStart;
        private System.Windows.Forms.Label _lblComment;
        private System.Windows.Forms.Label _lblMeasDuration;
        private System.Windows.Forms.TextBox _txtBxComment;
        private System.Windows.Forms.DateTimePicker _pickerMeasDuration;
        private System.Windows.Forms.Label _lblThreshold;
        private System.Windows.Forms.ErrorProvider _errorProvider;
        /// <summary>
        /// Its text is parsed in both OnValidateThreshold and StartMeasurement.
        /// </summary>
        private Dorbevel.Controls.LimitedCharSetTextBox _txtBxThreshold;
        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.Label _lblDeleteData;
        private System.Windows.Forms.Label _labelFreetextCmd;
        /// <summary>
        /// Starts disabled in the designer; only the INDelMan transition enables it.
        /// </summary>
        private System.Windows.Forms.CheckBox _chckBxDeleteData;
        private System.Windows.Forms.TextBox _txtBxFreetextCmd;
        private System.Windows.Forms.Label _lblInfo;

        #endregion
    }
}
