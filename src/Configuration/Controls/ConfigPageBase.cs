using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Dorbevel.Controls;
using Dorbevel.Logger.Objects;


namespace eTuber.Configuration.Controls
{
    /// <summary>
    /// Common part of the settings pages: header, description, a two column table of labelled
    /// inputs, tooltips, texts from the resource key and the error message box.
    /// </summary>
    public class ConfigPageBase : UserControl, IConfigPage
    {
        private Pair<string, Assembly> _resKey = new Pair<string, Assembly>("eTuber.AppStrings", typeof(AppStrings).Assembly);
        private string _keyPrefix;
        private Label _lblHeader = new Label();
        private Label _lblDescription = new Label();
        protected TableLayoutPanel _table = new TableLayoutPanel();
        protected ToolTip _toolTip = new ToolTip();

        public event EventHandler ChangesApplied;

        /// <summary>
        /// keyPrefix is the start of the page's keys, e.g. "General" for GeneralConfigCategory.
        /// </summary>
        public ConfigPageBase(string keyPrefix)
        {
            _keyPrefix = keyPrefix;

            SuspendLayout();
            _lblHeader.AutoSize = true;
            _lblHeader.Font = new Font(Font, FontStyle.Bold);
            _lblHeader.Dock = DockStyle.Top;
            _lblHeader.Padding = new Padding(3, 3, 3, 3);
            _lblDescription.AutoSize = true;
            _lblDescription.Dock = DockStyle.Top;
            _lblDescription.Padding = new Padding(3, 3, 3, 9);

            // The table takes the height of its rows, so the rows stay together at the top.
            _table.Dock = DockStyle.Top;
            _table.AutoSize = true;
            _table.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _table.ColumnCount = 2;
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

            // Docked controls are laid out from the last added, so the table comes first.
            AutoScroll = true;
            Controls.Add(_table);
            Controls.Add(_lblDescription);
            Controls.Add(_lblHeader);
            Name = keyPrefix + "ConfigPage";
            Size = new Size(460, 380);
            ResumeLayout(false);
        }

        public Pair<string, Assembly> ResourceKey
        {
            set { _resKey = value; }
        }

        public string Category
        {
            get { return GetString(_keyPrefix + "ConfigCategory"); }
        }

        /// <summary>
        /// Loads the header, the description and the page's own texts in the current UI culture.
        /// </summary>
        public void Localize()
        {
            _lblHeader.Text = GetString(_keyPrefix + "ConfigHeader");
            _lblDescription.Text = GetString(_keyPrefix + "ConfigLabel");
            _toolTip.SetToolTip(_lblHeader, GetString(_keyPrefix + "ConfigTooltip"));
            LocalizeControls();
        }

        /// <summary>
        /// Checks the inputs; on a wrong value shows its error and stores nothing, else stores the
        /// values and raises ChangesApplied.
        /// </summary>
        public bool ApplyChanges()
        {
            string errorKey = CheckValues();
            if (!string.IsNullOrEmpty(errorKey))
            {
                MessageBox.Show(this, GetString(errorKey), Category, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            Store();
            OnChangesApplied();
            return true;
        }

        /// <summary>
        /// Sets the page's texts.
        /// </summary>
        protected virtual void LocalizeControls()
        {
        }

        /// <summary>
        /// The key of the error text of the first wrong value, or null when all are right.
        /// </summary>
        protected virtual string CheckValues()
        {
            return null;
        }

        /// <summary>
        /// Writes the checked values into the section.
        /// </summary>
        protected virtual void Store()
        {
        }

        protected virtual void OnChangesApplied()
        {
            if (ChangesApplied != null)
            {
                ChangesApplied(this, EventArgs.Empty);
            }
        }

        protected string GetString(string key)
        {
            return LocalizationManager.GetString(key, _resKey);
        }

        /// <summary>
        /// Adds a row: a label in the first column (null for none) and the input in the second.
        /// </summary>
        protected void AddRow(Label label, Control input)
        {
            int row = _table.RowCount;
            _table.RowCount = row + 1;
            _table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            if (label != null)
            {
                label.AutoSize = true;
                label.Anchor = AnchorStyles.Left;
                _table.Controls.Add(label, 0, row);
            }
            if (input != null)
            {
                input.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                if (label == null)
                {
                    _table.Controls.Add(input, 0, row);
                    _table.SetColumnSpan(input, 2);
                }
                else
                {
                    _table.Controls.Add(input, 1, row);
                }
            }
        }

        /// <summary>
        /// A row whose input is followed by a small button (browse, search, ...).
        /// </summary>
        protected void AddRow(Label label, Control input, Button button)
        {
            TableLayoutPanel panel = new TableLayoutPanel();
            panel.ColumnCount = 2;
            panel.RowCount = 1;
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            panel.AutoSize = true;
            panel.Margin = new Padding(0);
            input.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            button.AutoSize = true;
            button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panel.Controls.Add(input, 0, 0);
            panel.Controls.Add(button, 1, 0);
            AddRow(label, panel);
        }
    }
}
