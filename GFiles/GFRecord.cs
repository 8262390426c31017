/*
 * Writes two kinds of fixed-size 15-byte record and reads them back: a pair of numbers from 0 to
 * 999 (debit and credit), and an EAN code with a quantity. The base class's public ToArray hands a
 * zeroed buffer to the subclass's protected ToArray, and the byte-array constructor fills the
 * object through FromArray. A couple record puts short.MinValue in the last two bytes, while an
 * EAN record keeps its quantity there and refuses short.MinValue, so those bytes tell the two
 * kinds apart. The EAN class also pads codes to 13 characters and computes the EAN-13 check digit.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;

namespace GFiles
{
    public class GFRecordNotFoundException : Exception
    {
        public GFRecordNotFoundException(string Message)
            : base(Message)
        {
        }
    }

    public abstract class GFRecord
    {
        /// <summary>
        /// Every record is exactly this many bytes; bytes 13 and 14 hold the trailing short that
        /// each subclass writes.
        /// </summary>
        public static readonly int SizeOf = 15;
        public abstract void FromArray(byte[] array);
        protected abstract void ToArray(byte[] array);
        public abstract bool IsSame(GFRecord record);

        public GFRecord() { }
        public GFRecord(byte[] array)
        {
            FromArray(array);
        }
        public byte[] ToArray()
        {
            // The buffer starts zeroed, so any byte a subclass leaves unwritten stays 0, which
            // GFRecordEan.FromArray relies on to find the end of the code.
            byte[] array = new byte[SizeOf];
            Array.Clear(array, 0, array.Length);
            ToArray(array);
            return array;
        }
    }

    public class GFRecordCoupleMag : GFRecord
    {
        public short MagCred
        {
            get
            {
                return _MagCred;
            }
            set
            {
                if ((value < 0) || (value > 999))
                    throw new Exception("Magasin invalide!");
                _MagCred = value;
            }
        }
        short _MagCred = 0;

        public short MagDeb
        {
            get
            {
                return _MagDeb;
            }
            set
            {
                if ((value < 0) || (value > 999))
                    throw new Exception("Magasin invalide!");
                _MagDeb = value;
            }
        }
        short _MagDeb = 0;


        public GFRecordCoupleMag() { }
        public GFRecordCoupleMag(byte[] array)
            : base(array)
        {
        }

        /// <summary>
        /// For example, MagD 5 and MagC 120 give "D005C120".
        /// </summary>
        public static string FormatMag(short MagD, short MagC)
        {
            return String.Format("D{0:000}C{1:000}", MagD, MagC);
        }

        /// <summary>
        /// Sets the fields directly, so the 0–999 checks in the setters are not applied;
        /// BitConverter uses the machine's byte order, as ToArray does.
        /// </summary>
        public override void FromArray(byte[] array)
        {
            _MagCred = BitConverter.ToInt16(array, 2);
            _MagDeb = BitConverter.ToInt16(array, 0);
        }

        protected override void ToArray(byte[] array)
        {
            Array.Copy(BitConverter.GetBytes(_MagDeb), 0, array, 0, 2);
            Array.Copy(BitConverter.GetBytes(_MagCred), 0, array, 2, 2);
            // Marks the record as a couple: GFRecordEan.Qte rejects this value, so no EAN record
            // holds it in these bytes.
            Array.Copy(BitConverter.GetBytes(short.MinValue), 0, array, SizeOf - 2, 2);
        }

        public override string ToString()
        {
            return FormatMag(_MagDeb, _MagCred);
        }

        /// <summary>
        /// Matches only another couple record with both numbers equal.
        /// </summary>
        public override bool IsSame(GFRecord record)
        {
            if (record is GFRecordCoupleMag)
                if ((_MagCred == ((GFRecordCoupleMag)record)._MagCred) && (_MagDeb == ((GFRecordCoupleMag)record)._MagDeb))
                    return true;
            return false;
        }
    }

    public class GFRecordEan : GFRecord
    {
        public const int EanType = 13;

        private string _Ean = "";
        private Int16 _Qte = 0;

        public GFRecordEan() { }
        public GFRecordEan(byte[] array) : base(array) { }

        // Status EAN
        public static bool IsNumeric(string Ean)
        {
            // At least one digit is required, so an empty string is not numeric.
            Regex r = new Regex(@"^([0-9]+)$");
            return r.IsMatch(Ean);
        }
        public static bool CheckKey(string Ean)
        {
            string UEan = GFRecordEan.GetFormattedEan(Ean);

            if (GFRecordEan.ComputeEanKey(Ean) == Convert.ToByte(UEan[12].ToString()))
                return true;
            return false;
        }

        public static byte ComputeEanKey(string CodeEan13)
        {
            string UEan = GFRecordEan.GetFormattedEan(CodeEan13);
            byte somme = 0;
            int i;
            // Somme des chiffres en position paire
            for (i = 0; i < 12; i += 2)
                somme += Convert.ToByte(UEan[i].ToString());
            // Somme des chiffre en position impaire multipliée par 3
            for (i = 1; i < 12; i += 2)
                somme += (byte)(Convert.ToByte(UEan[i].ToString()) * 3);
            // Reste de la division par 10
            somme = (byte)(10 - (somme % 10));
            // Si clef = 10, alors on mète 0
            if (somme == 10) somme = 0;

            return somme;
        }

        // Retourne le Ean formaté sur 13 caractères
        public static string GetFormattedEan(string unformat_ean)
        {
            string fEan;

            // A numeric code is left-padded with zeros, so "12345" becomes "0000000012345".
            if (IsNumeric(unformat_ean))
                fEan = String.Format("{0,13}", unformat_ean).Replace(" ", "0");
            else
                fEan = String.Format("{0,-13}", unformat_ean);

            return fEan;
        }

       public bool IsEan13
        {
            get
            {
                return IsNumeric(_Ean);
            }
        }

       public string EanFormatted
       {
           get
           {
                return GetFormattedEan(_Ean);
           }
       }

       public string Ean
       {
           get
           {
               return _Ean;
           }
           set
           {
               // The code is stored upper-cased, and a code longer than 13 characters is rejected.
               string sea = value.ToUpper();
               if ((sea.Length < 0) || (sea.Length > EanType))
                   throw new Exception("Code EAN invalide");
               _Ean = sea;
           }
       }

       public Int16 Qte
       {
           get
           {
               return _Qte;
           }
           set
           {
               // short.MinValue is the marker that couple records write in the same bytes.
               if (value == short.MinValue)
                   throw new Exception("Quantité invalide!");
               _Qte = value;
           }
       }

        public override void FromArray(byte[] array)
        {
            // This goes through the Qte setter, so a buffer that holds a couple record's marker
            // throws here.
            Qte = BitConverter.ToInt16(array, SizeOf - 2);
            // copie du code EAN jusqu'au 0
            int i = 0;
            // The scan stops at the first zero byte or at index Length-2 (13 for a 15-byte
            // record), so a full 13-character code never reads into the quantity bytes.
            for (; i < array.Length - 2; i++)
                if (array[i] == 0) break;
            Ean = Encoding.ASCII.GetString(array, 0, i);
        }

        protected override void ToArray(byte[] TByte)
        {
            // Encoding.ASCII turns non-ASCII characters into '?'; the bytes after the code stay
            // zero and end it when read back.
            byte[] temp = Encoding.ASCII.GetBytes(_Ean);
            Array.Copy(temp, 0, TByte, 0, temp.Length);
            Array.Copy(BitConverter.GetBytes(Qte), 0, TByte, SizeOf - 2, 2);
        }

        public override string ToString()
        {
            // For example, "0000000012345Q7".
            return String.Format("{0}Q{1}", EanFormatted, _Qte);
         }

        public override bool IsSame(GFRecord record)
        {
            // Only the code is compared; the quantity is ignored.
            if (record is GFRecordEan)
                if (_Ean == ((GFRecordEan)record)._Ean)
                    return true;
            return false;
        }
    }
}
