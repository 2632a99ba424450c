namespace eTuber
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Dorbevel.Logger.Communication;
    using Dorbevel.Logger.Objects;

    /// <summary>
    /// Form to choose one measurement series of the selected logger for reading out
    /// </summary>
    /// <remarks>
    /// The list is read from the logger on the first opening and again after
    /// UpdateMeasurementSeries was set (states INReadDevInf/OUTReadDevInf). Select queues the
    /// read-out (states INReadRows and the main form's INRead) and closes the form; the main
    /// form's ReadOutCallback ends the read (OUTRead), and the next opening leaves INReadRows.
    /// </remarks>
    public partial class ReadMeasRowsForm : Form
    {
        #region Fields

        /// <summary>
        /// Localization and list columns done
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// The list of series must be read from the logger on the next opening
        /// </summary>
        private bool _updateMeasurementSeries = true;

        #endregion

        #region Construktoren/Destruktoren

        /// <summary>
        /// Intializes ReadMeasRowsForm
        /// </summary>
        public ReadMeasRowsForm()
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Localization and, if needed, reading of the series list each time this form is shown
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void OnVisibleChanged(object sender, EventArgs e)
        {
            if (!Visible || this.DesignMode)
            {
                return;
            }

            if (!_initialized)
            {
                // Every handler in this form casts Owner to IAppInfo and MainForm.
                if (Owner == null || Owner as IAppInfo == null)
                {
                    throw new ArgumentNullException("IAppInfo");
                }

                if (Owner as MainForm == null)
                {
                    throw new ArgumentNullException("MainForm");
                }

                Localize();
                _initialized = true;
            }

            // A read-out started from here left the form in INReadRows.
            ControlStateManager.SetState("OUTReadRows");

            if (_updateMeasurementSeries)
            {
                UpdateSeriesList();
            }
        }

        /// <summary>
        /// Localizes this form
        /// </summary>
        public void Localize()
        {
            Text = LocalizationManager.GetString("MeasRowsCaption", (Owner as IAppInfo).ResourceKey);
            _btnSelect.Text = LocalizationManager.GetString("MeasRowsBtnSelect", (Owner as IAppInfo).ResourceKey);
            _btnUpdate.Text = LocalizationManager.GetString("MeasRowsBtnUpdate", (Owner as IAppInfo).ResourceKey);

            _listViewRows.Clear();
            _listViewRows.Columns.Add(LocalizationManager.GetString("MeasRowsListColIndex", (Owner as IAppInfo).ResourceKey), 80);
            _listViewRows.Columns.Add(LocalizationManager.GetString("MeasRowsListColName", (Owner as IAppInfo).ResourceKey), 220);
            _listViewRows.Columns.Add(LocalizationManager.GetString("MeasRowsListColDateTime", (Owner as IAppInfo).ResourceKey), -2);
        }

        /// <summary>
        /// Reads the list of measurement series from the logger
        /// </summary>
        private void UpdateSeriesList()
        {
            MainForm mainForm = Owner as MainForm;
            _listViewRows.Items.Clear();

            if (!mainForm.DevComHandler.Initialized)
            {
                mainForm.SetState(LocalizationManager.GetString("DevComHandlerInitializationError", mainForm.ResourceKey), Color.Red);
                return;
            }

            mainForm.SetState(String.Format(LocalizationManager.GetString("ReadMeasRowsUpdateInfo", mainForm.ResourceKey), mainForm.CurrentlySelectedLogger.DeviceName), Color.Black);
            ControlStateManager.SetState("INReadDevInf");

            QueuedWorkerItem cmd = mainForm.CurrentlySelectedLogger.CmdFactory().CreateCmdETMeasurementSeriesList(new ETMeasurementSeriesListResponseHandler(mainForm.DevComHandler.ETMeasurementSeriesListResponseCallback), true);
            mainForm.DevComHandler.SetETMeasurementSeriesListCallback = MeasurementSeriesListCallback;
            mainForm.DevComHandler.AddOnceSyncCmd(cmd);
        }

        /// <summary>
        /// Callback for the list of measurement series
        /// </summary>
        /// <param name="args">Series list arguments</param>
        public void MeasurementSeriesListCallback(ETMeasurementSeriesListResponseArgs args)
        {
            MainForm mainForm = Owner as MainForm;
            mainForm.DevComHandler.SetETMeasurementSeriesListCallback = null;

            if (args.Timeout || !args.Result)
            {
                // error
                mainForm.SetState(LocalizationManager.GetString("CommMeasurementSeriesListError", mainForm.ResourceKey), Color.Red, (ushort)StatusLogWriter.LogState.Error);
            }
            else
            {
                // success
                _updateMeasurementSeries = false;
                foreach (MeasurementSeriesInfo series in args.Series)
                {
                    string name = String.IsNullOrEmpty(series.Name) ? String.Format(LocalizationManager.GetString("MeasRowsRowName", mainForm.ResourceKey), series.Index) : series.Name;
                    ListViewItem lvi = new ListViewItem(new string[] { series.Index.ToString(), name, series.Timestamp.ToString(LocalizationManager.GetString("DateTimeFormat", mainForm.ResourceKey)) });
                    lvi.Tag = series.Index;
                    _listViewRows.Items.Add(lvi);
                }
                if (_listViewRows.Items.Count > 0)
                {
                    _listViewRows.Items[_listViewRows.Items.Count - 1].Selected = true;
                }
                mainForm.SetState(LocalizationManager.GetString("CommMeasurementSeriesListSuccess", mainForm.ResourceKey), Color.Black, (ushort)StatusLogWriter.LogState.Okay);
            }

            ControlStateManager.SetState("OUTReadDevInf");
        }

        /// <summary>
        /// Reads out the chosen series and closes the form; the main form's Read button aborts it
        /// </summary>
        private void ReadSelectedSeries()
        {
            if (!_btnSelect.Enabled || (_listViewRows.SelectedItems.Count == 0))
            {
                return;
            }

            MainForm mainForm = Owner as MainForm;
            ListViewItem item = _listViewRows.SelectedItems[0];

            mainForm.SetState(String.Format(LocalizationManager.GetString("ReadMeasRowsSelectInfo", mainForm.ResourceKey), item.SubItems[1].Text), Color.Black);
            ControlStateManager.SetState("INReadRows");
            ControlStateManager.SetState("INRead");

            // ReadOutCallback clears its registration itself when the read ends.
            mainForm.DevComHandler.SetETReadOutCallback = mainForm.ReadOutCallback;
            mainForm.DevComHandler.SetProgressCallback = mainForm.ProgressInfoCallback;
            QueuedWorkerItem cmd = mainForm.CurrentlySelectedLogger.CmdFactory().CreateCmdETReadOut(
                new ETReadOutResponseHandler(mainForm.DevComHandler.ETReadOutResponseCallback),
                new ProgressInfoEventHandler(mainForm.DevComHandler.ProgressInfoResponseCallback),
                new DoActionAbortCallback(mainForm.DevComHandler.DoActionAbort),
                true, (ushort)item.Tag);
            mainForm.DevComHandler.AddOnceSyncCmd(cmd);

            Close();
        }

        /// <summary>
        /// Callback when updating
        /// </summary>
        private void OnClickUpdate(object sender, EventArgs e)
        {
            UpdateSeriesList();
        }

        /// <summary>
        /// OnClick eventhandler for select button
        /// </summary>
        private void OnClickSelect(object sender, EventArgs e)
        {
            ReadSelectedSeries();
        }

        /// <summary>
        /// OnDoubleClick eventhandler for series list
        /// </summary>
        private void OnRowsListDoubleClick(object sender, EventArgs e)
        {
            ReadSelectedSeries();
        }

        /// <summary>
        /// OnKeyDown eventhandler for series list
        /// </summary>
        private void OnKeyDownRows(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ReadSelectedSeries();
            }
        }

        /// <summary>
        /// Escape closes the form unless the logger is being read
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData == Keys.Escape) && ControlBox)
            {
                Close();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Sets the enabled state of the select button
        /// </summary>
        public bool EnableBtnSelect
        {
            set
            {
                _btnSelect.Enabled = value;
            }
        }

        /// <summary>
        /// Sets the enabled state of the update button
        /// </summary>
        public bool EnableBtnUpdate
        {
            set
            {
                _btnUpdate.Enabled = value;
            }
        }

        /// <summary>
        /// True: the list of series is read from the logger on the next opening
        /// </summary>
        public bool UpdateMeasurementSeries
        {
            set
            {
                _updateMeasurementSeries = value;
            }
        }
    }
}
