// Stand-in for the maker's library (Dorbevel): a text box that accepts only a set of characters.
using System.Globalization;
using System.Windows.Forms;

namespace Dorbevel.Controls
{
    /// <summary>
    /// Accepts typed characters of CharacterSet only (plus the decimal separator of Culture when CheckDecimalSeparator);
    /// control keys (backspace, copy, paste ...) pass.
    /// </summary>
    public class LimitedCharSetTextBox : TextBox
    {
        private string _characterSet = string.Empty;
        private bool _checkDecimalSeparator;
        private CultureInfo _culture = CultureInfo.CurrentCulture;

        public string CharacterSet
        {
            get { return _characterSet; }
            set { _characterSet = value ?? string.Empty; }
        }

        public bool CheckDecimalSeparator
        {
            get { return _checkDecimalSeparator; }
            set { _checkDecimalSeparator = value; }
        }

        public CultureInfo Culture
        {
            get { return _culture; }
            set { _culture = value ?? CultureInfo.CurrentCulture; }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && (_characterSet.IndexOf(e.KeyChar) < 0)
                && !(_checkDecimalSeparator && (_culture.NumberFormat.NumberDecimalSeparator.IndexOf(e.KeyChar) >= 0)))
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }
}
