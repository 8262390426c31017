using System.Linq;
using mellaNia.Common;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// File imports (057 mellaNia): the import settings a referencer stores, the cleaning of each
    /// field read from a line, and the EDI message kinds an import accepts.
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
    }
}
