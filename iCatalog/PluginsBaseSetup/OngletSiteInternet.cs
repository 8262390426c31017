/*
 * Shows, on a tab attached to a record window, which websites the current record is published on,
 * with each publication's description and published flag. The constructor builds a list over a
 * si_* publication table aliased s, left-joined to si_site for the site label; the small
 * subclasses only supply their table and the column holding the record number.
 * ContextControlChanged reads the current record's reference from whichever kind of context
 * control it gets, formats it into the stored condition and reloads the list. Critmod swaps the
 * simple equality for a subquery so a model lists every one of its variants.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Browse;
using Listes;

namespace iCatalog.PluginsBaseSetup
{
    /// <summary>
    /// Onglet ajouté par le plug-in aux fiches de la base de travail : la publication de la fiche
    /// sur chaque site Internet (table si_*), lue pour la fiche en contexte.
    /// </summary>
    public abstract class OngletSiteInternet : ObnoTor.FormFlottante.TabForm
    {
        protected Browse.Browse browse1;
        /// <summary>
        /// Format string whose {0} receives the quote-escaped reference; set once in the
        /// constructor and reused on every context change.
        /// </summary>
        private readonly string _Condition;

        /// <param name="Table">table des publications (si_*) sous l'alias s</param>
        /// <param name="Condition">condition sur la fiche, {0} étant son numéro</param>
        protected OngletSiteInternet(string Table, string Reference, string Condition)
        {
            _Condition = Condition;
            this.SuspendLayout();
            // The list's columns are the site label, the description and the published flag shown
            // as a Boolean; the third argument is the publication row's own key column, e.g.
            // s.no_si_categorie1 for Categorie1.
            this.browse1 = Clients.ListeOngletMembre.NouvelleListe("browseSiteInternet", Table + " AS s LEFT JOIN si_site AS site ON (site.no_si_site = s.no_si_site)", "s." + Reference,
                "site.libelle", "Site Internet", ColumnCasing.Normal,
                "s.description", "Description", ColumnCasing.Normal, "s.published <> 0", "Publié", ColumnCasing.Boolean);
            this.Controls.Add(this.browse1);
            // Taken from the runtime type, so each subclass tab gets its own name, e.g.
            // "Categorie1".
            this.Name = GetType().Name;
            this.Size = new Size(560, 160);
            this.Titre = "Site Internet";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Example: Table "si_marque" and Champ "no_marque" give key column no_si_marque and
        /// condition "s.no_marque = '{0}'".
        /// </summary>
        protected OngletSiteInternet(string Table, string Champ) : this(Table, "no_" + Table, "s." + Champ + " = '{0}'")
        {
        }

        public override void ContextControlChanged(Control ContextControl, bool IsVisible)
        {
            // A hidden tab runs no query; the list is only reloaded by a call made while the tab
            // is visible.
            if (!IsVisible)
                return;
            string Reference = "";
            if (ContextControl is Browse.Browse)
            {
                // A list context gives a reference only when SelectValide is true; otherwise
                // Reference stays "" and the false filter applies.
                if ((ContextControl as Browse.Browse).SelectValide())
                    Reference = Convert.ToString((ContextControl as Browse.Browse).ChampDeReference);
            }
            else if (ContextControl is TemplateRecord.RecordObjectControl)
                Reference = Convert.ToString((ContextControl as TemplateRecord.RecordObjectControl).GetActiveReference());
            // La fiche d'un modèle : le modèle ouvert
            else if (ContextControl is FicheStock.ParamModeleModif)
                Reference = Convert.ToString((ContextControl as FicheStock.ParamModeleModif).ParamPlug);
            // Sans fiche enregistrée la liste reste vide
            browse1.SqlAddWhere = Reference == "" ? "false" : string.Format(_Condition, Reference.Replace("'", "''"));
            // SqlAddWhere is replaced rather than appended on each call, so only the current
            // record filters the list; reference 42 on Marque gives s.no_marque = '42'.
            browse1.GeneListe();
        }
    }

    public class Categorie1 : OngletSiteInternet { public Categorie1() : base("si_categorie1", "no_categorie1") { } }
    public class Categorie2 : OngletSiteInternet { public Categorie2() : base("si_categorie2", "no_categorie2") { } }
    public class Categorie3 : OngletSiteInternet { public Categorie3() : base("si_categorie3", "no_categorie3") { } }
    public class Categorie4 : OngletSiteInternet { public Categorie4() : base("si_categorie4", "no_categorie4") { } }
    public class Niveau1 : OngletSiteInternet { public Niveau1() : base("si_niveau1", "no_niveau1") { } }
    public class Niveau2 : OngletSiteInternet { public Niveau2() : base("si_niveau2", "no_niveau2") { } }
    public class Niveau3 : OngletSiteInternet { public Niveau3() : base("si_niveau3", "no_niveau3") { } }
    public class Niveau4 : OngletSiteInternet { public Niveau4() : base("si_niveau4", "no_niveau4") { } }
    public class Magasin : OngletSiteInternet { public Magasin() : base("si_magasin", "no_magasin") { } }
    public class Marque : OngletSiteInternet { public Marque() : base("si_marque", "no_marque") { } }
    public class Rayon : OngletSiteInternet { public Rayon() : base("si_rayon", "no_rayon") { } }
    public class Famille : OngletSiteInternet { public Famille() : base("si_famille", "no_famille") { } }
    public class SousFamille : OngletSiteInternet { public SousFamille() : base("si_sous_famille", "no_sous_famille") { } }
    public class Theme : OngletSiteInternet { public Theme() : base("si_theme", "no_theme") { } }
    public class Modele : OngletSiteInternet { public Modele() : base("si_modele", "no_modele") { } }

    /// <summary>
    /// Publication des déclinaisons (critmod) du modèle en contexte
    /// </summary>
    public class Critmod : OngletSiteInternet
    {
        /// <summary>
        /// The key column is passed as is, and the condition matches every critmod whose no_modele
        /// is the context model's number.
        /// </summary>
        public Critmod() : base("si_critmod", "no_si_critmod", "s.no_critmod IN (SELECT c1.no_critmod FROM critmod AS c1 WHERE c1.no_modele = '{0}')") { }
    }
}
