using System;
using System.Drawing;
using System.Windows.Forms;
using Browse;
using Listes;
using LoadResources;
using MelnoBex;
using ObnoTor;
using TelleLio.Lieur;

namespace Mouvements
{
    /// <summary>
    /// Une ligne de réception (ligmvt) en consultation : son entête (numéro, libellé, date, magasin,
    /// fournisseur), le modèle reçu et ses quantités par taille (detmvt), comme l'onglet Réceptions de
    /// la fiche stock. Ouverte par « Voir cette reception » des listes de réceptions (005 LieurMouvements).
    /// </summary>
    public class LignesReception : VForm, ILigneMouvement
    {
        private Browse.Browse browseLigne;

        public LignesReception()
        {
            Text = LoadPack.Translate("Ligne de réception");
            ClientSize = new Size(720, 160);
            browseLigne = new Browse.Browse();
            browseLigne.Name = "browseLigne";
            browseLigne.Dock = DockStyle.Fill;
            browseLigne.SqlAddTable = "entmvt AS e LEFT JOIN ligmvt AS l ON (l.no_entmvt = e.no_entmvt) LEFT JOIN detmvt AS d ON (d.no_ligmvt = l.no_ligmvt) " +
                "LEFT JOIN article AS a ON (a.no_article = d.no_article) LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) " +
                "LEFT JOIN magasin AS mag ON (mag.no_magasin = e.no_magasin) LEFT JOIN fournisseur AS f ON (f.no_fournisseur = e.no_fournisseur) " +
                "LEFT JOIN critmod AS c ON (c.no_critmod = l.no_critmod) LEFT JOIN modele AS m ON (m.no_modele = c.no_modele)";
            browseLigne.SqlChampDeReference = "l.no_ligmvt";
            browseLigne.AjouteColonne("e.code_ent", "Entête", 60, ColumnCasing.Normal);
            browseLigne.AjouteColonne("e.libelle", "Libellé", 140, ColumnCasing.Normal);
            browseLigne.AjouteColonne("e.date_ent", "Date", 80, ColumnCasing.Date);
            browseLigne.AjouteColonne("mag.nom", "Magasin", 100, ColumnCasing.Normal);
            browseLigne.AjouteColonne("f.nom", "Fournisseur", 100, ColumnCasing.Normal);
            browseLigne.AjouteColonne("m.code_modele", "Modèle", 70, ColumnCasing.Normal);
            browseLigne.AjouteColonne("c.libelle", "Critère", 70, ColumnCasing.Normal);
            browseLigne.AjouteColonne("l.code_ligne", "Ligne", 50, ColumnCasing.Normal);
            browseLigne.AjouteColonne("d.qt_liv", "Total", 50, ColumnCasing.Normal).AutoTotal = true;
            // Les tailles de la grille du modèle en colonnes, la quantité reçue de chacune
            browseLigne.AutoGT = true;
            browseLigne.CreeGT = true;
            browseLigne.SqlChampGT = "lt.libelle";
            browseLigne.SqlChampDonneeGT = "d.qt_liv";
            browseLigne.SqlNoGT = "lt.no_grille_taille";
            browseLigne.SqlOrderGT = "lt.ordre";
            browseLigne.SqlPosGT = "lt.ordre";
            browseLigne.SqlTableGT = "libtaille AS lt LEFT JOIN modele AS m ON (m.no_grille_taille = lt.no_grille_taille) LEFT JOIN critmod AS c ON (c.no_modele = m.no_modele)";

            VButton vFermer = new VButton();
            vFermer.Text = LoadPack.Translate("&Fermer");
            vFermer.Dock = DockStyle.Right;
            vFermer.Click += delegate { Close(); };
            Panel boutons = new Panel();
            boutons.Dock = DockStyle.Bottom;
            boutons.Height = 28;
            boutons.Controls.Add(vFermer);
            Controls.Add(browseLigne);
            Controls.Add(boutons);
            CancelButton = vFermer;
        }

        /// <summary>
        /// Montre la ligne NoLig, du magasin NoMag seulement s'il n'est pas "0" (tous les magasins).
        /// </summary>
        public void LoadMvt(string NoLig, string NoMag, Form Parent)
        {
            long Ligne = Convert.ToInt64(NoLig);
            browseLigne.SqlWhereGT = "c.no_critmod = (SELECT no_critmod FROM ligmvt WHERE no_ligmvt = " + Ligne + ")";
            browseLigne.SqlAddWhere = "l.no_ligmvt = " + Ligne + (string.IsNullOrEmpty(NoMag) || NoMag == "0" ? "" : " AND e.no_magasin = " + Convert.ToInt64(NoMag));
            // La liste se lit à son chargement
            ShowOwned(Parent);
        }
    }
}
