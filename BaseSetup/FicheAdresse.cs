/*
 * Base record form for supplier, brand and contact records, laying out the shared address block
 * through FicheCoordonnees. The constructor stores the table name and title keys, then places
 * name, three address lines, postal code, city and country in the left column and two phones and a
 * fax in the right one. The RecordMetier overrides return that table and the translated titles.
 * Opening a creation presets the user's default country. CheckData maps business-object error
 * codes onto fields and passes any other code to the virtual Erreur.
 */
using System;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using ObnoTor;
using RepMetier;
using TemplateRecord;

namespace BaseSetup
{
    /// <summary>
    /// Fiche d'un fournisseur, d'une marque ou d'un contact : nom, adresse, pays (celui de
    /// l'utilisateur proposé en création), téléphones et fax dans le groupe principal ; les fiches
    /// dérivées y ajoutent leurs champs à partir de la ligne 3 de la seconde colonne.
    /// </summary>
    public abstract class FicheAdresse : RecordMetier
    {
        /// <summary>
        /// The titles are translation keys, translated on each request rather than at construction.
        /// </summary>
        private readonly string _Table, _TitreCreation, _TitreModification;

        protected VGroupBox vGroupMain;
        protected TextBox textBoxNom, textBoxAdresse1, textBoxAdresse2, textBoxAdresse3, textBoxCodePostal, textBoxVille;
        protected TextBox textBoxTel1, textBoxTel2, textBoxFax;
        protected AvTextBox.AvRechFile avRechFilePays;

        /// <summary>
        /// Rangs only sets the main group's height, 30 + Rangs × 26: with 8 rows the group is 238
        /// px tall.
        /// </summary>
        protected FicheAdresse(string Titre, int Rangs, string Table, string TitreCreation, string TitreModification)
        {
            _Table = Table;
            _TitreCreation = TitreCreation;
            _TitreModification = TitreModification;
            // Layout is suspended while the fields are added, and ResumeLayout(false) skips an
            // immediate layout pass.
            SuspendLayout();
            vGroupMain = FicheCoordonnees.Groupe(Titre, Rangs);
            textBoxNom = FicheCoordonnees.Texte(vGroupMain, 0, 0, "Nom", "textBoxNom");
            textBoxAdresse1 = FicheCoordonnees.Texte(vGroupMain, 0, 1, "Adresse", "textBoxAdresse1");
            textBoxAdresse2 = FicheCoordonnees.Texte(vGroupMain, 0, 2, "", "textBoxAdresse2");
            textBoxAdresse3 = FicheCoordonnees.Texte(vGroupMain, 0, 3, "", "textBoxAdresse3");
            textBoxCodePostal = FicheCoordonnees.Texte(vGroupMain, 0, 4, "Code postal", "textBoxCodePostal");
            textBoxVille = FicheCoordonnees.Texte(vGroupMain, 0, 5, "Ville", "textBoxVille");
            avRechFilePays = FicheCoordonnees.Pays(vGroupMain, 0, 6);
            textBoxTel1 = FicheCoordonnees.Texte(vGroupMain, 1, 0, "Téléphone 1", "textBoxTel1");
            textBoxTel2 = FicheCoordonnees.Texte(vGroupMain, 1, 1, "Téléphone 2", "textBoxTel2");
            textBoxFax = FicheCoordonnees.Texte(vGroupMain, 1, 2, "Fax", "textBoxFax");
            Controls.Add(vGroupMain);
            ResumeLayout(false);
        }

        protected override string GetSQLTableName()
        {
            return _Table;
        }

        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate(_TitreCreation);
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate(_TitreModification);
        }

        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            // The base opening runs first, then the country is preset only if the user's default
            // parses as a long; otherwise the field is left unchanged.
            FicheCoordonnees.PaysDefaut(avRechFilePays);
        }

        /// <summary>Codes de ListCheckData : 1 nom, 2 pays ; les autres vont à Erreur</summary>
        protected override bool CheckData()
        {
            // The delegate is called once for each error that the business object reports, and its
            // overall result is returned unchanged.
            return _Metier.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e)
            {
                switch (e.Erreur)
                {
                    // Puts a hot-spot bubble on the name field.
                    case 1: new VCtrlHotSpot(textBoxNom, 150994945); break;
                    case 2: avRechFilePays.CheckMustExist(true); break;
                    default: Erreur(e); break;
                }
            });
        }

        /// <summary>
        /// It does nothing by default, so codes other than 1 and 2 are ignored unless a derived
        /// form overrides it, as FicheContact does for code 3.
        /// </summary>
        protected virtual void Erreur(CMetier.CheckDataEventArgs e)
        {
        }
    }
}
