/*
 * Carries the dragged items and a half-transparent copy of the drag image, which the drag droppers
 * draw under the cursor and check against their lists.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace Listes.DragDroppers
{
    public class ListDragObject
    {
        public readonly Bitmap Thumbnail;
        public readonly BListViewItem[] Items;
        public BListViewItem FirstItem;

        public ListDragObject(BListViewItem[] items, Bitmap btm)
        {
            this.Items = items;
            // items must hold at least one element, because the first one is read without a check.
            FirstItem = Items[0];

            Thumbnail = new Bitmap(btm.Width, btm.Height, PixelFormat.Format32bppArgb);
            using (Graphics gfx = Graphics.FromImage(Thumbnail))
            {
                ColorMatrix clrMatrix = null;
                ImageAttributes thumbAttributes = new ImageAttributes();
                // Identity colour matrix except that alpha is scaled by 0.5, so opaque pixels
                // become half transparent.
                clrMatrix = new ColorMatrix() { Matrix00 = 1, Matrix11 = 1, Matrix22 = 1, Matrix33 = .5f, Matrix44 = 1 };
                thumbAttributes.SetColorMatrix(clrMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                gfx.DrawImage(btm, new Rectangle(0, 0, btm.Width, btm.Height), 0, 0, btm.Width, btm.Height, GraphicsUnit.Pixel, thumbAttributes);
            }
        }
    }
}
