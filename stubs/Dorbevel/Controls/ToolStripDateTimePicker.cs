// Stand-in for the maker's library (Dorbevel): a DateTimePicker in a tool strip.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dorbevel.Controls
{
    /// <summary>
    /// A tool strip item hosting a DateTimePicker.
    /// </summary>
    public class ToolStripDateTimePicker : ToolStripControlHost
    {
        public ToolStripDateTimePicker()
            : base(new DateTimePicker())
        {
        }

        /// <summary>
        /// The back colour of the picker; a DateTimePicker cannot be transparent, so a (semi-)transparent colour keeps
        /// the picker's own colour.
        /// </summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                if (value.A == 255)
                {
                    base.BackColor = value;
                }
            }
        }

        /// <summary>
        /// The hosted DateTimePicker.
        /// </summary>
        public DateTimePicker DateTimePickerControl
        {
            get { return (DateTimePicker)Control; }
        }

        /// <summary>
        /// The custom format of the picker (switches it to DateTimePickerFormat.Custom when not empty).
        /// </summary>
        public string CustomFormat
        {
            set
            {
                DateTimePickerControl.CustomFormat = value;
                if (!String.IsNullOrEmpty(value))
                {
                    DateTimePickerControl.Format = DateTimePickerFormat.Custom;
                }
            }
        }

        /// <summary>
        /// The selected date; setting a value outside MinDate..MaxDate throws ArgumentOutOfRangeException.
        /// </summary>
        public DateTime SelectedDate
        {
            get { return DateTimePickerControl.Value; }
            set { DateTimePickerControl.Value = value; }
        }
    }
}
