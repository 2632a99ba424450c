/*
 * Edits the measurement section on a settings page. The constructor reads the section, builds the
 * controls and loads the values clamped into their ranges; CheckValues checks the duration; Store
 * writes all values back. The duration lives in a DateTimePicker, so it travels as the time of day
 * of a fixed date and is converted to and from a TimeSpan at both ends. The threshold's lower
 * limit comes from the section itself, which is why the section is read before the controls are
 * set up.
 */
using System;
using System.Windows.Forms;

using Dorbevel.Logger.Objects;


namespace eTuber.Configuration.Controls
{
    /// <summary>
    /// Measurement settings: default duration and threshold, clock synchronisation with its
    /// allowed difference in seconds, iteration and time marker events.
    /// </summary>
    public class MeasurementConfigPage : ConfigPageBase
    {
        private Label _lblDuration = new Label();
        private DateTimePicker _pickerDuration = new DateTimePicker();
        private Label _lblThreshold = new Label();
        private NumericUpDown _numThreshold = new NumericUpDown();
        private CheckBox _chkBxDateTimeSync = new CheckBox();
        private Label _lblDateTimeOffset = new Label();
        private NumericUpDown _numDateTimeOffset = new NumericUpDown();
        private CheckBox _chkBxIterationEvents = new CheckBox();
        private CheckBox _chkBxTimemarkerEvents = new CheckBox();

        public MeasurementConfigPage() : base("Measurement")
        {
            MeasurementConfiguration config = ConfigManager.GetSection<MeasurementConfiguration>("MeasurementConfiguration");

            // The duration is shown as a time of day, like in the start dialog.
            _pickerDuration.Format = DateTimePickerFormat.Custom;
            _pickerDuration.CustomFormat = "HH:mm:ss";
            _pickerDuration.ShowUpDown = true;
            _pickerDuration.Name = "_pickerDuration";
            // The threshold can't go below the configured minimum.
            _numThreshold.DecimalPlaces = 1;
            _numThreshold.Minimum = (decimal)config.MinThreshold;
            _numThreshold.Maximum = 100000;
            _numThreshold.Name = "_numThreshold";
            _chkBxDateTimeSync.AutoSize = true;
            _chkBxDateTimeSync.Name = "_chkBxDateTimeSync";
            _numDateTimeOffset.Minimum = 0;
            // 86399 seconds is one second short of a day, the same span the duration picker can
            // show.
            _numDateTimeOffset.Maximum = 86399;
            _numDateTimeOffset.Name = "_numDateTimeOffset";
            _chkBxIterationEvents.AutoSize = true;
            _chkBxIterationEvents.Name = "_chkBxIterationEvents";
            _chkBxTimemarkerEvents.AutoSize = true;
            _chkBxTimemarkerEvents.Name = "_chkBxTimemarkerEvents";

            AddRow(_lblDuration, _pickerDuration);
            AddRow(_lblThreshold, _numThreshold);
            AddRow(null, _chkBxDateTimeSync);
            AddRow(_lblDateTimeOffset, _numDateTimeOffset);
            AddRow(null, _chkBxIterationEvents);
            AddRow(null, _chkBxTimemarkerEvents);

            TimeSpan duration = config.DefaultMeasurementDuration;
            // A picker showing HH:mm:ss can only hold 00:00:00 up to 23:59:59, so a negative or
            // day-long value falls back to 00:00:00. CheckValues then refuses that value until the
            // user enters a duration.
            if ((duration < TimeSpan.Zero) || (duration >= TimeSpan.FromDays(1)))
            {
                duration = TimeSpan.Zero;
            }
            // The date part only carries the time: a duration of 1:30:00 becomes 01:30:00 on that
            // day, and only its time of day is read back.
            _pickerDuration.Value = new DateTime(2000, 1, 1) + duration;
            // The threshold is clamped into [MinThreshold, 100000] because setting Value outside
            // Minimum..Maximum throws.
            _numThreshold.Value = Math.Max(_numThreshold.Minimum, Math.Min(_numThreshold.Maximum, (decimal)config.DefaultMeasurementThreshold));
            _chkBxDateTimeSync.Checked = config.ForceDateTimeSync;
            // The allowed clock difference is shown in seconds, so a two-minute TimeSpan shows as
            // 120, and anything above 86399 is cut to 86399.
            _numDateTimeOffset.Value = Math.Max(_numDateTimeOffset.Minimum, Math.Min(_numDateTimeOffset.Maximum, (decimal)config.DateTimeSyncDiff.TotalSeconds));
            _chkBxIterationEvents.Checked = config.EnableIterationEvents;
            _chkBxTimemarkerEvents.Checked = config.EnableTimemarkerEvents;
        }

        protected override void LocalizeControls()
        {
            _lblDuration.Text = GetString("MeasurementConfigLabelDefaultMeasDuration");
            _toolTip.SetToolTip(_pickerDuration, GetString("MeasurementConfigDefaultMeasDurationTooltip"));
            _lblThreshold.Text = GetString("MeasurementConfigLabelDefaultThreshold");
            _toolTip.SetToolTip(_numThreshold, GetString("MeasurementConfigDefaultThresholdTooltip"));
            _chkBxDateTimeSync.Text = GetString("MeasurementConfigLabelDateTimeSync");
            _toolTip.SetToolTip(_chkBxDateTimeSync, GetString("MeasurementConfigDateTimeSyncTooltip"));
            _lblDateTimeOffset.Text = GetString("MeasurementConfigLabelDateTimeOffset");
            _toolTip.SetToolTip(_numDateTimeOffset, GetString("MeasurementConfigDateTimeOffsetTooltip"));
            _chkBxIterationEvents.Text = GetString("MeasurementConfigLabelEnableIterationEvents");
            _toolTip.SetToolTip(_chkBxIterationEvents, GetString("MeasurementConfigEnableIterationEventsTooltip"));
            _chkBxTimemarkerEvents.Text = GetString("MeasurementConfigLabelEnableTimemarkerEvents");
            _toolTip.SetToolTip(_chkBxTimemarkerEvents, GetString("MeasurementConfigEnableTimemarkerEventsTooltip"));
        }

        /// <summary>
        /// The duration follows the start dialog's rule (at most 16:40:00, i.e. 60000 s); a
        /// measurement needs a duration, so 00:00:00 is refused too.
        /// </summary>
        protected override string CheckValues()
        {
            // 16:40:00 gives 60000 seconds and passes, while 16:40:01 gives 60001 and is refused.
            double seconds = _pickerDuration.Value.TimeOfDay.TotalSeconds;
            if ((seconds == 0) || (seconds > 60000))
            {
                return "StartMeasDurationError";
            }
            return null;
        }

        protected override void Store()
        {
            MeasurementConfiguration config = ConfigManager.GetSection<MeasurementConfiguration>("MeasurementConfiguration");
            // The TimeSpan is built from the hour, minute and second alone, so the carrier date
            // and any milliseconds are dropped.
            config.DefaultMeasurementDuration = new TimeSpan(_pickerDuration.Value.Hour, _pickerDuration.Value.Minute, _pickerDuration.Value.Second);
            config.DefaultMeasurementThreshold = (double)_numThreshold.Value;
            config.ForceDateTimeSync = _chkBxDateTimeSync.Checked;
            // The seconds go back as a TimeSpan, so 120 becomes two minutes.
            config.DateTimeSyncDiff = TimeSpan.FromSeconds((double)_numDateTimeOffset.Value);
            config.EnableIterationEvents = _chkBxIterationEvents.Checked;
            config.EnableTimemarkerEvents = _chkBxTimemarkerEvents.Checked;
        }
    }
}
