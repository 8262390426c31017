/*
 * Contacts tab of a supplier or brand form. The constructor builds a 14-column browse with create,
 * modify and delete buttons. Its refill action copies the host's ListContact. When the tab is
 * inserted, OnPluginInserted finds the host record, possibly inside a browse container, keeps it
 * as _Parent, and passes it the contact form type. It then regenerates the list whenever the
 * host's business object is initialised. After each create, modify or delete, the opened contact
 * form gets the host's business object, so the change lands in the parent and is written with it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Browse;
using Listes;
using LoadResources;
using ObnoTor.FormFlottante;
using TemplateRecord.Block;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>
    /// Onglet des contacts d'une fiche fournisseur ou marque (IModifXContact) : la liste de ses
    /// contacts ; leur fiche (TypeFormSaisie du parent) reçoit l'objet métier du parent et y
    /// ajoute, modifie ou retire le contact, écrit avec la fiche parente.
    /// </summary>
    public class GestionContacts : TabForm
    {
        private IModifXContact _Parent = null;
        private BContact bContact;
        private MelnoBex.VButton vButtonCreer, vButtonModifier, vButtonSupprimer;

        public GestionContacts()
        {
            bContact = new BContact();
            bContact.Name = "bContact";
            List<BColumnHeader> Colonnes = new List<BColumnHeader>();
            foreach (string Texte in new string[] { "Nom", "Prénom", "Adresse 1", "Adresse 2", "Adresse 3", "Code postal", "Ville", "Pays", "Téléphone 1", "Téléphone 2", "Téléphone 3", "Fax", "Mail 1", "Mail 2" })
            {
                BrowseColumnHeader Colonne = new BrowseColumnHeader();
                Colonne.Text = LoadPack.Translate(Texte);
                Colonne.Width = 100;
                Colonne.ListView = bContact;
                Colonnes.Add(Colonne);
            }
            ((BrowseColumnHeader)Colonnes[7]).ForceFormat(FormatHeaderType.Pays, "");
            bContact.Columns.AddRange(Colonnes.ToArray());
            // Référence et quarantaine après les colonnes (BContact)
            bContact.NBColonne = Colonnes.Count + 2;
            bContact.Liste = new List<IContact>();
            // The list is cleared first and stays empty until a host with a business object is
            // known.
            bContact.Action = delegate(List<IContact> Liste)
            {
                Liste.Clear();
                if (_Parent != null && _Parent.MetierParent != null) Liste.AddRange(_Parent.ListContact);
            };
            // All three events share one handler, since each opens a contact form that needs the
            // parent's business object.
            bContact.EventApresCreation += new PEventArpreConstructeur(bContact_Fiche);
            bContact.EventApresModification += new PEventArpreConstructeur(bContact_Fiche);
            bContact.EventApresSuppression += new PEventArpreConstructeur(bContact_Fiche);
            Panel Boutons = new Panel();
            vButtonCreer = Bouton(Boutons, "vButtonCreer", "Créer", 0);
            vButtonModifier = Bouton(Boutons, "vButtonModifier", "Modifier", 1);
            vButtonSupprimer = Bouton(Boutons, "vButtonSupprimer", "Supprimer", 2);
            bContact.BCreer = vButtonCreer;
            bContact.BModifier = vButtonModifier;
            bContact.BSupprimer = vButtonSupprimer;
            Boutons.Dock = DockStyle.Bottom;
            Boutons.Height = 32;
            bContact.Dock = DockStyle.Fill;
            Controls.Add(bContact);
            Controls.Add(Boutons);
            Titre = LoadPack.Translate("Contacts");
        }

        static MelnoBex.VButton Bouton(Panel Boutons, string Nom, string Texte, int Rang)
        {
            MelnoBex.VButton Bouton = new MelnoBex.VButton();
            Bouton.Name = Nom;
            Bouton.Text = LoadPack.Translate(Texte);
            // Buttons are 96 px apart: x = 4, 100 and 196.
            Bouton.SetBounds(4 + Rang * 96, 4, 90, 23);
            Boutons.Controls.Add(Bouton);
            return Bouton;
        }

        public override void OnPluginInserted(Form Form)
        {
            base.OnPluginInserted(Form);
            // A host shown inside a browse container is unwrapped with GetContain to reach the
            // record form itself.
            object Fiche = Form is IBrowseRecordFormTemplateContainer ? ((IBrowseRecordFormTemplateContainer)Form).GetContain() : Form;
            _Parent = Fiche as IModifXContact;
            if (_Parent == null) return;
            bContact.TypeFormSaisie = _Parent.TypeFormSaisie;
            // Before initialisation MetierParent may be null and the refill gives nothing, so the
            // list is regenerated once it is set.
            if (Fiche is IGetMetier)
                ((IGetMetier)Fiche).EvMetierInit += delegate(object sender, EventArgData e) { bContact.GeneListe(); };
        }

        /// <summary>La fiche du contact travaille sur le métier du parent</summary>
        void bContact_Fiche(object sender, EventRecord e)
        {
            // A form that does not implement IModifContact is left untouched.
            if (e.CtrlModif is IModifContact)
                ((IModifContact)e.CtrlModif).MetierParent = _Parent.MetierParent;
        }
    }
}
