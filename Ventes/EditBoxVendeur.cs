/*
 * Vendor field backed by an AvRechFile search on the vendor table. The chosen vendor is kept as a
 * four-slot array that the DataValidated handler fills from the search's Donnees and Choix.
 * Setting Donnee pushes such an array back into the search for display. Validation passes only
 * while the search holds a non-empty choice; otherwise the last accepted array is redrawn.
 */
namespace Ventes
{
    using System;


    /// <summary>
    /// Permet la recherche du vendeur
    /// </summary>
    public class EditBoxVendeur : AvTextBox.AvRControlSaisie, iDefaut
    {
        /// <summary>
        /// La recherche AvRechFile
        /// </summary>
        private AvTextBox.AvRechFile _RechercheVendeur = null;

        /// <summary>
        /// La donnee de validation du controle
        /// int = No_Vendeur
        /// string = identifiant
        /// string = raison sociale
        /// string = No_Timbre
        /// </summary>
        private object[] _Donnee = new object[4];
        public override object Donnee
        {
            get { return this._Donnee; }
            set 
            {
                // Values that are not object arrays are ignored, so the previous vendor stays in
                // place.
                if (value is object[])
                {
                    this._Donnee = (object[])value;
                    // Slot 3 is passed as the search value and the whole array as data, with the
                    // shown text built by PVendeur from the array.
                    _RechercheVendeur.FixeValeur((string)this._Donnee[3], DalvaFen.ProcedureFormatage.PVendeur(global::Parametre.CurrentUser.Params, this._Donnee), this._Donnee);
                }
            }
        }

        public EditBoxVendeur()
            : base(new AvTextBox.AvRechFile())
        {
            this._RechercheVendeur = (AvTextBox.AvRechFile)_AvRecherche;

            _RechercheVendeur.TableToUse = AvTextBox.AvRechFile.table.Vendeur;

            this._RechercheVendeur.DataValidated+=new System.EventHandler(this._RechercheVendeur_DataValidated);
            // This call comes last because the Donnee setter uses _RechercheVendeur, which is
            // assigned above.
            this.Defaut();
        }

        /// <summary>
        /// An empty Choix leaves the stored array unchanged.
        /// </summary>
        private void _RechercheVendeur_DataValidated(object sender, EventArgs e)
        {
            // attention peuvent être dans la base des vendeurs inconnus
            if (this._AvRecherche.Choix != "")
                this._Donnee = new object[] { this._AvRecherche.Donnees[0], this._AvRecherche.Donnees[1], this._AvRecherche.Donnees[2], this._AvRecherche.Choix };
        }
 
        public override bool OnValidating()
        {
            if (this._AvRecherche.Choix != "")
                return true;
            else
            {
                this.Donnee = this._Donnee;
                return false;
            }
        }    

        #region IDefaut Membres

        public virtual void Defaut()
        {
            // The slot types follow the field's layout: the number 0 followed by three empty
            // strings.
            this.Donnee = new object[] { 0, "", "", "" };
        }

        #endregion
    }
}
