// Stand-in for the maker's library (Dorbevel): the settings dialog.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Dorbevel.Logger.Objects;

namespace Dorbevel.Controls
{
    /// <summary>
    /// Shows the added pages one at a time (chosen in the list of their categories) with OK, Apply and Abort.
    /// OK and Apply make every page store its values and save the settings; Abort closes and discards what was not saved.
    /// </summary>
    public class ConfigForm : Form
    {
        private readonly Pair<string, Assembly> _resourceKey;
        private readonly string _version;
        private readonly string _programName;
        private readonly List<IConfigPage> _pages = new List<IConfigPage>();
        private readonly ListBox _lstCategories = new ListBox();
        private readonly Panel _pnlPage = new Panel();
        private readonly Button _btnOK = new Button();
        private readonly Button _btnApply = new Button();
        private readonly Button _btnAbort = new Button();

        public ConfigForm(Pair<string, Assembly> resourceKey, string version, string programName)
        {
            _resourceKey = resourceKey;
            _version = version;
            _programName = programName;

            SuspendLayout();
            _lstCategories.Dock = DockStyle.Left;
            _lstCategories.Width = 170;
            _lstCategories.IntegralHeight = false;
            _lstCategories.SelectedIndexChanged += new EventHandler(OnCategorySelected);
            _pnlPage.Dock = DockStyle.Fill;
            _pnlPage.Padding = new Padding(6, 0, 0, 0);

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.AutoSize = true;
            buttons.Padding = new Padding(3);
            foreach (Button button in new Button[] { _btnAbort, _btnApply, _btnOK })
            {
                button.AutoSize = true;
                button.MinimumSize = new Size(85, 27);
                buttons.Controls.Add(button);
            }
            _btnOK.Click += new EventHandler(OnClickOK);
            _btnApply.Click += new EventHandler(OnClickApply);
            _btnAbort.DialogResult = DialogResult.Cancel;
            CancelButton = _btnAbort;

            Controls.Add(_pnlPage);
            Controls.Add(_lstCategories);
            Controls.Add(buttons);
            ClientSize = new Size(680, 470);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            Localize();
        }

        /// <summary>
        /// Adds a page (a Control implementing IConfigPage); the first page added is shown first.
        /// </summary>
        public void AddConfigPage(IConfigPage page)
        {
            System.Windows.Forms.Control control = (System.Windows.Forms.Control)page;
            control.Dock = DockStyle.Fill;
            control.Visible = false;
            _pages.Add(page);
            _pnlPage.Controls.Add(control);
            _lstCategories.Items.Add(page.Category);
            if (_lstCategories.SelectedIndex < 0)
            {
                _lstCategories.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Localizes the form and its pages again (the UI culture changed).
        /// </summary>
        public void CultureChange(object sender, EventArgs e)
        {
            Localize();
        }

        protected override void OnLoad(EventArgs e)
        {
            Localize();
            base.OnLoad(e);
        }

        private void Localize()
        {
            Text = String.Format(LocalizationManager.GetString("ConfigFormName", _resourceKey), _programName, _version);
            _btnOK.Text = LocalizationManager.GetString("ConfigButtonOK", _resourceKey);
            _btnApply.Text = LocalizationManager.GetString("ConfigButtonApply", _resourceKey);
            _btnAbort.Text = LocalizationManager.GetString("ConfigButtonAbort", _resourceKey);
            for (int index = 0; index < _pages.Count; index++)
            {
                _pages[index].Localize();
                _lstCategories.Items[index] = _pages[index].Category;
            }
        }

        private void OnCategorySelected(object sender, EventArgs e)
        {
            for (int index = 0; index < _pages.Count; index++)
            {
                ((System.Windows.Forms.Control)_pages[index]).Visible = index == _lstCategories.SelectedIndex;
            }
        }

        /// <summary>
        /// Every page stores its values; the first page that refuses is shown and nothing is saved.
        /// </summary>
        private bool ApplyAll()
        {
            for (int index = 0; index < _pages.Count; index++)
            {
                if (!_pages[index].ApplyChanges())
                {
                    _lstCategories.SelectedIndex = index;
                    return false;
                }
            }
            ConfigManager.Save();
            return true;
        }

        private void OnClickOK(object sender, EventArgs e)
        {
            if (ApplyAll())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void OnClickApply(object sender, EventArgs e)
        {
            ApplyAll();
        }

        /// <summary>
        /// Abort discards what pages stored before another page refused a value.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                ConfigManager.Discard();
            }
            base.OnFormClosed(e);
        }
    }
}
