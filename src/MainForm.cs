/*
 * Builds the application's main window and routes user actions and device responses through it.
 * The navigation buttons open the selection, start, read and configuration dialogs, load saved
 * files or cycle the tab pages. The response callbacks of the shared static
 * DeviceCommunicationHandler update the status panel, the countdown timer and the data views.
 * Button enablement follows named states that the constructor registers with ControlStateManager,
 * while the bool stored in the Tag of Start and Read switches each of those buttons between its
 * action and an abort. Loaded data goes into DeviceDataManager, settings come from ConfigManager
 * sections, and the measurement events file is named on start or read-out and unnamed when the
 * countdown stops.
 */
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;

using Dorbevel.Controls;
using Dorbevel.Logger.Communication;
using Dorbevel.Logger.Objects;

namespace eTuber
{
    /// <summary>
    /// Main form of the application.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form, IAppInfo
    {
        /// <summary>
        /// Container for designer components; the tooltip is the only component created with it in
        /// InitializeComponent, so Dispose frees the tooltip through this container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel _tableLayoutMain;
        /// <summary>
        /// Status panel for the state text, its colour, battery, storage and logger state. The
        /// constructor and a FileLogger selection set battery and storage to NaN.
        /// </summary>
        private eTuber.Controls.CurrentStateCtrl _crntState;
        private GroupBox _grpBoxStatus;
        /// <summary>
        /// Its Tag holds the bool exposed as IsSelectingALogger; OnLoad stores false, and the INSel
        /// and OUTSel transitions toggle it.
        /// </summary>
        private Button _btnSelect;
        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// Its Tag holds the bool behind IsMeasuring: false means a click opens the start dialog,
        /// true means a click sends a stop command to the logger.
        /// </summary>
        private Button _btnStart;
        /// <summary>
        /// Its Tag holds the bool behind IsReading: false means a click opens the read dialog, true
        /// means a click only requests an abort of the running read-out.
        /// </summary>
        private Button _btnRead;
        private Button _btnConfig;
        private Button _btnView;
        /// <summary>
        /// Pages are addressed by index from code: 0 graphic, 1 statistics, 2 table, 3 RSSI, 4
        /// online. OnClickView, OnSelectedIndexChanged and the OUTMeas, OUTRead and InOnline
        /// transitions depend on this order and on there being five pages.
        /// </summary>
        private HeadlessTabControl _tabCtrlMain;
        private TabPage _tabPageGraphic;
        private TabPage _tabPageStatistics;
        private StatusStrip statusStrip1;
        /// <summary>
        /// Hidden unless a progress report carries a positive current value and a positive maximum;
        /// see ProgressInfoCallback and UpdateStatusBar.
        /// </summary>
        private ToolStripProgressBar _statusStripProgressBar;
        private TabPage _tabPageTable;
        private Button _btnOpen;
        /// <summary>
        /// Hidden by the designer. Only the InMeasEv transition shows it, and only if iteration
        /// events are enabled in the measurement configuration.
        /// </summary>
        private Button _btnIteration;
        /// <summary>
        /// Hidden by the designer like the iteration button; InMeasEv shows it when timemarker
        /// events are enabled, OutMeasEv hides it again.
        /// </summary>
        private Button _btnTimemarker;
        private TabPage _tabPageRssi;
        private TabPage _tabPageOnline;
        /// <summary>
        /// Set again in Localize and in the IsReading and IsMeasuring setters, so the tooltips
        /// follow the current culture and the button mode.
        /// </summary>
        private ToolTip _toolTip;

        /// <summary>
        /// ResourceKey of the application form
        /// </summary>
        private Pair<String, System.Reflection.Assembly> _resKey = new Pair<String, System.Reflection.Assembly>("eTuber.AppStrings", typeof(AppStrings).Assembly);
        /// <summary>
        /// App.Config directory of "eTuber"
        /// </summary>
        private String _dirMain = String.Empty;
        /// <summary>
        /// Standard directory for saving of read out measurements
        /// </summary>
        private String _dirLoggerData = String.Empty;

        /// <summary>
        /// Timer for measurement countdown on form and logger
        /// </summary>
        private System.Timers.Timer _measCountdownTimer = new System.Timers.Timer();
        /// <summary>
        /// Measurement end time
        /// </summary>
        private DateTime _measurementEnd = DateTime.MinValue;
        /// <summary>
        /// The manual measurement events
        /// </summary>
        private ManualMeasurementEventsFile _measurementEvents = new ManualMeasurementEventsFile(String.Empty);

        /// <summary>
        /// Main communication instance for communicating with the load logger
        /// </summary>
        private static DeviceCommunicationHandler _devComHandler = new DeviceCommunicationHandler();
        /// <summary>
        /// Logger selection form
        /// </summary>
        private LoggerListForm _loggerListForm = new LoggerListForm();
        /// <summary>
        /// Form for reading out measurements
        /// </summary>
        private ReadMeasRowsForm _readMeasForm = new ReadMeasRowsForm();
        /// <summary>
        /// Form for starting a measurement
        /// </summary>
        private StartMeasurementForm _startMeasForm = new StartMeasurementForm();
        /// <summary>
        /// Window for showing all measurement data as a graph
        /// </summary>
        private LoggerGraphicCtrl _loggerGraphic = new LoggerGraphicCtrl();
        /// <summary>
        /// Window for showing statistical data about all measurements
        /// </summary>
        private LoggerStatisticsCtrl _loggerStatistics = new LoggerStatisticsCtrl();
        /// <summary>
        /// Window for showing all measurements in a table
        /// </summary>
        private LoggerTableCtrl _loggerTable = new LoggerTableCtrl();
        /// <summary>
        /// Window for showing the RSSI characteristic of a load logger
        /// </summary>
        private RssiCtrl _rssi = new RssiCtrl();
        /// <summary>
        /// Window for the online view of a load logger
        /// </summary>
        private OnlineCtrl _online = new OnlineCtrl();
        /// <summary>
        /// Used to decide if the application needs an exit. Mustn't be true if not canceled in app closing event.
        /// </summary>
        private bool exitApp = false;

        /// <summary>
        /// Constructor of the MainForm
        /// </summary>
        public MainForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Create the app.config directories if not exist and
            // scatter the special path strings to corresponding class members.
            CreateDirectoriesAndScatterPaths();

            //
            // Construct control states
            //
            CreateControlStates();
            // Create all transitions
            CreateControlTransitions();

            //
            // Hook up queued worker state info event
            //
            _devComHandler.QueuedWorker.ThreadStateInfo += new QueuedWorkerThread<QueuedWorkerItem>.ThreadStateInfoHandler(ThreadStateWorkerCallback);

            //
            // Create timer for measurement countdown
            //

            _measCountdownTimer.Interval = 1000;
            // The timer is only configured here and is not started; RunMeasCountdown starts and
            // stops it. With a 1000 ms interval the countdown text on the status panel is
            // refreshed about once per second.
            _measCountdownTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnMeasCountdownTimer);

            //
            // Restore window bounds from configuration
            //
            // The bounds are applied after InitializeComponent, because the designer's ClientSize
            // would otherwise override them. OnFormClosed writes them back.
            eTuber.Configuration.MainFormConfiguration configSection = ConfigManager.GetSection<eTuber.Configuration.MainFormConfiguration>("MainForm");
            this.Bounds = configSection.WindowBounds;

            // info panel reset
            _crntState.BatteryState = Single.NaN;
            // NaN is the value this form uses for no reading yet. AkkuLevelCallback and
            // OperationModeCallback later store device values, and selecting a FileLogger sets
            // both back to NaN.
            _crntState.StorageState = Single.NaN;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on the Dispose() path; on the finalizer path
            // (disposing false) only the base class cleanup runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call runs in both cases and disposes the form's child controls.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds a three-row, two-column layout: row 0 (130 px) holds the status group across both
        /// columns, row 1 takes the remaining height with the button column left and the tab
        /// control right, and row 2 (20 px) holds the status strip. All click, tab and form
        /// lifecycle handlers are connected here, so the callbacks further down depend on these
        /// assignments.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this._tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
            this._grpBoxStatus = new System.Windows.Forms.GroupBox();
            this._crntState = new eTuber.Controls.CurrentStateCtrl();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this._statusStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this._btnSelect = new System.Windows.Forms.Button();
            this._btnStart = new System.Windows.Forms.Button();
            this._btnRead = new System.Windows.Forms.Button();
            this._btnView = new System.Windows.Forms.Button();
            this._btnOpen = new System.Windows.Forms.Button();
            this._btnConfig = new System.Windows.Forms.Button();
            this._btnIteration = new System.Windows.Forms.Button();
            this._btnTimemarker = new System.Windows.Forms.Button();
            this._tabCtrlMain = new Dorbevel.Controls.HeadlessTabControl();
            this._tabPageGraphic = new System.Windows.Forms.TabPage();
            this._tabPageStatistics = new System.Windows.Forms.TabPage();
            this._tabPageTable = new System.Windows.Forms.TabPage();
            this._tabPageRssi = new System.Windows.Forms.TabPage();
            this._tabPageOnline = new System.Windows.Forms.TabPage();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._tableLayoutMain.SuspendLayout();
            this._grpBoxStatus.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this._tabCtrlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutMain
            // 
            this._tableLayoutMain.ColumnCount = 2;
            this._tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutMain.Controls.Add(this._grpBoxStatus, 0, 0);
            this._tableLayoutMain.Controls.Add(this.statusStrip1, 0, 2);
            this._tableLayoutMain.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this._tableLayoutMain.Controls.Add(this._tabCtrlMain, 1, 1);
            this._tableLayoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutMain.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutMain.Name = "_tableLayoutMain";
            this._tableLayoutMain.RowCount = 3;
            this._tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this._tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutMain.Size = new System.Drawing.Size(784, 814);
            this._tableLayoutMain.TabIndex = 0;
            // 
            // _grpBoxStatus
            // 
            this._grpBoxStatus.BackColor = System.Drawing.SystemColors.Control;
            this._tableLayoutMain.SetColumnSpan(this._grpBoxStatus, 2);
            this._grpBoxStatus.Controls.Add(this._crntState);
            this._grpBoxStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpBoxStatus.Location = new System.Drawing.Point(3, 3);
            this._grpBoxStatus.Name = "_grpBoxStatus";
            this._grpBoxStatus.Size = new System.Drawing.Size(778, 124);
            this._grpBoxStatus.TabIndex = 1;
            this._grpBoxStatus.TabStop = false;
            this._grpBoxStatus.Text = "_grpBoxStatus";
            // 
            // _crntState
            // 
            this._crntState.Dock = System.Windows.Forms.DockStyle.Fill;
            this._crntState.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._crntState.Location = new System.Drawing.Point(3, 25);
            this._crntState.Margin = new System.Windows.Forms.Padding(6);
            this._crntState.Name = "_crntState";
            this._crntState.Size = new System.Drawing.Size(772, 96);
            this._crntState.TabIndex = 0;
            // 
            // statusStrip1
            // 
            this._tableLayoutMain.SetColumnSpan(this.statusStrip1, 2);
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._statusStripProgressBar});
            this.statusStrip1.Location = new System.Drawing.Point(0, 794);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(784, 20);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // _statusStripProgressBar
            // 
            this._statusStripProgressBar.Name = "_statusStripProgressBar";
            this._statusStripProgressBar.Size = new System.Drawing.Size(700, 14);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this._btnSelect);
            this.flowLayoutPanel1.Controls.Add(this._btnStart);
            this.flowLayoutPanel1.Controls.Add(this._btnRead);
            this.flowLayoutPanel1.Controls.Add(this._btnView);
            this.flowLayoutPanel1.Controls.Add(this._btnOpen);
            this.flowLayoutPanel1.Controls.Add(this._btnConfig);
            this.flowLayoutPanel1.Controls.Add(this._btnIteration);
            this.flowLayoutPanel1.Controls.Add(this._btnTimemarker);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 133);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(228, 658);
            this.flowLayoutPanel1.TabIndex = 3;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // _btnSelect
            // 
            this._btnSelect.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._btnSelect.Image = ((System.Drawing.Image)(resources.GetObject("_btnSelect.Image")));
            this._btnSelect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnSelect.Location = new System.Drawing.Point(3, 3);
            this._btnSelect.Name = "_btnSelect";
            this._btnSelect.Size = new System.Drawing.Size(222, 74);
            this._btnSelect.TabIndex = 1;
            this._btnSelect.Text = "_btnSelect";
            this._btnSelect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnSelect.UseVisualStyleBackColor = true;
            this._btnSelect.Click += new System.EventHandler(this.OnClickSelect);
            // 
            // _btnStart
            // 
            this._btnStart.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._btnStart.Image = global::eTuber.Properties.Resources.Start_64x64;
            this._btnStart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnStart.Location = new System.Drawing.Point(3, 83);
            this._btnStart.Name = "_btnStart";
            this._btnStart.Size = new System.Drawing.Size(222, 74);
            this._btnStart.TabIndex = 2;
            this._btnStart.Text = "_btnStart";
            this._btnStart.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnStart.UseVisualStyleBackColor = true;
            this._btnStart.Click += new System.EventHandler(this.OnClickStart);
            // 
            // _btnRead
            // 
            this._btnRead.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._btnRead.Image = global::eTuber.Properties.Resources.Read_64x64;
            this._btnRead.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnRead.Location = new System.Drawing.Point(3, 163);
            this._btnRead.Name = "_btnRead";
            this._btnRead.Size = new System.Drawing.Size(222, 74);
            this._btnRead.TabIndex = 3;
            this._btnRead.Text = "_btnRead";
            this._btnRead.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnRead.UseVisualStyleBackColor = true;
            this._btnRead.Click += new System.EventHandler(this.OnClickRead);
            // 
            // _btnView
            // 
            this._btnView.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._btnView.Image = ((System.Drawing.Image)(resources.GetObject("_btnView.Image")));
            this._btnView.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnView.Location = new System.Drawing.Point(3, 243);
            this._btnView.Name = "_btnView";
            this._btnView.Size = new System.Drawing.Size(222, 74);
            this._btnView.TabIndex = 4;
            this._btnView.Text = "_btnView";
            this._btnView.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnView.UseVisualStyleBackColor = true;
            this._btnView.Click += new System.EventHandler(this.OnClickView);
            // 
            // _btnOpen
            // 
            this._btnOpen.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._btnOpen.Image = ((System.Drawing.Image)(resources.GetObject("_btnOpen.Image")));
            this._btnOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnOpen.Location = new System.Drawing.Point(3, 323);
            this._btnOpen.Name = "_btnOpen";
            this._btnOpen.Size = new System.Drawing.Size(222, 74);
            this._btnOpen.TabIndex = 5;
            this._btnOpen.Text = "_btnOpen";
            this._btnOpen.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnOpen.UseVisualStyleBackColor = true;
            this._btnOpen.Click += new System.EventHandler(this.OnClickOpen);
            // 
            // _btnConfig
            // 
            this._btnConfig.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._btnConfig.Image = ((System.Drawing.Image)(resources.GetObject("_btnConfig.Image")));
            this._btnConfig.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnConfig.Location = new System.Drawing.Point(3, 403);
            this._btnConfig.Name = "_btnConfig";
            this._btnConfig.Size = new System.Drawing.Size(222, 74);
            this._btnConfig.TabIndex = 6;
            this._btnConfig.Text = "_btnConfig";
            this._btnConfig.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnConfig.UseVisualStyleBackColor = true;
            this._btnConfig.Click += new System.EventHandler(this.OnClickConfig);
            // 
            // _btnIteration
            // 
            this._btnIteration.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._btnIteration.Image = ((System.Drawing.Image)(resources.GetObject("_btnIteration.Image")));
            this._btnIteration.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnIteration.Location = new System.Drawing.Point(3, 483);
            this._btnIteration.Name = "_btnIteration";
            this._btnIteration.Size = new System.Drawing.Size(222, 74);
            this._btnIteration.TabIndex = 7;
            this._btnIteration.Text = "_btnIteration";
            this._btnIteration.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnIteration.UseVisualStyleBackColor = true;
            this._btnIteration.Visible = false;
            this._btnIteration.Click += new System.EventHandler(this.OnClickIteration);
            // 
            // _btnTimemarker
            // 
            this._btnTimemarker.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._btnTimemarker.Image = ((System.Drawing.Image)(resources.GetObject("_btnTimemarker.Image")));
            this._btnTimemarker.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnTimemarker.Location = new System.Drawing.Point(3, 563);
            this._btnTimemarker.Name = "_btnTimemarker";
            this._btnTimemarker.Size = new System.Drawing.Size(222, 74);
            this._btnTimemarker.TabIndex = 8;
            this._btnTimemarker.Text = "_btnTimemarker";
            this._btnTimemarker.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnTimemarker.UseVisualStyleBackColor = true;
            this._btnTimemarker.Visible = false;
            this._btnTimemarker.Click += new System.EventHandler(this.OnClickTimemarker);
            // 
            // _tabCtrlMain
            // 
            this._tabCtrlMain.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this._tabCtrlMain.Controls.Add(this._tabPageGraphic);
            this._tabCtrlMain.Controls.Add(this._tabPageStatistics);
            this._tabCtrlMain.Controls.Add(this._tabPageTable);
            this._tabCtrlMain.Controls.Add(this._tabPageRssi);
            this._tabCtrlMain.Controls.Add(this._tabPageOnline);
            this._tabCtrlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabCtrlMain.Location = new System.Drawing.Point(237, 133);
            this._tabCtrlMain.Name = "_tabCtrlMain";
            this._tabCtrlMain.SelectedIndex = 0;
            this._tabCtrlMain.Size = new System.Drawing.Size(544, 658);
            this._tabCtrlMain.TabIndex = 4;
            this._tabCtrlMain.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            // 
            // _tabPageGraphic
            // 
            this._tabPageGraphic.Location = new System.Drawing.Point(4, 4);
            this._tabPageGraphic.Name = "_tabPageGraphic";
            this._tabPageGraphic.Padding = new System.Windows.Forms.Padding(3);
            this._tabPageGraphic.Size = new System.Drawing.Size(536, 621);
            this._tabPageGraphic.TabIndex = 0;
            this._tabPageGraphic.UseVisualStyleBackColor = true;
            // 
            // _tabPageStatistics
            // 
            this._tabPageStatistics.Location = new System.Drawing.Point(4, 4);
            this._tabPageStatistics.Name = "_tabPageStatistics";
            this._tabPageStatistics.Padding = new System.Windows.Forms.Padding(3);
            this._tabPageStatistics.Size = new System.Drawing.Size(536, 621);
            this._tabPageStatistics.TabIndex = 1;
            this._tabPageStatistics.UseVisualStyleBackColor = true;
            this._tabPageStatistics.Enter += new System.EventHandler(this.OnEnterTabStatistics);
            // 
            // _tabPageTable
            // 
            this._tabPageTable.Location = new System.Drawing.Point(4, 4);
            this._tabPageTable.Name = "_tabPageTable";
            this._tabPageTable.Padding = new System.Windows.Forms.Padding(3);
            this._tabPageTable.Size = new System.Drawing.Size(536, 621);
            this._tabPageTable.TabIndex = 2;
            this._tabPageTable.UseVisualStyleBackColor = true;
            // 
            // _tabPageRssi
            // 
            this._tabPageRssi.Location = new System.Drawing.Point(4, 4);
            this._tabPageRssi.Name = "_tabPageRssi";
            this._tabPageRssi.Padding = new System.Windows.Forms.Padding(3);
            this._tabPageRssi.Size = new System.Drawing.Size(536, 621);
            this._tabPageRssi.TabIndex = 3;
            this._tabPageRssi.UseVisualStyleBackColor = true;
            // 
            // _tabPageOnline
            // 
            this._tabPageOnline.Location = new System.Drawing.Point(4, 4);
            this._tabPageOnline.Name = "_tabPageOnline";
            this._tabPageOnline.Padding = new System.Windows.Forms.Padding(3);
            this._tabPageOnline.Size = new System.Drawing.Size(536, 621);
            this._tabPageOnline.TabIndex = 4;
            this._tabPageOnline.UseVisualStyleBackColor = true;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 814);
            this.Controls.Add(this._tableLayoutMain);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(6);
            this.MinimumSize = new System.Drawing.Size(800, 700);
            this.Name = "MainForm";
            this.Text = "eTuber";
            this.Load += new System.EventHandler(this.OnLoad);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this._tableLayoutMain.ResumeLayout(false);
            this._tableLayoutMain.PerformLayout();
            this._grpBoxStatus.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this._tabCtrlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Callback for form load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoad(object sender, System.EventArgs e)
        {
            // Runs before the Start and Read Tags are set below, so both Tags are still null and
            // Localize picks the idle texts and tooltips for those buttons.
            Localize();

            // embed the views into the tab pages
            _loggerGraphic.Dock = DockStyle.Fill;
            // Each view is created by its field initializer and only placed into its tab page
            // here. The view fills its page, and the page order from InitializeComponent is the
            // index order used by the navigation code.
            _tabPageGraphic.Controls.Add(_loggerGraphic);
            _loggerStatistics.Dock = DockStyle.Fill;
            _tabPageStatistics.Controls.Add(_loggerStatistics);
            _loggerTable.Dock = DockStyle.Fill;
            _tabPageTable.Controls.Add(_loggerTable);
            _rssi.Dock = DockStyle.Fill;
            _tabPageRssi.Controls.Add(_rssi);
            _online.Dock = DockStyle.Fill;
            _tabPageOnline.Controls.Add(_online);

            // initial button states
            _btnRead.Tag = false;
            _btnStart.Tag = false;
            _btnSelect.Tag = false;

            // select the bluetooth radio
            eTuber.Configuration.BluetoothConfiguration configSection = ConfigManager.GetSection<eTuber.Configuration.BluetoothConfiguration>("Bluetooth");
            // The primary radio takes precedence; a named radio is selected only if primary use is
            // off and a name is configured. With neither setting, no radio is selected here. Both
            // calls request connectable mode.
            if (configSection.UsePrimaryRadio)
            {
                BTRadioManager.Instance.SelectPrimaryRadio(InTheHand.Net.Bluetooth.RadioMode.Connectable);
            }
            else if (!String.IsNullOrEmpty(configSection.RadioName))
            {
                BTRadioManager.Instance.SelectRadio(configSection.RadioName, InTheHand.Net.Bluetooth.RadioMode.Connectable);
            }
        }

        /// <summary>
        /// Create the app.config directories if not exist and scatter the special path strings to corresponding class members.
        /// </summary>
        private void CreateDirectoriesAndScatterPaths()
        {
            // Called from the constructor before the events file is used, because
            // _measurementEvents needs _dirLoggerData as its FilePath.
            eTuber.Configuration.LoggerDataConfiguration configSection = ConfigManager.GetSection<eTuber.Configuration.LoggerDataConfiguration>("LoggerData");
            
            // An empty StdSavePath means no save path has been configured yet; this flag selects
            // the default path and triggers writing it back to the configuration.
            bool saveDataDefaultPath = configSection.StdSavePath.Length == 0;

            // With a Personal folder D and a ProgramName string P, the main directory is D\P and
            // the default data directory is D\P\ followed by the DirLoggerData string.
            _dirMain = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + LocalizationManager.GetString("ProgramName", _resKey);
            _dirLoggerData = saveDataDefaultPath ? _dirMain + "\\" + LocalizationManager.GetString("DirLoggerData", _resKey) : configSection.StdSavePath;
            // Only the directory is known here; the events file name is set later by
            // StartMeasurementCallback or ReadOutCallback and cleared when the countdown stops.
            _measurementEvents.FilePath = _dirLoggerData;

            // Both directories are created on demand. Any exception from
            // Directory.CreateDirectory, for example for a configured path that cannot be created,
            // is not caught and leaves the constructor.
            if (!Directory.Exists(_dirMain))
            {
                Directory.CreateDirectory(_dirMain);
            }
            // The data directory may be a configured path outside the main directory, so it is
            // checked and created separately.
            if (!Directory.Exists(_dirLoggerData))
            {
                Directory.CreateDirectory(_dirLoggerData);
            }

            // write back the default values into configuration file
            if (saveDataDefaultPath)
            {
                // set new default values
                configSection.StdSavePath = _dirLoggerData;
                // write back to file
                ConfigManager.Save();
            }
        }

        /// <summary>
        /// Localize all static texts of the form
        /// </summary>
        public void Localize()
        {
            // _resKey is set by its field initializer, so this guard only throws if ResourceKey is
            // changed to return null.
            if (ResourceKey == null)
            {
                throw (new ArgumentNullException("ResourceKey"));
            }

            // The MainFormCaption format receives the program name as its first argument and the
            // logger name as its second; without a selected logger the DefaultLoggerName string
            // stands in.
            if (_devComHandler.CurrentlySelectedLogger != null)
            {
                Text = String.Format(LocalizationManager.GetString("MainFormCaption", ResourceKey),
                                      LocalizationManager.GetString("ProgramName", ResourceKey),
                                      _devComHandler.CurrentlySelectedLogger.DeviceName);
            }
            else
            {
                Text = String.Format(LocalizationManager.GetString("MainFormCaption", ResourceKey),
                                      LocalizationManager.GetString("ProgramName", ResourceKey),
                                      LocalizationManager.GetString("DefaultLoggerName", ResourceKey));
            }

            // GroupBox texts
            _grpBoxStatus.Text = LocalizationManager.GetString("MainFormInfoBox", ResourceKey);

            // Control Buttons
            _btnSelect.Text = LocalizationManager.GetString("NaviBtnSelect", ResourceKey);
            // Select, Settings, View and Open have fixed texts; Start and Read are handled below
            // because their text depends on the mode held in the Tag.
            _btnConfig.Text = LocalizationManager.GetString("NaviBtnSettings", ResourceKey);
            _btnView.Text = LocalizationManager.GetString("NaviBtnView", ResourceKey);
            _btnOpen.Text = LocalizationManager.GetString("NaviBtnOpen", ResourceKey);

            // Tooltips
            _toolTip.SetToolTip(this._btnIteration, LocalizationManager.GetString("NaviBtnIterationTooltip", ResourceKey));
            _toolTip.SetToolTip(this._btnOpen, LocalizationManager.GetString("NaviBtnOpenTooltip", ResourceKey));
            _toolTip.SetToolTip(this._btnSelect, LocalizationManager.GetString("NaviBtnSelectTooltip", ResourceKey));
            _toolTip.SetToolTip(this._btnConfig, LocalizationManager.GetString("NaviBtnSettingsTooltip", ResourceKey));
            _toolTip.SetToolTip(this._btnTimemarker, LocalizationManager.GetString("NaviBtnTimemarkerTooltip", ResourceKey));
            _toolTip.SetToolTip(this._btnView, LocalizationManager.GetString("NaviBtnViewTooltip", ResourceKey));

            // A true Tag means a read-out is running, so the abort variant (Read2) is shown; a
            // false or null Tag shows the start variant (Read1). The IsReading setter picks the
            // same strings, so a culture change keeps the button in its current mode.
            if (_btnRead.Tag != null && ((bool)_btnRead.Tag))
            {
                _btnRead.Text = LocalizationManager.GetString("NaviBtnRead2", ResourceKey);
                _toolTip.SetToolTip(this._btnRead, LocalizationManager.GetString("NaviBtnRead2Tooltip", ResourceKey));
            }
            else
            {
                _btnRead.Text = LocalizationManager.GetString("NaviBtnRead1", ResourceKey);
                _toolTip.SetToolTip(this._btnRead, LocalizationManager.GetString("NaviBtnRead1Tooltip", ResourceKey));
            }

            // Same rule for the Start button: a true Tag shows the stop variant (Start2), anything
            // else the start variant (Start1), matching the IsMeasuring setter.
            if (_btnStart.Tag != null && ((bool)_btnStart.Tag))
            {
                _btnStart.Text = LocalizationManager.GetString("NaviBtnStart2", ResourceKey);
                _toolTip.SetToolTip(this._btnStart, LocalizationManager.GetString("NaviBtnStart2Tooltip", ResourceKey));
            }
            else
            {
                _btnStart.Text = LocalizationManager.GetString("NaviBtnStart1", ResourceKey);
                _toolTip.SetToolTip(this._btnStart, LocalizationManager.GetString("NaviBtnStart1Tooltip", ResourceKey));
            }
        }

        /// <summary>
        /// Create states of the visual controls
        /// </summary>
        private void CreateControlStates()
        {
            // State names are compared as given, so AddTransition and every SetState call must use
            // exactly these spellings, including the mixed case of InMeasEv, OutMeasEv and
            // InOnline.
            ControlStateManager.AddState("INMeas");
            ControlStateManager.AddState("OUTMeas");

            ControlStateManager.AddState("INRead");
            ControlStateManager.AddState("OUTRead");

            ControlStateManager.AddState("INSel");
            ControlStateManager.AddState("OUTSel");

            ControlStateManager.AddState("InMeasEv");
            ControlStateManager.AddState("OutMeasEv");

            ControlStateManager.AddState("INDisco");
            ControlStateManager.AddState("OUTDisco");

            ControlStateManager.AddState("INStrtDevInf");
            ControlStateManager.AddState("OUTStrtDevInf");

            ControlStateManager.AddState("INReadDevInf");
            ControlStateManager.AddState("OUTReadDevInf");

            ControlStateManager.AddState("INReadRows");
            ControlStateManager.AddState("OUTReadRows");

            // InOnline has no OUT partner; the online page is left when OUTMeas or OUTRead selects
            // page 0.
            ControlStateManager.AddState("InOnline");
        }

        /// <summary>
        /// Create transitions for the visual controls
        /// </summary>
        private void CreateControlTransitions()
        {
            // Every transition is a single delegate making one change, and a state may collect
            // several. INMeas disables everything except Start, which stays enabled because
            // IsMeasuring turns it into the stop button.
            ControlStateManager.AddTransition("INMeas", new MethodInvoker(delegate()
            {
                _btnSelect.Enabled = false;
            }));
            ControlStateManager.AddTransition("INMeas", new MethodInvoker(delegate()
            {
                _btnStart.Enabled = true;
            }));
            ControlStateManager.AddTransition("INMeas", new MethodInvoker(delegate()
            {
                _btnRead.Enabled = false;
            }));
            ControlStateManager.AddTransition("INMeas", new MethodInvoker(delegate()
            {
                _btnView.Enabled = false;
            }));
            ControlStateManager.AddTransition("INMeas", new MethodInvoker(delegate()
            {
                _btnConfig.Enabled = false;
            }));
            ControlStateManager.AddTransition("INMeas", new MethodInvoker(delegate()
            {
                _btnOpen.Enabled = false;
            }));
            ControlStateManager.AddTransition("INMeas", new MethodInvoker(delegate()
            {
                // Setting IsMeasuring swaps the Start button's image, text and tooltip to the stop
                // variant and makes OnClickStart send a stop command on the next click.
                IsMeasuring = true;
            }));

            ControlStateManager.AddTransition("OUTMeas", new MethodInvoker(delegate()
            {
                _btnSelect.Enabled = true;
            }));
            ControlStateManager.AddTransition("OUTMeas", new MethodInvoker(delegate()
            {
                _btnRead.Enabled = true;
            }));
            ControlStateManager.AddTransition("OUTMeas", new MethodInvoker(delegate()
            {
                _btnView.Enabled = true;
            }));
            ControlStateManager.AddTransition("OUTMeas", new MethodInvoker(delegate()
            {
                _btnConfig.Enabled = true;
            }));
            ControlStateManager.AddTransition("OUTMeas", new MethodInvoker(delegate()
            {
                _btnOpen.Enabled = true;
            }));
            ControlStateManager.AddTransition("OUTMeas", new MethodInvoker(delegate()
            {
                // Selecting page 0 also raises SelectedIndexChanged, which for an iWrap logger
                // stops the RSSI and online polling.
                _tabCtrlMain.SelectedIndex = 0;
            }));
            // Resetting IsMeasuring returns the Start button to its start image and text, so the
            // next click opens the start dialog again.
            ControlStateManager.AddTransition("OUTMeas", new MethodInvoker(delegate()
            {
                IsMeasuring = false;
            }));

            // TabCount - 1 is the online page, index 4 with five pages. For an iWrap logger the
            // resulting SelectedIndexChanged starts online polling.
            ControlStateManager.AddTransition("InOnline", new MethodInvoker(delegate()
            {
                _tabCtrlMain.SelectedIndex = _tabCtrlMain.TabCount -1;
            }));
            // On entering a measurement the timemarker button shows a count of 0 and the iteration
            // button a count of 1; the format receives a line break as its first argument and the
            // count as its second. Later clicks replace the counts with SingleCnt and PeriodCnt.
            ControlStateManager.AddTransition("InMeasEv", new MethodInvoker(delegate()
            {
                _btnTimemarker.Text = String.Format(LocalizationManager.GetString("NaviBtnTimemarker", ResourceKey),
                                                    Environment.NewLine, 0);
            }));
            ControlStateManager.AddTransition("InMeasEv", new MethodInvoker(delegate()
            {
                _btnIteration.Text = String.Format(LocalizationManager.GetString("NaviBtnIteration", ResourceKey),
                                                    Environment.NewLine, 1);
            }));
            // The configuration is read when the transition runs, so a changed setting applies
            // from the next measurement. A button whose event type is disabled stays hidden.
            ControlStateManager.AddTransition("InMeasEv", new MethodInvoker(delegate()
            {
                eTuber.Configuration.MeasurementConfiguration configSection = ConfigManager.GetSection<eTuber.Configuration.MeasurementConfiguration>("MeasurementConfiguration");
                if (configSection.EnableIterationEvents)
                {
                    _btnIteration.Visible = true;
                }
                if (configSection.EnableTimemarkerEvents)
                {
                    _btnTimemarker.Visible = true;
                }
            }));
            // OutMeasEv hides both event buttons whatever the configuration says, so they are only
            // visible between InMeasEv and OutMeasEv.
            ControlStateManager.AddTransition("OutMeasEv", new MethodInvoker(delegate()
            {
                _btnIteration.Visible = false;
            }));
            ControlStateManager.AddTransition("OutMeasEv", new MethodInvoker(delegate()
            {
                _btnTimemarker.Visible = false;
            }));
            // INRead disables every navigation button except Read, which IsReading turns into the
            // abort button for the running read-out.
            ControlStateManager.AddTransition("INRead", new MethodInvoker(delegate()
            {
                _btnSelect.Enabled = false;
            }));
            ControlStateManager.AddTransition("INRead", new MethodInvoker(delegate()
            {
                _btnStart.Enabled = false;
            }));
            ControlStateManager.AddTransition("INRead", new MethodInvoker(delegate()
            {
                _btnView.Enabled = false;
            }));
            ControlStateManager.AddTransition("INRead", new MethodInvoker(delegate()
            {
                _btnConfig.Enabled = false;
            }));
            ControlStateManager.AddTransition("INRead", new MethodInvoker(delegate()
            {
                _btnOpen.Enabled = false;
            }));
            ControlStateManager.AddTransition("INRead", new MethodInvoker(delegate()
            {
                IsReading = true;
            }));

            ControlStateManager.AddTransition("OUTRead", new MethodInvoker(delegate()
            {
                _btnSelect.Enabled = true;
            }));
            ControlStateManager.AddTransition("OUTRead", new MethodInvoker(delegate()
            {
                _btnStart.Enabled = true;
            }));
            ControlStateManager.AddTransition("OUTRead", new MethodInvoker(delegate()
            {
                _btnView.Enabled = true;
            }));
            ControlStateManager.AddTransition("OUTRead", new MethodInvoker(delegate()
            {
                _btnConfig.Enabled = true;
            }));
            ControlStateManager.AddTransition("OUTRead", new MethodInvoker(delegate()
            {
                _btnOpen.Enabled = true;
            }));
            // Like OUTMeas, this returns to the graphic page. If page 0 is already selected, no
            // SelectedIndexChanged is raised and polling is left as it is.
            ControlStateManager.AddTransition("OUTRead", new MethodInvoker(delegate()
            {
                _tabCtrlMain.SelectedIndex = 0;
            }));
            ControlStateManager.AddTransition("OUTRead", new MethodInvoker(delegate()
            {
                IsReading = false;
            }));

            // INSel leaves the Select button itself untouched and disables the others while a
            // logger is being selected.
            ControlStateManager.AddTransition("INSel", new MethodInvoker(delegate()
            {
                _btnStart.Enabled = false;
            }));
            ControlStateManager.AddTransition("INSel", new MethodInvoker(delegate()
            {
                _btnRead.Enabled = false;
            }));
            ControlStateManager.AddTransition("INSel", new MethodInvoker(delegate()
            {
                _btnView.Enabled = false;
            }));
            ControlStateManager.AddTransition("INSel", new MethodInvoker(delegate()
            {
                _btnConfig.Enabled = false;
            }));
            ControlStateManager.AddTransition("INSel", new MethodInvoker(delegate()
            {
                _btnOpen.Enabled = false;
            }));
            ControlStateManager.AddTransition("INSel", new MethodInvoker(delegate()
            {
                // IsSelectingALogger only stores the flag in the Select button's Tag; unlike
                // IsReading and IsMeasuring it changes nothing visible.
                IsSelectingALogger = true;
            }));

            ControlStateManager.AddTransition("OUTSel", new MethodInvoker(delegate()
            {
                _btnStart.Enabled = true;
            }));
            ControlStateManager.AddTransition("OUTSel", new MethodInvoker(delegate()
            {
                _btnRead.Enabled = true;
            }));
            ControlStateManager.AddTransition("OUTSel", new MethodInvoker(delegate()
            {
                _btnView.Enabled = true;
            }));
            ControlStateManager.AddTransition("OUTSel", new MethodInvoker(delegate()
            {
                _btnConfig.Enabled = true;
            }));
            ControlStateManager.AddTransition("OUTSel", new MethodInvoker(delegate()
            {
                _btnOpen.Enabled = true;
            }));
            ControlStateManager.AddTransition("OUTSel", new MethodInvoker(delegate()
            {
                IsSelectingALogger = false;
            }));

            // While discovery runs, the logger list dialog loses its control box and its Select
            // and Update buttons, so it can be neither closed nor restarted; OUTDisco restores all
            // three.
            ControlStateManager.AddTransition("INDisco", new MethodInvoker(delegate()
            {
                _loggerListForm.ControlBox = false;
            }));
            ControlStateManager.AddTransition("INDisco", new MethodInvoker(delegate()
            {
                _loggerListForm.EnableBtnSelect = false;
            }));
            ControlStateManager.AddTransition("INDisco", new MethodInvoker(delegate()
            {
                _loggerListForm.EnableBtnUpdate = false;
            }));

            ControlStateManager.AddTransition("OUTDisco", new MethodInvoker(delegate()
            {
                _loggerListForm.ControlBox = true;
            }));
            ControlStateManager.AddTransition("OUTDisco", new MethodInvoker(delegate()
            {
                _loggerListForm.EnableBtnSelect = true;
            }));
            ControlStateManager.AddTransition("OUTDisco", new MethodInvoker(delegate()
            {
                _loggerListForm.EnableBtnUpdate = true;
            }));

            // While device information is fetched for a start, the start dialog cannot be closed
            // and its Start button is disabled; OUTStrtDevInf re-enables both.
            ControlStateManager.AddTransition("INStrtDevInf", new MethodInvoker(delegate()
            {
                _startMeasForm.ControlBox = false;
            }));
            ControlStateManager.AddTransition("INStrtDevInf", new MethodInvoker(delegate()
            {
                _startMeasForm.EnableBtnStart = false;
            }));

            ControlStateManager.AddTransition("OUTStrtDevInf", new MethodInvoker(delegate()
            {
                _startMeasForm.ControlBox = true;
            }));
            ControlStateManager.AddTransition("OUTStrtDevInf", new MethodInvoker(delegate()
            {
                _startMeasForm.EnableBtnStart = true;
            }));

            // INReadDevInf and INReadRows make the same three changes to the read dialog, and both
            // OUT states undo all three, so leaving either state re-enables the dialog.
            ControlStateManager.AddTransition("INReadDevInf", new MethodInvoker(delegate()
            {
                _readMeasForm.ControlBox = false;
            }));
            ControlStateManager.AddTransition("INReadDevInf", new MethodInvoker(delegate()
            {
                _readMeasForm.EnableBtnSelect = false;
            }));
            ControlStateManager.AddTransition("INReadDevInf", new MethodInvoker(delegate()
            {
                _readMeasForm.EnableBtnUpdate = false;
            }));

            ControlStateManager.AddTransition("OUTReadDevInf", new MethodInvoker(delegate()
            {
                _readMeasForm.ControlBox = true;
            }));
            ControlStateManager.AddTransition("OUTReadDevInf", new MethodInvoker(delegate()
            {
                _readMeasForm.EnableBtnSelect = true;
            }));
            ControlStateManager.AddTransition("OUTReadDevInf", new MethodInvoker(delegate()
            {
                _readMeasForm.EnableBtnUpdate = true;
            }));

            ControlStateManager.AddTransition("INReadRows", new MethodInvoker(delegate()
            {
                _readMeasForm.ControlBox = false;
            }));
            ControlStateManager.AddTransition("INReadRows", new MethodInvoker(delegate()
            {
                _readMeasForm.EnableBtnSelect = false;
            }));
            ControlStateManager.AddTransition("INReadRows", new MethodInvoker(delegate()
            {
                _readMeasForm.EnableBtnUpdate = false;
            }));

            ControlStateManager.AddTransition("OUTReadRows", new MethodInvoker(delegate()
            {
                _readMeasForm.ControlBox = true;
            }));
            ControlStateManager.AddTransition("OUTReadRows", new MethodInvoker(delegate()
            {
                _readMeasForm.EnableBtnSelect = true;
            }));
            ControlStateManager.AddTransition("OUTReadRows", new MethodInvoker(delegate()
            {
                _readMeasForm.EnableBtnUpdate = true;
            }));
        }

        #region Formular-Callbacks

        /// <summary>
        /// Callback for form close event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // A running discovery defers the close: the close is cancelled, the countdown is
            // stopped, Start returns to idle, discovery is aborted and exitApp marks that the
            // application must still exit. The return skips the worker check below.
            if (_loggerListForm.IsDiscoveryRunning)
            {
                e.Cancel = true;
                // Setting this to false writes an EndMeasurement event only if the timer was
                // running; otherwise it has no effect.
                RunMeasCountdown = false;
                IsMeasuring = false;
                // have that the configure logger device discovery form will be aborted... finally by DeviceDiscovery thread
                _loggerListForm.AbortDiscovery();
                exitApp = true;
                return;
            }
            // If the worker thread is still alive, the close is cancelled and the handler is asked
            // to abort. The exit then happens in DoApplicationExit once the worker reports its
            // thread state. If neither check applies, the form closes and exitApp stays false.
            if (_devComHandler.Initialized)
            {
                if (_devComHandler.QueuedWorker.IsAlive)
                {
                    e.Cancel = true;
                    RunMeasCountdown = false;
                    IsMeasuring = false;
                    // abort current communication with the load logger
                    _devComHandler.ApplicationAbort = true;
                    exitApp = true;
                }
            }
        }

        /// <summary>
        /// Callback if form finished closing routine
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // store window bounds; a minimized or maximized window stores its normal bounds
            eTuber.Configuration.MainFormConfiguration configSection = ConfigManager.GetSection<eTuber.Configuration.MainFormConfiguration>("MainForm");
            configSection.WindowBounds = (this.WindowState == FormWindowState.Normal) ? this.Bounds : this.RestoreBounds;
            // write back to file
            ConfigManager.Save();
        }

        /// <summary>
        /// Callback for visual enter Statistics.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEnterTabStatistics(object sender, System.EventArgs e)
        {
            // Statistics are computed when the page is entered; OnClickOpen, ReadOutCallback and
            // LoadClassesConfigChange set Recalculate beforehand when the data or the load classes
            // change.
            _loggerStatistics.CalculateStatistics();
        }

        #endregion

        #region Navigation Callbacks

        /// <summary>
        /// Callback for Select-Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickSelect(object sender, System.EventArgs e)
        {
            // The status text is cleared before the modal dialog opens; ShowDialog blocks until
            // the logger list form is closed.
            SetState(String.Empty, Color.Black);
            _loggerListForm.ShowDialog(this);
        }

        /// <summary>
        /// Starts a configured measurement or shows the configuration dialog, depentent to device type
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickStart(object sender, System.EventArgs e)
        {
            // A null Tag, possible only before OnLoad, makes the click do nothing.
            if (_btnStart.Tag != null)
            {
                if ((bool)_btnStart.Tag)
                {
                    // Stop path: the current action is flagged for abort, a stop command is built
                    // with the handler's response callback, StopMeasurementCallback is registered,
                    // and the command is queued once. The callback is registered before queuing,
                    // so it is already set whenever the response is handled. The countdown stops
                    // at once and writes the EndMeasurement event.
                    _devComHandler.CurrentActionAbort = true;
                    QueuedWorkerItem cmd = CurrentlySelectedLogger.CmdFactory().CreateCmdETStopMeasurement(new ETStopMeasurementResponseHandler(_devComHandler.ETStopMeasurementResponseCallback), true);
                    _devComHandler.SetETStopMeasurementCallback = new DeviceCommunicationHandler.ETStopMeasurementCallback(this.StopMeasurementCallback);
                    _devComHandler.AddOnceSyncCmd(cmd);
                    RunMeasCountdown = false;
                }
                else
                {
                    SetState(String.Empty, Color.Black);
                    if ((CurrentlySelectedLogger != null) &&
                        CurrentlySelectedLogger.IsRealLogger)
                    {
                        // Ctrl+Alt sets the extended manual start mode, Ctrl alone sets manual
                        // delete mode, and without Ctrl neither flag is touched here.
                        if ((Control.ModifierKeys & Keys.Control) !=0)
                        {
                            if ((Control.ModifierKeys & Keys.Alt)!=0)
                            {
                                _startMeasForm.ManualExtendedStartMode = true;
                            }
                            else
                            {
                                _startMeasForm.ManualDeleteMode = true;
                            }
                        }
                        // The start dialog opens only when the selected logger reports
                        // IsRealLogger; otherwise the click only clears the status text.
                        _startMeasForm.ShowDialog(this);
                    }
                }
            }
        }

        /// <summary>
        /// Records an iteration event at the current time in the events file. On success the button
        /// shows the new PeriodCnt; any exception is shown in red and the button text stays as it
        /// was.
        /// </summary>
        private void OnClickIteration(object sender, System.EventArgs e)
        {
            try
            {
                _measurementEvents.SetEvent(ManualMeasurementEventsFile.ManualMeasurementEvent.Iteration, DateTime.Now);
                SetState(LocalizationManager.GetString("MeasurementIterationEventSuccess", ResourceKey), Color.Black);
                _btnIteration.Text = String.Format(LocalizationManager.GetString("NaviBtnIteration", ResourceKey),
                                                    Environment.NewLine, _measurementEvents.PeriodCnt);
            }
            catch (Exception ex)
            {
                SetState(String.Format(LocalizationManager.GetString("MeasurementIterationEventError", ResourceKey), ex.Message), Color.Red);
            }
        }

        /// <summary>
        /// Records a timemarker event at the current time. On success the button shows the new
        /// SingleCnt; on an exception the message appears in red and the count shown does not
        /// change.
        /// </summary>
        private void OnClickTimemarker(object sender, System.EventArgs e)
        {
            try
            {
                _measurementEvents.SetEvent(ManualMeasurementEventsFile.ManualMeasurementEvent.TimeMarker, DateTime.Now);
                SetState(LocalizationManager.GetString("MeasurementTimemarkerEventSuccess", ResourceKey), Color.Black);
                _btnTimemarker.Text = String.Format(LocalizationManager.GetString("NaviBtnTimemarker", ResourceKey),
                                                    Environment.NewLine, _measurementEvents.SingleCnt);
            }
            catch (Exception ex)
            {
                SetState(String.Format(LocalizationManager.GetString("MeasurementTimemarkerEventError", ResourceKey), ex.Message), Color.Red);
            }
        }

        /// <summary>
        /// Reads out a measurement from a load logger or aborts current reading.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickRead(object sender, System.EventArgs e)
        {
            // A true Tag only sets the abort flag. The read-out then ends through ReadOutCallback,
            // which resets the flag and the buttons.
            if (_btnRead.Tag != null)
            {
                if ((bool)_btnRead.Tag)
                {
                    _devComHandler.CurrentActionAbort = true;
                }
                else
                {
                    SetState(String.Empty, Color.Black);
                    if ((CurrentlySelectedLogger != null) &&
                        CurrentlySelectedLogger.IsRealLogger)
                    {
                        // The read dialog opens only for a selected logger that reports
                        // IsRealLogger; otherwise only the status text is cleared.
                        _readMeasForm.ShowDialog(this);
                    }
                }
            }
        }

        /// <summary>
        /// Callback for Settings-Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickConfig(object sender, System.EventArgs e)
        {
            // The configuration form receives the resource key, this assembly's version as text
            // and the program name. The using block disposes it after the modal dialog closes.
            SetState(String.Empty, Color.Black);
            using (ConfigForm configForm = new ConfigForm(_resKey, System.Reflection.Assembly.GetAssembly(typeof(MainForm)).GetName().Version.ToString(),
                                                    LocalizationManager.GetString("ProgramName", ResourceKey)))
            {
                //
                // add pages for configuration to form
                //

                Configuration.Controls.GeneralConfigPage generalConfigPage = new Configuration.Controls.GeneralConfigPage();
                // Applying general changes and changing the culture are separate events. A culture
                // change localizes both this form (CultureChange) and the open configuration form.
                generalConfigPage.ChangesApplied += new System.EventHandler(GeneralConfigChange);
                generalConfigPage.CultureChanged += new System.EventHandler(CultureChange);
                generalConfigPage.CultureChanged += new System.EventHandler(configForm.CultureChange);
                generalConfigPage.ResourceKey = _resKey;
                configForm.AddConfigPage(generalConfigPage);

                Dorbevel.Controls.IConfigPage bluetoothConfigPage = new Configuration.Controls.BluetoothConfigPage();
                bluetoothConfigPage.ChangesApplied += new System.EventHandler(BluetoothConfigChange);
                bluetoothConfigPage.ResourceKey = _resKey;
                configForm.AddConfigPage(bluetoothConfigPage);

                eTuber.Configuration.CommTypesConfiguration commTypes = ConfigManager.GetSection<eTuber.Configuration.CommTypesConfiguration>("CommTypes");
                // The iWrap page is added only when the CommTypes section has an iWrap entry and
                // that entry is enabled. Pages are added in a fixed order, which is the order the
                // configuration form receives them.
                if (commTypes.CommTypes.Exists("iWrap"))
                {
                    if (commTypes.CommTypes["iWrap"].Enabled)
                    {
                        Dorbevel.Controls.IConfigPage iWrapConfigPage = new Configuration.Controls.iWrapConfigPage();
                        iWrapConfigPage.ChangesApplied += new System.EventHandler(iWrapConfigChange);
                        iWrapConfigPage.ResourceKey = _resKey;
                        configForm.AddConfigPage(iWrapConfigPage);
                    }
                }

                Dorbevel.Controls.IConfigPage commTypesConfigPage = new Configuration.Controls.CommTypesConfigPage();
                commTypesConfigPage.ChangesApplied += new System.EventHandler(CommTypesConfigChange);
                commTypesConfigPage.ResourceKey = _resKey;
                configForm.AddConfigPage(commTypesConfigPage);

                // Changes on this page recalculate the statistics at once through
                // LoadClassesConfigChange, since load classes affect the statistical evaluation.
                Dorbevel.Controls.IConfigPage loadClassesConfigPage = new Configuration.Controls.LoadClassesConfigPage();
                loadClassesConfigPage.ChangesApplied += new System.EventHandler(LoadClassesConfigChange);
                loadClassesConfigPage.ResourceKey = _resKey;
                configForm.AddConfigPage(loadClassesConfigPage);

                Dorbevel.Controls.IConfigPage loggerDataConfigPage = new Configuration.Controls.LoggerDataConfigPage();
                loggerDataConfigPage.ChangesApplied += new System.EventHandler(LoggerDataConfigChange);
                loggerDataConfigPage.ResourceKey = _resKey;
                configForm.AddConfigPage(loggerDataConfigPage);

                Dorbevel.Controls.IConfigPage measurementConfigPage = new Configuration.Controls.MeasurementConfigPage();
                measurementConfigPage.ChangesApplied += new System.EventHandler(MeasurementConfigChange);
                measurementConfigPage.ResourceKey = _resKey;
                configForm.AddConfigPage(measurementConfigPage);

                // show form
                configForm.ShowDialog();
            }
        }

        /// <summary>
        /// Callback for View-Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickView(object sender, System.EventArgs e)
        {
            SetState(String.Empty, Color.Black);
            // View cycles through the tab pages. iWrap loggers use all pages; for any other
            // logger the last reachable page is TabCount - 3, which is page 2 when there are five
            // pages. From the last reachable page, or with no logger selected, it wraps to 0.
            // Example: five pages, a logger of another type on index 2 goes to 0, while an iWrap
            // logger on index 3 goes to 4.
            if ((CurrentlySelectedLogger == null) || (
                (CurrentlySelectedLogger.Type != (int)DeviceCommunicationType.COMMTYPE_IWRAP) && (_tabCtrlMain.SelectedIndex == _tabCtrlMain.TabCount - 3))
                || ((CurrentlySelectedLogger.Type == (int)DeviceCommunicationType.COMMTYPE_IWRAP) && (_tabCtrlMain.SelectedIndex == _tabCtrlMain.TabCount - 1)))
            {
                _tabCtrlMain.SelectedIndex = 0;
            }
            else
            {
                // Incrementing raises SelectedIndexChanged, so for an iWrap logger stepping onto
                // page 3 or 4 starts RSSI or online polling.
                ++_tabCtrlMain.SelectedIndex;
            }
            // After the page change, the status shows count, maximum and arithmetic mean for the
            // configured statistics column in green. Without loaded data, or without statistics
            // for that column, the status is cleared.
            if (DeviceDataManager.ContainsData)
            {
                eTuber.Configuration.LoggerDataConfiguration configSection = ConfigManager.GetSection<eTuber.Configuration.LoggerDataConfiguration>("LoggerData");
                // LatestStatistics is keyed by UInt16 column number, so the configured column is
                // cast before lookup; the same cast is used for each of the three values.
                if (DeviceDataManager.LatestStatistics.ContainsKey((UInt16)configSection.ColumnForStatisticalInfo))
                {
                    SetState(String.Format(LocalizationManager.GetString("ViewStatisticalInfoFormat", ResourceKey),
                                            DeviceDataManager.LatestStatistics[(UInt16)configSection.ColumnForStatisticalInfo].CountOfMeasurements,
                                            DeviceDataManager.LatestStatistics[(UInt16)configSection.ColumnForStatisticalInfo].MaxMeasurement,
                                            DeviceDataManager.LatestStatistics[(UInt16)configSection.ColumnForStatisticalInfo].ArithmeticMean
                                            ), Color.Green);
                }
                else
                {
                    SetState(String.Empty, Color.Black);
                }
            }
            else
            {
                SetState(String.Empty, Color.Black);
            }
        }

        /// <summary>
        /// Callback for click onto open button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickOpen(object sender, System.EventArgs e)
        {
            // The dialog starts in the logger data directory, allows one file and takes its filter
            // string from resources; the using block disposes it.
            SetState(String.Empty, Color.Black);
            using (OpenFileDialog lDialog = new OpenFileDialog())
            {
                lDialog.Multiselect = false;
                lDialog.InitialDirectory = LoggerDataDirectory;
                lDialog.Filter = LocalizationManager.GetString("OpenFileDialogFilter", ResourceKey);

                if (lDialog.ShowDialog() == DialogResult.OK)
                {
                    // An empty SafeFileName leaves everything unchanged; otherwise loading,
                    // handler reset and view refresh all take place.
                    if (lDialog.SafeFileName.Length > 0)
                    {
                        try
                        {
                            // These defaults are overwritten by the XML reader's out parameters or
                            // the CSV converter's From and To.
                            DateTime lFrom = DateTime.MaxValue;
                            DateTime lTo = DateTime.MinValue;
                            // The communication handler is reset before the file is parsed, so it
                            // is reset even when the file later fails to load.
                            _devComHandler.Reset();
                            try
                            {
                                // The string switch is case-sensitive: an extension such as ".XML"
                                // matches neither case, nothing is loaded, and the views below are
                                // still refreshed with the existing data.
                                switch (System.IO.Path.GetExtension(lDialog.SafeFileName))
                                {
                                    case ".xml":
                                        //
                                        // eTuber xml file
                                        //
                                        eTuber.Configuration.MeasurementConfiguration measConfigSection = ConfigManager.GetSection<eTuber.Configuration.MeasurementConfiguration>("MeasurementConfiguration");
                                        ETuberFile eTuberFile = new ETuberFile(String.Empty, lDialog.FileName);
                                        DataTable lData;
                                        String lLoggerName;
                                        String lSerieIdentifier;
                                        DateTime lTimestampMeasurementSerie;
                                        Dictionary<UInt16, MeasurementStatistics> lStatistics;
                                        Dictionary<UInt16, PeriodEvent> lPeriodEvents;
                                        Dictionary<UInt16, SingleEvent> lSingleEvents;

                                        // The iteration and timemarker flags from the measurement
                                        // configuration decide whether the reader fills the period
                                        // and single event dictionaries. A false return shows the
                                        // load error in red and leaves the current data.
                                        if (eTuberFile.ReadFile(out lData,
                                                                out lLoggerName,
                                                                out lSerieIdentifier,
                                                                out lTimestampMeasurementSerie,
                                                                out lStatistics,
                                                                measConfigSection.EnableIterationEvents,
                                                                out lPeriodEvents,
                                                                measConfigSection.EnableTimemarkerEvents,
                                                                out lSingleEvents,
                                                                out lFrom,
                                                                out lTo))
                                        {
                                            //
                                            // Make a FileLogger a CurrentlySelectedLogger
                                            //
                                            if (!String.IsNullOrEmpty(lLoggerName) && !String.IsNullOrEmpty(lSerieIdentifier))
                                            {
                                                if (lTimestampMeasurementSerie == DateTime.MinValue)
                                                {
                                                    lTimestampMeasurementSerie = lFrom;
                                                }
                                                bool toManyData = false;
                                                List<Dorbevel.Logger.Objects.MeasurementChannel.GraphType> graphTypes = new List<Dorbevel.Logger.Objects.MeasurementChannel.GraphType>();
                                                graphTypes.Add(Dorbevel.Logger.Objects.MeasurementChannel.GraphType.Expansion);
                                                // Clearing first means only the opened file's data
                                                // is kept. Expansion is the only graph type
                                                // requested, and the file's events and statistics
                                                // are passed along.
                                                DeviceDataManager.Clear();
                                                DeviceDataManager.AddReplaceData(Dorbevel.Logger.Objects.DeviceData.DeviceDataType.File, lLoggerName, lSerieIdentifier, true, lData,
                                                                                lFrom, lTo, graphTypes, lPeriodEvents, lSingleEvents, lStatistics, ref toManyData);
                                                // Making the FileLogger current runs the
                                                // CurrentlySelectedLogger setter, which updates the
                                                // caption and status box title from the device name
                                                // and sets battery and storage to NaN.
                                                Dorbevel.Logger.Communication.FileLogger fileLogger = new Dorbevel.Logger.Communication.FileLogger(lDialog.FileName);
                                                fileLogger.DeviceName = lLoggerName;
                                                CurrentlySelectedLogger = fileLogger;

                                                eTuber.Configuration.LoggerDataConfiguration loggerDataConfigSection = ConfigManager.GetSection<eTuber.Configuration.LoggerDataConfiguration>("LoggerData");
                                                if (DeviceDataManager.LatestStatistics.ContainsKey((UInt16)loggerDataConfigSection.ColumnForStatisticalInfo))
                                                {
                                                    SetState(String.Format(LocalizationManager.GetString("ViewStatisticalInfoFormat", ResourceKey),
                                                                            DeviceDataManager.LatestStatistics[(UInt16)loggerDataConfigSection.ColumnForStatisticalInfo].CountOfMeasurements,
                                                                            DeviceDataManager.LatestStatistics[(UInt16)loggerDataConfigSection.ColumnForStatisticalInfo].MaxMeasurement,
                                                                            DeviceDataManager.LatestStatistics[(UInt16)loggerDataConfigSection.ColumnForStatisticalInfo].ArithmeticMean
                                                                            ), Color.Green);
                                                }
                                                else
                                                {
                                                    SetState(String.Empty, Color.Black);
                                                }
                                            }
                                            else
                                            {
                                                SetState(String.Empty, Color.Black);
                                            }
                                        }
                                        else
                                        {
                                            SetState(String.Format(LocalizationManager.GetString("OpenFileLoadError", ResourceKey), lDialog.FileName), Color.Red);
                                        }
                                        break;
                                    case ".csv":
                                        //
                                        // client logger csv file
                                        //
                                        Dorbevel.Logger.Communication.CSVConverter csvConv = new Dorbevel.Logger.Communication.CSVConverter(lDialog.FileName);
                                        // A CSV file carries no logger name, so the data is stored
                                        // under the UnknownLoggerName string. Its series
                                        // identifier is formatted from From and To using the
                                        // DateTimeFormat string. No events or statistics are
                                        // passed for CSV data.
                                        lData = csvConv.ToDataTable();
                                        lFrom = csvConv.From;
                                        lTo = csvConv.To;
                                        bool csvToManyData = false;
                                        List<Dorbevel.Logger.Objects.MeasurementChannel.GraphType> csvGraphTypes = new List<Dorbevel.Logger.Objects.MeasurementChannel.GraphType>();
                                        csvGraphTypes.Add(Dorbevel.Logger.Objects.MeasurementChannel.GraphType.Expansion);
                                        DeviceDataManager.Clear();
                                        DeviceDataManager.AddReplaceData(Dorbevel.Logger.Objects.DeviceData.DeviceDataType.File,
                                                                            LocalizationManager.GetString("UnknownLoggerName", ResourceKey),
                                                                            String.Format(LocalizationManager.GetString("DeviceListHandlerFileIdentifier", ResourceKey),
                                                                            lFrom.ToString(LocalizationManager.GetString("DateTimeFormat", ResourceKey)),
                                                                            lTo.ToString(LocalizationManager.GetString("DateTimeFormat", ResourceKey))),
                                                                            true, lData, lFrom, lTo, csvGraphTypes, ref csvToManyData);

                                        // Unlike the XML case, no DeviceName is assigned to this
                                        // FileLogger before it becomes current.
                                        CurrentlySelectedLogger = new Dorbevel.Logger.Communication.FileLogger(lDialog.FileName);
                                        break;
                                }
                            }
                            catch (ArgumentException)
                            {
                                // An ArgumentException raised while loading is reported as an
                                // extension error. Any other exception reaches the outer catch,
                                // which shows its message with OpenFileLoadError.
                                SetState(String.Format(LocalizationManager.GetString("OpenFileLoadExtError", ResourceKey), lDialog.FileName), Color.Red);
                            }

                            // These refresh steps run after both the success and the
                            // ArgumentException path. Statistics are computed now only if page 1
                            // is visible; otherwise entering that page computes them.
                            _loggerStatistics.Recalculate = true;
                            if (_tabCtrlMain.SelectedIndex == 1)
                            {
                                _loggerStatistics.CalculateStatistics();
                            }

                            // The graph is redrawn, and the table is cleared before refreshing so
                            // no rows from earlier data remain.
                            _loggerGraphic.ShowData();
                            _loggerTable.ClearTable();
                            _loggerTable.RefreshDataTable();
                        }
                        catch (Exception ex)
                        {
                            SetState(String.Format(LocalizationManager.GetString("OpenFileLoadError", ResourceKey), ex.Message), Color.Red);
                        }
                    }
                }
            }
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler also runs when code sets SelectedIndex, as OUTMeas, OUTRead, InOnline
            // and OnClickView do, not only on user clicks. Without a selected iWrap logger it
            // changes nothing.
            if ((CurrentlySelectedLogger != null) &&
                (CurrentlySelectedLogger.Type == (int)DeviceCommunicationType.COMMTYPE_IWRAP))
            {

                // RSSI and online polling run only for iWrap loggers. They start when page 3 or 4
                // is selected and stop only when page 0 is selected; pages 1 and 2 leave them as
                // they are.
                switch (_tabCtrlMain.SelectedIndex)
                {
                    case 0:
                        _rssi.StopPeriodicRssi();
                        _online.StopPeriodicOnline();
                        break;
                    case 1:
                    case 2:
                        break;
                    case 3:
                        _rssi.StartPeriodicRssi();
                        break;
                    case 4:
                        _online.StartPeriodicOnline();
                        break;
                }
            }
        }

        #endregion

        #region Configuration Callbacks

        /// <summary>
        /// Callback for changed general configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GeneralConfigChange(object sender, System.EventArgs e)
        {
        }

        private void BluetoothConfigChange(object sender, System.EventArgs e)
        {
        }

        private void iWrapConfigChange(object sender, System.EventArgs e)
        {
        }

        private void CommTypesConfigChange(object sender, System.EventArgs e)
        {
        }

        private void LoggerDataConfigChange(object sender, System.EventArgs e)
        {
        }

        private void MeasurementConfigChange(object sender, System.EventArgs e)
        {
        }

        private void LoadClassesConfigChange(object sender, System.EventArgs e)
        {
            // Recalculate is set before CalculateStatistics so new load classes are applied now,
            // even when the statistics page is not visible.
            _loggerStatistics.Recalculate = true;
            _loggerStatistics.CalculateStatistics();
        }
        #endregion

        #region Callbacks from main form

        /// <summary>
        /// Callback for culture changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CultureChange(object sender, EventArgs e)
        {
            // localize the menu of the main form
            this.Localize();

            // handle culture change
            _loggerGraphic.Localize();
            // After the views are localized, the status text is cleared because its old text was
            // built in the previous culture.
            _loggerStatistics.Localize();

            // clear status bar
            this.SetState(String.Empty, Color.Black);
        }

        #endregion

        #region abstract methods from plattform devices application

        /// <summary>
        /// Callback for worker state infos
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        public void ThreadStateWorkerCallback(object source, ThreadStateInfoArgs e)
        {
            // ThreadStateInfo is raised from the worker side, so BeginInvoke queues
            // DoApplicationExit to the form's UI thread without waiting for it.
            this.BeginInvoke(new MethodInvoker(delegate() { DoApplicationExit(); }));
        }

        /// <summary>
        /// Applications exit routines for implemented visual elements
        /// </summary>
        public void DoApplicationExit()
        {
            // Only a close deferred by OnFormClosing sets exitApp, so thread state reports during
            // normal work never end the application.
            if (exitApp)
            {
                // The abort flag is raised before Application.Exit is called.
                SynchronizedInvoker.ApplicationAbort = true;

                Application.Exit();
            }
        }

        /// <summary>
        /// Callback for progress infos from Communication delegates
        /// </summary>
        /// <param name="e">ProgressInfo arguments</param>
        public void ProgressInfoCallback(ProgressInfoEventArgs e)
        {
            // The text is always shown; the bar appears only when current and maximum are both
            // positive. Example: current 30 of 120 sets range 0..120 and value 30. A report with
            // current 0 leaves the bar as it was.
            SetState(e._info, Color.Black);
            if ((e._current > 0) && (e._max > 0))
            {
                UpdateStatusBar(true, 0, e._max, e._current);
            }
        }

        /// <summary>
        /// Serial of a communication device
        /// </summary>
        /// <param name="args">Serial arguments</param>
        public void SerialCallback(SerialResponseArgs args)
        {
            // Each response callback clears its own registration first, so it handles exactly one
            // response; a new request must register it again.
            _devComHandler.SetSerialCallback = null;

            if (args.Result)
            {
                // The reported serial is accepted if it equals either the logger's Serial or its
                // DeviceName. Otherwise a gold warning and a message box report the changed
                // device, logged with state Okay.
                if (this.CurrentlySelectedLogger.Serial != args._serial && this.CurrentlySelectedLogger.DeviceName != args._serial)
                {
                    SetState(String.Format(LocalizationManager.GetString("CommSerialDeviceChanged", ResourceKey), args._serial), Color.Gold, (ushort)StatusLogWriter.LogState.Okay);
                    MessageBox.Show(String.Format(LocalizationManager.GetString("CommSerialDeviceChanged", ResourceKey), args._serial),
                                    LocalizationManager.GetString("CommSerialDeviceChangedCaption", ResourceKey),
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    SetState(LocalizationManager.GetString("CommSerialSuccess", ResourceKey), Color.Black, (ushort)StatusLogWriter.LogState.Okay);
                }
            }
            else
            {
                SetState(LocalizationManager.GetString("CommSerialError", ResourceKey), Color.Red, (ushort)StatusLogWriter.LogState.Error);
            }
        }

        /// <summary>
        /// Callback for logger selection success or error
        /// </summary>
        /// <param name="args">Sequence arguments</param>
        public void LoggerSelectionSequenceCallback(SequenceResponseArgs args)
        {
            // The abort flag is cleared for the next action. On timeout or failure the error is
            // shown before the logger is deselected, because this SetState overload reads
            // CurrentlySelectedLogger.
            _devComHandler.SetSequenceCallback = null;
            _devComHandler.CurrentActionAbort = false;

            if (args.Timeout || !args.Result)
            {
                // error
                SetState(LocalizationManager.GetString("LoggerSelectionSequenceError", ResourceKey), Color.Red, (ushort)StatusLogWriter.LogState.Error);
                CurrentlySelectedLogger = null;
            }
            
            // While a countdown runs, OUTSel is skipped so the buttons stay in the measuring
            // layout set by INMeas; otherwise the selection buttons are re-enabled.
            if (!RunMeasCountdown)
            {
                ControlStateManager.SetState("OUTSel");
            }

            // Asks the read dialog to reload its measurement series for the newly selected logger.
            _readMeasForm.UpdateMeasurementSeries = true;

            UpdateStatusBar(false);
        }

        /// <summary>
        /// Callback for TestOutput
        /// </summary>
        /// <param name="args">TestOutput arguments</param>
        public void TestOutputCallback(ETTestOutputResponseArgs args)
        {
            _devComHandler.SetETTestOutputCallback = null;

            if (args.Timeout || !args.Result)
            {
                // error
                SetState(LocalizationManager.GetString("CommTestOutputError", ResourceKey), Color.Red, (ushort)StatusLogWriter.LogState.Error);
            }
            else
            {
                // success
                SetState(LocalizationManager.GetString("CommTestOutputSuccess", ResourceKey), Color.Black, (ushort)StatusLogWriter.LogState.Okay);
            }
        }

        /// <summary>
        /// Callback for OperationMode
        /// </summary>
        /// <param name="args">OperationMode arguments</param>
        public void OperationModeCallback(ETOperationModeResponseArgs args)
        {
            _devComHandler.SetETOperationModeCallback = null;

            if (args.Timeout || !args.Result)
            {
                // error
                SetState(LocalizationManager.GetString("CommOperationModeError", ResourceKey), Color.Red, (ushort)StatusLogWriter.LogState.Error);
            }
            else
            {
                // success
                SetState(LocalizationManager.GetString("CommOperationModeSuccess", ResourceKey), Color.Black, (ushort)StatusLogWriter.LogState.Okay);
                // StorageInUse is shown as the storage state; the same value drives the delete
                // decision below.
                _crntState.StorageState = (float)(args.StorageInUse);

                // setting force delete properties
                eTuber.Configuration.LoggerDataConfiguration configSection = ConfigManager.GetSection<eTuber.Configuration.LoggerDataConfiguration>("LoggerData");
                if (configSection.ForceStorageDelete)
                {
                    // Delete mode is forced when storage use or the number of measurement series
                    // reaches its configured limit. Example: limit 80 and storage 85 forces
                    // deletion; storage 60 with a series count below the maximum does not.
                    if ((args.StorageInUse >= configSection.StorageLoadThatCausesDeletion) ||
                        (args.CountOfMeasurementSeries >= configSection.MaxCountOfMeasSeries))
                    {
                        _startMeasForm.DeleteMode = true;
                    }
                    else
                    {
                        _startMeasForm.DeleteMode = false;
                    }
                }
                else
                {
                    _startMeasForm.DeleteMode = false;
                }

                // setting auo datetime setting
                eTuber.Configuration.MeasurementConfiguration configMeasSection = ConfigManager.GetSection<eTuber.Configuration.MeasurementConfiguration>("MeasurementConfiguration");
                // Clock sync is forced only when the configuration requires it and the device also
                // recommends it; either missing clears the flag.
                if (configMeasSection.ForceDateTimeSync && args.TimestampSyncRecommended)
                {
                    _startMeasForm.ForceDateTimeSync = true;
                }
                else
                {
                    _startMeasForm.ForceDateTimeSync = false;
                }

                // measurement countdown
                if (args.RemainMeasDuration.TotalSeconds > 0 && args.Status.MeasurementTaskActive && args.Status.DataCollectActive)
                {
                    // A measurement already running on the device is picked up: remaining 90
                    // minutes reported at 10:00 gives an end of 11:30, the buttons enter the
                    // measuring layout and the countdown starts. A zero remaining time or an
                    // inactive task or data collection leaves the countdown off.
                    _measurementEnd = DateTime.Now.Add(args.RemainMeasDuration);
                    ControlStateManager.SetState("INMeas");
                    RunMeasCountdown = true;
                }
            }
        }

        /// <summary>
        /// Callback for AkkuLevel
        /// </summary>
        /// <param name="args">AkkuLevel arguments</param>
        public void AkkuLevelCallback(ETAkkuLevelResponseArgs args)
        {
            _devComHandler.SetETAkkuLevelCallback = null;

            if (args.Timeout || !args.Result)
            {
                // error
                SetState(LocalizationManager.GetString("CommAkkuLevelError", ResourceKey), Color.Red, (ushort)StatusLogWriter.LogState.Error);
            }
            else
            {
                // success
                SetState(LocalizationManager.GetString("CommAkkuLevelSuccess", ResourceKey), Color.Black, (ushort)StatusLogWriter.LogState.Okay);
                // Level is stored as the battery state shown on the status panel.
                _crntState.BatteryState = (float)(args.Level);
            }
        }
        
        /// <summary>
        /// Callback for ReadOut
        /// </summary>
        /// <param name="args">ReadOut arguments</param>
        public void ReadOutCallback(ETReadOutResponseArgs args)
        {
            // The callback registration and both abort flags are reset, and OUTRead is applied
            // first, so the buttons return to normal whether the read-out succeeded, failed or was
            // aborted.
            _devComHandler.SetETReadOutCallback = null;
            _devComHandler.CurrentActionAbort = false;
            _devComHandler.ApplicationAbort = false;

            ControlStateManager.SetState("OUTRead");
            
            String stateInfo = String.Empty;
            Color stateColor = Color.Black;
            bool toManyData = false;
            
            // An aborted read-out only sets the message; the loaded data and views stay unchanged.
            if (args.Aborted)
            {
                //
                // handle abort by user
                //
                stateInfo = String.Format(LocalizationManager.GetString("CommReadOutAbort",ResourceKey));
            }
            else
            {
                if (args.Result)
                {
                    // get sections
                    eTuber.Configuration.LoggerDataConfiguration loggerDataConfigSection = ConfigManager.GetSection<eTuber.Configuration.LoggerDataConfiguration>("LoggerData");
                    List<Dorbevel.Logger.Objects.MeasurementChannel.GraphType> graphTypes = new List<Dorbevel.Logger.Objects.MeasurementChannel.GraphType>();
                    graphTypes.Add(Dorbevel.Logger.Objects.MeasurementChannel.GraphType.Expansion);
                    Dictionary<UInt16, PeriodEvent> lPeriodEvents;
                    Dictionary<UInt16, SingleEvent> lSingleEvents;
                    eTuber.Configuration.MeasurementConfiguration measConfigSection = ConfigManager.GetSection<eTuber.Configuration.MeasurementConfiguration>("MeasurementConfiguration");

                    // read events from file or create new events file
                    _measurementEvents.FileName = String.Format(LocalizationManager.GetString("MeasurementEventsFileFormat", ResourceKey),
                                                                args.DeviceIdentifier,
                                                                args.MeasurementSeriesTimestamp.ToString(LocalizationManager.GetString("ReadOutFileNameDateFormat", ResourceKey)),
                                                                args.MeasurementSeriesIdentifier);
                    // The events file name uses the same format string as
                    // StartMeasurementCallback, so both name the same file when device name, start
                    // timestamp and series identifier agree. The enable flags limit which event
                    // kinds GetEvents returns.
                    _measurementEvents.EnablePeriodEvents = measConfigSection.EnableIterationEvents;
                    _measurementEvents.EnableSingleEvents = measConfigSection.EnableTimemarkerEvents;
                    _measurementEvents.GetEvents(out lPeriodEvents, out lSingleEvents);

                    // An empty table produces only a message and no saved file, but the empty data
                    // still replaces the loaded data below.
                    if (args.Data.Rows.Count == 0)
                    {
                        //
                        // handle no data complete successfully
                        //
                        stateInfo = String.Format(LocalizationManager.GetString("CommReadOutSuccessEmptyTable",ResourceKey));
                    }
                    else
                    {
                        //
                        // save Readout data
                        //
                        if (loggerDataConfigSection.SaveReadOut && !String.IsNullOrEmpty(LoggerDataDirectory))
                        {
                            // Data is saved only when SaveReadOut is on and a data directory is
                            // known; the file name is built from device identifier, formatted
                            // series timestamp and series identifier.
                            String filepath = LoggerDataDirectory + "\\" + String.Format(LocalizationManager.GetString("MeasurementsFileFormat", ResourceKey),
                                                                        args.DeviceIdentifier,
                                                                        args.MeasurementSeriesTimestamp.ToString(LocalizationManager.GetString("ReadOutFileNameDateFormat", ResourceKey)),
                                                                        args.MeasurementSeriesIdentifier);

                            ETuberFile eTuberFile = new ETuberFile(String.Empty, filepath);
                            // DefaultView.ToTable stores the rows as the table's default view
                            // presents them. A false return reports the create error in red.
                            if (!eTuberFile.CreateFile(args.Data.DefaultView.ToTable(),
                                                        args.DeviceIdentifier,
                                                        args.MeasurementSeriesIdentifier,
                                                        args.MeasurementSeriesTimestamp,
                                                        args.Statistics,
                                                        lPeriodEvents,
                                                        lSingleEvents))
                            {
                                stateInfo = String.Format(LocalizationManager.GetString("CommReadOutFileCreateError", ResourceKey));
                                stateColor = Color.Red;
                            }
                            else
                            {
                                stateInfo = String.Format(LocalizationManager.GetString("CommReadOutSuccess",ResourceKey));
                            }
                        }
                    }

                    //
                    // read out completed successful finished
                    //
                    DateTime fromDateTime = (args.From < _measurementEvents.MinTimestamp) ? args.From : _measurementEvents.MinTimestamp;
                    // The time range is widened to cover the events too. Example: data from 10:00
                    // to 11:00 and events from 09:55 to 11:05 give 09:55 to 11:05.
                    DateTime toDateTime = (args.To > _measurementEvents.MaxTimestamp) ? args.To : _measurementEvents.MaxTimestamp;
                    DeviceDataManager.Clear();
                    DeviceDataManager.AddReplaceData(Dorbevel.Logger.Objects.DeviceData.DeviceDataType.Load, CurrentlySelectedLogger.DeviceName,
                                                        args.MeasurementSeriesIdentifier, true, args.Data,
                                                        fromDateTime, toDateTime, graphTypes, lPeriodEvents, lSingleEvents,
                                                        args.Statistics, ref toManyData);

                    // When statistics exist for the configured column, this green summary replaces
                    // any text set by the save step above.
                    if (DeviceDataManager.LatestStatistics != null && DeviceDataManager.LatestStatistics.ContainsKey((UInt16)loggerDataConfigSection.ColumnForStatisticalInfo))
                    {
                        stateInfo = String.Format(LocalizationManager.GetString("ViewStatisticalInfoFormat", ResourceKey),
                                                    DeviceDataManager.LatestStatistics[(UInt16)loggerDataConfigSection.ColumnForStatisticalInfo].CountOfMeasurements,
                                                    DeviceDataManager.LatestStatistics[(UInt16)loggerDataConfigSection.ColumnForStatisticalInfo].MaxMeasurement,
                                                    DeviceDataManager.LatestStatistics[(UInt16)loggerDataConfigSection.ColumnForStatisticalInfo].ArithmeticMean);
                        stateColor = Color.Green;
                    }
                    // Statistics visual
                    _loggerStatistics.Recalculate = true;
                    // As in OnClickOpen, statistics are marked stale and computed now only if page
                    // 1 is visible.
                    if (_tabCtrlMain.SelectedIndex == 1)
                    {
                        _loggerStatistics.CalculateStatistics();
                    }

                    // Graphical visual
                    _loggerGraphic.ShowData();

                    // Table visual
                    _loggerTable.ClearTable();
                    _loggerTable.RefreshDataTable();
                }
                else
                {
                    //
                    // handle any error
                    //
                    stateInfo = String.Format(LocalizationManager.GetString("CommReadOutError",ResourceKey));
                    stateColor = Color.Red;
                }
            }
                
            // The log state depends only on args.Timeout, so an aborted or failed read-out without
            // timeout is logged as Okay.
            SetState(stateInfo, stateColor, args.Timeout ? (ushort)StatusLogWriter.LogState.Error : (ushort)StatusLogWriter.LogState.Okay);
            UpdateStatusBar(false);
            // The graphic view's communication controls are set to the stopped state once the
            // read-out is over.
            _loggerGraphic.SetCommunicationControlsState = (int)CommunicationState.CommunicationStoped;
        }

        /// <summary>
        /// Callback for StartSequence
        /// </summary>
        /// <param name="args">Sequence arguments</param>
        public void StartSequenceCallback(SequenceResponseArgs args)
        {
            // The callback registration and both abort flags are cleared before the result is
            // evaluated. On error the countdown is stopped and both measuring states are left, so
            // the buttons return to idle.
            _devComHandler.SetSequenceCallback = null;
            _devComHandler.CurrentActionAbort = false;
            _devComHandler.ApplicationAbort = false;

            if (args.Timeout || !args.Result)
            {
                // error
                SetState(LocalizationManager.GetString("CommStartSequenceError", ResourceKey), Color.Red, (ushort)StatusLogWriter.LogState.Error);
                RunMeasCountdown = false;

                // Reset Button state
                ControlStateManager.SetState("OUTMeas");
                ControlStateManager.SetState("OutMeasEv");
            }
            else
            {
                _readMeasForm.UpdateMeasurementSeries = true;
                // Success alone does not keep the measuring layout: unless
                // StartMeasurementCallback has already started the countdown, the buttons are
                // returned to idle. The RunMeasCountdown assignment has no effect here because the
                // countdown is already off.
                if (!RunMeasCountdown)
                {
                    // Reset Button state
                    RunMeasCountdown = false;
                    ControlStateManager.SetState("OUTMeas");
                    ControlStateManager.SetState("OutMeasEv");
                }
            }

            UpdateStatusBar(false);
        }

        /// <summary>
        /// Callback for freetext command
        /// </summary>
        /// <param name="args">Freetextcommand arguments</param>
        public void FreetextCommandCallback(FreetextCommandResponseArgs args)
        {
            _devComHandler.SetFreetextCommandCallback = null;
            
            if (args.Timeout || !args.Result)
            {
                // error
                SetState(LocalizationManager.GetString("CommFreetextCommandError", ResourceKey), Color.Red, (ushort)StatusLogWriter.LogState.Error);
            }
            else
            {
                // success
                SetState(String.Format(LocalizationManager.GetString("CommFreetextCommandSuccess", ResourceKey), args.Response), Color.Black, (ushort)StatusLogWriter.LogState.Okay);
            }
        }
        /// <summary>
        /// Callback for delete data
        /// </summary>
        /// <param name="args">DeleteData arguments</param>
        public void DeleteDataCallback(DeleteDataResponseArgs args)
        {
            _devComHandler.SetDeleteDataCallback = null;

            // A failed delete with an invalid password is logged as Error; a failure with a valid
            // password shows the general error text but is logged as Okay.
            if (args.Result)
            {
                // success
                SetState(LocalizationManager.GetString("CommDeleteDataSuccess", ResourceKey), Color.Black, (ushort)StatusLogWriter.LogState.Okay);
            }
            else
            {
                // error
                SetState( args._passwordValid ? 
                    LocalizationManager.GetString("CommDeleteDataError", ResourceKey) :
                    LocalizationManager.GetString("CommDeleteDataPasswordInvalid", ResourceKey), Color.Red, 
                    args._passwordValid ? (ushort)StatusLogWriter.LogState.Okay : (ushort)StatusLogWriter.LogState.Error);
            }
        }

        /// <summary>
        /// Callback for SetDateTime
        /// </summary>
        /// <param name="args">DateTime arguments</param>
        public void DateTimeCallback(DateTimeResponseArgs args)
        {
            _devComHandler.SetDateTimeCallback = null;

            if (args.Timeout || !args.Result)
            {
                // error
                SetState(LocalizationManager.GetString("CommDateTimeError", ResourceKey), Color.Red, (ushort)StatusLogWriter.LogState.Error);
            }
            else
            {
                // success
                SetState(LocalizationManager.GetString("CommDateTimeSuccess", ResourceKey), Color.Black, (ushort)StatusLogWriter.LogState.Okay);
                // A successful clock sync clears the forced sync flag set by
                // OperationModeCallback.
                _startMeasForm.ForceDateTimeSync = false;
            }
        }
        
        /// <summary>
        /// Callback for SetETThresholdForSaving
        /// </summary>
        /// <param name="args">ETThresholdForSaving arguments</param>
        public void ThresholdForSavingCallback(ETThresholdForSavingResponseArgs args)
        {
            _devComHandler.SetETThresholdForSavingCallback = null;

            if (args.Timeout || !args.Result)
            {
                // error
                SetState(LocalizationManager.GetString("CommThresholdForSavingError", ResourceKey), Color.Red, (ushort)StatusLogWriter.LogState.Error);
            }
            else
            {
                // success
                SetState(LocalizationManager.GetString("CommThresholdForSavingSuccess", ResourceKey), Color.Black, (ushort)StatusLogWriter.LogState.Okay);
            }
        }
        
        /// <summary>
        /// Callback for SetETVibrationThreshold
        /// </summary>
        /// <param name="args">ETVibrationThreshold arguments</param>
        public void VibrationThresholdCallback(ETVibrationThresholdResponseArgs args)
        {
            _devComHandler.SetETVibrationThresholdCallback = null;

            if (args.Timeout || !args.Result)
            {
                // error
                SetState(LocalizationManager.GetString("CommVibrationThresholdError", ResourceKey), Color.Red, (ushort)StatusLogWriter.LogState.Error);
            }
            else
            {
                // success
                SetState(LocalizationManager.GetString("CommVibrationThresholdSuccess", ResourceKey), Color.Black, (ushort)StatusLogWriter.LogState.Okay);
            }
        }
        
        /// <summary>
        /// Callback for SetETStartMeasurement
        /// </summary>
        /// <param name="args">ETStartMeasurement arguments</param>
        public void StartMeasurementCallback(ETStartMeasurementResponseArgs args)
        {
            _devComHandler.SetETStartMeasurementCallback = null;

            if (args.Timeout || !args.Result)
            {
                // error
                SetState(LocalizationManager.GetString("CommStartMeasurementError", ResourceKey), Color.Red, (ushort)StatusLogWriter.LogState.Error);
            }
            else
            {
                // countdown timer
                if ((_measurementEnd = args.Timestamp.Add(args.Duration)) > DateTime.Now)
                {
                    // The end is the device timestamp plus the duration, assigned inside the
                    // condition. Example: start 09:00 with 2 h duration, received at 09:01, gives
                    // an end of 11:00 and the countdown starts; an end already past sets MinValue
                    // and changes nothing else.
                    RunMeasCountdown = true;

                    // The events file is named before the StartMeasurement event is written. A
                    // failure to write is shown in red, and the measuring states are still
                    // applied.
                    _measurementEvents.FileName = String.Format(LocalizationManager.GetString("MeasurementEventsFileFormat", ResourceKey),
                                                                args.DeviceName,
                                                                args.Timestamp.ToString(LocalizationManager.GetString("ReadOutFileNameDateFormat", ResourceKey)),
                                                                args.SerieIdentifier);
                    try
                    {
                        _measurementEvents.SetEvent(ManualMeasurementEventsFile.ManualMeasurementEvent.StartMeasurement, DateTime.Now);
                        SetState(LocalizationManager.GetString("MeasurementEventSuccess", ResourceKey), Color.Black);
                    }
                    catch (Exception ex)
                    {
                        SetState(String.Format(LocalizationManager.GetString("MeasurementEventError", ResourceKey), ex.Message), Color.Red);
                    }
                    // InMeasEv runs before INMeas: it sets the event button counters and shows the
                    // enabled event buttons, then INMeas switches the navigation to the measuring
                    // layout.
                    ControlStateManager.SetState("InMeasEv");

                    ControlStateManager.SetState("INMeas");

                    // Online values were asked for: show the online view while measuring.
                    if (ConfigManager.GetSection<eTuber.Configuration.OnlineConfiguration>("Online").IsEnabledForLoggerTypes(CurrentlySelectedLogger.Type))
                    {
                        ControlStateManager.SetState("InOnline");
                    }
                }
                else
                {
                    _measurementEnd = DateTime.MinValue;
                }
            }
        }
        
        /// <summary>
        /// Callback for SetETStopMeasurement
        /// </summary>
        /// <param name="args">ETStopMeasurement arguments</param>
        public void StopMeasurementCallback(ETStopMeasurementResponseArgs args)
        {
            // Flags, countdown and buttons are reset before the result is looked at, so the
            // measuring layout ends whether the stop succeeded or not. The countdown assignment
            // does nothing if OnClickStart has already stopped it.
            _devComHandler.SetETStopMeasurementCallback = null;
            _devComHandler.CurrentActionAbort = false;
            _devComHandler.ApplicationAbort = false;
            RunMeasCountdown = false;

            // Reset Button state
            ControlStateManager.SetState("OUTMeas");
            ControlStateManager.SetState("OutMeasEv");

            if (args.Timeout || !args.Result)
            {
                // error
                SetState(LocalizationManager.GetString("CommStopMeasurementError", ResourceKey), Color.Red, (ushort)StatusLogWriter.LogState.Error);
            }
            else
            {
                // success
                SetState(LocalizationManager.GetString("CommStopMeasurementSuccess", ResourceKey), Color.Black, (ushort)StatusLogWriter.LogState.Okay);
            }
        }

        /// <summary>
        /// Measurement count down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMeasCountdownTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Writes a console trace of every tick with a millisecond timestamp.
            Console.WriteLine("TIMER: " + DateTime.Now.ToString("HH:mm:ss.fff"));
            // With no SynchronizingObject set, Elapsed is raised on a thread-pool thread; the form
            // work is passed as a delegate to SynchronizedInvoker.InvokeOnce.
            SynchronizedInvoker.InvokeOnce(new MethodInvoker(delegate()
            {
                if (DateTime.Now < _measurementEnd)
                {
                    // Example: end 12:00:00, now 11:58:30 gives 0 hours, 1 minute and 30 seconds
                    // as the format arguments; whole days count as hours.
                    TimeSpan ts = _measurementEnd.Subtract(DateTime.Now);
                    SetState(String.Format(LocalizationManager.GetString("CommStartMeasurementSuccess", ResourceKey),
                                            (int)ts.TotalHours, ts.Minutes, ts.Seconds), Color.Black);
                }
                else
                {
                    // Once the end time is reached, stopping the countdown writes the
                    // EndMeasurement event and clears the events file name; the buttons then
                    // return to idle and the finished message is shown.
                    RunMeasCountdown = false;
                    // Reset Button state
                    ControlStateManager.SetState("OUTMeas");
                    ControlStateManager.SetState("OutMeasEv");

                    SetState(LocalizationManager.GetString("CommMeasurementFinished", ResourceKey), Color.Black);
                }
            }));
        }

        #endregion
        /// <summary>
        /// Mirrors the timer's Enabled flag. Starting is done only if the timer is stopped, so
        /// repeated true values do not restart it. Stopping writes an EndMeasurement event only on
        /// a real transition from running, so repeated false values add no duplicate events.
        /// </summary>
        public bool RunMeasCountdown
        {
            get { return _measCountdownTimer.Enabled; }
            set 
            {
                if (value)
                {
                    if (!_measCountdownTimer.Enabled)
                    {
                        _measCountdownTimer.Start();
                    }
                }
                else
                {
                    if (_measCountdownTimer.Enabled)
                    {
                        _measCountdownTimer.Stop();
                        try
                        {
                            _measurementEvents.SetEvent(ManualMeasurementEventsFile.ManualMeasurementEvent.EndMeasurement, DateTime.Now);
                            SetState(LocalizationManager.GetString("MeasurementEventSuccess", ResourceKey), Color.Black);
                        }
                        catch (Exception ex)
                        {
                            SetState(String.Format(LocalizationManager.GetString("MeasurementEventError", ResourceKey), ex.Message), Color.Red);
                        }
                        // The file name is cleared after the end event, so the next
                        // StartMeasurementCallback or ReadOutCallback must name the file again
                        // before events are written.
                        _measurementEvents.FileName = String.Empty;
                    }
                }
            }
        }

        #region Status Bar

        /// <summary>
        /// Update status bar visibility
        /// </summary>
        /// <param name="visible">Visibility state</param>
        public void UpdateStatusBar(bool visible)
        {
            // values are used for indicating averall process between timeframes of one single process
            UpdateStatusBar(visible, 0, 0, 0);
        }

        /// <summary>
        /// Update status bar visibility
        /// </summary>
        /// <param name="visible">Visibility state</param>
        /// <param name="min">Process minimum</param>
        /// <param name="max">Process maximum</param>
        /// <param name="value">Process value</param>
        private void UpdateStatusBar(bool visible, int min, int max, int value)
        {
            // The assignment sets Visible and the branch tests the assigned value, not the
            // property read back. Hiding the bar leaves its previous range and value in place.
            if (_statusStripProgressBar.Visible = visible)
            {
                // update min, max and value
                _statusStripProgressBar.Minimum = min; _statusStripProgressBar.Maximum = max; _statusStripProgressBar.Value = value;
            }
        }

        /// <summary>
        /// Set the state of main form and Battery- and StorageState
        /// </summary>
        /// <param name="stateInfo">Text</param>
        /// <param name="stateInfoClr">Color</param>
        /// <param name="batteryState">Battery capacity on load logger</param>
        /// <param name="storageState">Used capacity of flash on load logger</param>
        /// <param name="loggerState">The state of load logger</param>
        public void SetState(String stateInfo, System.Drawing.Color stateInfoClr, float batteryState, float storageState, ushort loggerState)
        {
            // Writes the logger state into the selected logger's Connectivity, updates the whole
            // status panel and mirrors the state into the logger list. It reads
            // CurrentlySelectedLogger, so a logger must be selected.
            this.CurrentlySelectedLogger.Connectivity = loggerState;
            _crntState.SetCurrentStates(stateInfo, stateInfoClr, batteryState, storageState, loggerState);
            _loggerListForm.UpdateLoggerStates(this.CurrentlySelectedLogger.DeviceName, this.CurrentlySelectedLogger.Type, loggerState);
        }

        /// <summary>
        /// Set only the state of main form
        /// </summary>
        /// <param name="stateInfo">Text</param>
        /// <param name="stateInfoClr">Color</param>
        /// <param name="loggerState">The state of load logger</param>
        public void SetState(String stateInfo, System.Drawing.Color stateInfoClr, UInt16 loggerState)
        {
            // Like the full overload but without battery and storage values. It also reads
            // CurrentlySelectedLogger, so callers use it only while a logger is selected; the
            // two-argument overload below works without one.
            this.CurrentlySelectedLogger.Connectivity = loggerState;
            _crntState.StateInfo = stateInfo;
            _crntState.StateInfoColor = stateInfoClr;
            _crntState.LoggerState = loggerState;
            _loggerListForm.UpdateLoggerStates(CurrentlySelectedLogger.DeviceName, this.CurrentlySelectedLogger.Type, loggerState);
        }

        /// <summary>
        /// Set only the state of main form
        /// </summary>
        /// <param name="stateInfo">Text</param>
        /// <param name="stateInfoClr">Color</param>
        public void SetState(String stateInfo, System.Drawing.Color stateInfoClr)
        {
            // Changes only the text and colour on the status panel, leaving logger state and
            // logger list untouched; used for plain messages and for clearing the status.
            _crntState.StateInfo = stateInfo;
            _crntState.StateInfoColor = stateInfoClr;
        }
        #endregion

        #region IAppInfo Members

        /// <summary>
        /// ResourceKey getter
        /// </summary>
        public Pair<String, System.Reflection.Assembly> ResourceKey 
        { 
            // Returns the same pair used for every string lookup in this form; Localize throws if
            // it is null.
            get { return _resKey; }
        }

        /// <summary>
        /// Sets BatteryState member
        /// </summary>
        public Single BatteryState
        {
            // Passes the value straight to the status panel; NaN is used elsewhere in this form
            // for no reading.
            set { _crntState.BatteryState = value; }
        }

        /// <summary>
        /// Sets StorageState member
        /// </summary>
        public Single StorageState
        {
            set { _crntState.StorageState = value; }
        }

        /// <summary>
        /// Sets LoggerState getter
        /// </summary>
        public UInt16 LoggerState
        {
            set { _crntState.LoggerState = value; }
        }

        #endregion

        #region IAppInfo Members

        /// <summary>
        /// Member for showing the com processes
        /// </summary>
        public DeviceCommunicationHandler DevComHandler
        {
            get { return _devComHandler; }
        }

        /// <summary>
        /// Direcotry of eTuber within My documents directory
        /// </summary>
        public String MainDirectory
        {
            get { return _dirMain; }
        }

        /// <summary>
        /// Directory of LoggerData eTuber within My documents directory
        /// </summary>
        public String LoggerDataDirectory
        {
            get { return _dirLoggerData; }
        }

        /// <summary>
        /// Indicates reading measurements
        /// </summary>
        public bool IsReading
        {
            // The getter unboxes the Tag, so it expects OnLoad or the setter to have stored a bool
            // there first.
            get { return (bool)_btnRead.Tag; }
            set 
            {
                // The value is stored first and then read back to choose the abort or read image,
                // text and tooltip, the same pairs Localize uses.
                _btnRead.Tag = value;
                if ((bool)_btnRead.Tag)
                {
                    _btnRead.Image = global::eTuber.Properties.Resources.ReadAbort_64x64;
                    _btnRead.Text = LocalizationManager.GetString("NaviBtnRead2", _resKey);
                    _toolTip.SetToolTip(this._btnRead, LocalizationManager.GetString("NaviBtnRead2Tooltip", ResourceKey));
                }
                else
                {
                    _btnRead.Image = global::eTuber.Properties.Resources.Read_64x64;
                    _btnRead.Text = LocalizationManager.GetString("NaviBtnRead1", _resKey);
                    _toolTip.SetToolTip(this._btnRead, LocalizationManager.GetString("NaviBtnRead1Tooltip", ResourceKey));
                }
            }
        }

        /// <summary>
        /// Indicates measurement state
        /// </summary>
        public bool IsMeasuring
        {
            // Same precondition as IsReading: the Tag must already hold a bool.
            get { return (bool)_btnStart.Tag; }
            set 
            {
                // Swaps the Start button between StartAbort and Start images with matching text
                // and tooltip; OnClickStart reads the same Tag to decide between stop and start.
                _btnStart.Tag = value;
                if ((bool)_btnStart.Tag)
                {
                    _btnStart.Image = global::eTuber.Properties.Resources.StartAbort_64x64;
                    _btnStart.Text = LocalizationManager.GetString("NaviBtnStart2", _resKey);
                    _toolTip.SetToolTip(this._btnStart, LocalizationManager.GetString("NaviBtnStart2Tooltip", ResourceKey));
                 }
                else
                {
                    _btnStart.Image = global::eTuber.Properties.Resources.Start_64x64;
                    _btnStart.Text = LocalizationManager.GetString("NaviBtnStart1", _resKey);
                    _toolTip.SetToolTip(this._btnStart, LocalizationManager.GetString("NaviBtnStart1Tooltip", ResourceKey));
                }
            }
        }

        /// <summary>
        /// Indicates selection process of a logger
        /// </summary>
        public bool IsSelectingALogger
        {
            get { return (bool)_btnSelect.Tag; }
            set
            {
                // Only the flag is stored; the Select button keeps its look.
                _btnSelect.Tag = value;
            }
        }

        /// <summary>
        /// Delegate to discovered loggers list 
        /// </summary>
        public SafeList<BasicLogger> Loggers
        {
            // Passes through the handler's list of discovered loggers.
            get { return _devComHandler.Loggers; }
        }

        /// <summary>
        /// The currently selected logger, null if none selected
        /// </summary>
        public BasicLogger CurrentlySelectedLogger
        {
            get
            {
                // The handler is a static field initialized at declaration; the null check returns
                // null if it is ever absent.
                if (_devComHandler != null)
                {
                    return _devComHandler.CurrentlySelectedLogger;
                }
                return null;
            }
            set 
            {
                if (_devComHandler != null)
                {
                    // The logger is stored in the handler first. For a non-null logger the caption
                    // and the status box title take its device name; clearing the selection
                    // restores the default caption but leaves the status box title as it was.
                    _devComHandler.CurrentlySelectedLogger = value;

                    if (_devComHandler.CurrentlySelectedLogger != null)
                    {
                        Text = String.Format(LocalizationManager.GetString("MainFormCaption",_resKey),
                                                LocalizationManager.GetString("ProgramName",_resKey),
                                                _devComHandler.CurrentlySelectedLogger.DeviceName);

                        _grpBoxStatus.Text = _devComHandler.CurrentlySelectedLogger.DeviceName;
                        // For Bluetooth loggers the configured vibration threshold is appended to the
                        // status box title; a value of -1 leaves it off.
                        if (_devComHandler.CurrentlySelectedLogger.Type == (int)DeviceCommunicationType.COMMTYPE_BTPORT)
                        {
                            eTuber.Configuration.BluetoothConfiguration configSection = ConfigManager.GetSection<eTuber.Configuration.BluetoothConfiguration>("Bluetooth");
                            // Example: a threshold of 5 gives a title of the device name followed
                            // by " - 5".
                            if (configSection.VibrationThreshold != -1)
                            {
                                _grpBoxStatus.Text += " - " + configSection.VibrationThreshold;
                            }
                        }
                        // File-based loggers have no battery or storage, so both values are set to
                        // NaN.
                        if(_devComHandler.CurrentlySelectedLogger is Dorbevel.Logger.Communication.FileLogger)
                        {
                            _crntState.BatteryState = Single.NaN;
                            _crntState.StorageState = Single.NaN;
                        }
                    }
                    else
                    {
                        Text = String.Format(LocalizationManager.GetString("MainFormCaption", _resKey),
                                                LocalizationManager.GetString("ProgramName", _resKey),
                                                LocalizationManager.GetString("DefaultLoggerName",_resKey));
                    }
                }
            }
        }

        #endregion
    }
}
