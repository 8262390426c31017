/*
 * Loads an icon at four sizes through LoadPack and returns an image for any requested size.
 * GetImage takes the largest size tier not above the request, searches upward when that tier is
 * missing, and scales the found image down to the requested square when it is too large.
 */
using System;
using LoadResources;
using System.Drawing;
using System.Resources;

namespace PlugIns
{
    public class PluginIcon
    {
        private System.Drawing.Image[] _Images = null;
        private string _ImagesName = "";
        private System.Drawing.Image GetRawImage(int Size)
        {
            // Maps 16, 32, 48 and 64 to slots 0 to 3; an index past the array, or no array at all,
            // gives null.
            int Index = Size / 16 - 1;
            if (_Images != null && _Images.Length > Index)
                return _Images[Index];
            return null;
        }
        public System.Drawing.Image GetImage(int Size)
        {
            System.Drawing.Image Result = null;
            int Size2 = Size;
            while (Result == null)
            {
                // Rounds down to a tier, and anything under 32 uses 16. For example, 40 uses 32;
                // if that slot is empty the loop tries 48, then 64, then stops.
                if (Size2 >= 64)
                    Size2 = 64;
                else if (Size2 >= 48)
                    Size2 = 48;
                else if (Size2 >= 32)
                    Size2 = 32;
                else
                    Size2 = 16;
                Result = GetRawImage(Size2);
                if (Result == null)
                {
                    if (Size2 < 64)
                        Size2 += 16;
                    else
                        break;
                }
            }
            if (Result == null)
                Result = GetRawImage(64);
            // Result is null when no image exists at all, so an icon with no name returns null here.
            if (Result == null)
                return null;
            // An image no larger than the request is returned unscaled, so a request for 100 gets
            // the 64 image as it is. Otherwise the image is drawn into a new transparent
            // Size-by-Size bitmap, for example a 48 image requested at 40.
            if (Result.Width <= Size && Result.Height <= Size)
                return Result;
            else
            {
                Bitmap Result2 = new Bitmap(Size, Size, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(Result2))
                {
                    g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    g.Clear(Color.Transparent);
                    g.DrawImage(Result, new Rectangle(0, 0, Size, Size), new Rectangle(0,0, Result.Width, Result.Height), GraphicsUnit.Pixel);
                }
                return Result2;
            }
        }

        public void ReloadIcons()
        {
            // An empty name clears the images; otherwise all four slots are reloaded, which is how
            // a theme change takes effect.
            if (_ImagesName != "")
            {
                _Images = new Image[4];
                _Images[0] = LoadPack.Images(_ImagesName, 16);
                _Images[1] = LoadPack.Images(_ImagesName, 32);
                _Images[2] = LoadPack.Images(_ImagesName, 48);
                _Images[3] = LoadPack.Images(_ImagesName, 64);
            }
            else
                _Images = null;
        }
        public PluginIcon(string IconBaseName)
        {
            _ImagesName = IconBaseName;
            ReloadIcons();
        }
    }
}
