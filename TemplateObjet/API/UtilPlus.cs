using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Text;

namespace TemplateObjet.API
{
    /// <summary>
    /// Echanges sur port série avec les terminaux (compteurs de passage, terminaux de saisie de codes
    /// barres) : lecture d'une trame jusqu'à un octet de fin, somme de contrôle sur 8 bits écrite en
    /// deux chiffres hexadécimaux à la fin de la trame, conversions en texte.
    /// </summary>
    public static class UtilPlus
    {
        /// <summary>
        /// Lit les octets reçus jusqu'à l'octet Fin (exclu). Le délai de lecture du port s'applique à
        /// chaque octet : une TimeoutException est levée si la trame n'arrive pas.
        /// </summary>
        public static List<byte> ReadTo(this SerialPort Port, int Fin)
        {
            List<byte> trame = new List<byte>();
            while (true)
            {
                int b = Port.ReadByte();
                if (b < 0 || b == Fin) break;
                trame.Add((byte)b);
            }
            return trame;
        }

        /// <summary>
        /// Somme sur 8 bits des caractères de la chaîne (modulo 256).
        /// </summary>
        public static byte CheckSum8(this string Chaine)
        {
            int somme = 0;
            foreach (char c in Chaine ?? "")
                somme += (byte)c;
            return (byte)(somme & 0xFF);
        }

        /// <summary>
        /// Vrai si les deux derniers octets de la trame sont, en hexadécimal, la somme sur 8 bits des
        /// octets qui les précèdent : "12" + "63" pour '1' + '2' = 0x63.
        /// </summary>
        public static bool CheckSum8(this List<byte> Trame)
        {
            if (Trame == null || Trame.Count < 2) return false;
            int somme = 0;
            for (int i = 0; i < Trame.Count - 2; i++)
                somme += Trame[i];
            string attendu = ToHexa2((byte)(somme & 0xFF));
            string recu = Encoding.ASCII.GetString(new byte[] { Trame[Trame.Count - 2], Trame[Trame.Count - 1] });
            return string.Equals(attendu, recu, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Octet en deux chiffres hexadécimaux majuscules (0x0A donne "0A").
        /// </summary>
        public static string ToHexa2(byte Octet)
        {
            return Octet.ToString("X2", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Valeur d'un nombre écrit en hexadécimal ("1F" donne 31).
        /// </summary>
        public static int ToStringHexa(this string Hexa)
        {
            return Convert.ToInt32(Hexa, 16);
        }

        /// <summary>
        /// Texte ASCII de toute la trame (réponses "ACK", "OVER"…).
        /// </summary>
        public static string ConvertChaineCommande(List<byte> Trame)
        {
            if (Trame == null) return "";
            return Encoding.ASCII.GetString(Trame.ToArray());
        }

        /// <summary>
        /// Texte ASCII des données d'une trame de terminal : sans le compteur de trame (premier octet)
        /// ni la somme de contrôle (deux derniers octets).
        /// </summary>
        public static string ConvertChaine(List<byte> Trame)
        {
            if (Trame == null || Trame.Count < 3) return "";
            return Encoding.ASCII.GetString(Trame.ToArray(), 1, Trame.Count - 3);
        }

        /// <summary>
        /// Contrôle d'une trame de terminal (compteur de trame, données, somme de contrôle) : la somme
        /// sur 8 bits du compteur et des données doit être celle écrite dans les deux derniers octets.
        /// </summary>
        public static bool CheckSum(List<byte> Trame)
        {
            return CheckSum8(Trame);
        }
    }
}
