using System;
using System.Windows.Forms;
using IOLicence;
using Browse;
using PlugIns;

namespace GestionVte.Lot
{
	internal sealed partial class GestionLot : Templates.ManagingWindow
    {
        public GestionLot()
		{
			InitializeComponent();

            imageList1.Images.Add(LoadResources.LoadPack.Images("EnAttente"));
            imageList1.Images.Add(LoadResources.LoadPack.Images("MiseJourErr"));
            imageList1.Images.Add(LoadResources.LoadPack.Images("MiseJourOK"));

            bLibelle.InfoToolTip = LoadResources.LoadPack.Translate("?IMG<MiseJourOK> lots terminés\n?IMG<MiseJourErr> Lots indisponibles pour le moment");

            browse.procGT = IconMaj;

            this.EvPlugIn += ModificationMassif_EvPlugIn;
        }

        /// <summary>
        /// Evenement A l'initialisation des plugins
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModificationMassif_EvPlugIn(object sender, System.EventArgs e)
        {
            if (ParamPlug != null)
            {
                // Index 0 must cast to PluginSelectList.TypeParam and index 1 holds the parameter
                // itself. Other types are ignored, so _FilterComponent stays null.
                object[] Param = (object[])ParamPlug; // 0 : un entier indiquant le type de paramètre 
                // 1 : le paramètre en lui même
                if ((PluginSelectList.TypeParam)Param[0] == PluginSelectList.TypeParam.FilterComponent)
                {
                    _FilterComponent = (Filters.FilterComponent)Param[1];
                }
            }
        }

        /// <summary>
        /// Evenement sur le remplissage de la ligne avec récupération de la colonne substituée maj
        /// </summary>
        /// <param name="Reader"></param>
        /// <param name="l"></param>
        /// <param name="TmpTableColAdd"></param>
        /// <param name="items"></param>
        /// <param name="Item"></param>
        private void IconMaj(System.Data.IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, Listes.BListViewItemCollection items, Listes.BListViewItem Item)
        {
            // The styling works on the last item of the collection, so it relies on the row for
            // the current reader record having just been appended.
            Listes.BListViewItem Line = items[items.Count - 1];

            // The ordinal of the added maj column is looked up once and cached for every later
            // row. A change in column order would therefore need _Pos reset to -1.
            if (_Pos == -1)
                _Pos = Reader.GetOrdinal("maj");
            int MajValue = Reader.GetInt32(_Pos);

            // Rows whose first cell already has style 1 are left as they are. Otherwise maj -1
            // gives style 3, maj 2 gives style 4, and any other value gives style 2. These are
            // indexes into StyleCase, so reordering the styles in the designer changes which icon
            // each state shows.
            if (Line.data[0].Apparence != 1 )
            {
                switch (MajValue)
                {
                    case -1:
                        Line.data[0].Apparence = 3;                 
                        break;
                    case 2:
                        Line.data[0].Apparence = 4;
                        break;
                    default:
                        Line.data[0].Apparence = 2;
                        break;
                }
            }
        }

        private void browse_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (browse.SelectValide())
            {
                // Custom data 0 holds maj, since it is the column added through SqlAddColSelect.
                // Delete is enabled only for maj 2. Values -1, 0 and 1 disable it, and any other
                // value leaves the button's state unchanged.
                int Maj = Convert.ToInt32(browse.GetCustomData(0));
                switch (Maj)
                {
                    case -1:
                    case 0:
                    case 1:
                        // on n'a pas le droit de toucher à l'élément
                        vButtonDelete.Enabled = false;
                        break;

                    case 2:
                        vButtonDelete.Enabled = true;
                        break;
                }                
            }
            else
            {
                vButtonDelete.Enabled = false;
            }
        }

        private void reActivation1_EvCanModif(Listes.ListeAvecBouton Source, Listes.ListeAvecBouton.EventCanModifEventArgs Args)
        {
            Browse.Browse ListeBrowse = (Browse.Browse)Source;

            int Maj = Convert.ToInt32(ListeBrowse.GetCustomData(Args.Ligne, 0));
            // Only maj -1 refuses modification. Every other value keeps the CanModify value the
            // args arrived with.
            switch (Maj)
            {
                // on n'a pas le droit de toucher à l'élément
                case -1:
                    Args.CanModify = false;
                    break;

                // on autorise la modification
                case 2:
                    break;
            }
        }

        /// <summary>
        /// Evenement de construction dans la liste
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void browse_EventCreation(object sender, Listes.BrowseEventDataArgs e)
        {
            // On encapsule le FilterComponent pour la fiche
            e.BrowseContext = new object[] { _FilterComponent };
        }
    }
}
