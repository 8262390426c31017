/*
 * Extends the address form for a supplier or a brand. It adds three mail fields in the right
 * column, rows 3 to 5, and fills the space below the main group with a tab container. Through
 * IModifXContact it hands GestionContacts the contact form type to open, the contact list, and
 * this record's business object, so contacts are edited inside it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObnoTor.FormFlottante;
using RepMetier;
using TemplateRecord;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>
    /// Fiche d'un fournisseur ou d'une marque : coordonnées et mails dans le groupe principal,
    /// onglets (contacts, liens fournisseurs / marques) dans vTabFormConteneur.
    /// </summary>
    public abstract class FicheFourMarque : FicheAdresse, IModifXContact
    {
        /// <summary>
        /// This name is returned by TypeFormSaisie, which GestionContacts passes to its browse to
        /// open the contact form.
        /// </summary>
        private readonly string _FicheContact;

        protected TextBox textBoxMailSC, textBoxMailSL, textBoxMailSU;
        protected ConteneurTabForm vTabFormConteneur;

        protected FicheFourMarque(string Titre, int Rangs, string Table, string TitreCreation, string TitreModification, string FicheContact)
            : base(Titre, Rangs, Table, TitreCreation, TitreModification)
        {
            _FicheContact = FicheContact;
            SuspendLayout();
            textBoxMailSC = FicheCoordonnees.Texte(vGroupMain, 1, 3, "Mail (SC)", "textBoxMailSC");
            textBoxMailSL = FicheCoordonnees.Texte(vGroupMain, 1, 4, "Mail (SL)", "textBoxMailSL");
            textBoxMailSU = FicheCoordonnees.Texte(vGroupMain, 1, 5, "Mail (SU)", "textBoxMailSU");

            vTabFormConteneur = new ConteneurTabForm();
            vTabFormConteneur.Name = "vTabFormConteneur";
            vTabFormConteneur.Dock = DockStyle.Fill;
            Controls.Add(vTabFormConteneur);
            // Le groupe principal reste en haut, les onglets prennent le reste
            vTabFormConteneur.BringToFront();
            // The height follows the same 26 px row step as the main group: 6 rows give 446 px.
            ClientSize = new System.Drawing.Size(670, 290 + Rangs * 26);
            ResumeLayout(false);
        }

        #region IModifXContact
        public string TypeFormSaisie
        {
            get { return _FicheContact; }
        }

        /// <summary>
        /// GestionContacts copies this list into its browse each time it is regenerated.
        /// </summary>
        public abstract List<IContact> ListContact { get; }

        public CMetier MetierParent
        {
            // Contact forms opened from the tab receive this object and work on it instead of
            // writing the contact alone.
            get { return _Metier; }
        }
        #endregion
    }
}
