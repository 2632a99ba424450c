using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using Dorbevel.Logger.Objects;


namespace eTuber.Configuration.Controls
{
    /// <summary>
    /// General settings: the language of the program (MainForm.Culture).
    /// </summary>
    public class GeneralConfigPage : ConfigPageBase
    {
        /// <summary>
        /// The cultures offered besides the stored one.
        /// </summary>
        private static readonly string[] _cultureNames = { "en", "de" };

        private Label _lblLanguage = new Label();
        private ComboBox _cmbBxLanguage = new ComboBox();
        private bool _cultureChanged = false;

        /// <summary>
        /// Raised after a changed culture was stored and set for the UI thread.
        /// </summary>
        public event EventHandler CultureChanged;

        public GeneralConfigPage() : base("General")
        {
            _cmbBxLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            _cmbBxLanguage.Name = "_cmbBxLanguage";
            AddRow(_lblLanguage, _cmbBxLanguage);

            MainFormConfiguration config = ConfigManager.GetSection<MainFormConfiguration>("MainForm");
            CultureInfo stored = config.Culture;
            foreach (string name in _cultureNames)
            {
                _cmbBxLanguage.Items.Add(new CultureItem(CultureInfo.GetCultureInfo(name)));
            }
            int index = FindCulture(stored);
            if (index < 0)
            {
                index = _cmbBxLanguage.Items.Add(new CultureItem(stored));
            }
            _cmbBxLanguage.SelectedIndex = index;
        }

        /// <summary>
        /// The culture chosen on the page.
        /// </summary>
        public CultureInfo SelectedCulture
        {
            get { return ((CultureItem)_cmbBxLanguage.SelectedItem).Culture; }
            set
            {
                int index = FindCulture(value);
                if (index < 0)
                {
                    index = _cmbBxLanguage.Items.Add(new CultureItem(value));
                }
                _cmbBxLanguage.SelectedIndex = index;
            }
        }

        protected override void LocalizeControls()
        {
            _lblLanguage.Text = GetString("GeneralConfigLanguages");
            _toolTip.SetToolTip(_cmbBxLanguage, GetString("GeneralConfigLanguagesTooltip"));
        }

        protected override void Store()
        {
            MainFormConfiguration config = ConfigManager.GetSection<MainFormConfiguration>("MainForm");
            CultureInfo culture = SelectedCulture;
            config.Culture = culture;
            // The texts shown follow the UI thread's culture, so only a culture other than that
            // one is a change.
            _cultureChanged = Thread.CurrentThread.CurrentUICulture.Name != culture.Name;
            if (_cultureChanged)
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        protected override void OnChangesApplied()
        {
            base.OnChangesApplied();
            // The new culture is already set, so the subscribers localize in it.
            if (_cultureChanged)
            {
                _cultureChanged = false;
                if (CultureChanged != null)
                {
                    CultureChanged(this, EventArgs.Empty);
                }
            }
        }

        private int FindCulture(CultureInfo culture)
        {
            for (int loop = 0; loop < _cmbBxLanguage.Items.Count; loop++)
            {
                if (((CultureItem)_cmbBxLanguage.Items[loop]).Culture.Name == culture.Name)
                {
                    return loop;
                }
            }
            return -1;
        }

        /// <summary>
        /// A culture shown by its native name.
        /// </summary>
        private class CultureItem
        {
            public CultureInfo Culture;

            public CultureItem(CultureInfo culture)
            {
                Culture = culture;
            }

            public override string ToString()
            {
                return Culture.NativeName;
            }
        }
    }
}
