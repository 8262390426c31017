/*
 * Edits one pre-paid card type in cp_param. One SELECT brings back the label, the model number,
 * the options XML and the shop numbers joined by commas, and ReceiptSQLData spreads them over the
 * controls. Champs builds the row fields, and Magasins rebuilds the cp_magasin links from the
 * checked shops. On update, those links go into the same instruction list as the row. On creation
 * they are sent from OnDataWrited, once _Reference holds the new number. _Magasins is shared
 * between the reading step and the shop list's BrowseGenerated handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using AvControl;
using AvTextBox;
using GestionBase.ClassWrite;
using LoadResources;
using MelnoBex;
using ObnoTor;
using RepGestionBase.Replication;
using TemplateObjet;
using TemplateRecord;

namespace GestionVteBis.Cartepaiement
{
    /// <summary>
    /// Fiche d'une sorte de carte pré-payée (cp_param), ouverte par la liste TCartePaiement : son libellé, le
    /// modèle dont les tailles sont les montants des cartes (no_critmod), ses options OptionCP (début des codes
    /// des cartes, carte utilisable une fois, code et texte imprimés), écrites en XML dans paramobject, et les
    /// magasins où elle vaut (cp_magasin).
    /// </summary>
    public class ModifTCartePaiement : RecordSQLObject
    {
        VGroupBox vGroupMain = new VGroupBox();
        VTextBox vTextBoxLibelle = new VTextBox();
        AvCritmod avCritmod = new AvCritmod();
        VTextBox vTextBoxPrefixe = new VTextBox();
        VCheckBox vCheckUneFois = new VCheckBox();
        VCheckBox vCheckImprimeCode = new VCheckBox();
        VTextBox vTextBoxTexte = new VTextBox();
        AvMultiMag avMultiMagasin = new AvMultiMag();
        /// <summary>
        /// Stays null until a record is read, so a null value marks a new card type and makes the
        /// handler check every shop.
        /// </summary>
        List<string> _Magasins = null;

        public ModifTCartePaiement()
        {
            IdTable = "no_cp_param";
            // The column order fixes SqlData indices 0 to 3. COALESCE turns a missing model into
            // "" and a card type with no shops into "", and shops 3 and 7 come back as "3,7".
            SqlSelect = "libelle, COALESCE(CAST(no_critmod AS text), ''), paramobject, " +
                "COALESCE((SELECT string_agg(CAST(pm.no_magasin AS text), ',') FROM cp_magasin AS pm WHERE pm.no_cp_param = cp_param.no_cp_param), '') FROM cp_param";
            // Each Ligne call places its control on row Rang and then moves Rang on by one, so the
            // calls below set the visual order.
            int Rang = 0;
            vGroupMain.Text = LoadPack.Translate("Carte pré-payée");
            vGroupMain.SetBounds(0, 0, 460, 214);
            Ligne(vTextBoxLibelle, "vTextBoxLibelle", "&Libellé", ref Rang);
            Ligne(avCritmod, "avCritmod", "&Modèle (ses tailles sont les montants)", ref Rang);
            Ligne(vTextBoxPrefixe, "vTextBoxPrefixe", "&Début des codes", ref Rang);
            vCheckUneFois.Text = LoadPack.Translate("Utilisable une seule fois");
            Ligne(vCheckUneFois, "vCheckUneFois", "", ref Rang);
            vCheckImprimeCode.Text = LoadPack.Translate("Imprimer le code sur la carte");
            Ligne(vCheckImprimeCode, "vCheckImprimeCode", "", ref Rang);
            Ligne(vTextBoxTexte, "vTextBoxTexte", "&Texte de la carte", ref Rang);
            vToolTip.SetToolTip(vTextBoxPrefixe, LoadPack.Translate("Les codes de ces cartes commencent par ces chiffres, suivis du rang de la taille sur deux chiffres"));
            avMultiMagasin.Name = "avMultiMagasin";
            avMultiMagasin.SetBounds(0, 218, 460, 150);
            avMultiMagasin.BrowseGenerated += avMultiMagasin_BrowseGenerated;
            Controls.Add(vGroupMain);
            Controls.Add(avMultiMagasin);
            Name = "ModifTCartePaiement";
            Size = new Size(460, 368);
        }

        void Ligne(Control Saisie, string Nom, string Texte, ref int Rang)
        {
            // Rang++ passes the current row and increments afterwards, so the first control lands
            // on row 0.
            Clients.ModifLigneClient.Poser(vGroupMain, Saisie, Nom, Texte, Rang++, 210);
        }

        protected override string GetSQLTableName() { return "cp_param"; }
        protected override string GetTitleOnCreate() { return LoadPack.Translate("Création d'une carte pré-payée"); }
        protected override string GetTitleOnUpdate() { return LoadPack.Translate("Modification d'une carte pré-payée"); }

        /// <summary>Les magasins lus (ou tous pour une nouvelle sorte) sont cochés une fois la liste des magasins lue</summary>
        void avMultiMagasin_BrowseGenerated(object sender, EventArgs e)
        {
            // ReceiptSQLData also loads the read shops, so they are checked whether the shop list
            // is generated before or after the data arrives.
            if (_Magasins == null) avMultiMagasin.SelectTousMagasin();
            else avMultiMagasin.LoadListMags(_Magasins);
        }

        protected override void ReceiptSQLData(string[] SqlData)
        {
            base.ReceiptSQLData(SqlData);
            vTextBoxLibelle.Text = SqlData[0];
            // An empty model leaves the control's choice as it was.
            if (SqlData[1] != "") avCritmod.Choix = SqlData[1];
            OptionCP Option = new OptionCP();
            // Missing or unreadable XML, or XML whose OptionCP is null, falls back to the default
            // options instead of failing the read.
            try { Option = SerializableXml<OptionCPXml>.LoadFromXML(SqlData[2]).OptionCP ?? Option; }
            catch { }
            vTextBoxPrefixe.Text = Option.Prefixe;
            vCheckUneFois.Checked = Option.UtilisableUneFois;
            vCheckImprimeCode.Checked = Option.ImprimeLeCode;
            vTextBoxTexte.Text = Option.TextCarte;
            // "3,7" gives ["3","7"], and "" gives an empty list rather than null, so a read card
            // type with no shops is never switched to all shops.
            _Magasins = new List<string>(SqlData[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            avMultiMagasin.LoadListMags(_Magasins);
        }

        /// <summary>Le libellé, le modèle, le début des codes (des chiffres) et au moins un magasin sont obligatoires</summary>
        protected override bool CheckData()
        {
            if (vTextBoxLibelle.Text.Trim() == "")
            {
                new VCtrlHotSpot(vTextBoxLibelle, 150994945);
                return false;
            }
            if (!avCritmod.CheckMustExist(true))
                return false;
            // The prefix must be non-empty and numeric once trimmed, for example "29".
            if (vTextBoxPrefixe.Text.Trim() == "" || !TemplateObjet.API.FormatString.IsNumeric(vTextBoxPrefixe.Text.Trim()))
            {
                new VCtrlHotSpot(vTextBoxPrefixe, 150994945);
                return false;
            }
            // The form is accepted only when ControlSaisie(false) returns false.
            return !avMultiMagasin.ControlSaisie(false);
        }

        Field[] Champs()
        {
            OptionCPXml Xml = new OptionCPXml();
            Xml.OptionCP.Prefixe = vTextBoxPrefixe.Text.Trim();
            Xml.OptionCP.UtilisableUneFois = vCheckUneFois.Checked;
            Xml.OptionCP.ImprimeLeCode = vCheckImprimeCode.Checked;
            Xml.OptionCP.TextCarte = vTextBoxTexte.Text;
            string Modele = avCritmod.Choix;
            // The label is stored trimmed and in lower case. An empty model is written as the
            // %nil% marker rather than as an empty string.
            return new Field[] { new Field("libelle", vTextBoxLibelle.Text.Trim().ToLower()), new Field("no_critmod", Modele == "" ? "%nil%" : Modele),
                new Field("paramobject", Xml.ToXml()) };
        }

        /// <summary>Les magasins de la sorte de carte : ses liens remplacés par ceux des magasins cochés</summary>
        Instructions Magasins(string No_CP_Param)
        {
            // The delete comes first so that shops unchecked since the last save lose their links
            // before the checked ones are inserted again.
            Instructions Liens = new Instructions { new InstDeleteLien("cp_magasin", No_CP_Param, "no_cp_param") };
            foreach (string No_Magasin in avMultiMagasin.GetListMags())
                Liens.Add(new InstInsLien("cp_magasin", new Field("no_cp_param", No_CP_Param), new Field("no_magasin", No_Magasin)));
            return Liens;
        }

        protected override Instruction InstructionAdd()
        {
            // The insert carries no shop links because the new number is not known yet;
            // OnDataWrited sends them.
            return new InstructionInsert("cp_param", Champs());
        }

        protected override Instructions InstructionsUpdate(string reference)
        {
            Instructions Liste = new Instructions { new InstructionUpdate("cp_param", Champs(), reference) };
            // The link replacement follows the row update in one list, keyed by the existing
            // reference.
            Liste.Add(Magasins(reference));
            return Liste;
        }

        protected override Instruction InstructionDelete(string reference, string Quarantaine)
        {
            return GestionBase.Delete.CP_Param(reference, Quarantaine);
        }

        /// <summary>Une nouvelle sorte reçoit ses magasins une fois son numéro donné</summary>
        protected override void OnDataWrited(DesignProgress.Traitment WritingTraitment)
        {
            base.OnDataWrited(WritingTraitment);
            // Updates already carried their links in InstructionsUpdate, so only a creation sends
            // them here.
            if (!IsInCreation) return;
            // Any answer other than OK from the replicator is raised as a RepException, so the
            // creation is reported as failed.
            RepClient.RepMessage Msg = LienSGBDM.SGBDM.SendToReplicateur(WritingTraitment, GetOpPriority(), Magasins(Convert.ToString(_Reference)), No_Magasins);
            if (Msg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new RepGestionBase.RepException(Msg);
        }
    }
}
