/*
 * Edits the list of load classes held in the LoadClasses section. The constructor copies each
 * section element into a LoadClassItem that keeps its numbers as text, and all edits change those
 * items only. Selecting a class fills the fields under the _filling guard, and typing in a field
 * writes every field back into the selected item. CheckValues walks all items and selects the
 * first wrong one. Store clears the section's collection and rebuilds it from the items in list
 * order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Dorbevel.Logger.Objects;


namespace eTuber.Configuration.Controls
{
    /// <summary>
    /// The load classes of the statistics: a list with add and remove, and name, minimum, maximum
    /// and colour of the selected class. Each class needs a unique name and a minimum below its
    /// maximum; the numbers are written in the current culture.
    /// </summary>
    public class LoadClassesConfigPage : ConfigPageBase
    {
        private ListBox _lstBxClasses = new ListBox();
        private Button _btnAdd = new Button();
        private Button _btnRemove = new Button();
        private Label _lblName = new Label();
        private TextBox _txtBxName = new TextBox();
        private Label _lblMin = new Label();
        private TextBox _txtBxMin = new TextBox();
        private Label _lblMax = new Label();
        private TextBox _txtBxMax = new TextBox();
        private Label _lblColor = new Label();
        private Button _btnColor = new Button();
        /// <summary>
        /// True while the fields are filled from the selected class, so their change events
        /// don't write back.
        /// </summary>
        private bool _filling = false;

        public LoadClassesConfigPage() : base("LoadClasses")
        {
            _lstBxClasses.Name = "_lstBxClasses";
            _lstBxClasses.Height = 110;
            _lstBxClasses.IntegralHeight = false;
            _lstBxClasses.SelectedIndexChanged += new EventHandler(OnSelectedClassChanged);
            _btnAdd.Name = "_btnAdd";
            _btnAdd.AutoSize = true;
            _btnAdd.Click += new EventHandler(OnClickAdd);
            _btnRemove.Name = "_btnRemove";
            _btnRemove.AutoSize = true;
            _btnRemove.Click += new EventHandler(OnClickRemove);
            _txtBxName.Name = "_txtBxName";
            _txtBxName.TextChanged += new EventHandler(OnFieldChanged);
            _txtBxMin.Name = "_txtBxMin";
            _txtBxMin.TextChanged += new EventHandler(OnFieldChanged);
            _txtBxMax.Name = "_txtBxMax";
            _txtBxMax.TextChanged += new EventHandler(OnFieldChanged);
            _btnColor.Name = "_btnColor";
            _btnColor.Width = 60;
            _btnColor.Click += new EventHandler(OnClickColor);

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.AutoSize = true;
            buttons.Margin = new Padding(0);
            buttons.Controls.Add(_btnAdd);
            buttons.Controls.Add(_btnRemove);

            AddRow(null, _lstBxClasses);
            AddRow(null, buttons);
            AddRow(_lblName, _txtBxName);
            AddRow(_lblMin, _txtBxMin);
            AddRow(_lblMax, _txtBxMax);
            AddRow(_lblColor, _btnColor);
            // AddRow anchors every input left and right, which would stretch the button across its
            // column; setting Left again keeps its 60 pixel width.
            _btnColor.Anchor = AnchorStyles.Left;

            LoadClassesConfiguration config = ConfigManager.GetSection<LoadClassesConfiguration>("LoadClasses");
            foreach (LoadClassElement element in config.LoadClasses)
            {
                // The numbers are turned into text in the culture that TryParse later reads them
                // with, so 2.5 shows as "2,5" under "de" and parses back to 2.5.
                _lstBxClasses.Items.Add(new LoadClassItem(element.Name, element.Min.ToString(CultureInfo.CurrentCulture),
                                                          element.Max.ToString(CultureInfo.CurrentCulture), element.Color));
            }
            if (_lstBxClasses.Items.Count > 0)
            {
                _lstBxClasses.SelectedIndex = 0;
            }
            else
            {
                // With no classes, setting no selection raises no event, so the handler is called
                // directly to empty and disable the fields.
                OnSelectedClassChanged(this, EventArgs.Empty);
            }
        }

        protected override void LocalizeControls()
        {
            _btnAdd.Text = GetString("LoadClassesConfigBtnAdd");
            _btnRemove.Text = GetString("LoadClassesConfigBtnRemove");
            _lblName.Text = GetString("LoadClassesConfigLblName");
            _toolTip.SetToolTip(_txtBxName, GetString("LoadClassesConfigTxtBxNameTooltip"));
            _lblMin.Text = GetString("LoadClassesConfigLblMin");
            _toolTip.SetToolTip(_txtBxMin, GetString("LoadClassesConfigTxtBxMinTooltip"));
            _lblMax.Text = GetString("LoadClassesConfigLblMax");
            _toolTip.SetToolTip(_txtBxMax, GetString("LoadClassesConfigTxtBxMaxTooltip"));
            _lblColor.Text = GetString("LoadClassesConfigLblColor");
            _toolTip.SetToolTip(_btnColor, GetString("LoadClassesConfigBtnColorTooltip"));
        }

        /// <summary>
        /// Every class needs a name not used by another class, a minimum that is a number and a
        /// maximum that is a number above the minimum. The first wrong class is selected.
        /// </summary>
        protected override string CheckValues()
        {
            // Holds the trimmed names of the classes already checked; the comparison is
            // case-sensitive, so "Low" and "low" both pass.
            List<string> names = new List<string>();
            for (int loop = 0; loop < _lstBxClasses.Items.Count; loop++)
            {
                LoadClassItem item = (LoadClassItem)_lstBxClasses.Items[loop];
                double min, max;
                string errorKey = null;
                // Example: " Low " after "Low" trims to an existing name and gets the name error.
                if (string.IsNullOrEmpty(item.Name.Trim()) || names.Contains(item.Name.Trim()))
                {
                    errorKey = "LoadClassesConfigNameError";
                }
                else if (!TryParse(item.MinText, out min))
                {
                    errorKey = "LoadClassesConfigMinError";
                }
                else if (!TryParse(item.MaxText, out max) || (max <= min))
                {
                    // A maximum equal to the minimum is wrong too: min 10 and max 10 give the max
                    // error. An unparsable minimum is reported before the maximum is looked at.
                    errorKey = "LoadClassesConfigMaxError";
                }
                if (errorKey != null)
                {
                    // Selecting the wrong class fills the fields with it, so the class the message
                    // is about is visible.
                    _lstBxClasses.SelectedIndex = loop;
                    return errorKey;
                }
                names.Add(item.Name.Trim());
            }
            return null;
        }

        protected override void Store()
        {
            LoadClassesConfiguration config = ConfigManager.GetSection<LoadClassesConfiguration>("LoadClasses");
            // Clearing and re-adding makes the section follow the list exactly, including the
            // order and any removed classes.
            config.LoadClasses.Clear();
            foreach (LoadClassItem item in _lstBxClasses.Items)
            {
                double min, max;
                // Store runs only after CheckValues returned null, so both parses succeed here and
                // their results can be ignored.
                TryParse(item.MinText, out min);
                TryParse(item.MaxText, out max);
                LoadClassElement element = new LoadClassElement();
                element.Name = item.Name.Trim();
                element.Min = min;
                element.Max = max;
                element.Color = item.Color;
                config.LoadClasses.Add(element);
            }
        }

        private static bool TryParse(string text, out double value)
        {
            // NumberStyles.Float allows sign, decimal point, exponent and surrounding spaces but
            // no group separators, so "1e3" gives 1000 and "1.000" fails under "de". NaN and
            // infinity are rejected as well.
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
                && !double.IsNaN(value) && !double.IsInfinity(value);
        }

        private void OnSelectedClassChanged(object sender, EventArgs e)
        {
            // Set while the list item is replaced in OnFieldChanged, so a selection event raised
            // by that replacement does not refill the fields.
            if (_filling)
            {
                return;
            }
            LoadClassItem item = _lstBxClasses.SelectedItem as LoadClassItem;
            _filling = true;
            _txtBxName.Text = (item == null) ? string.Empty : item.Name;
            _txtBxMin.Text = (item == null) ? string.Empty : item.MinText;
            _txtBxMax.Text = (item == null) ? string.Empty : item.MaxText;
            // A class without a colour shows the normal control colour on the button.
            _btnColor.BackColor = ((item == null) || (item.Color == Color.Empty)) ? SystemColors.Control : item.Color;
            _filling = false;
            _txtBxName.Enabled = _txtBxMin.Enabled = _txtBxMax.Enabled = _btnColor.Enabled = _btnRemove.Enabled = (item != null);
        }

        private void OnFieldChanged(object sender, EventArgs e)
        {
            int index = _lstBxClasses.SelectedIndex;
            // Setting the field texts while filling raises TextChanged; the guard keeps those
            // empty or copied texts from being written back.
            if (_filling || (index < 0))
            {
                return;
            }
            LoadClassItem item = (LoadClassItem)_lstBxClasses.Items[index];
            item.Name = _txtBxName.Text;
            item.MinText = _txtBxMin.Text;
            item.MaxText = _txtBxMax.Text;
            if (sender == _txtBxName)
            {
                // Setting the item again makes the list show the new name.
                _filling = true;
                // Replacing the item makes the list show the new name. This can move the
                // selection, so the index is restored, and _filling keeps the text box being typed
                // in from being rewritten.
                _lstBxClasses.Items[index] = item;
                if (_lstBxClasses.SelectedIndex != index)
                {
                    _lstBxClasses.SelectedIndex = index;
                }
                _filling = false;
            }
        }

        private void OnClickAdd(object sender, EventArgs e)
        {
            // The new class starts at the maximum of the last one.
            string min = "0";
            if (_lstBxClasses.Items.Count > 0)
            {
                min = ((LoadClassItem)_lstBxClasses.Items[_lstBxClasses.Items.Count - 1]).MaxText;
            }
            _lstBxClasses.Items.Add(new LoadClassItem(GetString("LoadClassesConfigNewItemName"), min, string.Empty, Color.SteelBlue));
            // Selecting the new class fills and enables the fields through OnSelectedClassChanged.
            _lstBxClasses.SelectedIndex = _lstBxClasses.Items.Count - 1;
            _txtBxName.Focus();
        }

        private void OnClickRemove(object sender, EventArgs e)
        {
            int index = _lstBxClasses.SelectedIndex;
            if (index < 0)
            {
                return;
            }
            _lstBxClasses.Items.RemoveAt(index);
            if (_lstBxClasses.Items.Count > 0)
            {
                // Example: removing index 2 of 3 leaves 2 classes and selects Math.Min(2, 1) = 1;
                // removing index 0 selects the class that moved up to 0.
                _lstBxClasses.SelectedIndex = Math.Min(index, _lstBxClasses.Items.Count - 1);
            }
            else
            {
                // Called directly so the fields are emptied and disabled once the last class is
                // gone, whatever events the removal raised.
                OnSelectedClassChanged(this, EventArgs.Empty);
            }
        }

        private void OnClickColor(object sender, EventArgs e)
        {
            LoadClassItem item = _lstBxClasses.SelectedItem as LoadClassItem;
            if (item == null)
            {
                return;
            }
            using (ColorDialog colorDialog = new ColorDialog())
            {
                // A class without a colour opens the dialog at the same colour new classes get.
                colorDialog.Color = (item.Color == Color.Empty) ? Color.SteelBlue : item.Color;
                if (colorDialog.ShowDialog(this) == DialogResult.OK)
                {
                    item.Color = colorDialog.Color;
                    _btnColor.BackColor = item.Color;
                }
            }
        }

        /// <summary>
        /// A class while it is edited: the numbers as typed.
        /// </summary>
        private class LoadClassItem
        {
            /// <summary>
            /// Edits stay as typed text until CheckValues and Store parse them, so an item can hold
            /// an unparsable number while the page is open.
            /// </summary>
            public string Name;
            public string MinText;
            public string MaxText;
            public Color Color;

            public LoadClassItem(string name, string minText, string maxText, Color color)
            {
                Name = name;
                MinText = minText;
                MaxText = maxText;
                Color = color;
            }

            public override string ToString()
            {
                return Name;
            }
        }
    }
}
