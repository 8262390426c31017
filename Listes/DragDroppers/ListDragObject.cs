/*
 * Holds the items being dragged together with a half-transparent copy of the given image, used as
 * the drag thumbnail.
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
			// items must hold at least one element; the first is used to find the source list.
			FirstItem = Items[0];

			System.Drawing.Imaging.ImageAttributes imageAttributes = new System.Drawing.Imaging.ImageAttributes();
			System.Drawing.Imaging.ColorMatrix clrMatrix = new System.Drawing.Imaging.ColorMatrix();

			clrMatrix = new System.Drawing.Imaging.ColorMatrix();
			// Identity matrix except alpha scaled by 0.5, so colors stay and opacity halves; e.g.
			// alpha 255 becomes about 128.
			clrMatrix.Matrix00 = clrMatrix.Matrix11 = clrMatrix.Matrix22 = clrMatrix.Matrix44 = 1f;
			clrMatrix.Matrix33 = 0.5f;
			imageAttributes.SetColorMatrix(clrMatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
			
			Thumbnail = new Bitmap(btm.Width, btm.Height, PixelFormat.Format32bppArgb);
			try
			{
				using (Graphics gfx = Graphics.FromImage(Thumbnail))
				{
					gfx.DrawImage(btm, new Rectangle(0, 0, btm.Width, btm.Height), 0, 0, btm.Width, btm.Height, GraphicsUnit.Pixel, imageAttributes);
				}
			}
			finally
			{
				imageAttributes.Dispose();
			}
		}
	}
}
