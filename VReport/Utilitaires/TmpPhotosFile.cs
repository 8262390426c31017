/*
 * Stores photo text under an Id as ASCII bytes in the temporary data file, and rebuilds an Image
 * by decoding the stored text through StringSQL.ImgFromSQL.
 */
using System.Drawing;
using System.Text;
using DalvaFen;
using RepGestionSQL;

namespace VReport.Utilitaires
{
    public class TmpPhotosFile : TmpDataFile
    {
        public readonly int MaxSize;
        public TmpPhotosFile(int MaxSize)
        {
            this.MaxSize = MaxSize;
        }

        public void StoreBased64Photo(string Id, string Photo)
        {
            StoreValue(Id, Encoding.ASCII.GetBytes(Photo));
        }

        public Image GetPhoto(string Id)
        {
            return StringSQL.ImgFromSQL(Encoding.ASCII.GetString(base.GetValue(Id)));
        }
    }
}
