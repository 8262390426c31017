using System;
using System.Collections.Generic;
using Listes;
using mellaNia;
using static mellaNia.TacheCron.CronArgsImportation;

namespace Referencier.Utilitaires
{
    /// <summary>
    /// Classe permettant de gérer le tableau des imports 
    /// </summary>
    public class BrowseTImp : BrowseMem<ImportFile>
    {
        #region Variables internes

        /// <summary>
        /// Index du style Gris
        /// </summary>
        int _IndexStyleGray = -1;

        /// <summary>
        /// Objet de gestion des colonnes du tableau
        /// </summary>
        private BColumnHeader bColumnHeader1;
        private BColumnHeader bColumnHeader2;
        
        #endregion

        #region Constructeur de classe

        /// <summary>
        /// Initialise une nouvelle instance de la classe
        /// </summary>
        public BrowseTImp()
        {

            // Association de l'évènmeent ligne par ligne
            AppelLigneParLigne += new TAppelLigneParLigne(BrowseTImp_AppelLigneParLigne);
            ControleLigneParLigne += new TControleLigneParLigne(BrowseTImp_ControleLigneParLigne);

            // The gray style is created only at run time with the cronAuto licence option;
            // otherwise the index stays -1 and no row is grayed.
            if (!Parametre.Params.DesignMode)
            {
                if (LienSGBDM.SGBDM.Replicateur.CurrentLicence.HaveOption(IOLicence.IOLicenceOptions.cronAuto))
                {
                    // Préparation d'un style de couleur Gris
                    BStyle Styles = new BStyle(this);
                    Styles.EcritureStyleDefaut = false;
                    Styles.FixFont = false;
                    Styles.ForeColor = System.Drawing.Color.DarkGray;
                    _IndexStyleGray = StyleCase.Add(Styles);
                }
            }

            bColumnHeader1 = new BColumnHeader();
            bColumnHeader1.CheckBox = true;
            bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            bColumnHeader1.IconPackImg = null;
            bColumnHeader1.ListView = this;
            bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bColumnHeader1.PosIndex = 0;
            bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            bColumnHeader1.Text = LoadResources.LoadPack.Translate("Types importations");
            bColumnHeader1.Width = 100;
            bColumnHeader2 = new BColumnHeader();
            bColumnHeader2.CheckBox = false;
            bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            bColumnHeader2.IconPackImg = null;
            bColumnHeader2.ListView = this;
            bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bColumnHeader2.PosIndex = 1;
            bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            bColumnHeader2.Text = LoadResources.LoadPack.Translate("Types de fichier");
            bColumnHeader2.Width = 100;
            bColumnHeader2.ColonneEdit = true;
            Columns.AddRange(new BColumnHeader[] { bColumnHeader1, bColumnHeader2 });
        }

        #endregion

        #region Evènement du tableau

        /// <summary>
        /// Controle de la ligne en cours concernant ce qui affiché après chargement 
        /// depuis une liste générique.
        /// </summary>
        /// <param name="Liste">Liste complète</param>
        /// <param name="DonneeDansListe">Donnée actuel dans la liste</param>
        /// <param name="AfficherLigne">Savoir si on va afficher ou non la ligne</param>
        private void BrowseTImp_ControleLigneParLigne(List<ImportFile> Liste, ImportFile DonneeDansListe, ref bool AfficherLigne)
        {
            // Import types with no description in the current culture are hidden from the list.
            if (TemplateObjet.EnumDescription.ReturnDescriptionIfExists(LoadResources.LoadPack.CurrentCulture, DonneeDansListe.TImp) != "")
            {
                AfficherLigne = true;
            }
            else
            {
                AfficherLigne = false;
            }
        }

        /// <summary>
        /// Gestion ligne par ligne des types d'import
        /// </summary>
        /// <param name="Liste">Liste d'origine</param>
        /// <param name="DonneeDansListe">Donnée de la liste</param>
        /// <param name="Ligne">Ligne du tableau</param>
        private void BrowseTImp_AppelLigneParLigne(List<ImportFile> Liste, ImportFile DonneeDansListe, BListViewItem Ligne)
        {
            Ligne.data[0].donnee = TemplateObjet.EnumDescription.ReturnDescription(DonneeDansListe.TImp);
            Ligne.data[1].donnee = DonneeDansListe.TypeFile;
            // Cell 2 holds the ImportFile itself, although only two columns are declared.
            Ligne.data[2].donnee = DonneeDansListe;

            // Gestion d'un style personnalisé
            if (_IndexStyleGray >= 0 && DonneeDansListe.TImp == TacheCron.TypeMessageRecu.LibelleWeb)
            {
                Ligne.data[0].Apparence = _IndexStyleGray;
                Ligne.data[1].Apparence = _IndexStyleGray;
                Ligne.data[2].Apparence = _IndexStyleGray;
            }
        }

        #endregion
    }
}
