using System;
using System.Drawing;
using System.Windows.Forms;

using AvTextBox;
using DalvaFen;
using LoadResources;
using MelnoBex;
using ObnoTor;
using TemplateRecord;

namespace Clients
{
    /// <summary>
    /// Fiche d'une ligne d'un client (compte ou achat), ouverte par l'onglet « Comptes et achats »
    /// (ListeComptesAchats) qui lui donne {membre, nom, prénom} : le client en tête, puis les saisies
    /// posées ligne par ligne dans vGroupMain ; écrite par les instructions de 025.
    /// </summary>
    public abstract class ModifLigneClient : RecordSQLObject
    {
        protected string _No_Membre = "";
        protected VLabel vLabelClient = new VLabel();
        protected VGroupBox vGroupMain = new VGroupBox();
        int _Rang = 0;

        protected ModifLigneClient(string Titre, string Table, string Select)
        {
            IdTable = "no_" + Table;
            SqlSelect = Select + " FROM " + Table;
            vLabelClient.SetBounds(8, 18, 380, 20);
            vLabelClient.Name = "vLabelClient";
            vGroupMain.Text = Titre;
            vGroupMain.Dock = DockStyle.Fill;
            vGroupMain.Controls.Add(vLabelClient);
            Controls.Add(vGroupMain);
            Name = GetType().Name;
        }

        /// <summary>Pose dans Groupe, au rang Rang, le libellé Texte et la saisie Saisie (nommée Nom) qui commence à Gauche</summary>
        public static void Poser(VGroupBox Groupe, Control Saisie, string Nom, string Texte, int Rang, int Gauche)
        {
            VLabel Libelle = new VLabel();
            Libelle.SetBounds(8, 20 + Rang * 28, Gauche - 10, 20);
            Libelle.Text = Texte;
            Saisie.SetBounds(Gauche, 18 + Rang * 28, 240, 20);
            Saisie.Name = Nom;
            Groupe.Controls.Add(Libelle);
            Groupe.Controls.Add(Saisie);
        }

        /// <summary>Pose une saisie et son libellé sur la ligne suivante</summary>
        protected void Ligne(Control Saisie, string Nom, string Texte)
        {
            Poser(vGroupMain, Saisie, Nom, Texte, ++_Rang, 160);
            Size = new Size(416, 56 + _Rang * 28);
        }

        /// <summary>Le magasin, la date, la caisse et le débit de la vente de la ligne, communs au compte et aux achats</summary>
        protected AvRechFile avMagasin = Recherche(AvRechFile.table.Magasin);
        protected AvDate vDateVte = new AvDate();
        protected VNumericUpDown vCaisse = Nombre(0);
        protected VNumericUpDown vDebit = Nombre(0);

        protected void LignesVente()
        {
            Ligne(vDateVte, "vDateVte", "&Date de vente");
            Ligne(vCaisse, "vCaisse", "C&aisse");
            Ligne(vDebit, "vDebit", "N° du dé&bit");
        }

        protected override void OnOpeningCreation()
        {
            vDateVte.Date = DateTime.Today;
            base.OnOpeningCreation();
        }

        protected static AvRechFile Recherche(AvRechFile.table Table)
        {
            AvRechFile Saisie = new AvRechFile();
            Saisie.TableToUse = Table;
            return Saisie;
        }

        protected static VNumericUpDown Nombre(int Decimales)
        {
            VNumericUpDown Saisie = new VNumericUpDown();
            Saisie.DecimalPlaces = Decimales;
            Saisie.Minimum = -99999999;
            Saisie.Maximum = 99999999;
            return Saisie;
        }

        /// <summary>Le contexte de la liste : {no_membre, nom, prénom}</summary>
        public override void SetBrowseContext(object Data)
        {
            string[] Contexte = Data as string[];
            if (Contexte == null || Contexte.Length < 3) return;
            _No_Membre = Contexte[0];
            vLabelClient.Text = LoadPack.Translate("Client") + " : " + (Contexte[1] + " " + Contexte[2]).Trim();
        }

        /// <summary>Les saisies obligatoires vides sont signalées par la bulle du message « saisie incomplète »</summary>
        protected static bool Obligatoires(params Control[] Saisies)
        {
            foreach (Control Saisie in Saisies)
                if (Saisie is AvRechFile ? !((AvRechFile)Saisie).CheckMustExist(true) : Saisie.Text.Trim() == "")
                {
                    if (!(Saisie is AvRechFile)) new VCtrlHotSpot(Saisie, 150994945);
                    return false;
                }
            return true;
        }

        /// <summary>Un lien vide est écrit null (« %nil% »)</summary>
        protected static string Lien(string No)
        {
            return No == "" ? "%nil%" : No;
        }

        protected static string Lien(AvRechFile Saisie)
        {
            // Le choix cherché compte dès qu'il est donné, avant que la recherche n'en affiche le libellé
            return Lien(Saisie.Choix);
        }

        protected static void Choisir(AvRechFile Saisie, string Valeur)
        {
            if (Valeur != "") Saisie.Choix = Valeur;
        }
    }

    /// <summary>
    /// Fiche d'une ligne du compte d'un client (table compte) : magasin, règlement, date de vente, caisse,
    /// débit, code règlement, montant et date de remise en banque différée ; le règlement de vente lié
    /// (no_modreg) est gardé tel qu'il a été lu.
    /// </summary>
    public class ModifCompte : ModifLigneClient
    {
        string _No_ModReg = "";
        AvRechFile avReglement = Recherche(AvRechFile.table.Reglement);
        VTextBox vTypeReg = new VTextBox();
        VNumericUpDown vMontant = Nombre(2);
        AvDateNull vDateDif = new AvDateNull();

        public ModifCompte()
            : base("Compte", "compte", "no_membre, no_magasin, no_reglement, no_modreg, date_vte, caisse, n_debit, type_reg, rg, date_dif")
        {
            Ligne(avMagasin, "avMagasin", "&Magasin");
            Ligne(avReglement, "avReglement", "&Règlement");
            Ligne(vTypeReg, "vTypeReg", "&Code réglement");
            Ligne(vMontant, "vMontant", "M&ontant");
            LignesVente();
            Ligne(vDateDif, "vDateDif", "Date remise en banque &différée");
        }

        protected override string GetSQLTableName() { return "compte"; }
        protected override string GetTitleOnCreate() { return LoadPack.Translate("Création d'une ligne de compte"); }
        protected override string GetTitleOnUpdate() { return LoadPack.Translate("Modification d'une ligne de compte"); }

        protected override void ReceiptSQLData(string[] SqlData)
        {
            base.ReceiptSQLData(SqlData);
            _No_Membre = SqlData[0];
            Choisir(avMagasin, SqlData[1]);
            Choisir(avReglement, SqlData[2]);
            _No_ModReg = SqlData[3];
            vDateVte.Date = Convert.ToDateTime(SqlData[4]);
            vCaisse.Value = Convert.ToDecimal(SqlData[5]);
            vDebit.Value = Convert.ToDecimal(SqlData[6]);
            vTypeReg.Text = SqlData[7];
            vMontant.Value = Convert.ToDecimal(SqlData[8]);
            vDateDif.IsUsed = SqlData[9] != "";
            if (vDateDif.IsUsed) vDateDif.Date = Convert.ToDateTime(SqlData[9]);
        }

        /// <summary>Une ligne de compte peut être sans règlement (celle d'un avoir) : le magasin et le code règlement sont obligatoires</summary>
        protected override bool CheckData()
        {
            return Obligatoires(avMagasin, vTypeReg);
        }

        object DateDif { get { return vDateDif.IsUsed ? vDateDif.Date : null; } }

        protected override RepGestionBase.Replication.Instruction InstructionAdd()
        {
            return GestionBase.Add.Compte(_No_Membre, Lien(avMagasin), Lien(avReglement), Lien(_No_ModReg), vDateVte.Date, vCaisse.Value.ToString("0"),
                vDebit.Value.ToString("0"), vTypeReg.Text, vMontant.Value, DateDif);
        }

        protected override RepGestionBase.Replication.Instruction InstructionUpdate(string reference)
        {
            return GestionBase.Update.Compte(_No_Membre, Lien(avMagasin), Lien(avReglement), Lien(_No_ModReg), vDateVte.Date, vCaisse.Value.ToString("0"),
                vDebit.Value.ToString("0"), vTypeReg.Text, vMontant.Value, DateDif, reference);
        }

        protected override RepGestionBase.Replication.Instruction InstructionDelete(string reference, string Quarantaine)
        {
            return GestionBase.Delete.Compte(reference, Quarantaine);
        }
    }
}
