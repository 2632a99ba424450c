/*
 * Shows logged measurement data in a ZedGraph chart, topped by a tool strip with zoom buttons and
 * a from/to date range selector that starts out hidden. Drawing, zooming and axis titles are
 * handled by a StaticDataGraphCtrlHandler built around the chart. This control feeds it localized
 * format strings and decides which date range to draw. On Load the control requires its parent
 * form to be the application's MainForm implementing IAppInfo, and later handlers cast ParentForm
 * to these types without checks. The chart's context menu is rebuilt each time it opens, adding a
 * CSV export of the visible X range, an absolute-time toggle and one visibility toggle per
 * measurement channel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Dorbevel.Logger.Communication;
using Dorbevel.Logger.Objects;
using ZedGraph;
using Dorbevel.Controls;

namespace eTuber
{
    /// <summary>
    /// Graphic control for visualisation of live (and/or logged) data, which is represented
    /// by <see cref="ZedGraph.ZedGraphControl">ZedGraphControl</see> and <see cref="ToolStrip">ToolStrip</see>
    /// with some special controls <see cref="Dorbevel.Controls.ToolStripDateTimePicker">ToolStripDateTimePicker</see>.
    /// </summary>
    /// <remarks>
    /// <para style="color: #990033;"><b>THREAD SAFE: No</b></para>
    /// <para style="color: #0099ff;"><b>LOCK:</b><br/> 
    /// -/-</para>
    /// <para style="color: #00cc00;"><b>INPUT PARAMETERS:</b><br/> 
    /// -/-</para>
    /// <para style="color: #ff9900;"><b>OUTPUT PARAMETERS:</b><br/> 
    /// -/-</para>
    /// </remarks>
    public class LoggerGraphicCtrl : UserControl
    {
        #region private members
        /// <summary>
        /// Container for designer-created components; it is created in InitializeComponent and
        /// disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip _toolStrip;
        private System.Windows.Forms.ToolStripLabel _toolStripLblFrom;
        private ToolStripDateTimePicker _toolStripDTPckrFrom;
        private System.Windows.Forms.ToolStripLabel _toolStripLblTo;
        private ToolStripDateTimePicker _toolStripDTPckrTo;
        private System.Windows.Forms.ToolStripButton _toolStripBtnShow;
        private System.Windows.Forms.ToolStripButton _toolStripBtnRestoreScale;
        private System.Windows.Forms.ToolStripButton _toolStripBtnZoomIn;
        private System.Windows.Forms.ToolStripButton _toolStripBtnZoomOut;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ToolStripSeparator _toolStripSprtr2;
        private ZedGraphControl _graphCtrl;
        
        /// <summary>
        /// Holds all drawing, zoom and title logic for _graphCtrl. Every public display method of
        /// this control goes through it.
        /// </summary>
        private StaticDataGraphCtrlHandler _staticDataGraphCtrlHandler;
        #endregion private members

        #region UserControl overrides
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary> 
        protected override void Dispose( bool disposing )
        {
            // Child components are released only on an explicit Dispose (disposing true), not when
            // called from a finalizer.
            if( disposing )
            {
                // The null check covers a Dispose that runs before InitializeComponent has created
                // the container.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base call must run in both cases so the UserControl releases its own handle and
            // child controls.
            base.Dispose( disposing );
        }
        #endregion UserControl overrides

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary> 
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoggerGraphicCtrl));
            this._toolStrip = new System.Windows.Forms.ToolStrip();
            this._toolStripBtnRestoreScale = new System.Windows.Forms.ToolStripButton();
            this._toolStripBtnZoomIn = new System.Windows.Forms.ToolStripButton();
            this._toolStripBtnZoomOut = new System.Windows.Forms.ToolStripButton();
            this._toolStripSprtr2 = new System.Windows.Forms.ToolStripSeparator();
            this._toolStripLblFrom = new System.Windows.Forms.ToolStripLabel();
            this._toolStripDTPckrFrom = new Dorbevel.Controls.ToolStripDateTimePicker();
            this._toolStripLblTo = new System.Windows.Forms.ToolStripLabel();
            this._toolStripDTPckrTo = new Dorbevel.Controls.ToolStripDateTimePicker();
            this._toolStripBtnShow = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._graphCtrl = new ZedGraph.ZedGraphControl();
            this._toolStrip.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _toolStrip
            // 
            this._toolStrip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._toolStrip.ImageScalingSize = new System.Drawing.Size(64, 64);
            this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripBtnRestoreScale,
            this._toolStripBtnZoomIn,
            this._toolStripBtnZoomOut,
            this._toolStripSprtr2,
            this._toolStripLblFrom,
            this._toolStripDTPckrFrom,
            this._toolStripLblTo,
            this._toolStripDTPckrTo,
            this._toolStripBtnShow});
            this._toolStrip.Location = new System.Drawing.Point(0, 0);
            this._toolStrip.Name = "_toolStrip";
            this._toolStrip.Size = new System.Drawing.Size(600, 71);
            this._toolStrip.TabIndex = 0;
            // 
            // _toolStripBtnRestoreScale
            // 
            this._toolStripBtnRestoreScale.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._toolStripBtnRestoreScale.Image = ((System.Drawing.Image)(resources.GetObject("_toolStripBtnRestoreScale.Image")));
            this._toolStripBtnRestoreScale.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._toolStripBtnRestoreScale.Name = "_toolStripBtnRestoreScale";
            this._toolStripBtnRestoreScale.Size = new System.Drawing.Size(68, 68);
            this._toolStripBtnRestoreScale.Click += new System.EventHandler(this.OnClickToolStripBtnRestoreScale);
            // 
            // _toolStripBtnZoomIn
            // 
            this._toolStripBtnZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._toolStripBtnZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("_toolStripBtnZoomIn.Image")));
            this._toolStripBtnZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._toolStripBtnZoomIn.Name = "_toolStripBtnZoomIn";
            this._toolStripBtnZoomIn.Size = new System.Drawing.Size(68, 68);
            this._toolStripBtnZoomIn.Click += new System.EventHandler(this.OnClickToolStripBtnZoomIn);
            // 
            // _toolStripBtnZoomOut
            // 
            this._toolStripBtnZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._toolStripBtnZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("_toolStripBtnZoomOut.Image")));
            this._toolStripBtnZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._toolStripBtnZoomOut.Name = "_toolStripBtnZoomOut";
            this._toolStripBtnZoomOut.Size = new System.Drawing.Size(68, 68);
            this._toolStripBtnZoomOut.Click += new System.EventHandler(this.OnClickToolStripBtnZoomOut);
            // 
            // _toolStripSprtr2
            // 
            this._toolStripSprtr2.Name = "_toolStripSprtr2";
            this._toolStripSprtr2.Size = new System.Drawing.Size(6, 71);
            this._toolStripSprtr2.Visible = false;
            // 
            // _toolStripLblFrom
            // 
            this._toolStripLblFrom.Name = "_toolStripLblFrom";
            this._toolStripLblFrom.Size = new System.Drawing.Size(0, 68);
            this._toolStripLblFrom.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this._toolStripLblFrom.Visible = false;
            // 
            // _toolStripDTPckrFrom
            // 
            this._toolStripDTPckrFrom.BackColor = System.Drawing.Color.Transparent;
            this._toolStripDTPckrFrom.CustomFormat =  null;
            this._toolStripDTPckrFrom.Name = "_toolStripDTPckrFrom";
            this._toolStripDTPckrFrom.SelectedDate = new System.DateTime(2009, 11, 23, 13, 1, 38, 0);
            this._toolStripDTPckrFrom.Size = new System.Drawing.Size(86, 68);
            this._toolStripDTPckrFrom.Visible = false;
            // 
            // _toolStripLblTo
            // 
            this._toolStripLblTo.Name = "_toolStripLblTo";
            this._toolStripLblTo.Size = new System.Drawing.Size(0, 68);
            this._toolStripLblTo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this._toolStripLblTo.Visible = false;
            // 
            // _toolStripDTPckrTo
            // 
            this._toolStripDTPckrTo.BackColor = System.Drawing.Color.Transparent;
            this._toolStripDTPckrTo.CustomFormat =  null;
            this._toolStripDTPckrTo.Name = "_toolStripDTPckrTo";
            this._toolStripDTPckrTo.SelectedDate = new System.DateTime(2009, 11, 23, 12, 51, 4, 505);
            this._toolStripDTPckrTo.Size = new System.Drawing.Size(86, 68);
            this._toolStripDTPckrTo.Visible = false;
            // 
            // _toolStripBtnShow
            // 
            this._toolStripBtnShow.Image = ((System.Drawing.Image)(resources.GetObject("_toolStripBtnShow.Image")));
            this._toolStripBtnShow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._toolStripBtnShow.Name = "_toolStripBtnShow";
            this._toolStripBtnShow.Size = new System.Drawing.Size(68, 68);
            this._toolStripBtnShow.Visible = false;
            this._toolStripBtnShow.Click += new System.EventHandler(this.OnClickToolStripBtnShow);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this._toolStrip, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._graphCtrl, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(600, 400);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // _graphCtrl
            // 
            this._graphCtrl.IsShowPointValues = true;
            this._graphCtrl.Location = new System.Drawing.Point(3, 74);
            this._graphCtrl.Name = "_graphCtrl";
            this._graphCtrl.ScrollGrace = 0;
            this._graphCtrl.ScrollMaxX = 0;
            this._graphCtrl.ScrollMaxY = 0;
            this._graphCtrl.ScrollMaxY2 = 0;
            this._graphCtrl.ScrollMinX = 0;
            this._graphCtrl.ScrollMinY = 0;
            this._graphCtrl.ScrollMinY2 = 0;
            this._graphCtrl.Size = new System.Drawing.Size(594, 323);
            this._graphCtrl.TabIndex = 2;
            this._graphCtrl.ContextMenuBuilder += new ZedGraph.ZedGraphControl.ContextMenuBuilderEventHandler(this.GraphContextMenuBuilder);
            this._graphCtrl.ZoomEvent += new ZedGraph.ZedGraphControl.ZoomEventHandler(this.OnZoom);
            // 
            // LoggerGraphicCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "LoggerGraphicCtrl";
            this.Size = new System.Drawing.Size(600, 400);
            this.Load += new System.EventHandler(this.LoadControl);
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #region ctors
        /// <summary>
        /// Initializes a new instance of the <see cref="LoggerGraphicCtrl"/> class.
        /// </summary>
        public LoggerGraphicCtrl()
        {
            // InitializeComponent has to run first, because the handler created on the next line
            // needs the already constructed _graphCtrl.
            InitializeComponent();

            // The handler is created once per control and kept for its whole lifetime. All later
            // calls share its state, such as the absolute-time flag.
            _staticDataGraphCtrlHandler = new StaticDataGraphCtrlHandler(_graphCtrl);
        }
        #endregion ctors


        /// <summary>
        /// Loads the control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void LoadControl(object sender, EventArgs e)
        {
            // Localize and every click handler cast ParentForm to IAppInfo without a null check,
            // so hosting outside such a form is rejected here at Load. The exception type is
            // ArgumentNullException even when the form exists but has the wrong type.
            if ((ParentForm == null) || !(ParentForm is IAppInfo))
            {
                throw new ArgumentNullException("IAppInfo");
            }
            // SaveGraphSelection and the Y axis title below also cast ParentForm to MainForm, so
            // this second type check is required too.
            if (!(ParentForm is MainForm))
            {
                throw new ArgumentNullException("MainForm");
            }

            // The diagram is created, cleared and its axes hidden before Localize pushes titles
            // and formats into the handler, so the chart starts empty.
            _staticDataGraphCtrlHandler.CreateDiagram();
            _staticDataGraphCtrlHandler.ClearControl();
            _staticDataGraphCtrlHandler.ShowAxes = false;

            Localize();

            // The Y axis title is taken from the selected logger's DataChannel only when a logger
            // is selected; otherwise the handler keeps its current title.
            if ((ParentForm as MainForm).CurrentlySelectedLogger != null)
            {
                _staticDataGraphCtrlHandler.YAxisTitle = (ParentForm as MainForm).CurrentlySelectedLogger.DataChannel;
            }
        }

        /// <summary>
        /// Localizes this instance.
        /// </summary>
        public void Localize()
        {
            // Each string is looked up with the parent form's ResourceKey, so calling Localize
            // while ParentForm is null or not an IAppInfo throws NullReferenceException.
            _toolStripBtnRestoreScale.Text = LocalizationManager.GetString("GraphicBtnScale", (ParentForm as IAppInfo).ResourceKey);
            _toolStripBtnZoomIn.Text = LocalizationManager.GetString("GraphicBtnZoomIn", (ParentForm as IAppInfo).ResourceKey);
            _toolStripBtnZoomOut.Text = LocalizationManager.GetString("GraphicBtnZoomOut", (ParentForm as IAppInfo).ResourceKey);
            _toolStripLblFrom.Text = LocalizationManager.GetString("GraphicLabelFrom", (ParentForm as IAppInfo).ResourceKey);
            _toolStripLblTo.Text = LocalizationManager.GetString("GraphicLabelTo", (ParentForm as IAppInfo).ResourceKey);
            // The custom format is set both on the tool strip wrapper and on its inner
            // DateTimePicker. The inner picker uses CustomFormat only when Format is Custom, hence
            // the next line.
            _toolStripDTPckrFrom.CustomFormat = LocalizationManager.GetString("DateFormatCalendar", (ParentForm as IAppInfo).ResourceKey);
            _toolStripDTPckrFrom.DateTimePickerControl.Format = DateTimePickerFormat.Custom;
            _toolStripDTPckrFrom.DateTimePickerControl.CustomFormat = LocalizationManager.GetString("DateFormatCalendar", (ParentForm as IAppInfo).ResourceKey);
            // Every call to Localize also resets both pickers to the current date and time.
            _toolStripDTPckrFrom.DateTimePickerControl.Value = DateTime.Now;
            _toolStripDTPckrTo.CustomFormat = LocalizationManager.GetString("DateFormatCalendar", (ParentForm as IAppInfo).ResourceKey);
            _toolStripDTPckrTo.DateTimePickerControl.Format = DateTimePickerFormat.Custom;
            _toolStripDTPckrTo.DateTimePickerControl.CustomFormat = LocalizationManager.GetString("DateFormatCalendar", (ParentForm as IAppInfo).ResourceKey);
            _toolStripDTPckrTo.DateTimePickerControl.Value = DateTime.Now;
            _toolStripBtnShow.Text = LocalizationManager.GetString("GraphicBtnShow", (ParentForm as IAppInfo).ResourceKey);

            // These formats and titles are stored in the handler, which uses them for the axes,
            // point tooltips and dates when it draws.
            _staticDataGraphCtrlHandler.XAxisTitle = LocalizationManager.GetString("GraphicXAxisDefaultTitle", (ParentForm as IAppInfo).ResourceKey);
            _staticDataGraphCtrlHandler.SqlDateFormat = LocalizationManager.GetString("SqlDateFormat", (ParentForm as IAppInfo).ResourceKey);
            _staticDataGraphCtrlHandler.XAxisFormat = LocalizationManager.GetString("GraphicXAxisFormat", (ParentForm as IAppInfo).ResourceKey);
            _staticDataGraphCtrlHandler.XAxisTitleFormat = LocalizationManager.GetString("GraphicXAxisTitleFormat", (ParentForm as IAppInfo).ResourceKey);
            _staticDataGraphCtrlHandler.PointDateFormat = LocalizationManager.GetString("GraphicPointDateFormat", (ParentForm as IAppInfo).ResourceKey);
            _staticDataGraphCtrlHandler.PointValueFormat = LocalizationManager.GetString("GraphicPointValueFormat", (ParentForm as IAppInfo).ResourceKey);
            _staticDataGraphCtrlHandler.Title = LocalizationManager.GetString("GraphicDefaultTitle", (ParentForm as IAppInfo).ResourceKey);
        }

        /// <summary>
        /// Called for build up context menu
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="menuStrip">Menu strip instance</param>
        /// <param name="mousePt"></param>
        /// <param name="objState"></param>
        private void GraphContextMenuBuilder(
            ZedGraphControl sender,
            ContextMenuStrip menuStrip,
            System.Drawing.Point mousePt,
            ZedGraphControl.ContextMenuObjectState objState)
        {//List restore and save options on top of context menu
            // ZedGraph builds its default menu before raising ContextMenuBuilder. The entries at
            // positions 5 and 6 are taken out and moved to the top, so the default menu must have
            // at least seven items or ArgumentOutOfRangeException is thrown.
            ToolStripItem save = menuStrip.Items[5];
            ToolStripItem restore = menuStrip.Items[6];

            // Index 5 is removed twice because, after the first removal, the former item 6 shifts
            // down to index 5.
            menuStrip.Items.RemoveAt(5);
            menuStrip.Items.RemoveAt(5);

            // After these inserts the order is: the former item 5, the former item 6, the
            // localized save-selection entry, then the remaining default items.
            menuStrip.Items.Insert(0, save);
            menuStrip.Items.Insert(1, restore);
            menuStrip.Items.Insert(2, new ToolStripMenuItem(LocalizationManager.GetString("TableContextSaveSelection", (ParentForm as IAppInfo).ResourceKey), Properties.Resources.SaveDocument_32x32, new EventHandler(SaveGraphSelection)));

            //Insert yet another options for recalculation
            ToolStripMenuItem toAbsoluteTime = new ToolStripMenuItem();
            toAbsoluteTime.Text = LocalizationManager.GetString("GraphicContextAbsoluteTime", (ParentForm as IAppInfo).ResourceKey);
            // The menu is rebuilt on every opening, so the check mark always reflects the
            // handler's current flag.
            toAbsoluteTime.Checked = _staticDataGraphCtrlHandler.RecalculateTimestampsToAbsoluteTime;
            toAbsoluteTime.Click += new EventHandler(OnShowMeasurementsInAbsoluteTime);
            // The absolute-time entry and a separator are appended after the default items, ahead
            // of the channel entries.
            menuStrip.Items.Add(toAbsoluteTime);

            menuStrip.Items.Add(new ToolStripSeparator());

            //Add channel visibility switching
            ToolStripMenuItem channelVisibilityItem;
            // One checkable entry is added for each channel of each device known to
            // DeviceDataManager, coloured with the channel colour and checked when the channel is
            // enabled.
            foreach (KeyValuePair<string, DeviceData> deviceData in DeviceDataManager.AllDevicesData())
            {
                foreach (KeyValuePair<string, MeasurementChannel> measChannel in deviceData.Value.MeasurementChannels())
                {
                    channelVisibilityItem = new ToolStripMenuItem();
                    channelVisibilityItem.Name = measChannel.Value.ChannelIdentifier;
                    channelVisibilityItem.Text = measChannel.Value.ChannelIdentifier;
                    channelVisibilityItem.ForeColor = measChannel.Value.ChannelColor;
                    channelVisibilityItem.Checked = measChannel.Value.Enabled;
                    // The Tag packs the device key, data identifier and channel identifier, e.g.
                    // "D1,T,CH2". ExtractParams splits it back apart, and the same string is the
                    // key used in SetGraphVisibility.
                    channelVisibilityItem.Tag = string.Format("{0},{1},{2}", deviceData.Key, deviceData.Value.DataIdentifier, measChannel.Value.ChannelIdentifier);
                    channelVisibilityItem.Click += new EventHandler(OnInvertChannelVisibility);

                    menuStrip.Items.Add(channelVisibilityItem);
                }
            }
        }

        /// <summary>
        /// Called for invert actual flag value for using the timestamps converted to absolute time
        /// </summary>
        /// <param name="sender">The menu item</param>
        /// <param name="e">Relevant arguments</param>
        protected void OnShowMeasurementsInAbsoluteTime(object sender, EventArgs e)
        {
            // The flag is flipped in the handler, and then ShowData() redraws the full data set.
            // That resets the title, the scale and the zoom history.
            ToolStripMenuItem tsmItem = sender as ToolStripMenuItem;
            if (tsmItem != null)
            {
                _staticDataGraphCtrlHandler.InvertRecalculateTimestampsToAbsoluteTime();
                this.ShowData();
            }
        }

        /// <summary>
        /// Saves all data visible (between actual scale values) in X Axis
        /// </summary>
        protected void SaveGraphSelection(object sender, EventArgs e)
        {
            try
            {
                // ZedGraph keeps X values as OLE Automation dates, so the visible scale minimum
                // and maximum convert directly to DateTime.
                DateTime from = DateTime.FromOADate(_graphCtrl.GraphPane.XAxis.Scale.Min);
                DateTime to = DateTime.FromOADate(_graphCtrl.GraphPane.XAxis.Scale.Max);
                // In relative time the scale counts from the first row (DrawMeasurementData), so
                // the range is moved back to the rows' own timestamps.
                if (_staticDataGraphCtrlHandler.RecalculateTimestampsToAbsoluteTime && (DeviceDataManager.LatestData != null) && (DeviceDataManager.LatestData.Rows.Count > 0))
                {
                    // The offset is the first row's column 4 timestamp measured from OA day zero.
                    // For example, a scale minimum of 0.5 becomes that timestamp plus 12 hours.
                    TimeSpan offset = Convert.ToDateTime(DeviceDataManager.LatestData.Rows[0][4]) - DateTime.FromOADate(0);
                    from += offset;
                    to += offset;
                }

                // Only rows of enabled channels inside the range are fetched. With no rows, no
                // dialog opens and nothing is written.
                DataTable data = DeviceDataManager.GetEnabledDataWithinPeriod(from, to, true);
                if (data.Rows.Count > 0)
                {
                    string fileName = String.Empty;

                    try
                    {
                        // The suggested file name combines column 1, the date, with column 2
                        // parsed as a TimeSpan, for the first and last rows. A failed TryParse
                        // leaves a zero TimeSpan, so only the date part counts.
                        DateTime rowFrom = Convert.ToDateTime(data.Rows[0].ItemArray[1]);
                        TimeSpan tsFrom; TimeSpan.TryParse(data.Rows[0].ItemArray[2].ToString(), out tsFrom);
                        DateTime rowTo = Convert.ToDateTime(data.Rows[data.Rows.Count - 1].ItemArray[1]);
                        TimeSpan tsTo; TimeSpan.TryParse(data.Rows[data.Rows.Count - 1].ItemArray[2].ToString(), out tsTo);

                        // from and to are overwritten here only to build the file name; the data
                        // table was already fetched.
                        from = new DateTime(rowFrom.Ticks + tsFrom.Ticks);
                        to = new DateTime(rowTo.Ticks + tsTo.Ticks);

                        fileName = String.Format("{0} - {1}", 
                            from.ToString(LocalizationManager.GetString("ReadOutFileNameDateFormat", (ParentForm as IAppInfo).ResourceKey)),
                            to.ToString(LocalizationManager.GetString("FileNameDateFormat", (ParentForm as IAppInfo).ResourceKey)));
                    }
                    catch (Exception)
                    {
                        //ignore errors
                    }

                    // If building the name fails, fileName stays empty and the dialog opens
                    // without a suggestion. The using block disposes the dialog after it closes.
                    using (SaveFileDialog sfd = new SaveFileDialog())
                    {
                        // LoadControl made sure that ParentForm is the MainForm.
                        sfd.InitialDirectory = ((ParentForm as MainForm).LoggerDataDirectory);
                        sfd.Filter = LocalizationManager.GetString("SaveCSVFileDialogFilter", (ParentForm as IAppInfo).ResourceKey);
                        sfd.FileName = fileName;

                        // Cancelling empties fileName, which is what stops the CSV write below.
                        if (sfd.ShowDialog() == DialogResult.OK)
                        {
                            fileName = sfd.FileName;
                        }
                        else
                        {
                            fileName = String.Empty;
                        }
                    }
                    
                    if (fileName.Length > 0)
                    {
                        // The converter writes the whole fetched table to the chosen path.
                        CSVConverter csvConverter = new CSVConverter(fileName);
                        csvConverter.ToCSVFile(data);
                    }
                }

            }
            catch (Exception ex)
            {
                (ParentForm as IAppInfo).SetState(string.Format(LocalizationManager.GetString("LoggerGraphicSaveFileError", (ParentForm as IAppInfo).ResourceKey), ex.Message), Color.Red);
            }
        }

        /// <summary>
        /// Inverts actual channel visibility
        /// </summary>
        private void OnInvertChannelVisibility(object sender, EventArgs e)
        {
            // Only menu items carrying a Tag are handled; the channel entries built in
            // GraphContextMenuBuilder always have one.
            ToolStripMenuItem tsmItem = sender as ToolStripMenuItem;
            if ((tsmItem != null) && (tsmItem.Tag != null))
            {
                InvertChannelEnabled(tsmItem.Tag.ToString());
            }
        }

        /// <summary>
        /// Invert visibility for one channel
        /// </summary>
        /// <param name="taggedParams">Tagged parameters</param>
        private void InvertChannelEnabled(string taggedParams)
        {
            // Nothing changes if the tag cannot be split into exactly three parts.
            string deviceIdentifier = String.Empty;
            string dataIdentifier = String.Empty;
            string channelIdentifier = String.Empty;

            if (ExtractParams(taggedParams, out deviceIdentifier, out dataIdentifier, out channelIdentifier))
            {
                // DeviceDataManager flips the channel's Enabled flag and returns the new value.
                // The handler then shows or hides the curve keyed by the full tag string, keeping
                // the stored flag and the chart in step.
                bool enabled = DeviceDataManager.InvertChannelEnabled(deviceIdentifier, dataIdentifier, channelIdentifier);
                _staticDataGraphCtrlHandler.SetGraphVisibility(taggedParams, enabled);
            }
        }

        /// <summary>
        /// Extracs params from tagged string
        /// </summary>
        /// <param name="taggedParams">Tag</param>
        /// <param name="deviceIdentifier">Extracted device identifier</param>
        /// <param name="dataIdentifier">Extracted data identifier</param>
        /// <param name="channelIdentifier">Extracted channel identifier</param>
        /// <returns>Returns TRUE if the operation has ended succesfully, otherwise FALSE.</returns>
        private bool ExtractParams(string taggedParams, out string deviceIdentifier, out string dataIdentifier, out string channelIdentifier)
        {
            // The outputs are reset first so callers see empty strings whenever false is returned.
            deviceIdentifier = String.Empty;
            dataIdentifier = String.Empty;
            channelIdentifier = String.Empty;

            if (!string.IsNullOrEmpty(taggedParams))
            {
                // At most three parts are produced, with empty entries dropped. "D1,T,CH2" yields
                // three parts and succeeds, while "D1,CH2" yields two and fails.
                string[] args = taggedParams.Split(new char[]{','}, 3, StringSplitOptions.RemoveEmptyEntries);
                if (args.Length == 3)
                {
                    deviceIdentifier = args[0];
                    dataIdentifier = args[1];
                    channelIdentifier = args[2];
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Passes zoom settings to control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="oldState"></param>
        /// <param name="newState"></param>
        private void OnZoom(ZedGraphControl sender, ZoomState oldState, ZoomState newState)
        {
            // Each mouse zoom on the chart updates the X axis title to describe the newly visible
            // range.
            _staticDataGraphCtrlHandler.PassCurrentZoomSettingsToXAxisTitle();
        }

        /// <summary>
        /// Restores a scale
        /// </summary>
        private void OnClickToolStripBtnRestoreScale(object sender, EventArgs e)
        {
            (ParentForm as IAppInfo).SetState(string.Empty, Color.Black);
            // After the status line is cleared, the scale is fully restored, the X axis format is
            // reset to the localized default, and the title is updated before the chart repaints.
            _staticDataGraphCtrlHandler.ZoomOutAll();
            _staticDataGraphCtrlHandler.XAxisFormat = LocalizationManager.GetString("GraphicXAxisFormat", (ParentForm as IAppInfo).ResourceKey);
            _staticDataGraphCtrlHandler.PassCurrentZoomSettingsToXAxisTitle();
            _graphCtrl.Refresh();
        }

        /// <summary>
        /// Zooms into
        /// </summary>
        private void OnClickToolStripBtnZoomIn(object sender, EventArgs e)
        {
            (ParentForm as IAppInfo).SetState(string.Empty, Color.Black);
            // Zooming in and out are handled entirely by the handler; this control only clears the
            // status line first.
            _staticDataGraphCtrlHandler.ZoomIn();
        }

        /// <summary>
        /// Zooms out.
        /// </summary>
        private void OnClickToolStripBtnZoomOut(object sender, EventArgs e)
        {
            (ParentForm as IAppInfo).SetState(string.Empty, Color.Black);
            _staticDataGraphCtrlHandler.ZoomOut();
        }

        /// <summary>
        /// Draws data between two dates specified by datepickers
        /// </summary>
        private void OnClickToolStripBtnShow(object sender, EventArgs e)
        {
            (ParentForm as IAppInfo).SetState(string.Empty, Color.Black);
            // Drawing happens only when DeviceDataManager reports stored data.
            if (DeviceDataManager.ContainsData)
            {
                // The start is truncated to midnight and the end is extended to 23:59:59. Picking
                // the same day in both pickers therefore draws that whole day, while an end day
                // before the start day draws nothing.
                DateTime from = _toolStripDTPckrFrom.SelectedDate;
                from = new DateTime(from.Year, _toolStripDTPckrFrom.SelectedDate.Month, _toolStripDTPckrFrom.SelectedDate.Day, 0, 0, 0);

                DateTime to = _toolStripDTPckrTo.SelectedDate;
                to = new DateTime(to.Year, _toolStripDTPckrTo.SelectedDate.Month, _toolStripDTPckrTo.SelectedDate.Day, 23, 59, 59);

                if (to > from)
                {
                    // DrawData is called directly here, so, unlike ShowData, the title is not
                    // reset and the zoom history is not cleared.
                    _staticDataGraphCtrlHandler.DrawData(from, to);
                }
            }
        }

        /// <summary>
        /// Clears this the graphic control.
        /// </summary>
        public void Clear()
        {
            // Clearing also hides the axes, matching the empty state set up in LoadControl.
            _staticDataGraphCtrlHandler.ClearControl();
            _staticDataGraphCtrlHandler.ShowAxes = false;
        }

        /// <summary>
        /// Prepares the graphic control for dynamic data.
        /// </summary>
        public void PrepareForDynamicData()
        {
        }

        /// <summary>
        /// Adds temporary data which are incoming from device to the control.
        /// </summary>
        /// <param name="values">The <see cref="Dorbevel.Logger.Communication.MeasuredValues">MeasuredValues</see> structure.</param>
        public void AddTemporaryData(MeasuredValues values)
        {
        }

        /// <summary>
        /// Displays data discovered in underlying object for stored data.
        /// </summary>
        public void ShowData()
        {
            // The MinValue dates are placeholders; with selectFromTo false the handler's unbounded
            // DrawData is used.
            ShowData(DateTime.MinValue, DateTime.MinValue, false);
        }

        /// <summary>
        /// Displays data discovered in underlying object for stored data between the specified date.
        /// </summary>
        /// <param name="from">DateTime From</param>
        /// <param name="to">DateTime To</param>
        public void ShowData(DateTime from, DateTime to)
        {
            // Passing true makes the private overload draw only the given range.
            ShowData(from, to, true);
        }

        /// <summary>
        /// Displays data discovered in underlying object for stored data between the specified date.
        /// </summary>
        /// <param name="from">DateTime From</param>
        /// <param name="to">DateTime To</param>
        /// <param name="selectFromTo">If true, the data between From and To date will be drawn, otherwise all data will be drawn</param>
        private void ShowData(DateTime from, DateTime to, bool selectFromTo)
        {
            // The title is reset from the localized GraphicTitle format and the default title
            // before new data is drawn.
            _staticDataGraphCtrlHandler.ResetGraphicTitle(LocalizationManager.GetString("GraphicTitle", (ParentForm as IAppInfo).ResourceKey), LocalizationManager.GetString("GraphicDefaultTitle", (ParentForm as IAppInfo).ResourceKey));

            if (selectFromTo)
            {
                _staticDataGraphCtrlHandler.DrawData(from, to);
            }
            else
            {
                _staticDataGraphCtrlHandler.DrawData();
            }
            // The pickers take the scale minimum and maximum as left by DrawData, before
            // AxisChange recalculates the axes below.
            PassCurrentZoomSettingsToControls();

            _graphCtrl.GraphPane.XAxis.Scale.Format = LocalizationManager.GetString("GraphicXAxisFormat", (ParentForm as IAppInfo).ResourceKey);
            // AxisChange makes ZedGraph recalculate the scale with the X format just applied,
            // before the title and repaint use it.
            _graphCtrl.GraphPane.AxisChange();
            _staticDataGraphCtrlHandler.PassCurrentZoomSettingsToXAxisTitle();

            _graphCtrl.Refresh();
            // Clearing ZedGraph's zoom stack keeps un-zoom from returning to a zoom state of the
            // data shown before.
            _graphCtrl.GraphPane.ZoomStack.Clear();
        }

        /// <summary>
        /// Displays new data discovered in underlying object for stored data.
        /// </summary>
        public void ShowNewData()
        {
            // The MinValue dates are placeholders, ignored because selectFromTo is false.
            ShowNewData(DateTime.MinValue, DateTime.MinValue, false);
        }

        /// <summary>
        /// Displays new data discovered in underlying object for stored data between the specified date.
        /// </summary>
        /// <param name="from">DateTime From</param>
        /// <param name="to">DateTime To</param>
        public void ShowNewData(DateTime from, DateTime to)
        {
            // Passing true limits DrawNewData to the given range.
            ShowNewData(from, to, true);
        }

        /// <summary>
        /// Displays new data discovered in underlying object for stored data between the specified date.
        /// </summary>
        /// <param name="from">DateTime From</param>
        /// <param name="to">DateTime To</param>
        /// <param name="selectFromTo">If true, the data between From and To date will be drawn, otherwise all data will be drawn</param>
        private void ShowNewData(DateTime from, DateTime to, bool selectFromTo)
        {
            if (selectFromTo)
            {
                // Unlike ShowData, this path does not reset the title, and it ends with a full
                // zoom-out instead of AxisChange.
                _staticDataGraphCtrlHandler.DrawNewData(from, to);
            }
            else
            {
                _staticDataGraphCtrlHandler.DrawNewData();
            }
            PassCurrentZoomSettingsToControls();
            // ZoomOutAll runs after the pickers have been updated, so the pickers show the scale
            // as DrawNewData left it.
            _staticDataGraphCtrlHandler.ZoomOutAll();

            _graphCtrl.GraphPane.ZoomStack.Clear();
        }

        /// <summary>
        /// Passes current zoom settings to controls
        /// </summary>
        private void PassCurrentZoomSettingsToControls()
        {
            // The X scale limits are OLE Automation dates, converted here so the date pickers
            // mirror the visible range.
            _toolStripDTPckrFrom.SelectedDate = DateTime.FromOADate(_graphCtrl.GraphPane.XAxis.Scale.Min);
            _toolStripDTPckrTo.SelectedDate = DateTime.FromOADate(_graphCtrl.GraphPane.XAxis.Scale.Max);
        }

        /// <summary>
        /// Sets the date in FROM calendar.
        /// </summary>
        /// <value>The date picker from.</value>
        public DateTime DatePickerFrom
        {
            set 
            {
                try
                {
                    // If the picker rejects a value with ArgumentOutOfRangeException, the previous
                    // date simply stays.
                    _toolStripDTPckrFrom.SelectedDate = value;
                }
                catch (ArgumentOutOfRangeException)
                {
                    //ignore errors
                }
            }
        }

        /// <summary>
        /// Sets the date in TO calendar.
        /// </summary>
        /// <value>The date picker to.</value>
        public DateTime DatePickerTo
        {
            set
            {
                try
                {
                    // Same rule as DatePickerFrom: a rejected value leaves the current date
                    // unchanged.
                    _toolStripDTPckrTo.SelectedDate = value;
                }
                catch (ArgumentOutOfRangeException)
                {
                    //ignore errors
                }
            }
        }

        /// <summary>
        /// Sets the enabled state of controls according to the communication
        /// </summary>
        /// <value>The state of the control.</value>
        public int SetCommunicationControlsState
        {
            set
            {
                // The int is compared with CommunicationState values cast to int. Any other value
                // leaves the buttons as they are, and the date pickers are never touched here.
                switch (value)
                {
                    // While communication runs, scaling, zooming and range display are disabled.
                    case (int)CommunicationState.CommunicationStarted:
                        {
                            _toolStripBtnRestoreScale.Enabled = false;
                            _toolStripBtnZoomIn.Enabled = false;
                            _toolStripBtnZoomOut.Enabled = false;
                            _toolStripBtnShow.Enabled = false;
                        }
                        break;

                    // When communication stops, all four buttons are enabled again.
                    case (int)CommunicationState.CommunicationStoped:
                        {
                            _toolStripBtnRestoreScale.Enabled = true;
                            _toolStripBtnZoomIn.Enabled = true;
                            _toolStripBtnZoomOut.Enabled = true;
                            _toolStripBtnShow.Enabled = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Write-only property: the given value fills the placeholder of the localized GraphicTitle
        /// format, and the result becomes the handler's title.
        /// </summary>
        public string GraphicTitle
        {
            set
            {
                _staticDataGraphCtrlHandler.Title = string.Format(LocalizationManager.GetString("GraphicTitle", (ParentForm as IAppInfo).ResourceKey), value);
            }
        }//end GraphicTitle
    }//end LoggerGraphicCtrl
}
