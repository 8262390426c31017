using System.Linq;
using Npgsql;
using SetupRensaren;
using SetupRensaren.Utilitaire;
using SetupRensaren.Utilitaire.DalvaFen;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The installer wizard (075): the steps of the chosen components, walked by SetupElement.</summary>
    [Collection("Fenêtres")]
    public class SetupRensarenTests
    {
        /// <summary>A component with the given wizard steps; it installs nothing.</summary>
        class Composant : TComponent
        {
            static string _Id;
            static SetupElement[] _Etapes;
            Composant() { }
            public static Composant Nouveau(string Id, params SetupElement[] Etapes)
            {
                _Id = Id;
                _Etapes = Etapes;
                return new Composant();
            }
            protected override string GetId() { return _Id; }
            protected override string GetName() { return _Id; }
            protected override string GetDescription() { return ""; }
            protected override string GetFileName() { return ""; }
            protected override string GetIconeLnk() { return _Id; }
            protected override bool GetToInstall() { return true; }
            protected override decimal GetFileSize() { return 0; }
            protected override int GetPriority() { return 0; }
            protected override SetupElement[] GetSetupElements() { return _Etapes; }
            public override void Install(Progress SourceInstall) { }
        }

        [Fact]
        public void WizardWalksTheStepsOfTheChosenEditionThenEndsOnTheSummary()
        {
            FenetresDeTest.Run(() =>
            {
                SetupWindow.Parametres = new ParametresInstallation();
                SetupElement Accueil = new SetupElement();
                SetupElement Sr1 = new SetupElement(), Sr2 = new SetupElement(), Fe1 = new SetupElement();
                TComponentCollection Composants = new TComponentCollection(new TComponent[] {
                    Composant.Nouveau("FE", Fe1), Composant.Nouveau("SR", Sr1, Sr2), Composant.Nouveau("VIDEO") });

                // The edition's order (SR before FE) is the order of the steps; VIDEO is not in it.
                Composants.Install(new TTypeInstall("SR", "FE"));

                Assert.Same(Sr1, Accueil.GetNext());
                Sr1.SetParent(Accueil);
                Assert.Same(Sr2, Sr1.GetNext());

                // Back past the first step of the first component: the element the wizard came from.
                Assert.Same(Sr1, Sr2.GetPrevious(false));
                Assert.Same(Accueil, Sr1.GetPrevious(false));

                Assert.Same(Sr1, Accueil.GetNext());
                Assert.Same(Sr2, Sr1.GetNext());
                Assert.Same(Fe1, Sr2.GetNext());
                Assert.IsType<InstallFinal>(Fe1.GetNext());
            });
        }

        [Fact]
        public void SchemaIsReadWithItsRelationsAndSortedParentsFirst()
        {
            using (NpgsqlConnection Connexion = new NpgsqlConnection("Host=127.0.0.1;Port=5432;Database=rensaren;Username=rensaren;Password=rensaren"))
            {
                Connexion.Open();
                InfoTables Tables = InfoTables.GetShema(Connexion);

                InfoTable Magasin = Tables.ReturnObject("magasin");
                Assert.Equal(TypeTable.Table, Magasin.TypeTable);
                Assert.Contains(Magasin.RelationMontante.Cast<DescriptionRelation>(), r => r.ForeignTable == "societe");
                Assert.Contains(Tables.ReturnObject("societe").RelationDescendante.Cast<DescriptionRelation>(), r => r.ForeignTable == "magasin");

                Tables.Sort();
                Assert.True(Tables.ReturnPos("pays") < Tables.ReturnPos("societe"));
                Assert.True(Tables.ReturnPos("societe") < Tables.ReturnPos("magasin"));
            }
        }
    }
}
