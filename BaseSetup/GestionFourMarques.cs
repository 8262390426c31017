/*
 * Shows a tab with a one-column browse of linked records and a bottom panel holding a search box
 * and Add and Remove buttons. Derived classes supply the table, the key column, the search type
 * and the list of linked numbers. Once the tab is inserted into a form, it resolves its parent
 * record and rebuilds the list whenever that record's business object is initialised. Each rebuild
 * turns ListeNo into an SQL IN filter on the browse and regenerates it. The buttons call Add or
 * Remove and then rebuild.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Browse;
using Listes;
using LoadResources;
using ObnoTor.FormFlottante;
using TemplateRecord.Block;

namespace BaseSetup
{
    /// <summary>
    /// Onglet des liens fournisseurs / marques d'une fiche (table lienfourmarque) : la liste des
    /// éléments liés (Table() dont RefNo() est dans ListeNo()), une recherche (TypeRecherche())
    /// pour en ajouter un, et le retrait de l'élément sélectionné. Les liens sont tenus par l'objet
    /// métier de la fiche parente (_Parent) et écrits avec elle.
    /// </summary>
    public abstract class GestionFourMarques : TabForm
    {
        /// <summary>Fiche qui reçoit l'onglet</summary>
        protected object _Parent = null;

        private Browse.Browse browse;
        private AvTextBox.AvRechFile avRechFile;
        private Button vButtonAjouter;
        private Button vButtonRetirer;
        private Panel vPanelAjout;

        protected abstract string GetWindowsName();
        protected abstract string RefNo();
        protected abstract string Table();
        protected abstract string NameColonne();
        protected abstract AvTextBox.AvRechFile.table TypeRecherche();
        /// <summary>Numéros des éléments liés, null sans fiche parente adaptée</summary>
        protected abstract List<string> ListeNo();
        public abstract void Add(string No_Interne);
        public abstract void Remove(string No_Interne);

        /// <summary>
        /// Table, RefNo, NameColonne, TypeRecherche and GetWindowsName are called here, during base
        /// construction, so an override must return values that do not depend on fields the derived
        /// constructor has yet to set.
        /// </summary>
        protected GestionFourMarques()
        {
            browse = new Browse.Browse();
            avRechFile = new AvTextBox.AvRechFile();
            vButtonAjouter = new Button();
            vButtonRetirer = new Button();
            vPanelAjout = new Panel();
            SuspendLayout();

            BrowseColumnHeader Colonne = new BrowseColumnHeader();
            Colonne.ChampSQL = Table() + ".nom";
            Colonne.Text = NameColonne();
            Colonne.Width = 250;
            Colonne.FormatChamp = ColumnCasing.Upper;
            Colonne.ListView = browse;
            browse.Columns.AddRange(new BColumnHeader[] { Colonne });
            browse.Name = "browse";
            browse.SqlAddTable = Table();
            browse.SqlChampDeReference = Table() + "." + RefNo();
            // This filter matches no row, so the browse stays empty until Actualise supplies the
            // linked numbers.
            browse.SqlAddWhere = "1 = 0";
            browse.Dock = DockStyle.Fill;

            avRechFile.Name = "avRechFile";
            avRechFile.TableToUse = TypeRecherche();
            avRechFile.SetBounds(4, 6, 250, 21);
            vButtonAjouter.Name = "vButtonAjouter";
            vButtonAjouter.Text = LoadPack.Translate("Ajouter");
            vButtonAjouter.SetBounds(260, 5, 90, 23);
            vButtonAjouter.Click += new EventHandler(vButtonAjouter_Click);
            vButtonRetirer.Name = "vButtonRetirer";
            vButtonRetirer.Text = LoadPack.Translate("Retirer");
            vButtonRetirer.SetBounds(356, 5, 90, 23);
            vButtonRetirer.Click += new EventHandler(vButtonRetirer_Click);
            vPanelAjout.Controls.Add(avRechFile);
            vPanelAjout.Controls.Add(vButtonAjouter);
            vPanelAjout.Controls.Add(vButtonRetirer);
            vPanelAjout.Dock = DockStyle.Bottom;
            vPanelAjout.Height = 34;

            Controls.Add(browse);
            Controls.Add(vPanelAjout);
            Titre = GetWindowsName();
            ResumeLayout(false);
        }

        public override void OnPluginInserted(Form Form)
        {
            base.OnPluginInserted(Form);
            // La fenêtre d'une fiche la contient : la fiche est le parent
            _Parent = Form is IBrowseRecordFormTemplateContainer ? ((IBrowseRecordFormTemplateContainer)Form).GetContain() : Form;
            // Only a parent exposing IGetMetier triggers rebuilds, and the list is reread each
            // time its business object raises EvMetierInit.
            if (_Parent is IGetMetier)
                ((IGetMetier)_Parent).EvMetierInit += delegate(object sender, EventArgData e) { Actualise(); };
        }

        /// <summary>Relit la liste des éléments liés</summary>
        private void Actualise()
        {
            // Each number goes through Convert.ToInt64 before it enters the SQL, so only integers
            // reach the IN list and a non-numeric entry throws; for supplier numbers "12" and
            // "007" the filter becomes fournisseur.no_fournisseur IN (12,7).
            List<string> Liste = ListeNo();
            List<string> Nos = new List<string>();
            if (Liste != null)
                foreach (string No in Liste)
                    Nos.Add(Convert.ToInt64(No).ToString());
            // A null or empty list falls back to 1 = 0, since an empty IN () list is not valid
            // SQL.
            browse.SqlAddWhere = Nos.Count == 0 ? "1 = 0" : Table() + "." + RefNo() + " IN (" + string.Join(",", Nos.ToArray()) + ")";
            browse.GeneListe();
        }

        private void vButtonAjouter_Click(object sender, EventArgs e)
        {
            // ChoixNo 0 means nothing was chosen in the search box.
            if (avRechFile.ChoixNo == 0) return;
            string No = avRechFile.ChoixNo.ToString();
            List<string> Liste = ListeNo();
            // A null list means there is no suitable parent, and a number that is already linked
            // is not added twice; in both cases the search box is still reset.
            if (Liste != null && !Liste.Contains(No))
            {
                Add(No);
                Actualise();
            }
            avRechFile.ResetObject();
        }

        private void vButtonRetirer_Click(object sender, EventArgs e)
        {
            // Every selected row is removed before a single rebuild.
            foreach (string No in browse.GetSelectedNoInterne())
                Remove(No);
            Actualise();
        }
    }
}
