/*
 * Edits the LoggerData section on a settings page. The constructor sets each control's limits,
 * adds the rows, loads the stored values clamped into those limits, and then sets which
 * forced-delete limits are enabled. LocalizeControls fills in the label and tooltip texts.
 * CheckValues returns the key of the first failing check, or null. Store writes the control values
 * back into the section, which it fetches again from ConfigManager. The browse button and the
 * forced-delete checkbox are wired to the two private handlers.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Dorbevel.Logger.Objects;


namespace eTuber.Configuration.Controls
{
    /// <summary>
    /// Logger data settings: standard save path, saving of read-outs, the column of the
    /// statistical info, the delete password, the forced delete with its limits and the delete
    /// block count. The save path and the password must not be empty.
    /// </summary>
    public class LoggerDataConfigPage : ConfigPageBase
    {
        /// <summary>
        /// Labels and inputs come in pairs; each label is passed to AddRow together with the
        /// control declared after it.
        /// </summary>
        private Label _lblStdSavePath = new Label();
        private TextBox _txtBxStdSavePath = new TextBox();
        private Button _btnBrowse = new Button();
        private CheckBox _chkBxSaveReadOut = new CheckBox();
        private Label _lblColumn = new Label();
        private NumericUpDown _numColumn = new NumericUpDown();
        private Label _lblDeletePassword = new Label();
        private TextBox _txtBxDeletePassword = new TextBox();
        private CheckBox _chkBxForceStorageDelete = new CheckBox();
        private Label _lblStorageLoad = new Label();
        private NumericUpDown _numStorageLoad = new NumericUpDown();
        private Label _lblMaxCntOfMeasSeries = new Label();
        private NumericUpDown _numMaxCntOfMeasSeries = new NumericUpDown();
        private Label _lblDeleteBlockCount = new Label();
        private NumericUpDown _numDeleteBlockCount = new NumericUpDown();

        public LoggerDataConfigPage() : base("LoggerData")
        {
            _txtBxStdSavePath.Name = "_txtBxStdSavePath";
            _btnBrowse.Text = "...";
            _btnBrowse.Name = "_btnBrowse";
            _btnBrowse.Click += new EventHandler(OnClickBrowse);
            _chkBxSaveReadOut.AutoSize = true;
            _chkBxSaveReadOut.Name = "_chkBxSaveReadOut";
            // Column 5 is the first channel of the data table.
            _numColumn.Minimum = 5;
            _numColumn.Maximum = 255;
            _numColumn.Name = "_numColumn";
            _txtBxDeletePassword.Name = "_txtBxDeletePassword";
            _chkBxForceStorageDelete.AutoSize = true;
            _chkBxForceStorageDelete.Name = "_chkBxForceStorageDelete";
            // This handler is attached before Checked is set from the config, so loading a true
            // value already runs it once.
            _chkBxForceStorageDelete.CheckedChanged += new EventHandler(OnForceStorageDeleteChanged);
            // Storage use is in percent, so a stored 90.0 loads as 90, while a stored 150 would be
            // clamped to 100.
            _numStorageLoad.Minimum = 1;
            _numStorageLoad.Maximum = 100;
            _numStorageLoad.Name = "_numStorageLoad";
            // Both counts share the range 1..65535, so a stored 0 loads as 1.
            _numMaxCntOfMeasSeries.Minimum = 1;
            _numMaxCntOfMeasSeries.Maximum = 65535;
            _numMaxCntOfMeasSeries.Name = "_numMaxCntOfMeasSeries";
            _numDeleteBlockCount.Minimum = 1;
            _numDeleteBlockCount.Maximum = 65535;
            _numDeleteBlockCount.Name = "_numDeleteBlockCount";

            AddRow(_lblStdSavePath, _txtBxStdSavePath, _btnBrowse);
            AddRow(null, _chkBxSaveReadOut);
            AddRow(_lblColumn, _numColumn);
            AddRow(_lblDeletePassword, _txtBxDeletePassword);
            AddRow(null, _chkBxForceStorageDelete);
            AddRow(_lblStorageLoad, _numStorageLoad);
            AddRow(_lblMaxCntOfMeasSeries, _numMaxCntOfMeasSeries);
            AddRow(_lblDeleteBlockCount, _numDeleteBlockCount);

            // The values are read only after the limits above are set, because Limit clamps
            // against each control's Minimum and Maximum.
            LoggerDataConfiguration config = ConfigManager.GetSection<LoggerDataConfiguration>("LoggerData");
            _txtBxStdSavePath.Text = config.StdSavePath;
            _chkBxSaveReadOut.Checked = config.SaveReadOut;
            // The value is clamped because NumericUpDown.Value throws ArgumentOutOfRangeException
            // outside Minimum..Maximum; for example, a stored column of 3 shows as 5.
            _numColumn.Value = Limit(_numColumn, config.ColumnForStatisticalInfo);
            _txtBxDeletePassword.Text = config.DeletePassword;
            _chkBxForceStorageDelete.Checked = config.ForceStorageDelete;
            _numStorageLoad.Value = Limit(_numStorageLoad, config.StorageLoadThatCausesDeletion);
            _numMaxCntOfMeasSeries.Value = Limit(_numMaxCntOfMeasSeries, config.MaxCountOfMeasSeries);
            _numDeleteBlockCount.Value = Limit(_numDeleteBlockCount, config.DeleteBlockCount);
            // This call is needed when the stored flag is false: Checked stays false, so
            // CheckedChanged never fires, and without the call both limit fields would stay
            // enabled.
            OnForceStorageDeleteChanged(this, EventArgs.Empty);
        }

        protected override void LocalizeControls()
        {
            _lblStdSavePath.Text = GetString("LoggerDataConfigLabelStandardSavePath");
            _toolTip.SetToolTip(_txtBxStdSavePath, GetString("LoggerDataConfigStandardSavePathTooltip"));
            _toolTip.SetToolTip(_btnBrowse, GetString("LoggerDataConfigBrowseBtnTooltip"));
            _chkBxSaveReadOut.Text = GetString("LoggerDataConfigLabelSaveReadOut");
            _toolTip.SetToolTip(_chkBxSaveReadOut, GetString("LoggerDataConfigSaveReadOutTooltip"));
            _lblColumn.Text = GetString("LoggerDataConfigLabelColumnForStatisticalInfo");
            _toolTip.SetToolTip(_numColumn, GetString("LoggerDataConfigColumnForStatisticalInfoTooltip"));
            _lblDeletePassword.Text = GetString("LoggerDataConfigLabelDeletePassword");
            _toolTip.SetToolTip(_txtBxDeletePassword, GetString("LoggerDataConfigDeletePasswordTooltip"));
            _chkBxForceStorageDelete.Text = GetString("LoggerDataConfigLabelForceStorageDelete");
            _toolTip.SetToolTip(_chkBxForceStorageDelete, GetString("LoggerDataConfigForceStorageDeleteTooltip"));
            _lblStorageLoad.Text = GetString("LoggerDataConfigLabelStorageLoadThatCausesDeletion");
            _toolTip.SetToolTip(_numStorageLoad, GetString("LoggerDataConfigStorageLoadThatCausesDeletionTooltip"));
            _lblMaxCntOfMeasSeries.Text = GetString("LoggerDataConfigLabelMaxCntOfMeasSeries");
            _toolTip.SetToolTip(_numMaxCntOfMeasSeries, GetString("LoggerDataConfigMaxCntOfMeasSeriesTooltip"));
            _lblDeleteBlockCount.Text = GetString("LoggerDataConfigLabelDeleteBlockCount");
            _toolTip.SetToolTip(_numDeleteBlockCount, GetString("LoggerDataConfigDeleteBlockCountTooltip"));
        }

        /// <summary>
        /// The save path must be a path (not empty) and the delete password must not be empty.
        /// </summary>
        protected override string CheckValues()
        {
            // The path is trimmed here and in Store, so leading or trailing blanks neither fail
            // the check nor get saved, and a path of only spaces counts as empty.
            string path = _txtBxStdSavePath.Text.Trim();
            if ((path.Length == 0) || (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0))
            {
                return "LoggerDataConfigStdSavePathError";
            }
            // The password is not trimmed: only a zero-length text is refused, so a password of
            // spaces passes and is stored as typed.
            if (_txtBxDeletePassword.Text.Length == 0)
            {
                return "LoggerDataConfigDeletePasswordError";
            }
            // Null means every value passed.
            return null;
        }

        protected override void Store()
        {
            // The section is fetched again here rather than kept from the constructor, and
            // whatever GetSection returns receives the new values.
            LoggerDataConfiguration config = ConfigManager.GetSection<LoggerDataConfiguration>("LoggerData");
            config.StdSavePath = _txtBxStdSavePath.Text.Trim();
            config.SaveReadOut = _chkBxSaveReadOut.Checked;
            // The integer casts are exact because these controls keep the default of no decimal
            // places.
            config.ColumnForStatisticalInfo = (int)_numColumn.Value;
            config.DeletePassword = _txtBxDeletePassword.Text;
            config.ForceStorageDelete = _chkBxForceStorageDelete.Checked;
            config.StorageLoadThatCausesDeletion = (double)_numStorageLoad.Value;
            config.MaxCountOfMeasSeries = (int)_numMaxCntOfMeasSeries.Value;
            config.DeleteBlockCount = (int)_numDeleteBlockCount.Value;
        }

        /// <summary>
        /// Clamps a stored value into the control's range, first down to Maximum and then up to
        /// Minimum; for example, 20 in 1..65535 stays 20 and 0 becomes 1.
        /// </summary>
        private static decimal Limit(NumericUpDown input, double value)
        {
            return Math.Max(input.Minimum, Math.Min(input.Maximum, (decimal)value));
        }

        private void OnClickBrowse(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
            {
                folderDialog.Description = GetString("LoggerDataConfigStandardSavePathTooltip");
                // An empty or missing folder fails Directory.Exists, so the dialog then opens at
                // its default selection.
                if (Directory.Exists(_txtBxStdSavePath.Text))
                {
                    folderDialog.SelectedPath = _txtBxStdSavePath.Text;
                }
                // Cancel leaves the text box unchanged.
                if (folderDialog.ShowDialog(this) == DialogResult.OK)
                {
                    _txtBxStdSavePath.Text = folderDialog.SelectedPath;
                }
            }
        }

        private void OnForceStorageDeleteChanged(object sender, EventArgs e)
        {
            // The limits only matter for the forced delete.
            _numStorageLoad.Enabled = _chkBxForceStorageDelete.Checked;
            _numMaxCntOfMeasSeries.Enabled = _chkBxForceStorageDelete.Checked;
        }
    }
}
