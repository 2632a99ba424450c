using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using Dorbevel.Logger.Objects;
using Dorbevel.Logger.Communication;
using Dorbevel.Controls;

namespace eTuber
{
    /// <summary>
    /// This control displays the downloaded logger data in a table.
    /// </summary>
    public partial class LoggerTableCtrl : UserControl
    {
        /// <summary>
        /// Contains the timestamp identifier types.
        /// </summary>
        private enum TuberLogTimestampIdentifier
        {
            /// <summary>
            /// The numeric values do two jobs: they are the image indices into the list built for
            /// column 0, and they break ties when timestamps are equal. At the same instant a
            /// period end sorts before a period start, then single events, then data rows.
            /// </summary>
            PeriodTo = 0,
            PeriodFrom = 1,
            SingleEvent = 2,
            DataRow = 3
        }

        /// <summary>
        /// The cell style used for the additional timestamp column.
        /// </summary>
        private DataGridViewCellStyle _dateTimeCellStyle = new DataGridViewCellStyle();

        /// <summary>
        /// Initializes a new instance of the <see cref="LoggerTableCtrl"/> class.
        /// </summary>
        public LoggerTableCtrl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Loads the control and initializes additional ui related data.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void LoadControl(object sender, EventArgs e)
        {
            // validate the parent windows form which needs to reference the IAppInfo
            if (this.ParentForm == null || !(this.ParentForm is IAppInfo))
                throw new ArgumentNullException("IAppInfo");

            // validate the parent windows form to be the main form
            if (!(this.ParentForm is MainForm))
                throw new ArgumentNullException("MainForm");

            // add the context menu item and localize the strings
            this._contextMenuStrip.Items.Add(new ToolStripMenuItem(string.Empty, Properties.Resources.SaveDocument_32x32, new EventHandler(SaveSelection)));
            Localize();
        }

        /// <summary>
        /// Localizes the controls.
        /// </summary>
        public void Localize()
        {
            // Requires ParentForm to be an IAppInfo, so call it only after the control has loaded.
            this._contextMenuStrip.Items[0].Text = LocalizationManager.GetString("TableContextSaveSelection", (this.ParentForm as IAppInfo).ResourceKey);
            this._lblTableTitle.Text = LocalizationManager.GetString("TableTitle", (this.ParentForm as IAppInfo).ResourceKey);
            this.LocalizeTimestampColumns();
        }

        /// <summary>
        /// Localizes all of the timestamp columns.
        /// </summary>
        private void LocalizeTimestampColumns()
        {
            // localize the date format
            this._dateTimeCellStyle.Format = LocalizationManager.GetString("GraphicPointDateFormat", (this.ParentForm as IAppInfo).ResourceKey);

            bool firstTimestampFound = false;
            foreach (DataGridViewColumn column in _dataGrid.Columns)
            {
                if (column.ValueType == Type.GetType("System.DateTime"))
                {
                    // Only the second DateTime column gets the localized format; the first keeps
                    // its default style. The loop stops after the second.
                    if (!firstTimestampFound)
                        firstTimestampFound = true;
                    else
                    {
                        column.DefaultCellStyle = this._dateTimeCellStyle;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the selected rows to a csv file.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void SaveSelection(object sender, EventArgs e)
        {
            if (this._dataGrid.SelectedRows.Count > 0)
            {
                try
                {
                    // create a new table for the selection
                    DataTable selectionTable = new DataTable("selectionRows");

                    // create the columns from the table
                    foreach (DataGridViewColumn column in this._dataGrid.Columns)
                        selectionTable.Columns.Add(new DataColumn(column.HeaderText, column.ValueType));

                    // fill the table with selected rows
                    foreach (DataGridViewRow selectedRow in this._dataGrid.SelectedRows)
                    {
                        // validate the tag to be a datarow
                        if (selectedRow.Tag != null && (TuberLogTimestampIdentifier)selectedRow.Tag == TuberLogTimestampIdentifier.DataRow)
                        {
                            // create the new row
                            DataRow newRow = selectionTable.NewRow();

                            // fill the columns
                            int cellIndex = 0;
                            foreach (DataGridViewColumn column in this._dataGrid.Columns)
                            {
                                // Every column, including the hidden ones, is written with its
                                // typed value, so an empty cell stays empty. Cells are matched to
                                // columns by position.
                                newRow[column.HeaderText] = selectedRow.Cells[cellIndex].Value;
                                cellIndex++;
                            }

                            // add the created row to the table
                            selectionTable.Rows.Add(newRow);
                        }
                    }

                    // check whether rows were added and save the grid
                    if (selectionTable.Rows.Count > 0)
                    {
                        // sort the table
                        selectionTable.DefaultView.Sort = string.Format("{0} ASC, {1} ASC", selectionTable.Columns[4].ColumnName, selectionTable.Columns[0].ColumnName);

                        // create the default filename
                        string fileName = string.Empty;

                        // try to build a better filename, basing on teh log entries
                        try
                        {
                            // The date comes from column 1 and the time of day from column 2. If
                            // TryParse fails, the time stays zero, which is midnight.
                            DateTime from = Convert.ToDateTime(selectionTable.DefaultView[0][1]);
                            TimeSpan fromTime = new TimeSpan();
                            TimeSpan.TryParse(selectionTable.DefaultView[0][2].ToString(), out fromTime);
                            DateTime to = Convert.ToDateTime(selectionTable.DefaultView[selectionTable.DefaultView.Table.Rows.Count - 1][1]);
                            TimeSpan toTime = new TimeSpan();
                            TimeSpan.TryParse(selectionTable.DefaultView[selectionTable.Rows.Count - 1][2].ToString(), out toTime);

                            DateTime dtFrom = new DateTime(from.Year, from.Month, from.Day, fromTime.Hours, fromTime.Minutes, fromTime.Seconds);
                            DateTime dtTo = new DateTime(to.Year, to.Month, to.Day, toTime.Hours, toTime.Minutes, toTime.Seconds);

                            fileName = string.Format("{0} [{1} - {2}]", (this.ParentForm as MainForm).CurrentlySelectedLogger.DeviceName, dtFrom.ToString(LocalizationManager.GetString("ReadOutFileNameDateFormat", (this.ParentForm as IAppInfo).ResourceKey)), dtTo.ToString(LocalizationManager.GetString("ReadOutFileNameDateFormat", (this.ParentForm as IAppInfo).ResourceKey)));
                        }
                        catch (Exception) { }
                        
                        // show the save dialog
                        using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                        {
                            saveFileDialog.InitialDirectory = (this.ParentForm as MainForm).LoggerDataDirectory;
                            saveFileDialog.Filter = LocalizationManager.GetString("SaveCSVFileDialogFilter", (this.ParentForm as IAppInfo).ResourceKey);
                            saveFileDialog.FileName = fileName;

                            if (saveFileDialog.ShowDialog() == DialogResult.OK)
                                fileName = saveFileDialog.FileName;
                            else
                                fileName = string.Empty;
                        }

                        // check whether to save the selected rows
                        if (fileName.Length > 0)
                        {
                            // An empty file name means the dialog was cancelled, and nothing is
                            // written.
                            CSVConverter converter = new CSVConverter(fileName);
                            
                            // save the grid to the selected file               
                            converter.ToCSVFile(selectionTable.DefaultView);
                        }
                    }
                }
                catch (Exception ex)
                {
                    (ParentForm as IAppInfo).SetState(string.Format(LocalizationManager.GetString("TableSaveFileError", (this.ParentForm as IAppInfo).ResourceKey), ex.Message), Color.Red);
                }
            }
        }

        /// <summary>
        /// Clears the table.
        /// </summary>
        public void ClearTable()
        {
            // The DataSource is cleared before the rows and columns are removed. RefreshDataTable
            // appends columns, so call this first to avoid adding them twice.
            this._dataGrid.DataSource = null;
            this._dataGrid.Rows.Clear();
            this._dataGrid.Columns.Clear();
        }

        /// <summary>
        /// Updates the data table.
        /// </summary>
        public void RefreshDataTable()
        {
            // Without data the grid is left unchanged.
            if (DeviceDataManager.ContainsData)
            {
                this._dataGrid.SuspendLayout();

                // create the columns
                CreateColumns();

                // localize the additional timestamp columns
                LocalizeTimestampColumns();

                // create the rows
                CreateRows();

                this._dataGrid.ResumeLayout();
            }
        }

        /// <summary>
        /// Creates the columns.
        /// </summary>
        private void CreateColumns()
        {
            // Grid columns are built one-to-one from the source columns, so the ItemArray of a
            // source row fits the grid by position.
            for (int columnIndex = 0; columnIndex < DeviceDataManager.LatestData.Columns.Count; columnIndex++)
            {
                DataGridViewColumn column;

                switch (columnIndex)
                {
                    // add the additional event icons to the 'event id' column
                    case 0:
                        column = new DataGridViewTextAndImageColumn();
                        column.CellTemplate = new DataGridViewTextAndImageCell();
                        column.SortMode = DataGridViewColumnSortMode.NotSortable;
                        ((DataGridViewTextAndImageColumn)column).RowStateImageList.Images.Add(Properties.Resources.MeasurementIterationEnd_16x16);
                        ((DataGridViewTextAndImageColumn)column).RowStateImageList.Images.Add(Properties.Resources.MeasurementIterationStart_16x16);
                        ((DataGridViewTextAndImageColumn)column).RowStateImageList.Images.Add(Properties.Resources.MeasurementTimemarker_16x16);
                        ((DataGridViewTextAndImageColumn)column).RowStateImageList.Images.Add(Properties.Resources.Measurement_16x16);
                        break;
                    // hide some columns  
                    case 1:
                    case 2:
                    case 3:
                        // Columns 1 to 3 are hidden in the grid but still exported by
                        // SaveSelection.
                        column = new DataGridViewTextBoxColumn();
                        column.CellTemplate = new DataGridViewTextBoxCell();
                        column.Visible = false;
                        break;
                    // all other columns
                    default:
                        column = new DataGridViewTextBoxColumn();
                        column.CellTemplate = new DataGridViewTextBoxCell();
                        break;
                }

                // set all relevant data
                column.DataPropertyName = column.Name = column.HeaderText = DeviceDataManager.LatestData.Columns[columnIndex].ColumnName;
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                column.Resizable = DataGridViewTriState.True;
                // LocalizeTimestampColumns finds the DateTime columns through this ValueType.
                column.ValueType = DeviceDataManager.LatestData.Columns[columnIndex].DataType;

                this._dataGrid.Columns.Add(column);
            }
        }

        /// <summary>
        /// Creates the rows for the datagrid.
        /// </summary>
        private void CreateRows()
        {
            List<KeyValuePair<DateTime, TuberLogTimestampIdentifier>> timestampTable = new List<KeyValuePair<DateTime, TuberLogTimestampIdentifier>>();
            // merge events to one table, to sort the events by timestamp and add them to the table correctly.
            CreateAndSortTimestampList(timestampTable);

            // enumerate the data rows and events to add
            IEnumerator rowEnumerator = DeviceDataManager.LatestData.Rows.GetEnumerator();
            rowEnumerator.MoveNext();
            // Each source is consumed in its own enumeration order, so the nth DataRow entry in
            // the sorted list receives the nth data row. Entries line up with their items only
            // when every source already enumerates in time order.
            Dictionary<ushort, PeriodEvent>.Enumerator periodEventEnumerator = DeviceDataManager.LatestPeriodEvents.GetEnumerator();
            periodEventEnumerator.MoveNext();
            Dictionary<ushort, SingleEvent>.Enumerator singleEventEnumerator = DeviceDataManager.LatestSingleEvents.GetEnumerator();
            singleEventEnumerator.MoveNext();
            // set the standard row color for data rows
            Color rowColor = Color.White;

            foreach (KeyValuePair<DateTime, TuberLogTimestampIdentifier> timestampPair in timestampTable)
            {
                switch (timestampPair.Value)
                {
                    case TuberLogTimestampIdentifier.DataRow:
                        // add the data row
                        if (rowEnumerator.Current != null)
                        {
                            // A negative index means no row was added, and the row is then neither
                            // tagged nor tinted.
                            int rowNo = this._dataGrid.Rows.Add(((DataRow)rowEnumerator.Current).ItemArray);
                            if (rowNo >= 0)
                            {
                                ((DataGridViewTextAndImageCell)this._dataGrid.Rows[rowNo].Cells[0]).ImageIndex = (int)TuberLogTimestampIdentifier.DataRow;
                                this._dataGrid.Rows[rowNo].Tag = TuberLogTimestampIdentifier.DataRow;
                                SetRowBackgroundColor(rowNo, ref rowColor);
                            }

                            // Advanced only after a row was consumed, so a null Current stops any
                            // further data rows from being added.
                            rowEnumerator.MoveNext();
                        }
                        break;
                    // A period start does not advance the enumerator; the matching period end
                    // does. The From and To entries of one period must therefore follow each other
                    // in the sorted list.
                    case TuberLogTimestampIdentifier.PeriodFrom:
                        // create a special row for the current event
                        if (!periodEventEnumerator.Current.Equals(new KeyValuePair<ushort, PeriodEvent>()))
                        {
                            // get a color for the row, based on the event color
                            rowColor = Color.FromArgb(periodEventEnumerator.Current.Value.EventColor.R * 70 / 255 + 185,
                                                periodEventEnumerator.Current.Value.EventColor.G * 70 / 255 + 185,
                                                periodEventEnumerator.Current.Value.EventColor.B * 70 / 255 + 185);

                            // rowColor is passed on by reference, so this tint stays in effect for
                            // every following data row until the next period start. A period end
                            // does not reset it.
                            CreateSpecialRow(periodEventEnumerator.Current.Key, periodEventEnumerator.Current.Value.From, TuberLogTimestampIdentifier.PeriodFrom, ref rowColor);
                        }
                        break;
                    case TuberLogTimestampIdentifier.PeriodTo:
                        // create a special row for the current event
                        if (!periodEventEnumerator.Current.Equals(new KeyValuePair<ushort, PeriodEvent>()))
                        {
                            CreateSpecialRow(periodEventEnumerator.Current.Key, periodEventEnumerator.Current.Value.To, TuberLogTimestampIdentifier.PeriodTo, ref rowColor);
                            periodEventEnumerator.MoveNext();
                        }
                        break;
                    case TuberLogTimestampIdentifier.SingleEvent:
                        // create a special row for the current event
                        if (!singleEventEnumerator.Current.Equals(new KeyValuePair<ushort, SingleEvent>()))
                        {
                            CreateSpecialRow(singleEventEnumerator.Current.Key, singleEventEnumerator.Current.Value.Timestamp, TuberLogTimestampIdentifier.SingleEvent, ref rowColor);
                            singleEventEnumerator.MoveNext();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Create a special row from the measurement events and add it to the table.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="backColor">Color of the back.</param>
        private void CreateSpecialRow(ushort index, DateTime timestamp, TuberLogTimestampIdentifier id, ref Color backColor)
        {
            DataGridViewRow row = new DataGridViewRow();
            // initialize the cells
            DataGridViewCell[] cells = new DataGridViewCell[DeviceDataManager.LatestData.Columns.Count];
            int cellIndex;
            // Column 0 needs the text-and-image cell type so that an icon can be shown; every cell
            // gets the current tint.
            for (cellIndex = 0; cellIndex < DeviceDataManager.LatestData.Columns.Count; cellIndex++)
            {
                if (cellIndex == 0)
                    cells[cellIndex] = new DataGridViewTextAndImageCell();
                else
                    cells[cellIndex] = new DataGridViewTextBoxCell();

                cells[cellIndex].Style.BackColor = backColor;
            }

            cells[0].Value = index;     // event id
            // Column 4 is the timestamp column that MergeRows reads, so the source data needs at
            // least five columns.
            cells[4].Value = timestamp; // timestamp
            // add the cells to the row
            row.Cells.AddRange(cells);


            int rowNo = this._dataGrid.Rows.Add(row);

            if (rowNo >= 0)
            {
                ((DataGridViewTextAndImageCell)cells[0]).ImageIndex = (int)id;
                this._dataGrid.Rows[rowNo].Tag = id;
            }
        }

        /// <summary>
        /// Sets the color of the row background.
        /// </summary>
        /// <param name="rowNo">The row no.</param>
        /// <param name="color">Color of the background.</param>
        private void SetRowBackgroundColor(int rowNo, ref Color color)
        {
            // Guards against an index beyond the current row count.
            if (this._dataGrid.Rows.Count > rowNo)
            {
                // set the color
                foreach (DataGridViewCell cell in this._dataGrid.Rows[rowNo].Cells)
                    cell.Style.BackColor = color;
            }
        }

        /// <summary>
        /// Creates the list of timestamps and sorts them
        /// </summary>
        /// <param name="timestamps">The timestamps.</param>
        private void CreateAndSortTimestampList(List<KeyValuePair<DateTime, TuberLogTimestampIdentifier>> timestamps)
        {
            // merge single events
            MergeSingleEvents(timestamps);
            // merge period events
            MergePeriodEvents(timestamps);
            // merge rows
            MergeRows(timestamps);

            // Orders by timestamp and then by the enum value. This tie order is what lets
            // CreateRows walk the period enumerator from start to end.
            timestamps.Sort(delegate(KeyValuePair<DateTime, TuberLogTimestampIdentifier> pair1, KeyValuePair<DateTime, TuberLogTimestampIdentifier> pair2)
            {
                if (pair1.Key.CompareTo(pair2.Key) == 0)
                    return pair1.Value.CompareTo(pair2.Value);
                return pair1.Key.CompareTo(pair2.Key);
            });
        }

        /// <summary>
        /// Merges the single events to the <paramref name="timestamps"/>.
        /// </summary>
        /// <param name="timestamps">The timestamps.</param>
        private void MergeSingleEvents(List<KeyValuePair<DateTime, TuberLogTimestampIdentifier>> timestamps)
        {
            foreach (KeyValuePair<ushort, SingleEvent> singleEvent in DeviceDataManager.LatestSingleEvents)
            {
                timestamps.Add(new KeyValuePair<DateTime, TuberLogTimestampIdentifier>(singleEvent.Value.Timestamp, TuberLogTimestampIdentifier.SingleEvent));
            }
        }

        /// <summary>
        /// Merges the period events to the <paramref name="timestamps"/>.
        /// </summary>
        /// <param name="timestamps">The timestamps.</param>
        private void MergePeriodEvents(List<KeyValuePair<DateTime, TuberLogTimestampIdentifier>> timestamps)
        {
            foreach (KeyValuePair<ushort, PeriodEvent> periodEvent in DeviceDataManager.LatestPeriodEvents)
            {
                timestamps.Add(new KeyValuePair<DateTime, TuberLogTimestampIdentifier>(periodEvent.Value.From, TuberLogTimestampIdentifier.PeriodFrom));
                timestamps.Add(new KeyValuePair<DateTime, TuberLogTimestampIdentifier>(periodEvent.Value.To, TuberLogTimestampIdentifier.PeriodTo));
            }
        }

        /// <summary>
        /// Merges the rows to the <paramref name="timestamps"/>.
        /// </summary>
        /// <param name="timestamps">The timestamps.</param>
        private void MergeRows(List<KeyValuePair<DateTime, TuberLogTimestampIdentifier>> timestamps)
        {
            foreach (DataRow row in DeviceDataManager.LatestData.Rows)
            {
                // Only rows with a timestamp get an entry, so the number of DataRow entries can be
                // less than the number of rows.
                if (row[4] != DBNull.Value)
                {
                    timestamps.Add(new KeyValuePair<DateTime, TuberLogTimestampIdentifier>(Convert.ToDateTime(row[4]), TuberLogTimestampIdentifier.DataRow));
                }
            }
        }
    }
}
