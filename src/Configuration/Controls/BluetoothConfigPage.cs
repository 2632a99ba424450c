/*
 * Edits the Bluetooth section of the settings through four controls. The constructor lays out the
 * rows, fills the radio list and copies the stored values into the controls. Store later writes
 * the control values back into the same section object; the base page calls it from ApplyChanges.
 * The checkbox state decides whether the radio name and its refresh button can be edited, and is
 * applied once at the end of construction.
 */
using System;
using System.Windows.Forms;

using Dorbevel.Logger.Communication;
using Dorbevel.Logger.Objects;


namespace eTuber.Configuration.Controls
{
    /// <summary>
    /// Bluetooth settings: primary radio or a named one, device name filter and the vibration
    /// threshold (-1 always off, 0 always on, above 0 activation by shaking).
    /// </summary>
    public class BluetoothConfigPage : ConfigPageBase
    {
        private CheckBox _chkBxUsePrimaryRadio = new CheckBox();
        private Label _lblRadioName = new Label();
        private ComboBox _cmbBxRadioName = new ComboBox();
        private Button _btnRefreshRadios = new Button();
        private Label _lblDeviceFilter = new Label();
        private TextBox _txtBxDeviceFilter = new TextBox();
        private Label _lblVibrationThreshold = new Label();
        private NumericUpDown _numVibrationThreshold = new NumericUpDown();

        public BluetoothConfigPage() : base("Bluetooth")
        {
            _chkBxUsePrimaryRadio.AutoSize = true;
            _chkBxUsePrimaryRadio.Name = "_chkBxUsePrimaryRadio";
            _chkBxUsePrimaryRadio.CheckedChanged += new EventHandler(OnUsePrimaryRadioChanged);
            // DropDown style lets the user type a name that is not in the list, such as a radio
            // that is not present right now.
            _cmbBxRadioName.DropDownStyle = ComboBoxStyle.DropDown;
            _cmbBxRadioName.Name = "_cmbBxRadioName";
            _btnRefreshRadios.Text = "...";
            _btnRefreshRadios.Name = "_btnRefreshRadios";
            _btnRefreshRadios.Click += new EventHandler(OnClickRefreshRadios);
            _txtBxDeviceFilter.Name = "_txtBxDeviceFilter";
            // The range covers the three threshold cases, -1 off, 0 on and 1..255 for shaking;
            // stored values outside it are clamped when loaded.
            _numVibrationThreshold.Minimum = -1;
            _numVibrationThreshold.Maximum = 255;
            _numVibrationThreshold.Name = "_numVibrationThreshold";

            // With a null label the checkbox spans both columns of the table.
            AddRow(null, _chkBxUsePrimaryRadio);
            // The three-argument AddRow puts the combo box and the button side by side in one
            // input cell.
            AddRow(_lblRadioName, _cmbBxRadioName, _btnRefreshRadios);
            AddRow(_lblDeviceFilter, _txtBxDeviceFilter);
            AddRow(_lblVibrationThreshold, _numVibrationThreshold);

            BluetoothConfiguration config = ConfigManager.GetSection<BluetoothConfiguration>("Bluetooth");
            // The list is filled first; the stored name is then set as text, so it shows even when
            // no radio of that name is listed.
            RefreshRadios();
            _chkBxUsePrimaryRadio.Checked = config.UsePrimaryRadio;
            _cmbBxRadioName.Text = config.RadioName;
            _txtBxDeviceFilter.Text = config.DeviceFilter;
            // NumericUpDown.Value throws outside Minimum..Maximum, so the stored value is clamped
            // first: 300 loads as 255 and -5 loads as -1.
            _numVibrationThreshold.Value = Math.Max(_numVibrationThreshold.Minimum, Math.Min(_numVibrationThreshold.Maximum, config.VibrationThreshold));
            // CheckedChanged only fires when the value changes, so a stored false on an unchecked
            // box raises nothing; the direct call sets the enabled state in every case.
            OnUsePrimaryRadioChanged(this, EventArgs.Empty);
        }

        protected override void LocalizeControls()
        {
            _chkBxUsePrimaryRadio.Text = GetString("BluetoothConfigUsePrimaryRadio");
            _toolTip.SetToolTip(_chkBxUsePrimaryRadio, GetString("BluetoothConfigUsePrimaryRadioTooltip"));
            _lblRadioName.Text = GetString("BluetoothConfigRadioName");
            _toolTip.SetToolTip(_cmbBxRadioName, GetString("BluetoothConfigRadioNameTooltip"));
            _toolTip.SetToolTip(_btnRefreshRadios, GetString("BluetoothConfigButtonRefreshDevicesToolTip"));
            _lblDeviceFilter.Text = GetString("BluetoothConfigDeviceFilter");
            _toolTip.SetToolTip(_txtBxDeviceFilter, GetString("BluetoothConfigDeviceFilterTooltip"));
            _lblVibrationThreshold.Text = GetString("BluetoothConfigVibrationThreshold");
            // The tooltip names the special values.
            _toolTip.SetToolTip(_numVibrationThreshold, GetString("BluetoothConfigVibrationThresholdTooltip") + Environment.NewLine
                + "-1: " + GetString("BluetoothConfigVibrationThresholdAlwaysOffTooltip") + Environment.NewLine
                + "0: " + GetString("BluetoothConfigVibrationThresholdAlwaysOnTooltip") + Environment.NewLine
                + "1..255: " + GetString("BluetoothConfigVibrationThresholdActivationByShakeTooltip"));
        }

        protected override void Store()
        {
            // Text values are trimmed, so a filter of only spaces is stored as an empty filter.
            BluetoothConfiguration config = ConfigManager.GetSection<BluetoothConfiguration>("Bluetooth");
            config.UsePrimaryRadio = _chkBxUsePrimaryRadio.Checked;
            config.RadioName = _cmbBxRadioName.Text.Trim();
            config.DeviceFilter = _txtBxDeviceFilter.Text.Trim();
            // The control's range keeps the value within -1..255, so the cast to int cannot
            // overflow.
            config.VibrationThreshold = (int)_numVibrationThreshold.Value;
        }

        private void RefreshRadios()
        {
            // The text is saved before the items are cleared and restored afterwards, so a typed
            // or stored name survives the refill even when it is not in the new list.
            string typedName = _cmbBxRadioName.Text;
            _cmbBxRadioName.Items.Clear();
            foreach (string radioName in BTRadioManager.Instance.RadioNames)
            {
                _cmbBxRadioName.Items.Add(radioName);
            }
            _cmbBxRadioName.Text = typedName;
        }

        private void OnClickRefreshRadios(object sender, EventArgs e)
        {
            RefreshRadios();
        }

        /// <summary>
        /// Also called directly from the constructor; the sender is not used.
        /// </summary>
        private void OnUsePrimaryRadioChanged(object sender, EventArgs e)
        {
            // The primary radio wins over a named one, so the name is only edited without it.
            _cmbBxRadioName.Enabled = !_chkBxUsePrimaryRadio.Checked;
            _btnRefreshRadios.Enabled = !_chkBxUsePrimaryRadio.Checked;
        }
    }
}
