// Stand-in for the maker's library (Dorbevel): a tab control without page headers.
using System.Drawing;
using System.Windows.Forms;

namespace Dorbevel.Controls
{
    /// <summary>
    /// A TabControl whose page headers are not shown; the pages fill the whole control and are switched by code.
    /// </summary>
    public class HeadlessTabControl : TabControl
    {
        public HeadlessTabControl()
        {
            Appearance = TabAppearance.Buttons;
            SizeMode = TabSizeMode.Fixed;
            ItemSize = new Size(0, 1);
        }

        /// <summary>
        /// The pages take the whole client area (no room for headers).
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get { return ClientRectangle; }
        }
    }
}
