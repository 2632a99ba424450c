using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

using Dorbevel.Logger.Objects;
using eTuber.Configuration;


namespace eTuber
{
    /// <summary>
    /// Statistics view: the share of the measurements of the statistics column
    /// (LoggerData.ColumnForStatisticalInfo) in each configured load class, drawn as bars.
    /// </summary>
    public partial class LoggerStatisticsCtrl : UserControl
    {
        /// <summary>
        /// The texts come from the application strings.
        /// </summary>
        private Pair<string, Assembly> _resKey = new Pair<string, Assembly>("eTuber.AppStrings", typeof(AppStrings).Assembly);
        private StatisticDataGraphCtrlHandler _statisticDataGraphCtrlHandler;
        /// <summary>
        /// Set when the data or the load classes changed; CalculateStatistics recomputes only then.
        /// </summary>
        private bool _recalculate = true;
        private List<LoadClass> _loadClasses = new List<LoadClass>();
        /// <summary>
        /// True while the chart shows the bars of _loadClasses.
        /// </summary>
        private bool _drawn = false;

        public LoggerStatisticsCtrl()
        {
            InitializeComponent();

            // The handler wraps _graphCtrl, so it is created after InitializeComponent.
            _statisticDataGraphCtrlHandler = new StatisticDataGraphCtrlHandler(_graphCtrl);
            _statisticDataGraphCtrlHandler.CreateDiagram();
            _statisticDataGraphCtrlHandler.ClearControl();
            _statisticDataGraphCtrlHandler.ShowAxes = false;
        }

        /// <summary>
        /// Marks the statistics as outdated, so the next CalculateStatistics recomputes them.
        /// </summary>
        public bool Recalculate
        {
            set { _recalculate = value; }
        }

        /// <summary>
        /// The load classes of the last calculation, in the configured order.
        /// </summary>
        public List<LoadClass> LoadClasses
        {
            get { return _loadClasses; }
        }

        /// <summary>
        /// Counts the values of the statistics column of DeviceDataManager.LatestData into the
        /// configured load classes (Min inclusive, Max exclusive; a value counts for the first
        /// class holding it) and draws them; the percentages refer to all values of the column.
        /// Without data the chart is cleared. Does nothing unless Recalculate was set.
        /// </summary>
        public void CalculateStatistics()
        {
            if (!_recalculate)
            {
                return;
            }
            _recalculate = false;

            LoadClassesConfiguration loadClassesConfig = ConfigManager.GetSection<LoadClassesConfiguration>("LoadClasses");
            LoggerDataConfiguration loggerDataConfig = ConfigManager.GetSection<LoggerDataConfiguration>("LoggerData");

            _loadClasses = new List<LoadClass>();
            foreach (LoadClassElement element in loadClassesConfig.LoadClasses)
            {
                _loadClasses.Add(new LoadClass(element.Name, element.Min, element.Max, element.Color));
            }

            DataTable data = DeviceDataManager.ContainsData ? DeviceDataManager.LatestData : null;
            int column = loggerDataConfig.ColumnForStatisticalInfo;
            if ((data == null) || (data.Rows.Count == 0) || (column < 0) || (column >= data.Columns.Count) || (_loadClasses.Count == 0))
            {
                ClearStatistics();
                return;
            }

            ulong total = 0;
            foreach (DataRow row in data.Rows)
            {
                double value;
                if (!TryGetValue(row[column], out value))
                {
                    continue;
                }
                total++;
                foreach (LoadClass loadClass in _loadClasses)
                {
                    if (loadClass.Contains(value))
                    {
                        loadClass.CntOfMeasurements++;
                        break;
                    }
                }
            }
            if (total == 0)
            {
                ClearStatistics();
                return;
            }
            foreach (LoadClass loadClass in _loadClasses)
            {
                loadClass.Percentage = loadClass.CntOfMeasurements * 100.0 / total;
            }

            _statisticDataGraphCtrlHandler.ResetGraphicTitle(LocalizationManager.GetString("StatisticsTitle", _resKey),
                                                             LocalizationManager.GetString("StatisticsDefaultTitle", _resKey));
            DrawLoadClasses();
            _drawn = true;
        }

        /// <summary>
        /// Loads the texts in the current UI culture.
        /// </summary>
        public void Localize()
        {
            _toolStripBtnZoomIn.Text = LocalizationManager.GetString("StatisticsBtnZoomIn", _resKey);
            _toolStripBtnZoomOut.Text = LocalizationManager.GetString("StatisticsBtnZoomOut", _resKey);
            _toolStripBtnRestoreScale.Text = LocalizationManager.GetString("StatisticsBtnScale", _resKey);

            _statisticDataGraphCtrlHandler.BarLabelFormat = LocalizationManager.GetString("StatisticsBarLabelFormat", _resKey);
            _statisticDataGraphCtrlHandler.PointValueFormat = LocalizationManager.GetString("StatisticsPointValueFormat", _resKey);
            _statisticDataGraphCtrlHandler.XAxisTitle = LocalizationManager.GetString("StatisticsXAxisTitle", _resKey);
            _statisticDataGraphCtrlHandler.YAxisTitle = LocalizationManager.GetString("StatisticsYAxisTitle", _resKey);
            _statisticDataGraphCtrlHandler.ResetGraphicTitle(LocalizationManager.GetString("StatisticsTitle", _resKey),
                                                             LocalizationManager.GetString("StatisticsDefaultTitle", _resKey));
            // The count labels are drawn with the format, so the shown bars are drawn again.
            if (_drawn)
            {
                DrawLoadClasses();
            }
            else
            {
                _graphCtrl.Refresh();
            }
        }

        /// <summary>
        /// DrawData paints before it sets the axis texts and count labels, so the chart is
        /// painted again afterwards.
        /// </summary>
        private void DrawLoadClasses()
        {
            _statisticDataGraphCtrlHandler.DrawData(_loadClasses);
            _graphCtrl.Invalidate();
        }

        private void LoadControl(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// A cell counts when it holds a number; empty cells are skipped.
        /// </summary>
        private static bool TryGetValue(object cell, out double value)
        {
            value = 0;
            if ((cell == null) || (cell == DBNull.Value))
            {
                return false;
            }
            try
            {
                value = Convert.ToDouble(cell, System.Globalization.CultureInfo.InvariantCulture);
                return !double.IsNaN(value);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void ClearStatistics()
        {
            _drawn = false;
            _statisticDataGraphCtrlHandler.ClearControl();
            _statisticDataGraphCtrlHandler.ShowAxes = false;
            _statisticDataGraphCtrlHandler.Title = LocalizationManager.GetString("StatisticsDefaultTitle", _resKey);
            _graphCtrl.AxisChange();
            _graphCtrl.Refresh();
        }

        private void OnClickZoomIn(object sender, EventArgs e)
        {
            _statisticDataGraphCtrlHandler.ZoomIn();
        }

        private void OnClickZoomOut(object sender, EventArgs e)
        {
            _statisticDataGraphCtrlHandler.ZoomOut();
        }

        private void OnClickRestoreScale(object sender, EventArgs e)
        {
            _statisticDataGraphCtrlHandler.ZoomOutAll();
        }
    }
}
