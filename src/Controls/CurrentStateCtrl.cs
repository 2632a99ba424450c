/*
 * Displays a logger's status in a table: a state icon, an info text, and battery and storage icons
 * with a label under each. Callers push values through the write-only properties or through
 * SetCurrentStates. The battery and storage setters ask a TripartiteRange which band the value
 * lies in, and that band picks the image; the logger state picks its image by index. Label texts
 * come from LocalizationManager keyed by the parent form's IAppInfo.ResourceKey. On Load, Localize
 * sets all texts and re-applies the stored values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Dorbevel.Logger.Objects;

namespace eTuber.Controls
{
    public class CurrentStateCtrl : UserControl
    {
        /// <summary>
        /// Owns the three image lists and the tooltip, which are created with it in
        /// InitializeComponent, so Dispose releases them through this container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ImageList _imgListBattery;
        private System.Windows.Forms.ImageList _imgListStorage;
        private System.Windows.Forms.PictureBox _picBoxBattery;
        private System.Windows.Forms.PictureBox _picBoxStorage;
        private System.Windows.Forms.Label _lblBattery;
        private System.Windows.Forms.Label _lblStorage;
        private System.Windows.Forms.Label _lblInfo;
        private System.Windows.Forms.PictureBox _picBoxState;
        private System.Windows.Forms.ImageList _imgListState;
        private System.Windows.Forms.ToolTip _toolTip;

        /// <summary>
        /// Battery bands have boundaries at 20 and 40, and storage bands at 50 and 75. Each later
        /// pair starts 0.01 above where its neighbour ends. A value maps to an image only through
        /// DetectRangeType.
        /// </summary>
        private TripartiteRange _batteryRanges = new TripartiteRange(new Pair<float, float>(40.01f, 100), new Pair<float, float>(20.01f, 40), new Pair<float, float>(0, 20));
        private TripartiteRange _storageRanges = new TripartiteRange(new Pair<float, float>(0, 50), new Pair<float, float>(50.01f, 75), new Pair<float, float>(75.01f, 100));
        /// <summary>
        /// These hold the last values set, so Localize can reformat labels and redraw images after
        /// texts change; logger state 1 matches the image the constructor shows.
        /// </summary>
        private float _currentBatteryState = 100;
        private float _currentStorageState;
        private ushort _currentLoggerState = 1;

        public CurrentStateCtrl()
        {
            InitializeComponent();
            _picBoxState.Image = _imgListState.Images[1];
            _picBoxBattery.Image = _imgListBattery.Images[0];
            _picBoxStorage.Image = _imgListStorage.Images[0];
        }

        #region ctlProperties

        /// <summary>
        /// Setzt Statustext
        /// </summary>
        public string StateInfo
        {
            set { _lblInfo.Text = value; }
        }

        /// <summary>
        /// Setzt Schriftfarbe des Statustext
        /// </summary>
        public Color StateInfoColor
        {
            set { _lblInfo.ForeColor = value; }
        }

        /// <summary>
        /// Setzt Bereiche für Batteriestatus
        /// </summary>
        public TripartiteRange BatteryRanges
        {
            // Replacing the ranges does not redraw the icon; the new bands apply at the next
            // BatteryState set or Localize call.
            set { _batteryRanges = value; }
        }

        /// <summary>
        /// Setzt Bereiche für Speicherstatus
        /// </summary>
        public TripartiteRange StorageRanges
        {
            set { _storageRanges = value; }
        }

        /// <summary>
        /// Setzt Loggerstatus
        /// </summary>
        public ushort LoggerState
        {
            set
            {
                _currentLoggerState = value;
                // An index outside the image list keeps the previous image, but the value is still
                // stored and re-applied by Localize.
                if (value < _imgListState.Images.Count)
                    _picBoxState.Image = _imgListState.Images[value];
            }
        }

        /// <summary>
        /// Setzt Batteriestatus
        /// </summary>
        public float BatteryState
        {
            set
            {
                // Negative input is clamped, so -5 is stored and shown as 0; values above 100 pass
                // through unchanged.
                _currentBatteryState = Math.Max(0, value);
                // ParentForm is cast with as, so without an IAppInfo parent this line throws
                // NullReferenceException rather than skipping the label.
                _lblBattery.Text = string.Format(
                    LocalizationManager.GetString("StateCtrlLabelBattery", (ParentForm as IAppInfo).ResourceKey), _currentBatteryState);

                switch (_batteryRanges.DetectRangeType(_currentBatteryState))
                {
                    case TripartiteRange.RangeType.Lower:
                        _picBoxBattery.Image = _imgListBattery.Images[0];
                        break;
                    case TripartiteRange.RangeType.Middle:
                        _picBoxBattery.Image = _imgListBattery.Images[1];
                        break;
                    case TripartiteRange.RangeType.Upper:
                        _picBoxBattery.Image = _imgListBattery.Images[2];
                        break;
                    // None selects image index 3, the fourth image in the list.
                    case TripartiteRange.RangeType.None:
                        _picBoxBattery.Image = _imgListBattery.Images[3];
                        break;
                }
            }
        }

        /// <summary>
        /// Setzt Speicherstatus
        /// </summary>
        public float StorageState
        {
            set
            {
                // Unlike the battery value, storage is stored as given, with no clamping.
                _currentStorageState = value;
                _lblStorage.Text = string.Format(
                    LocalizationManager.GetString("StateCtrlLabelStorage", (ParentForm as IAppInfo).ResourceKey), _currentStorageState);

                switch (_storageRanges.DetectRangeType(_currentStorageState))
                {
                    case TripartiteRange.RangeType.Lower:
                        _picBoxStorage.Image = _imgListStorage.Images[0];
                        break;
                    case TripartiteRange.RangeType.Middle:
                        _picBoxStorage.Image = _imgListStorage.Images[1];
                        break;
                    case TripartiteRange.RangeType.Upper:
                        _picBoxStorage.Image = _imgListStorage.Images[2];
                        break;
                    case TripartiteRange.RangeType.None:
                        _picBoxStorage.Image = _imgListStorage.Images[3];
                        break;
                }
            }
        }
        #endregion

        #region control management
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the state icon in column 0 and the info label in column 1, both spanning two
        /// rows, and puts the battery and storage icons in row 0 of columns 2 and 3 with their
        /// labels in row 1. It also loads the image lists from resources and hooks Load to OnLoad.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurrentStateCtrl));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._picBoxStorage = new System.Windows.Forms.PictureBox();
            this._picBoxBattery = new System.Windows.Forms.PictureBox();
            this._lblBattery = new System.Windows.Forms.Label();
            this._lblStorage = new System.Windows.Forms.Label();
            this._lblInfo = new System.Windows.Forms.Label();
            this._picBoxState = new System.Windows.Forms.PictureBox();
            this._imgListBattery = new System.Windows.Forms.ImageList(this.components);
            this._imgListStorage = new System.Windows.Forms.ImageList(this.components);
            this._imgListState = new System.Windows.Forms.ImageList(this.components);
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picBoxStorage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._picBoxBattery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._picBoxState)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.Controls.Add(this._picBoxStorage, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this._picBoxBattery, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this._lblBattery, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this._lblStorage, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this._lblInfo, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this._picBoxState, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(617, 100);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // _picBoxStorage
            // 
            this._picBoxStorage.Dock = System.Windows.Forms.DockStyle.Fill;
            this._picBoxStorage.Location = new System.Drawing.Point(517, 0);
            this._picBoxStorage.Margin = new System.Windows.Forms.Padding(0);
            this._picBoxStorage.MinimumSize = new System.Drawing.Size(64, 64);
            this._picBoxStorage.Name = "_picBoxStorage";
            this._picBoxStorage.Size = new System.Drawing.Size(100, 64);
            this._picBoxStorage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._picBoxStorage.TabIndex = 1;
            this._picBoxStorage.TabStop = false;
            // 
            // _picBoxBattery
            // 
            this._picBoxBattery.Dock = System.Windows.Forms.DockStyle.Fill;
            this._picBoxBattery.Location = new System.Drawing.Point(417, 0);
            this._picBoxBattery.Margin = new System.Windows.Forms.Padding(0);
            this._picBoxBattery.MinimumSize = new System.Drawing.Size(64, 64);
            this._picBoxBattery.Name = "_picBoxBattery";
            this._picBoxBattery.Size = new System.Drawing.Size(100, 64);
            this._picBoxBattery.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._picBoxBattery.TabIndex = 0;
            this._picBoxBattery.TabStop = false;
            // 
            // _lblBattery
            // 
            this._lblBattery.AutoSize = true;
            this._lblBattery.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblBattery.Location = new System.Drawing.Point(420, 64);
            this._lblBattery.Name = "_lblBattery";
            this._lblBattery.Size = new System.Drawing.Size(94, 36);
            this._lblBattery.TabIndex = 2;
            this._lblBattery.Text = "Batt";
            this._lblBattery.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _lblStorage
            // 
            this._lblStorage.AutoSize = true;
            this._lblStorage.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblStorage.Location = new System.Drawing.Point(520, 64);
            this._lblStorage.Name = "_lblStorage";
            this._lblStorage.Size = new System.Drawing.Size(94, 36);
            this._lblStorage.TabIndex = 3;
            this._lblStorage.Text = "Stor";
            this._lblStorage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _lblInfo
            // 
            this._lblInfo.AutoSize = true;
            this._lblInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblInfo.Location = new System.Drawing.Point(73, 0);
            this._lblInfo.Name = "_lblInfo";
            this.tableLayoutPanel1.SetRowSpan(this._lblInfo, 2);
            this._lblInfo.Size = new System.Drawing.Size(341, 100);
            this._lblInfo.TabIndex = 4;
            this._lblInfo.Text = "_lblInfo";
            this._lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _picBoxState
            // 
            this._picBoxState.Dock = System.Windows.Forms.DockStyle.Fill;
            this._picBoxState.Location = new System.Drawing.Point(0, 0);
            this._picBoxState.Margin = new System.Windows.Forms.Padding(0);
            this._picBoxState.Name = "_picBoxState";
            this.tableLayoutPanel1.SetRowSpan(this._picBoxState, 2);
            this._picBoxState.Size = new System.Drawing.Size(70, 100);
            this._picBoxState.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._picBoxState.TabIndex = 5;
            this._picBoxState.TabStop = false;
            // 
            // _imgListBattery
            // 
            this._imgListBattery.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imgListBattery.ImageStream")));
            this._imgListBattery.TransparentColor = System.Drawing.Color.Transparent;
            this._imgListBattery.Images.SetKeyName(0, "BatteryHigh 64x64.png");
            this._imgListBattery.Images.SetKeyName(1, "BatteryMedium 64x64.png");
            this._imgListBattery.Images.SetKeyName(2, "BatteryLow 64x64.png");
            this._imgListBattery.Images.SetKeyName(3, "BatteryUnknown 64x64.png");
            // 
            // _imgListStorage
            // 
            this._imgListStorage.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imgListStorage.ImageStream")));
            this._imgListStorage.TransparentColor = System.Drawing.Color.Transparent;
            this._imgListStorage.Images.SetKeyName(0, "StorageHigh 64x64.png");
            this._imgListStorage.Images.SetKeyName(1, "StorageMedium 64x64.png");
            this._imgListStorage.Images.SetKeyName(2, "StorageLow 64x64.png");
            this._imgListStorage.Images.SetKeyName(3, "StorageUnknown 64x64.png");
            // 
            // _imgListState
            // 
            this._imgListState.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imgListState.ImageStream")));
            this._imgListState.TransparentColor = System.Drawing.Color.Transparent;
            this._imgListState.Images.SetKeyName(0, "LoggerNotConnectable 64x64.png");
            this._imgListState.Images.SetKeyName(1, "LoggerConnectableUnknown 64x64.png");
            this._imgListState.Images.SetKeyName(2, "LoggerConnectable 64x64.png");
            // 
            // CurrentStateCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "CurrentStateCtrl";
            this.Size = new System.Drawing.Size(617, 100);
            this.Load += new System.EventHandler(this.OnLoad);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picBoxStorage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._picBoxBattery)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._picBoxState)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void OnLoad(object sender, EventArgs e)
        {
            // In the designer there is no IAppInfo parent form, so the check and localization are
            // skipped to let the control render.
            if (!DesignMode)
            {
                // The parent requirement is enforced here at load time, and it fails with
                // ArgumentNullException naming IAppInfo.
                if (ParentForm == null || !(ParentForm is IAppInfo))
                    throw new ArgumentNullException("IAppInfo");

                Localize();
            }
        }

        #region localization
        public void Localize()
        {
            // state control labels
            _lblBattery.Text = string.Format(LocalizationManager.GetString("StateCtrlLabelBattery", (ParentForm as IAppInfo).ResourceKey), _currentBatteryState);
            _lblStorage.Text = string.Format(LocalizationManager.GetString("StateCtrlLabelStorage", (ParentForm as IAppInfo).ResourceKey), _currentStorageState);
            _lblInfo.Text = LocalizationManager.GetString("StateCtrlLabel", (ParentForm as IAppInfo).ResourceKey);

            // Tooltip menu etc.
            _toolTip.SetToolTip(_picBoxBattery, LocalizationManager.GetString("StateCtrlBatteryTooltip", (ParentForm as IAppInfo).ResourceKey));
            _toolTip.SetToolTip(_picBoxState, LocalizationManager.GetString("StateCtrlDeviceTooltip", (ParentForm as IAppInfo).ResourceKey));
            _toolTip.SetToolTip(_picBoxStorage, LocalizationManager.GetString("StateCtrlStorageTooltip", (ParentForm as IAppInfo).ResourceKey));
            _toolTip.SetToolTip(_lblInfo, LocalizationManager.GetString("StateCtrlInfoTooltip", (ParentForm as IAppInfo).ResourceKey));

            // Running the setters again reformats the labels with the new strings and refreshes
            // the three images from the stored values.
            BatteryState = _currentBatteryState;
            StorageState = _currentStorageState;
            LoggerState = _currentLoggerState;
        }
        #endregion
        #endregion

        public void SetCurrentStates(string stateInfo, Color stateInfoClr, float batteryState, float storageState, ushort loggerState)
        {
            // Layout is suspended so the five property updates cause a single layout pass at
            // ResumeLayout.
            SuspendLayout();
            StateInfo = stateInfo;
            StateInfoColor = stateInfoClr;
            LoggerState = loggerState;
            BatteryState = batteryState;
            StorageState = storageState;
            ResumeLayout();
        }
    }
}
