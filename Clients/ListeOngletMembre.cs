using System;
using System.Drawing;
using System.Windows.Forms;

using Browse;
using Listes;

namespace Clients
{
    /// <summary>
    /// Onglet ajouté à la liste et aux fiches clients : liste les lignes d'une table rattachées au client du contexte
    /// (toute sa famille depuis la liste ou la fiche client, le membre seul depuis sa fiche membre).
    /// </summary>
    public abstract class ListeOngletMembre : ObnoTor.FormFlottante.TabForm
    {
        protected Browse.Browse browse1;
        private readonly string _ChampMembre;

        /// <param name="Titre">titre de l'onglet</param>
        /// <param name="Table">tables de la requête (clause FROM)</param>
        /// <param name="ChampDeReference">champ de référence d'une ligne</param>
        /// <param name="ChampMembre">champ portant le numéro du membre</param>
        /// <param name="Colonnes">champ SQL, libellé et format (ColumnCasing) de chaque colonne, à la suite</param>
        protected ListeOngletMembre(string Titre, string Table, string ChampDeReference, string ChampMembre, params object[] Colonnes)
        {
            _ChampMembre = ChampMembre;
            this.SuspendLayout();
            this.browse1 = NouvelleListe("browseOnglet", Table, ChampDeReference, Colonnes);
            this.Controls.Add(this.browse1);
            this.Name = GetType().Name;
            this.Size = new Size(560, 160);
            this.Titre = Titre;
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Liste en lecture seule, vide tant qu'aucun contexte ne la remplit (SqlAddWhere "false"), aux colonnes données
        /// par champ SQL, libellé et format (ColumnCasing), à la suite
        /// </summary>
        internal static Browse.Browse NouvelleListe(string Nom, string Table, string ChampDeReference, params object[] Colonnes)
        {
            Browse.Browse Liste = new Browse.Browse();
            Liste.ActiveLecture = false;
            Liste.BCreer = null;
            Liste.BLien = null;
            Liste.BModifier = null;
            Liste.BSelect = null;
            Liste.BSupprimer = null;
            Liste.Dock = DockStyle.Fill;
            Liste.Name = Nom;
            Liste.SqlAddTable = Table;
            Liste.SqlChampDeReference = ChampDeReference;
            Liste.SqlAddWhere = "false";
            Liste.TailleHeader = 20;
            Liste.Tailleligne = 18;
            Liste.TailleSupHeader = 20;
            AjouteColonnes(Liste, Colonnes);
            return Liste;
        }

        /// <summary>
        /// Ajoute à une liste les colonnes données par champ SQL, libellé et format (ColumnCasing), à la suite
        /// </summary>
        internal static void AjouteColonnes(Browse.Browse Liste, params object[] Colonnes)
        {
            for (int i = 0; i + 2 < Colonnes.Length; i += 3)
            {
                BrowseColumnHeader Colonne = new BrowseColumnHeader();
                Colonne.ChampSQL = (string)Colonnes[i];
                Colonne.Text = (string)Colonnes[i + 1];
                Colonne.FormatChamp = (ColumnCasing)Colonnes[i + 2];
                Colonne.ListView = Liste;
                Colonne.Width = 100;
                Liste.Columns.Add(Colonne);
            }
        }

        public override void ContextControlChanged(Control ContextControl, bool IsVisible)
        {
            if (!IsVisible)
                return;
            string Reference = "";
            bool Famille = true;
            if (ContextControl is Browse.Browse)
            {
                if ((ContextControl as Browse.Browse).SelectValide())
                    Reference = Convert.ToString((ContextControl as Browse.Browse).ChampDeReference);
            }
            else if (ContextControl is ClientsModif)
                Reference = (ContextControl as ClientsModif).Reference;
            else if (ContextControl is MembreModif)
            {
                Reference = (ContextControl as MembreModif).Reference;
                Famille = false;
            }
            // Sans client enregistré la liste reste vide
            if (Reference == "")
                browse1.SqlAddWhere = "false";
            else if (Famille)
                browse1.SqlAddWhere = string.Format("{0} IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN (SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{1}'))", _ChampMembre, Reference.Replace("'", "''"));
            else
                browse1.SqlAddWhere = string.Format("{0} = '{1}'", _ChampMembre, Reference.Replace("'", "''"));
            browse1.GeneListe();
        }
    }
}
