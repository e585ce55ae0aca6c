/*
 * Reads a bitmap's EXIF orientation tag, rotates or flips the pixels in place to match, and
 * returns the angle it applied. The tag is removed afterwards so later readers do not apply the
 * correction a second time.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace VelneBex
{
    /// <summary>
    /// Static auxiliary methods to manipulate System.Drawing.Bitmap
    /// </summary>
	public static class ImageTools
	{
        /// <summary>
        /// Rotation angle in degree
        /// </summary>
        /// <param name="bmp">Image</param>
        public static int AdjustImageOrientationAccordingEXIFMeta(Bitmap bmp)
        {
            var rotation = 0;

            //read orientation information --> adjust image appropriately
            PropertyItem prop_orientation = null;    //null of no orientation info found

            // Scans the property items for the EXIF Orientation tag, 0x0112, and stops at the
            // first match; a bitmap without the tag is returned unchanged with 0.
            for (int i = 0; i < bmp.PropertyItems.Length; ++i)
            {
                var prop = bmp.PropertyItems[i];
                if (prop.Id == 0x0112)
                {
                    prop_orientation = prop;
                    break;
                }
            }

            if (prop_orientation == null)
                return 0;


            // Only the first byte of the tag value is read. For example, value 6 turns the bitmap
            // with Rotate90FlipNone and returns 90. Mirrored values 2, 4, 5 and 7 return negative
            // numbers. Value 1, or any unlisted value, leaves the pixels alone and returns 0, yet
            // the tag is still removed.
            switch (prop_orientation.Value[0])
            {
                case 1: break;
                case 2:
                    rotation = -360;
                    bmp.RotateFlip(RotateFlipType.Rotate180FlipY);
                    break;
                case 3: rotation = 180;
                    bmp.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    break;
                case 4:
                    rotation = -180;
                    bmp.RotateFlip(RotateFlipType.Rotate180FlipX);
                    break;
                case 5: rotation = -90;
                    bmp.RotateFlip(RotateFlipType.Rotate90FlipX);
                    break;
                case 6: rotation = 90;
                    bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    break;
                case 7:
                    rotation = -270;
                    bmp.RotateFlip(RotateFlipType.Rotate270FlipX);
                    break;
                case 8: rotation = 270;
                    bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    break;
            }

            // Remove EXIF orientation tag
            bmp.RemovePropertyItem(0x0112);

            return rotation;
        }
	}
}
