/*
 * Edits one customer purchase row of the achats table. The constructor places each field on its
 * own row through the base class's Ligne, and LignesVente then adds the shared sale date, till and
 * debit rows. ReceiptSQLData fills the controls from a row read with the column list given to the
 * base constructor. The Instruction methods turn the controls back into add, update or delete
 * instructions, and Lien writes empty keys as "%nil%".
 */
using System;

using AvTextBox;
using LoadResources;
using MelnoBex;
using ObnoTor;

namespace Clients
{
    /// <summary>
    /// Fiche d'un achat d'un client (table achats) : magasin, sous-famille, marque, date de vente, caisse,
    /// débit, quantité, prix unitaire et total, taille ; la ligne de vente, l'article et la taille
    /// qu'elle désigne (no_detvte, no_modcrit, no_libtaille) sont gardés tels qu'ils ont été lus.
    /// </summary>
    public class ModifAchat : ModifLigneClient
    {
        /// <summary>
        /// These keys are kept from the row that was read, so an update writes them back unchanged;
        /// until a row is read they stay empty and are written as "%nil%".
        /// </summary>
        string _No_DetVte = "", _No_ModCrit = "", _No_LibTaille = "";
        AvRechFile avSousFamille = Recherche(AvRechFile.table.Sous_famille);
        AvRechFile avMarque = Recherche(AvRechFile.table.Marque);
        /// <summary>
        /// Quantity has no decimals, so the (int) cast on save drops nothing; the two prices keep
        /// two decimals.
        /// </summary>
        VNumericUpDown vQte = Nombre(0);
        VNumericUpDown vPv = Nombre(2);
        VNumericUpDown vPvt = Nombre(2);
        VTextBox vTaille = new VTextBox();

        /// <summary>
        /// The order of the Ligne calls sets each field's row. Seven rows here plus three from
        /// LignesVente make the form 56 + 10 × 28 = 336 pixels high.
        /// </summary>
        public ModifAchat()
            : base("Achat", "achats", "no_membre, no_sous_famille, no_marque, no_magasin, no_detvte, no_modcrit, date_vte, caisse, n_debit, qt_vte, pv, pvt, libtaille, no_libtaille")
        {
            Ligne(avMagasin, "avMagasin", "&Magasin");
            Ligne(avSousFamille, "avSousFamille", "&Sous-famille");
            Ligne(avMarque, "avMarque", "&Fournisseur");
            Ligne(vTaille, "vTaille", "&Libellé taille");
            Ligne(vQte, "vQte", "&Quantité");
            Ligne(vPv, "vPv", "&P.V.U.");
            Ligne(vPvt, "vPvt", "P.V.&T.");
            LignesVente();
        }

        protected override string GetSQLTableName() { return "achats"; }
        protected override string GetTitleOnCreate() { return LoadPack.Translate("Création d'un achat"); }
        protected override string GetTitleOnUpdate() { return LoadPack.Translate("Modification d'un achat"); }

        /// <summary>
        /// Each index is the position of its column in the select list, so the two must change
        /// together. Choisir leaves a lookup as it is when the key is empty.
        /// </summary>
        protected override void ReceiptSQLData(string[] SqlData)
        {
            base.ReceiptSQLData(SqlData);
            _No_Membre = SqlData[0];
            Choisir(avSousFamille, SqlData[1]);
            Choisir(avMarque, SqlData[2]);
            Choisir(avMagasin, SqlData[3]);
            _No_DetVte = SqlData[4];
            _No_ModCrit = SqlData[5];
            vDateVte.Date = Convert.ToDateTime(SqlData[6]);
            vCaisse.Value = Convert.ToDecimal(SqlData[7]);
            vDebit.Value = Convert.ToDecimal(SqlData[8]);
            vQte.Value = Convert.ToDecimal(SqlData[9]);
            vPv.Value = Convert.ToDecimal(SqlData[10]);
            vPvt.Value = Convert.ToDecimal(SqlData[11]);
            vTaille.Text = SqlData[12];
            _No_LibTaille = SqlData[13];
        }

        /// <summary>
        /// The brand may be left empty, but the store and the sub-family must be chosen.
        /// </summary>
        protected override bool CheckData()
        {
            return Obligatoires(avMagasin, avSousFamille);
        }

        protected override RepGestionBase.Replication.Instruction InstructionAdd()
        {
            // Till and debit are formatted with "0", so they are written as whole numbers in text.
            return GestionBase.Add.Achats(_No_Membre, Lien(avSousFamille), Lien(avMarque), Lien(avMagasin), Lien(_No_DetVte), Lien(_No_ModCrit), vDateVte.Date,
                vCaisse.Value.ToString("0"), vDebit.Value.ToString("0"), (int)vQte.Value, vPv.Value, vPvt.Value, vTaille.Text, Lien(_No_LibTaille));
        }

        protected override RepGestionBase.Replication.Instruction InstructionUpdate(string reference)
        {
            return GestionBase.Update.Achats(_No_Membre, Lien(avSousFamille), Lien(avMarque), Lien(avMagasin), Lien(_No_DetVte), Lien(_No_ModCrit), vDateVte.Date,
                vCaisse.Value.ToString("0"), vDebit.Value.ToString("0"), (int)vQte.Value, vPv.Value, vPvt.Value, vTaille.Text, Lien(_No_LibTaille), reference);
        }

        protected override RepGestionBase.Replication.Instruction InstructionDelete(string reference, string Quarantaine)
        {
            return GestionBase.Delete.Achats(reference, Quarantaine);
        }
    }
}
