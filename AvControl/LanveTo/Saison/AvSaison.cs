/*
 * A button that lets the user pick a season. Clicking it reads the user's recent season labels
 * from the user parameters, loads their numbers and labels from the saison table asynchronously,
 * and shows them in a PopSaison popup under the button, followed by an extra entry for an advanced
 * search. Picking a listed season, or a row in the advanced search form, starts a second
 * asynchronous read by season number. Its result becomes GrilleSaison, and then EvChangement is
 * raised. Only seasons chosen through the advanced search are added to the recent list, which is
 * capped by _MaxRecant and saved back as XML under GrilleSaison/ListRecante.
 */
using ObnoTor;
using LoadResources;
using Parametre;
using RepClient;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Templates;
using utilitaires;
using MelnoBex;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using DesignProgress;
using Microsoft.Win32;
using TemplateObjet;
using AvTextBox;
using Listes;
using LanveTo.Saison;
using LienSGBDM;


namespace LanveTo.Saison
{
    public class AvSaison : VButtonComboBox
    {
        private utilitaires.PopupWindowHelper popupWindowHelper = new utilitaires.PopupWindowHelper();
        /// <summary>
        /// Maximum number of labels kept in the recent list; after a new label is inserted,
        /// _Selection removes entries at index 5 and beyond.
        /// </summary>
        private const int _MaxRecant = 5;

        /// <summary>
        /// {0} receives the recent labels, lowercased, as the IN list; rows are matched on libelle
        /// because the recent list stores labels, not season numbers.
        /// </summary>
        private string _QueryRecherche = @"SELECT no_saison, libelle FROM saison WHERE libelle IN({0})";
        /// <summary>
        /// Assembly-qualified type name that is resolved with Type.GetType and instantiated as the
        /// ManagingParent advanced search form when the popup's extra entry is chosen.
        /// </summary>
        private string _BaseModifier = "BaseSetup.ParamSaisons, BaseSetup";

        #region variable
        /// <summary>
        /// Grille de la saison
        /// </summary>
        private GrilleSaison _GrilleSaison = new GrilleSaison();
        /// <summary>
        /// Saison
        /// </summary>
        [Browsable(false)]
        public GrilleSaison GrilleSaison { get { return _GrilleSaison; } }
        #endregion

        #region événements
        /// <summary>Evenement de saison</summary>
        [Category("AvSaison"),
        Browsable(true),
        Description("Ce produit quand le changement de la Saison est termié")]
        public event EventHandler EvChangement = null;
        /// <summary>Evenement de Click</summary>
        [Category("AvSaison"),
        Browsable(true),
        Description("Ce produit Avant le clique")]
        public event EventHandler EvClick = null;
        #endregion

        #region déclaration de sous composant
        /// <summary>
        /// Boutton pour les propriétés.
        /// </summary>
        [Category("AvSaison"),
        Browsable(true),
        Description("Bouton"),
        DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        public MelnoBex.VButton Button { get { return this; } }
        #endregion

        public AvSaison()
        {
            // The button takes no focus by click, and since TabStop is also cleared after
            // InitializeComponent, none by tab either.
            this.SetStyle(ControlStyles.Selectable, false);
            this.InitializeComponent();
            this.TabStop = false;
        }

        /// <summary>
        /// Lorsque l'on clique sur le button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vButtonTree_Click(object sender, EventArgs e)
        {
            // EvClick is raised before any read, so subscribers run before the popup is built.
            if (EvClick != null) EvClick(this, EventArgs.Empty);


            // Reccupère la liste des récantes
            string tmpxmlSaisons = (string)Parametre.CurrentUser.ConfortParams.GetParam("GrilleSaison", "ListRecante","");
            // An empty parameter means no season was ever saved through the advanced search, so
            // the popup then holds only the advanced search entry.
            if (tmpxmlSaisons != "") // S'il c'est pas vide
            {
                List<string> tmpList = ListRecante.LoadFromXML(tmpxmlSaisons).Liste;
                LienSGBDM.SQLReader DBRead = new LienSGBDM.SQLReader(
                    string.Format(_QueryRecherche
                        , DalvaFen.StringSQL.GenerationINCote(tmpList).ToLower()));
                DBRead.DatasReady += new LienSGBDM.SQLReader.DataReadyEventHandler(reader_DatasReady);
                DBRead.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(reader_TraitmentComplete);
                // Runs asynchronously: reader_DatasReady builds the list from the rows, then
                // reader_TraitmentComplete opens the popup with it.
                DBRead.BeginExecute(this.FindForm());
            }
            else // Vide on lance une liste vide
            {

                List<GrilleSaison> tmpSaisons = new List<GrilleSaison>();
                _AffichePopUp(tmpSaisons);
            }
        }

        // Facile à comprendre
        void reader_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // On error no popup is shown and the click has no further effect.
            if (Error == null)
            {
                _AffichePopUp((List<GrilleSaison>)Source.ContextReturnData);
            }
        }
        // Ici gestion du PopUp et de la requete
        void reader_DatasReady(LienSGBDM.SQLReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
        {
            List<GrilleSaison> tmpSaisons = new List<GrilleSaison>();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                // Grille pour être utiliser dans le ListView associé à la liste
                GrilleSaison tmpGrille = new GrilleSaison();
                tmpGrille.No_Saison = SqlDataResult.DataReader.GetString(0);
                tmpGrille.Libelle = SqlDataResult.DataReader.GetString(1);
                tmpSaisons.Add(tmpGrille);
            }
            // The list reaches reader_TraitmentComplete through ContextReturnData; it holds only
            // labels found in the table, so a saved label with no matching row does not appear.
            Reader.ContextReturnData = tmpSaisons;
        }

        // Facile à comprendre
        private void _AffichePopUp(List<GrilleSaison> Liste)
        {
            // On ajoute la liste une grille supplémentaire pour aller vers la recherche avancé.
            GrilleSaison tmpGrilleChoix = new GrilleSaison();
            // This entry keeps the default empty No_Saison, which popSaison_EvGrilleSaison uses to
            // tell it apart from a real season.
            tmpGrilleChoix.Libelle = LoadPack.Translate("Sélectionner une autre saison");
            Liste.Add(tmpGrilleChoix);

            PopSaison PopSaison = new PopSaison();
            PopSaison.Liste = Liste;
            PopSaison.EvGrilleSaison += new EventHandler<EventArgsSaison>(popSaison_EvGrilleSaison);
            // Screen point at the control's bottom-left corner, so the popup opens just below the
            // button.
            Point tmpPoint = this.PointToScreen(new Point(0, this.Height));
            popupWindowHelper.ShowPopup(this.FindForm(), PopSaison, tmpPoint);
        }

        // En cas de sélection ou de recherche avancé
        void popSaison_EvGrilleSaison(object sender, EventArgsSaison e)
        {
            // An empty number means the advanced search entry was chosen, so the search form opens
            // instead of a read; a real season from the popup is read with Sauve false, which
            // leaves the recent list unchanged.
            if (e.GrilleSaison.No_Saison == "")
            {
                Type MyType = Type.GetType(_BaseModifier);
                ManagingParent MyBox = (ManagingParent)Activator.CreateInstance(MyType);
                MyBox.Owner = this.FindForm();
                MyBox.OnSelect += new ManagingParent.SelectEventHandler(myBox_OnSelect);
                MyBox.ShowOwned();
            }
            else _Lecture(e.GrilleSaison.No_Saison, false);
            // Ferme le PopUp
            ((Form)sender).Close();                
        }

        // Si on a fait une recherche avancé, "la ligne doit être reccupérer"
        void myBox_OnSelect(object source, BrowseEventDataArgs e)
        {
            // The selected field is cast to the season number and read with Sauve true, so the
            // chosen label joins the recent list.
            string tmpSaison = (string)e.ChampDeSelection;
            _Lecture(tmpSaison, true);
        }

        // Lance une lecture d'une saison spécial par son numéro d'identification
        private void _Lecture(string No_Saison, bool Sauve)
        {
            // Single quotes are doubled because the number goes inside a quoted SQL literal, and
            // null becomes an empty string; for example O'x becomes O''x.
            string tmpNoSaison = (No_Saison ?? "").Replace("'", "''");
            SQLReader reader = new SQLReader(string.Format("SELECT no_saison, libelle FROM saison WHERE no_saison = '{0}'", tmpNoSaison));
            reader.DatasTraitment += new SQLReader.DataTraitmentEventHandler(readerSaison_DatasTraitment);
            reader.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(readerSaison_TraitmentComplete);
            // Sauve goes with the read; readerSaison_TraitmentComplete takes a bool from
            // ContextDatas[0] to decide whether to save.
            reader.BeginExecute(FindForm(), Sauve);
        }

        // Quand la saison à était reccupèré.
        void readerSaison_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                // Nothing is selected on error, so GrilleSaison keeps its previous value and
                // EvChangement is not raised.
                _Selection((GrilleSaison)Source.ContextReturnDatas[0], (bool)Source.ContextDatas[0]);
            }
        }

        // Traitement faisant la gestion des récantes et déclenchant l'événement.
        private void _Selection(GrilleSaison GrilleSaison, bool Sauve)
        {
            _GrilleSaison = GrilleSaison;


            string tmpLibelle = GrilleSaison.Libelle;
            // si l'événement vient de la recherche toute catégorie
            // Alors on enregistre pour les recants.
            if (Sauve)
            {
                string tmpxmlNiveaux = (string)Parametre.CurrentUser.ConfortParams.GetParam("GrilleSaison", "ListRecante", "");
                List<string> tmpListRecante = null;
                if (tmpxmlNiveaux != "")
                {
                    tmpListRecante = ListRecante.LoadFromXML(tmpxmlNiveaux).Liste;
                }
                else
                {
                    tmpListRecante = new List<string>();
                }
                // Labels are stored lowercase, matching the lowercased IN list built on click.
                tmpLibelle = tmpLibelle.ToLower();
                // A label already in the list keeps its position; only a new one is inserted at
                // the front.
                if (tmpListRecante.IndexOf(tmpLibelle) < 0)
                {
                    tmpListRecante.Insert(0, tmpLibelle);
                }
                // With five saved labels and one inserted, the list holds six, so index 5 is
                // removed and five remain.
                for (int i = 0; i < tmpListRecante.Count; i++)
                {
                    if (i >= _MaxRecant)
                    {
                        tmpListRecante.RemoveAt(i);
                    }
                }
                ListRecante tmpListRecantes = new ListRecante();
                tmpListRecantes.Liste = tmpListRecante;
                // The list is serialized and written back under the same group and key it was read
                // from.
                Parametre.CurrentUser.ConfortParams.SetParam("GrilleSaison", "ListRecante", tmpListRecantes.ToXml());
            }
            // tous les autres cas.
            if (EvChangement != null)
            {
                // Raised for selections from both the popup and the advanced search, whether or
                // not the recent list was saved.
                EvChangement(this, EventArgs.Empty);
            }
        }

        // Reccupère la saison par le No
        void readerSaison_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            // If no row matches, the returned season keeps an empty number and label; if several
            // rows match, the last one wins.
            GrilleSaison tmpSaison = new GrilleSaison();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                tmpSaison.No_Saison = SqlDataResult.DataReader.GetString(0);
                tmpSaison.Libelle = SqlDataResult.DataReader.GetString(1);

            }

            // Wrapped in a one-element array; readerSaison_TraitmentComplete takes element 0 as
            // the selected season.
            Reader.ContextReturnData = new object[] { tmpSaison };
        }

        /// <summary>
        /// Hooks the control's own Click to vButtonTree_Click, which starts the whole flow.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Click += new System.EventHandler(this.vButtonTree_Click);
            this.ResumeLayout(false);
        }
    }
}
