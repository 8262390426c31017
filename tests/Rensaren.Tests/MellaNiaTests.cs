using System.Collections.Generic;
using System.IO;
using System.Linq;
using mellaNia.Common;
using mellaNia.EDI;
using mellaNia.Utilitaire;
using RepGestionBase.Utilitaire;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// File imports (057 mellaNia): the import settings a referencer stores, the cleaning of each
    /// field read from a line, the EDI message kinds an import accepts, and the reading of an EDI
    /// order into import lines.
    /// </summary>
    public class MellaNiaTests
    {
        [Fact]
        public void ImportSettingsListTheFieldsOfTheirKindAndSurviveSaving()
        {
            OptionImp Options = new OptionImp();
            InfoImportation Modeles = Options[TImp.Modele];
            Assert.Contains(Modeles.InfoChamps, c => c.TypeChamp == ChampDImportation.LibModele);
            Assert.Contains(Modeles.InfoParams, p => p.OptionImportion == OptionImportion.Separateur);
            // The model label is a field of model imports only.
            Assert.DoesNotContain(Options[TImp.Vente].InfoChamps, c => c.TypeChamp == ChampDImportation.LibModele);

            Modeles[ChampDImportation.LibModele].Colonne = 3;
            // Stored as param_referencier.donneexml and read back by the import task.
            OptionImp Relu = OptionImp.LoadFromXML(Options.ToXml());

            InfoChamp Libelle = Relu[TImp.Modele][ChampDImportation.LibModele];
            Assert.Equal(3, Libelle.Colonne);
            Assert.True(Libelle.Actif);
            Assert.False(Relu[TImp.Modele][ChampDImportation.Code_modele].Actif);
            Assert.Equal(2, Relu.InfoImportations.Count);
        }

        [Fact]
        public void FieldReadFromALineIsCutCleanedAndMapped()
        {
            InfoChamp Champ = new InfoChamp();
            Champ.InterChamps = true;
            Champ.Caracteres = ";";
            Champ.IChaColonne = 2;
            Champ.Filtre = true;
            Champ.Supprimers.Add(new InfoFiltreSupp() { Filtre = "*" });
            Champ.InfoFiltres.Add(new InfoFiltre() { ChampBrut = "ROUGE", ChampFiltrer = "Rouge vif " });

            Champ.Champ = "12;*Rouge*;XL";
            Champ.MiseEnBonneForme();
            // Second piece, stars removed, mapped whatever its case, then lowered and trimmed.
            Assert.Equal("rouge vif", Champ.Champ);

            Champ.Champ = "12; Bleu ;XL";
            Champ.MiseEnBonneForme();
            Assert.Equal("bleu", Champ.Champ);

            // A line with fewer pieces than the chosen one gives an empty field.
            Champ.Champ = "12";
            Champ.MiseEnBonneForme();
            Assert.Equal("", Champ.Champ);
        }

        [Fact]
        public void NumericFieldAcceptsCommaOrDotAndRejectsText()
        {
            InfoChamp Champ = new InfoChamp();
            Champ.Champ = "12,5";
            Assert.Equal(12.5M, Champ.ChampNumeric);
            Champ.Champ = "12.5";
            Assert.Equal(12.5M, Champ.ChampNumeric);
            Champ.Champ = "douze";
            Assert.ThrowsAny<System.Exception>(() => Champ.ChampNumeric);
        }

        [Fact]
        public void EdiImportAcceptsTheMessageKindsOfItsType()
        {
            // The EDI reader takes the first kind unless the file name names another one.
            Assert.Equal("ORDRSP,DESADV", TagEdi.Return(TImp.Reception));
            Assert.Equal("PRICAT", TagEdi.Return(TImp.Modele));
            // No EDI message carries sales: the reader reports "Edi non supporté".
            Assert.Equal("", TagEdi.Return(TImp.Vente));
        }

        [Fact]
        public void EdiOrderIsReadIntoOneImportLinePerItem()
        {
            OptionImp Options = new OptionImp();
            InfoImportation Commandes = Options[TImp.Commande];
            Commandes[OptionImportion.NormeEDI].Donnee = NormeEDI.Eancom_D96A;
            string Fichier = Path.GetTempFileName();
            try
            {
                // One ORDERS message (BGM 220) for store 3012345000027: two items, the first with
                // its purchase price; UNT counts the 11 segments UNH to UNT, UNZ the one message.
                File.WriteAllText(Fichier,
                    "UNA:+.? 'UNB+UNOA:3+5412345000013:14+3012345000010:14+240305:1407+42'" +
                    "UNH+1+ORDERS:D:96A:UN:EAN008'BGM+220+CDE1+9'DTM+137:20240305:102'" +
                    "NAD+DP+3012345000027::9'RFF+ON:CDE1'" +
                    "LIN+1++3012345678901:EN'QTY+21:12'PRI+AAA:9.5::NTP'" +
                    "LIN+2++3012345678918:EN'QTY+21:3'UNT+11+1'UNZ+1+42'");
                IEReplicateur Extracteur = new IEReplicateur(null, null, null, "");
                Extracteur.LogWriter = new LogWriter();
                List<string> Lignes = new List<string>();

                LecteurFile Lecteur = LecteurFile.ReturnLecteurEDI(Fichier, Commandes, (Source, Ligne) => Lignes.Add(Ligne), Extracteur, TImp.Commande);
                Assert.IsType<EanComD96A>(Lecteur);
                Assert.Equal(0, Lecteur.Run(null));

                // Order lines: date, store, barcode, quantity, purchase price, sale price,
                // delivery date, order number.
                Assert.Equal(new[] {
                    "\"20240305\";\"3012345000027\";\"3012345678901\";\"12\";\"9.5\";\"\";\"\";\"CDE1\"",
                    "\"20240305\";\"3012345000027\";\"3012345678918\";\"3\";\"\";\"\";\"\";\"CDE1\"" }, Lignes);

                // The order date as YYMMDD (format 101) and an order number holding a '+' released by '?'.
                File.WriteAllText(Fichier,
                    "UNA:+.? 'UNB+UNOA:3+5412345000013:14+3012345000010:14+240305:1407+42'" +
                    "UNH+1+ORDERS:D:96A:UN:EAN008'BGM+220+CDE1+9'DTM+137:240305:101'" +
                    "NAD+DP+3012345000027::9'RFF+ON:CDE?+1'LIN+1++3012345678901:EN'QTY+21:12'UNT+8+1'UNZ+1+42'");
                Lignes.Clear();
                Assert.Equal(0, LecteurFile.ReturnLecteurEDI(Fichier, Commandes, (Source, Ligne) => Lignes.Add(Ligne), Extracteur, TImp.Commande).Run(null));
                Assert.Equal(new[] { "\"240305\";\"3012345000027\";\"3012345678901\";\"12\";\"\";\"\";\"\";\"CDE+1\"" }, Lignes);

                // A file of another supplier than the expected one is refused before any line.
                Commandes[OptionImportion.ID_Fourniseur].Donnee = "5400000000000";
                Lignes.Clear();
                Assert.Equal(2, LecteurFile.ReturnLecteurEDI(Fichier, Commandes, (Source, Ligne) => Lignes.Add(Ligne), Extracteur, TImp.Commande).Run(null));
                Assert.Empty(Lignes);
            }
            finally
            {
                File.Delete(Fichier);
            }
        }
    }
}
