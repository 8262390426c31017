/*
 * Prepares a photo for storage by shrinking the image to a maximum size and encoding it. It then
 * builds an insert-or-update instruction for the photo table carrying the MD5 of the encoded
 * bytes, their length, the current timestamp and the bytes in Base64. The resized image is handed
 * back through Image_out, which is assigned in the finally block.
 */
using System;
using DalvaFen;
using System.IO;
using logger;
using IOLicence;

using RepGestionSQL;

using RepGestionBase;
using RepGestionBase.Replication;
using LoadResources;

using Parametre;
using Filters;

using System.Drawing;
using System.Drawing.Imaging;

namespace GestionBase
{
    public partial class Update
    {
        public static InstInsToUpdate Photo(string no_photo, Image Img, int PhotosSizeMax, out Image Image_out)
        {
            Image ImageResizee = Img;

            MemoryStream ms = null;

            try
            {
                // A positive PhotosSizeMax wins; zero or a negative value falls back to the
                // current user's diaporama insert maximum.
                if (PhotosSizeMax > 0)
                    ImageResizee = LoadPack.RetailImg(Img, PhotosSizeMax);
                else
                    ImageResizee = LoadPack.RetailImg(Img, Parametre.CurrentUser.Params.Comportement.DiaporamaInsertPhotoMaxSize);

                ms = new MemoryStream();
                ImageFormat ImgFormat = ImageFormat.Jpeg;
                // GIF, PNG and icon sources keep their own format, compared by RawFormat Guid; any
                // other source, such as BMP or TIFF, is re-encoded as JPEG.
                if (Img.RawFormat.Guid == ImageFormat.Gif.Guid || Img.RawFormat.Guid == ImageFormat.Png.Guid || Img.RawFormat.Guid == ImageFormat.Icon.Guid)
                {
                    ImgFormat = Img.RawFormat;
                }
                ImageResizee.Save(ms, ImgFormat);
                byte[] Buffer = ms.ToArray();
                // The hash covers the encoded bytes, so the same picture saved in another format
                // gets a different md5.
                string MD5 = Md5Hash.HexaHash(Buffer);

                // size is the encoded byte count, not the pixel dimensions, and data holds those
                // same bytes in Base64.
                InstInsToUpdate IU = new InstInsToUpdate("photo",new Field[]{ new Field("no_photo", no_photo)
                                                           ,new Field("md5", MD5)
                                                           ,new Field("size", Buffer.Length)
                                                           ,new Field("last_modified",DalvaFen.StringSQL.FormatSQLDateTime(System.DateTime.Now))
                                                           ,new Field("data",Convert.ToBase64String(Buffer))});
                return IU;
            }
            finally
            {
                // The stream is closed whether encoding succeeded or threw.
                if (ms != null)
                    ms.Close();
                Image_out = ImageResizee;
            }
        }
    }
}
