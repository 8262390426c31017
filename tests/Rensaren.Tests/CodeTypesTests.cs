using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using GestionBase.ClassWrite;
using LectureCodeBarres;
using LienSGBDM;
using mellaNia.Common;
using mellaNia.Importateur;
using mellaNia.Utilitaire;
using NetworkLayer.Utilitaires;
using Npgsql;
using RepGestionBase;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The kinds of code (code.type) each writer gives its codes, against the lookups of
    /// DalvaFen.ConditionCode that the barcode reading (037 QueVeuxTu) goes through.
    /// </summary>
    [Collection("Fenêtres")]
    public class CodeTypesTests
    {
        const string Base = "Host=127.0.0.1;Port=5432;Database=rensaren;Username=rensaren;Password=rensaren";

        static void Sql(string Requete)
        {
            using (NpgsqlConnection Connexion = new NpgsqlConnection(Base))
            {
                Connexion.Open();
                using (NpgsqlCommand Cmd = new NpgsqlCommand(Requete, Connexion))
                    Cmd.ExecuteNonQuery();
            }
        }

        /// <summary>What the barcode reading finds for a scanned code.</summary>
        static List<QueVeuxTu.RetourRecherche> Lecture(string Code)
        {
            SGBDM.ListeConnexions.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            QueVeuxTu Recherche = new QueVeuxTu();
            Recherche.Rechercher(Code);
            Recherche.Traitment.EndExecute(10000);
            return Recherche.Informations;
        }

        /// <summary>
        /// A model of the supplier's catalogue, known already (table, key, columns, values, all
        /// numbered 507905): its sub-family with its size grid, tax group and label, brand,
        /// categories, collection, season, and its one size with the reference its creation gave it.
        /// </summary>
        static readonly string[][] Referentiel =
        {
            new[] { "groupe_taille", "no_groupe_taille", "libelle", "'h31'" },
            new[] { "grille_taille", "no_grille_taille", "no_groupe_taille, libelle", "507905, 'h31'" },
            new[] { "libtaille", "no_libtaille", "no_grille_taille, libelle, ordre", "507905, 'tu', 1" },
            new[] { "groupe_taxe", "no_groupe_taxe", "libelle", "'h31'" },
            new[] { "etiquette", "no_etiquette", "libelle", "'h31'" },
            new[] { "sous_famille", "no_sous_famille", "code_rfs, libelle, no_grille_taille, no_groupe_taxe, no_etiquette", "'h31', 'h31', 507905, 507905, 507905" },
            new[] { "marque", "no_marque", "nom", "'h31'" },
            new[] { "collection", "no_collection", "libelle", "'h31'" },
            new[] { "saison", "no_saison", "libelle", "'h31'" },
            new[] { "categorie1", "no_categorie1", "libelle", "'h31'" },
            new[] { "categorie2", "no_categorie2", "libelle", "'h31'" },
            new[] { "categorie3", "no_categorie3", "libelle", "'h31'" },
            new[] { "categorie4", "no_categorie4", "libelle", "'h31'" },
            new[] { "modele", "no_modele", "code_modele, libelle, no_sous_famille, no_marque, no_grille_taille, no_groupe_taxe, no_etiquette, no_categorie1, no_categorie2, no_categorie3, no_categorie4", "'h31mod', 'chemise h31', 507905, 507905, 507905, 507905, 507905, 507905, 507905, 507905, 507905" },
            new[] { "critmod", "no_critmod", "no_modele, no_collection, no_saison, libelle, pm", "507905, 507905, 507905, 'chemise h31', false" },
            new[] { "article", "no_article", "no_critmod, no_magasin, no_libtaille", "507905, 16384, 507905" },
            new[] { "code", "no_code", "code, type", "'310000000017', 0" },
            new[] { "critcode", "no_code", "no_critmod, no_libtaille", "507905, 507905" },
        };

        [Fact]
        public void ArticleImportedWithANonStandardCodeIsFoundByTheScan()
        {
            string Fichier = Path.GetTempFileName();
            // The server's plug-ins, loaded before its services (MisaTia.Main)
            PlugIns.PluginManager.DefaultManager.LookForPlugins(Path.GetDirectoryName(typeof(RepDaemon.RepDaemon).Assembly.Location), "Rensaren.Core.dll", false, null, true, new string[0]);
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                ProgressTraitment Traitement = new ProgressTraitment();
                IDbConnection Connexion = Service.Daemon.SqlPool.GetConnection(Traitement);
                try
                {
                    foreach (string[] Ligne in Referentiel)
                        Sql("INSERT INTO " + Ligne[0] + " (" + Ligne[1] + ", " + Ligne[2] + ") VALUES (507905, " + Ligne[3] + ")");
                    // The referencer's settings: code; label; sub-family code; barcode as it comes ("codes bizarres"); price
                    OptionImp Options = new OptionImp();
                    InfoImportation Modeles = Options[TImp.Modele];
                    Modeles[OptionImportion.Separateur].Donnee = TSeparateur.PointVirgule;
                    Modeles[OptionImportion.CodeBizarre].Donnee = TBool.True;
                    Modeles[OptionImportion.RFSRensaren].Donnee = TBool.True;
                    foreach (OptionImportion NePasControler in new[] { OptionImportion.CrontroleCat1, OptionImportion.CrontroleCat2, OptionImportion.CrontroleCat3, OptionImportion.CrontroleCat4, OptionImportion.CrontroleNiv1, OptionImportion.CrontroleNiv2, OptionImportion.CrontroleNiv3, OptionImportion.CrontroleNiv4 })
                        Modeles[NePasControler].Donnee = TBool.True;
                    Modeles[ChampDImportation.Code_modele].Colonne = 1;
                    Modeles[ChampDImportation.LibModele].Colonne = 2;
                    Modeles[ChampDImportation.Groupe3].Colonne = 3;
                    Modeles[ChampDImportation.Gencod].Colonne = 4;
                    Modeles[ChampDImportation.PV].Colonne = 5;
                    Sql("INSERT INTO param_referencier (no_param_referencier, libelle, donneexml) VALUES (507905, 'h31', '" + Options.ToXml().Replace("'", "''") + "')");
                    File.WriteAllText(Fichier, "H31MOD;chemise h31;H31;31-0042;19.90\n");

                    // As the scheduled import (TacheCronImportation) runs it on the service, with the demo store's settings (its default currency)
                    RepEnvironment Environnement = Service.Daemon.EnvironnementTache(Traitement, Connexion, "", new IOLicence.Rights(true));
                    IEReplicateur Extracteur = new IEReplicateur(Traitement, Connexion, Environnement, "507905");
                    new IModele(Extracteur, Environnement.UserParams, Extracteur.OptionImp, "507905", "507905", "507905", "507905", new List<string> { "16384" }, false, "").Importer(Fichier, Traitement);
                    Assert.Null(Traitement.ContextReturnData);

                    QueVeuxTu.RetourArticle Article = Assert.IsType<QueVeuxTu.RetourArticle>(Assert.Single(Lecture("31-0042")));
                    Assert.Equal("507905", Article.No_CritMod);
                    Assert.Equal("507905", Article.No_LibTaille);
                    Assert.Equal(DalvaFen.TTypeDeCode.CodeBizarre, Article.TypeCode);
                }
                finally
                {
                    Service.Daemon.SqlPool.Close(Connexion);
                    File.Delete(Fichier);
                    // The codes and articles of the model, then the test's rows
                    Sql("DELETE FROM param_referencier WHERE no_param_referencier = 507905");
                    Sql("WITH cc AS (DELETE FROM critcode WHERE no_critmod = 507905 RETURNING no_code) DELETE FROM code WHERE no_code IN (SELECT no_code FROM cc)");
                    Sql("DELETE FROM article WHERE no_critmod = 507905");
                    for (int i = Referentiel.Length - 1; i >= 0; i--)
                        Sql("DELETE FROM " + Referentiel[i][0] + " WHERE " + Referentiel[i][1] + " = 507905");
                }
            }
        }

        [Fact]
        public void CustomerCardCodeIsFoundAsACustomerNotAsAnArticle()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                ProgressTraitment Traitement = new ProgressTraitment();
                IDbConnection Connexion = Service.Daemon.SqlPool.GetConnection(Traitement);
                try
                {
                    // A new card with its code, written by the service
                    TCarte Carte = TCarte.CreateCarte();
                    Carte.No_TypeCarte = "%nil%";
                    Carte.CodeCartes[0].Code.Code = "3100000000024";
                    IEReplicateur Extracteur = new IEReplicateur(Traitement, Connexion, Service.Daemon.CreateEnvironment(), "");
                    Extracteur.SendToReplicateur(Traitement, Carte.InstructionWrite());

                    List<QueVeuxTu.RetourRecherche> Trouves = Lecture("3100000000024");
                    QueVeuxTu.RetourClient Client = Assert.IsType<QueVeuxTu.RetourClient>(Assert.Single(Trouves));
                    Assert.Equal("3100000000024", Client.Code);
                }
                finally
                {
                    Service.Daemon.SqlPool.Close(Connexion);
                    Sql("WITH cc AS (DELETE FROM codecarte WHERE no_code IN (SELECT no_code FROM code WHERE code = '3100000000024') RETURNING no_code, no_carte), " +
                        "c AS (DELETE FROM code WHERE no_code IN (SELECT no_code FROM cc)) DELETE FROM carte WHERE no_carte IN (SELECT no_carte FROM cc)");
                }
            }
        }
    }
}
