// Stand-in for the maker's library (Dorbevel): a grid column whose cells show an image left of their text.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dorbevel.Controls
{
    /// <summary>
    /// A text column with an image list; each DataGridViewTextAndImageCell shows the image at its ImageIndex.
    /// </summary>
    public class DataGridViewTextAndImageColumn : DataGridViewTextBoxColumn
    {
        private ImageList _rowStateImageList;

        public DataGridViewTextAndImageColumn()
        {
            CellTemplate = new DataGridViewTextAndImageCell();
            _rowStateImageList = new ImageList();
            _rowStateImageList.ColorDepth = ColorDepth.Depth32Bit;
            _rowStateImageList.ImageSize = new Size(16, 16);
        }

        /// <summary>
        /// The images the cells of this column show.
        /// </summary>
        public ImageList RowStateImageList
        {
            get { return _rowStateImageList; }
        }

        /// <summary>
        /// Mono's grid cannot add a further auto-sized column while it shows the row for new entries
        /// (the new row lacks the added cell and the resize throws), so under Mono that row is left out.
        /// </summary>
        protected override void OnDataGridViewChanged()
        {
            base.OnDataGridViewChanged();
            if ((DataGridView != null) && (System.Type.GetType("Mono.Runtime") != null))
            {
                DataGridView.AllowUserToAddRows = false;
            }
        }

        public override object Clone()
        {
            DataGridViewTextAndImageColumn column = (DataGridViewTextAndImageColumn)base.Clone();
            column._rowStateImageList = _rowStateImageList;
            return column;
        }
    }

    /// <summary>
    /// A text cell that paints the image at ImageIndex of its column's RowStateImageList left of the text.
    /// </summary>
    public class DataGridViewTextAndImageCell : DataGridViewTextBoxCell
    {
        private const int ImagePadding = 2;
        private int _imageIndex = -1;

        /// <summary>
        /// Index into the column's RowStateImageList; -1 shows no image.
        /// </summary>
        public int ImageIndex
        {
            get { return _imageIndex; }
            set
            {
                _imageIndex = value;
                if (DataGridView != null)
                {
                    DataGridView.InvalidateCell(this);
                }
            }
        }

        public override object Clone()
        {
            DataGridViewTextAndImageCell cell = (DataGridViewTextAndImageCell)base.Clone();
            cell._imageIndex = _imageIndex;
            return cell;
        }

        private Image GetImage()
        {
            DataGridViewTextAndImageColumn column = OwningColumn as DataGridViewTextAndImageColumn;
            if ((column == null) || (_imageIndex < 0) || (_imageIndex >= column.RowStateImageList.Images.Count))
            {
                return null;
            }
            return column.RowStateImageList.Images[_imageIndex];
        }

        protected override Size GetPreferredSize(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize)
        {
            Size size = base.GetPreferredSize(graphics, cellStyle, rowIndex, constraintSize);
            DataGridViewTextAndImageColumn column = OwningColumn as DataGridViewTextAndImageColumn;
            if (column != null)
            {
                size.Width += column.RowStateImageList.ImageSize.Width + 2 * ImagePadding;
                size.Height = System.Math.Max(size.Height, column.RowStateImageList.ImageSize.Height + 2 * ImagePadding);
            }
            return size;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
                                      object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
                                      DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // background, border and selection by the base; the image and the text here
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle,
                       advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);

            if ((paintParts & DataGridViewPaintParts.ContentForeground) == 0)
            {
                return;
            }
            int textLeft = cellBounds.Left + ImagePadding;
            DataGridViewTextAndImageColumn column = OwningColumn as DataGridViewTextAndImageColumn;
            if (column != null)
            {
                Size imageSize = column.RowStateImageList.ImageSize;
                Image image = GetImage();
                if (image != null)
                {
                    GraphicsState state = graphics.Save();
                    graphics.SetClip(cellBounds);
                    graphics.DrawImage(image, new Rectangle(textLeft, cellBounds.Top + (cellBounds.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height));
                    graphics.Restore(state);
                }
                textLeft += imageSize.Width + ImagePadding;
            }
            string text = formattedValue == null ? string.Empty : formattedValue.ToString();
            bool selected = (cellState & DataGridViewElementStates.Selected) != 0;
            Rectangle textBounds = new Rectangle(textLeft, cellBounds.Top, System.Math.Max(0, cellBounds.Right - textLeft - ImagePadding), cellBounds.Height);
            TextRenderer.DrawText(graphics, text, cellStyle.Font, textBounds, selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor,
                                  TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
    }
}
