using System;
using System.Windows.Forms;
using LoadResources;
using ObnoTor;
using RepGestionBase.Replication;

namespace Clients.Carte
{
    /// <summary>
    /// Saisie des modèles d'un type de carte (bouton Modèles de sa fiche) : le prix que fait la carte
    /// sur chaque article des modèles choisis, en pourcentage ou en fixe, par magasin (et par taille),
    /// avec l'outil de saisie des modèles de TelleLio ; les prix vont dans modelecarte.
    /// </summary>
    public class SaisieModeleCarte : VForm
    {
        private TelleLio.AvModele avModele;
        private MelnoBex.VButton vEnregistrer;

        /// <summary>
        /// Numéro du type de carte.
        /// </summary>
        public string No_Ent
        {
            get { return avModele.No_Ent; }
            set { avModele.No_Ent = value; }
        }

        public SaisieModeleCarte()
        {
            Text = LoadPack.Translate("Modèles du type de carte");
            Name = "SaisieModeleCarte";
            Size = new System.Drawing.Size(900, 600);

            vEnregistrer = new MelnoBex.VButton();
            vEnregistrer.Name = "vEnregistrer";
            vEnregistrer.Text = LoadPack.Translate("Enregistrer");
            vEnregistrer.Dock = DockStyle.Bottom;

            avModele = new TelleLio.AvModele();
            avModele.Name = "avModele";
            avModele.Dock = DockStyle.Fill;
            avModele.Table = "modelecarte";
            avModele.ChampsLien = "no_typecarte";
            avModele.PvRemise = "mc.pv";
            avModele.SqlAddTablePlus = "LEFT JOIN monnaies AS mo ON (mo.no_monnaies = mag.no_monnaies) LEFT JOIN modelecarte AS mc ON (mc.no_article = a.no_article AND mc.no_typecarte = '{1}')";
            avModele.BEnregistrement = vEnregistrer;
            avModele.AddField += avModele_AddField;

            Controls.Add(avModele);
            Controls.Add(vEnregistrer);
        }

        /// <summary>
        /// Le prix saisi de la ligne de l'article.
        /// </summary>
        private void avModele_AddField(object sender, TelleLio.AvModele.EventFieldArgs e)
        {
            e.Fields.Add(new Field("pv", Convert.ToDecimal(e.BListViewItem.data[avModele.PosColonneSaisie].Donnees[0])));
        }
    }
}
