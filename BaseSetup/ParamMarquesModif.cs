/*
 * Edits one brand with the same load and save path as the supplier form, without the codes, franco
 * and coefficient. CreationMetier or ModificationMetier fills _MetierMarque, DataLoaded copies it
 * into the inherited coordinate controls, and PrepareData copies them back. ListContact reads the
 * brand's contacts. The constructor also places the form in vContainer under the page Marque.
 */
using System;
using System.Collections.Generic;
using LienSGBDM;
using RepGestionSQL;
using RepMetier;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>
    /// Fiche d'une marque : coordonnées. Les onglets des contacts (GestionContacts) et des
    /// fournisseurs (GestionFournisseurs) travaillent sur son objet métier, écrit avec la fiche.
    /// </summary>
    public class ParamMarquesModif : FicheFourMarque
    {
        /// <summary>
        /// Internal, so other types of the assembly reach the object the form writes; it stays null
        /// until one of the two factory overrides runs.
        /// </summary>
        internal MetierMarque _MetierMarque = null;

        public ParamMarquesModif()
            : base("Marque", 7, "marque", "Création d'une marque", "Modification d'une marque", "BaseSetup.ParamContactMarqueModif, BaseSetup")
        {
            Name = "ParamMarquesModif";
            // Les onglets de 007 restent dans vTabFormConteneur, ceux de 031 viennent dans vContainer
            ConteneurFiche.Place(this, "vContainer", "Marque");
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // Convert.ToString turns a null _Reference into an empty string before loading.
            _MetierMarque = MetierMarque.LoadFromMarque(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference), null);
            return _MetierMarque;
        }

        protected override CMetier CreationMetier()
        {
            // Starts a blank brand. Unlike the supplier form, OnOpeningCreation is not overridden,
            // so no field gets a starting value here.
            _MetierMarque = new MetierMarque(null);
            return _MetierMarque;
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            // The controls come from FicheFourMarque, and only the coordinate fields are written,
            // so a brand carries no codes, franco or coefficient.
            _MetierMarque.SetMarqueNom(textBoxNom.Text);
            _MetierMarque.SetMarqueAdresse1(textBoxAdresse1.Text);
            _MetierMarque.SetMarqueAdresse2(textBoxAdresse2.Text);
            _MetierMarque.SetMarqueAdresse3(textBoxAdresse3.Text);
            _MetierMarque.SetMarqueCodePostal(textBoxCodePostal.Text);
            _MetierMarque.SetMarqueVille(textBoxVille.Text);
            _MetierMarque.SetMarqueNoPays(avRechFilePays.ChoixNo);
            _MetierMarque.SetMarqueTel1(textBoxTel1.Text);
            _MetierMarque.SetMarqueTel2(textBoxTel2.Text);
            _MetierMarque.SetMarqueFax(textBoxFax.Text);
            _MetierMarque.SetMarqueMailSC(textBoxMailSC.Text);
            _MetierMarque.SetMarqueMailSL(textBoxMailSL.Text);
            _MetierMarque.SetMarqueMailSU(textBoxMailSU.Text);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            // Mirror of PrepareData; the country is set by number through avRechFilePays.ChoixNo.
            textBoxNom.Text = _MetierMarque.GetMarqueNom();
            textBoxAdresse1.Text = _MetierMarque.GetMarqueAdresse1();
            textBoxAdresse2.Text = _MetierMarque.GetMarqueAdresse2();
            textBoxAdresse3.Text = _MetierMarque.GetMarqueAdresse3();
            textBoxCodePostal.Text = _MetierMarque.GetMarqueCodePostal();
            textBoxVille.Text = _MetierMarque.GetMarqueVille();
            avRechFilePays.ChoixNo = _MetierMarque.GetMarqueNoPays();
            textBoxTel1.Text = _MetierMarque.GetMarqueTel1();
            textBoxTel2.Text = _MetierMarque.GetMarqueTel2();
            textBoxFax.Text = _MetierMarque.GetMarqueFax();
            textBoxMailSC.Text = _MetierMarque.GetMarqueMailSC();
            textBoxMailSL.Text = _MetierMarque.GetMarqueMailSL();
            textBoxMailSU.Text = _MetierMarque.GetMarqueMailSU();
        }

        public override List<IContact> ListContact
        {
            // A new IContact list is built on each read, so changes to it do not reach the brand's
            // own list.
            get { return _MetierMarque.GetContactMarque().ConvertAll<IContact>(c => c); }
        }
    }
}
