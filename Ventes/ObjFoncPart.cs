namespace Ventes
{
    using System;
    using GestionBase.ClassWrite;
    using LienSGBDM;
    using LoadResources;
    using RepGestionSQL;

    /// <summary>
    /// Recherches de la caisse faites hors de la fenêtre (dans le thread d'un traitement).
    /// </summary>
    public class ObjFoncPart
    {
        public static readonly ObjFoncPart Instance = new ObjFoncPart();

        /// <summary>
        /// Le caissier No_Vendeur (le numéro que la zone du caissier choisit ou que les options
        /// de vente donnent) ; sans lui, RienATrouver dit l'erreur.
        /// </summary>
        public LVendeur GetVendeur(string No_Vendeur)
        {
            LVendeur Vendeur = new LVendeur();
            long No;
            if (long.TryParse((No_Vendeur ?? "").Trim(), out No))
            {
                SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions);
                Reader.RawTraitement += delegate(SQLDirectReader Source) { Vendeur = LVendeur.CreateOnVendeur(No.ToString(), Source); };
                Reader.Execute((TemplateObjet.ProgressTraitment)null);
            }
            if (!Vendeur.ReadOk())
                Vendeur.RienATrouver = new Exception(LoadPack.StringFormat("Le caissier {0} n'existe pas.", No_Vendeur));
            return Vendeur;
        }
    }

    /// <summary>
    /// Zone de la caisse où une erreur a été saisie.
    /// </summary>
    public enum VentesTable
    {
        Code_Vendeur
    }

    /// <summary>
    /// Précision d'une erreur de la caisse jointe à son entrée du journal : le débit et la ligne
    /// concernés et la zone saisie.
    /// </summary>
    public class MessageLogVente
    {
        public readonly object Debit;
        public readonly object Ligne;
        private VentesTable? _Zone = null;

        public MessageLogVente() { }

        private MessageLogVente(object Debit, object Ligne)
        {
            this.Debit = Debit;
            this.Ligne = Ligne;
        }

        public MessageLogVente Choose(object Debit, object Ligne)
        {
            return new MessageLogVente(Debit, Ligne);
        }

        public MessageLogVente AddErrorClavier(VentesTable Zone)
        {
            _Zone = Zone;
            return this;
        }

        public override string ToString()
        {
            return _Zone == null ? "" : LoadPack.StringFormat("Erreur de saisie : {0}", _Zone.Value);
        }
    }

    /// <summary>
    /// Codes des cartes prépayées que la recherche de la caisse reconnaît (plug-in
    /// GestionVteBis.Cartepaiement.PluginCodeCarteInterne) : le préfixe du code, le modèle et le
    /// paramétrage de chaque sorte de carte.
    /// </summary>
    public class CartePrePayee
    {
        public readonly System.Collections.Generic.List<GestionVteBis.Cartepaiement.RechercheCode> Codes = new System.Collections.Generic.List<GestionVteBis.Cartepaiement.RechercheCode>();
        /// <summary>Les options (OptionCP) de chaque sorte de carte, par son numéro</summary>
        public readonly System.Collections.Generic.Dictionary<string, GestionBase.ClassWrite.OptionCP> Options = new System.Collections.Generic.Dictionary<string, GestionBase.ClassWrite.OptionCP>();

        /// <summary>
        /// Lit les sortes de cartes (cp_param) valables dans le magasin No_Magasin (cp_magasin) qui ont un modèle
        /// et un début de code.
        /// </summary>
        public void Lire(System.Data.IDbConnection Connexion, string No_Magasin)
        {
            Codes.Clear();
            Options.Clear();
            using (System.Data.IDbCommand Cmd = Connexion.CreateCommand())
            {
                Cmd.CommandText = "SELECT CAST(p.no_cp_param AS text), CAST(p.no_critmod AS text), p.paramobject FROM cp_param AS p " +
                    "JOIN cp_magasin AS pm ON(pm.no_cp_param = p.no_cp_param) WHERE pm.no_magasin = CAST(@p0 AS int8) AND p.quarantaine = 0 AND p.no_critmod IS NOT NULL";
                System.Data.IDbDataParameter P = Cmd.CreateParameter();
                P.ParameterName = "@p0";
                P.Value = No_Magasin;
                Cmd.Parameters.Add(P);
                using (System.Data.IDataReader R = Cmd.ExecuteReader())
                    while (R.Read())
                    {
                        GestionBase.ClassWrite.OptionCP Option = null;
                        try { Option = TemplateObjet.SerializableXml<GestionBase.ClassWrite.OptionCPXml>.LoadFromXML(R.GetString(2)).OptionCP; }
                        catch { }
                        if (Option == null || Option.Prefixe == "") continue;
                        GestionVteBis.Cartepaiement.RechercheCode Code = new GestionVteBis.Cartepaiement.RechercheCode();
                        Code.No_CP_Param = R.GetString(0);
                        Code.No_CritMod = R.GetString(1);
                        Code.RCode = Option.Prefixe;
                        Codes.Add(Code);
                        Options[Code.No_CP_Param] = Option;
                    }
            }
        }

        public System.Collections.Generic.List<LectureCodeBarres.QueVeuxTu.ParamPlugRecherche> ReturnParamPlug()
        {
            System.Collections.Generic.List<LectureCodeBarres.QueVeuxTu.ParamPlugRecherche> Params = new System.Collections.Generic.List<LectureCodeBarres.QueVeuxTu.ParamPlugRecherche>();
            foreach (GestionVteBis.Cartepaiement.RechercheCode Code in Codes)
            {
                LectureCodeBarres.QueVeuxTu.ParamPlugRecherche Param = new LectureCodeBarres.QueVeuxTu.ParamPlugRecherche();
                Param.TypeName = typeof(GestionVteBis.Cartepaiement.PluginCodeCarteInterne).Name;
                Param.Params = Code;
                Params.Add(Param);
            }
            return Params;
        }
    }
}

namespace Ventes.GestionVente
{
    using System.Windows.Forms;
    using GestionBase.ClassWrite;
    using LoadResources;

    /// <summary>
    /// Message d'une ligne vendue défectueuse, demandé à la caissière.
    /// </summary>
    public static class MessageDefectueux
    {
        public static void Appel(TDetVte DetVte, Form Owner)
        {
            using (Form Fenetre = new Form())
            {
                Fenetre.Text = LoadPack.Translate("Article défectueux");
                Fenetre.FormBorderStyle = FormBorderStyle.FixedDialog;
                Fenetre.ClientSize = new System.Drawing.Size(360, 90);
                Fenetre.StartPosition = FormStartPosition.CenterParent;
                Label Libelle = new Label();
                Libelle.Text = LoadPack.Translate("Message :");
                Libelle.SetBounds(8, 12, 80, 20);
                TextBox Message = new TextBox();
                Message.Text = DetVte.MessageDefectueux;
                Message.SetBounds(90, 10, 260, 20);
                Button Ok = new Button();
                Ok.Text = LoadPack.Translate("Valider");
                Ok.DialogResult = DialogResult.OK;
                Ok.SetBounds(270, 50, 80, 26);
                Fenetre.Controls.AddRange(new Control[] { Libelle, Message, Ok });
                Fenetre.AcceptButton = Ok;
                if (Fenetre.ShowDialog(Owner) == DialogResult.OK)
                    DetVte.MessageDefectueux = Message.Text.Trim();
            }
        }
    }
}
