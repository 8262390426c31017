/*
 * Describes one device transaction file, built from its name and its header lines. The constructor
 * reads the local copy of the .SPE file under its bare name. It takes a date, a label and a shop,
 * then reads extra lines chosen by the first three letters of the name. The type comes from the
 * leading letters before a hyphen, and any error is rethrown with the file name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO; 
using System.Text.RegularExpressions;
using LoadResources;

namespace RensarenSync
{
    /// <summary>
    /// Each value carries a French display label in a Description attribute.
    /// </summary>
    public enum WMTypeFile {
        [Description("Inventaire")] Inventaire = 0,
        [Description("Transfert")] Transfert = 1,
        [Description("Réception")] Reception = 2,
        [Description("Retour fournisseur")] RetourFournisseur = 3,
        [Description("Vente")] Vente = 4,
        [Description("Changement de prix")] ChgPrix = 5
    }

    public class toEntete
    {
        public readonly string Filename = "";
        public readonly DateTime Date= DateTime.Now;
        public readonly string Libelle= "";
        public readonly WMTypeFile Type= WMTypeFile.Inventaire;
        public readonly string Magasin = "";
        public readonly string Fournisseur = "";
        public readonly string Vendeur = "";
        /// <summary>
        /// AllMags and PSoldes are read only for CHP files and stay false otherwise.
        /// </summary>
        public readonly bool AllMags;
        public readonly bool PSoldes;

        public override string ToString()
        {
            return string.Format("{0} - {1}", Date, Libelle);
        }

        private toEntete(){}

        public toEntete(string RemoteFilename)
        {
            try
            {
                Filename = RemoteFilename;

                string Nomfich = Path.GetFileName(RemoteFilename);
                // A name shorter than three characters makes Substring throw, and that error
                // surfaces through the wrapper below.
                string prefixe = Nomfich.Substring(0, 3);

                TextReader File = null;
                try
                {
                    File = new StreamReader(Nomfich);

                    // The date line is parsed with the invariant culture, so the same text parses
                    // the same way whatever the PC's regional settings.
                    Date = Convert.ToDateTime(File.ReadLine(), CultureInfo.InvariantCulture);
                    Libelle = File.ReadLine();
                    Magasin = File.ReadLine();
                    // Prefix and type are matched separately. RFOUR-12.SPE reads a supplier line
                    // through RFO and gets RetourFournisseur through RFOUR, while a TRANSF file
                    // reads no extra line.
                    switch (prefixe)
                    {
                        case "CHP":
                            AllMags = Convert.ToBoolean(File.ReadLine());
                            PSoldes = Convert.ToBoolean(File.ReadLine());
                            break;
                        case "REC":
                        case "RFO":
                            Fournisseur = File.ReadLine();
                            break;
                        case "VEN":
                            Vendeur = File.ReadLine();
                            break;
                    }
                }
                finally { if (File != null) File.Close(); }

                bool type_find = false;
                // The type group takes the letters before the hyphen, and the name must end in SPE
                // with an optional X.
                Regex regex = new Regex(@"^(?<type>[A-Za-z]+)\-(.*).SPE([X]{0,1})$");
                foreach (Match match in regex.Matches(Nomfich))
                {
                    // Type letters are compared in upper case, unlike the three-letter prefix
                    // above, which is case-sensitive.
                    switch (match.Groups["type"].Value.ToUpper())
                    {
                        case "INV":
                            Type = WMTypeFile.Inventaire;
                            type_find = true;
                            break;
                        case "TRANSF":
                            Type = WMTypeFile.Transfert;
                            type_find = true;
                            break;
                        case "REC":
                            Type = WMTypeFile.Reception;
                            type_find = true;
                            break;
                        case "RFOUR":
                            Type = WMTypeFile.RetourFournisseur;
                            type_find = true;
                            break;
                        case "VENTE":
                            Type = WMTypeFile.Vente;
                            type_find = true;
                            break;
                        case "CHP":
                            Type = WMTypeFile.ChgPrix;
                            type_find = true;
                            break;
                    }
                }

                // A name that does not match the pattern, or has an unlisted type, is rejected
                // even though its header lines were already read.
                if (!type_find)
                    throw new Exception(LoadPack.Translate("Fichier non reconnu (type inconnu)"));
            }
            catch (Exception ex)
            {
                // Filename is assigned first, so the message names the remote file for any
                // failure, including the file open.
                throw new Exception(string.Format("Err. Lecture entête du fichier «{0}» : ({1})", Filename, ex.Message), ex);
            }

        }
    }
}
