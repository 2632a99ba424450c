/*
 * A fixed-size dialog asks for the PIN of a Bluetooth logger. Set DeviceName before the form is
 * shown, because the Load handler calls Localize, which puts that name into the title and into the
 * info label. Load also empties and focuses the masked PIN box. OK and Cancel return their
 * DialogResult, and Enter and Escape press them. Pin returns whatever the box holds.
 */
namespace eTuber
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using Dorbevel.Logger.Objects;

    /// <summary>
    /// Form to enter the PIN for pairing a Bluetooth logger
    /// </summary>
    public class PairingForm : Form
    {
        #region Fields

        /// <summary>
        /// The form is shown without owner, so it reads the program's strings itself.
        /// </summary>
        private Pair<String, Assembly> _resKey = new Pair<String, Assembly>("eTuber.AppStrings", typeof(AppStrings).Assembly);
        private TableLayoutPanel _tableLayout;
        private Label _lblInfo;
        private TextBox _txtBxPin;
        private Button _btnOk;
        private Button _btnCancel;
        private string _deviceName = String.Empty;

        #endregion

        #region Construktoren/Destruktoren

        /// <summary>
        /// Intializes PairingForm
        /// </summary>
        public PairingForm()
        {
            InitializeComponent();
        }

        #endregion

        private void InitializeComponent()
        {
            _tableLayout = new TableLayoutPanel();
            _lblInfo = new Label();
            _txtBxPin = new TextBox();
            _btnOk = new Button();
            _btnCancel = new Button();
            _tableLayout.SuspendLayout();
            SuspendLayout();

            _tableLayout.ColumnCount = 2;
            _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _tableLayout.RowCount = 3;
            _tableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayout.RowStyles.Add(new RowStyle());
            _tableLayout.RowStyles.Add(new RowStyle());
            _tableLayout.Dock = DockStyle.Fill;
            _tableLayout.Controls.Add(_lblInfo, 0, 0);
            _tableLayout.SetColumnSpan(_lblInfo, 2);
            _tableLayout.Controls.Add(_txtBxPin, 0, 1);
            _tableLayout.SetColumnSpan(_txtBxPin, 2);
            _tableLayout.Controls.Add(_btnCancel, 0, 2);
            _tableLayout.Controls.Add(_btnOk, 1, 2);

            _lblInfo.Dock = DockStyle.Fill;
            _lblInfo.Name = "_lblInfo";

            _txtBxPin.Dock = DockStyle.Fill;
            _txtBxPin.Name = "_txtBxPin";
            _txtBxPin.UseSystemPasswordChar = true;

            _btnCancel.AutoSize = true;
            _btnCancel.Name = "_btnCancel";
            _btnCancel.DialogResult = DialogResult.Cancel;

            _btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _btnOk.AutoSize = true;
            _btnOk.Name = "_btnOk";
            _btnOk.DialogResult = DialogResult.OK;

            AcceptButton = _btnOk;
            CancelButton = _btnCancel;
            AutoScaleDimensions = new SizeF(11F, 24F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(384, 184);
            Controls.Add(_tableLayout);
            Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PairingForm";
            StartPosition = FormStartPosition.CenterParent;
            Load += new EventHandler(OnLoad);
            _tableLayout.ResumeLayout(false);
            _tableLayout.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Localization when opening this form
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            Localize();
            // Clearing the box on each Load means a form shown again starts empty instead of
            // showing the last PIN.
            _txtBxPin.Text = String.Empty;
            _txtBxPin.Focus();
        }

        /// <summary>
        /// Localizes this form
        /// </summary>
        public void Localize()
        {
            Text = _deviceName;
            // The localized text is used as a format string with the device name as its only
            // argument.
            _lblInfo.Text = String.Format(LocalizationManager.GetString("PairingFormLabelInfo", _resKey), _deviceName);
            _btnOk.Text = LocalizationManager.GetString("PairingFormBtnOk", _resKey);
            _btnCancel.Text = LocalizationManager.GetString("PairingFormBtnCancel", _resKey);
        }

        /// <summary>
        /// Name of the logger to pair
        /// </summary>
        public string DeviceName
        {
            // Only Localize reads this value, so a change shows up at the next Load or Localize
            // call.
            set { _deviceName = value; }
        }

        /// <summary>
        /// The PIN typed by the user
        /// </summary>
        public string Pin
        {
            get { return _txtBxPin.Text; }
        }
    }
}
