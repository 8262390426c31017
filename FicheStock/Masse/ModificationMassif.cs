/*
 * Lists model criteria (model code, label, criterion, collection, season) and writes a chosen
 * collection and/or season onto the models behind the listed rows. When the form is opened from a
 * model selection, the plug-in parameter can carry a filter, which the list takes on; the list
 * itself is generated on Load. Apply copies the row references on the UI thread. A background
 * treatment then loads each model from its criterion, sets the values on all of that model's
 * criteria and saves it. The list is regenerated only when the treatment ends without error.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DesignProgress;
using Filters;
using LoadResources;
using MelnoBex.Templates;
using norteRo.Metier.Mouvement;
using ObnoTor;
using TemplateObjet;

namespace FicheStock.Masse
{
    /// <summary>
    /// Modification massive des modèles : les modèles (critères) de la sélection, ou de la liste
    /// filtrée, reçoivent la collection et/ou la saison choisies.
    /// </summary>
    public class ModificationMassif : VForm
    {
        public ModificationMassif()
        {
            InitializeComponent();
            EvPlugIn += ModificationMassif_EvPlugIn;
            Load += delegate { browse1.GeneListe(); };
        }

        /// <summary>
        /// Lancée d'une sélection de modèles, la liste prend son filtre
        /// </summary>
        private void ModificationMassif_EvPlugIn(object sender, EventArgs e)
        {
            object[] data = ParamPlug as object[];
            // The filter is taken only from the second element of an object array; any other
            // parameter shape leaves the list unfiltered.
            if (data != null && data.Length > 1 && data[1] is FilterComponent)
            {
                browse1.SauveFiltre = false;
                browse1.SetFilters(((FilterComponent)data[1]).XMLFilter);
            }
        }

        private void vAppliquer_Click(object sender, EventArgs e)
        {
            // Nothing to apply when both pickers are empty.
            if (vCollection.Choix == string.Empty && vSaison.Choix == string.Empty) return;
            List<string> Critmods = new List<string>();
            // References are copied here, before the background treatment starts, so the loop
            // works from a fixed list even if the grid is regenerated.
            for (int i = 0; i < browse1.Items.Count; i++)
                Critmods.Add(Convert.ToString(browse1.GetChampDeReference(i)));
            long No_Collection, No_Saison;
            // An empty or non-numeric choice parses to 0, which the loop reads as "leave
            // unchanged". For example, collection "12" with an empty season sets only the
            // collection.
            long.TryParse(vCollection.Choix, out No_Collection);
            long.TryParse(vSaison.Choix, out No_Saison);
            string CollectionLib = vCollection.Text, SaisonLib = vSaison.Text;
            Traitment Modification = new Traitment(LoadPack.Translate("Modification des modèles..."));
            Modification.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                foreach (string No_Critmod in Critmods)
                {
                    MetierModele Modele = MetierModele.LoadFromCritMod(new LienSGBDM.ContexteFrontEnd(Source), No_Critmod, new List<RepMetier.PluginMetier>());
                    // Every criterion of the loaded model receives the values, not only the listed
                    // one. Two listed rows of the same model therefore load and save that model
                    // twice.
                    foreach (MetierModele.CritMod CritMod in Modele.GetCritMods())
                    {
                        if (No_Collection != 0) Modele.SetCritModCollection(CritMod.MagicCritMod, No_Collection, CollectionLib);
                        if (No_Saison != 0) Modele.SetCritModSaison(CritMod.MagicCritMod, No_Saison, SaisonLib);
                    }
                    Modele.Sauvegarde(new LienSGBDM.ContexteFrontEnd(Source));
                }
            };
            Modification.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // Regenerating shows the new collection and season; after an error the list is
                // left as it was.
                if (Error == null) browse1.GeneListe();
            };
            Modification.BeginExecute(this);
        }

        #region Code généré par le Concepteur

        private Browse.Browse browse1;
        private Browse.BrowseColumnHeader bCode;
        private Browse.BrowseColumnHeader bLibelle;
        private Browse.BrowseColumnHeader bColoris;
        private Browse.BrowseColumnHeader bCollection;
        private Browse.BrowseColumnHeader bSaison;
        private Label vLabelCollection;
        private AvTextBox.AvRechFile vCollection;
        private Label vLabelSaison;
        private AvTextBox.AvRechFile vSaison;
        private VButtonTemplate vAppliquer;
        private VButtonTemplate vFermer;

        private Browse.BrowseColumnHeader Colonne(string Texte, string ChampSQL, int Largeur)
        {
            Browse.BrowseColumnHeader c = new Browse.BrowseColumnHeader();
            c.Text = Texte;
            c.ChampSQL = ChampSQL;
            c.Width = Largeur;
            c.ListView = browse1;
            return c;
        }

        private void InitializeComponent()
        {
            browse1 = new Browse.Browse();
            vLabelCollection = new Label();
            vCollection = new AvTextBox.AvRechFile();
            vLabelSaison = new Label();
            vSaison = new AvTextBox.AvRechFile();
            vAppliquer = new VButtonTemplate();
            vFermer = new VButtonTemplate();
            SuspendLayout();
            bCode = Colonne("Code", "m.code_modele", 100);
            bLibelle = Colonne("Libellé", "m.libelle", 200);
            bColoris = Colonne("Critère", "c.libelle", 120);
            bCollection = Colonne("Collection", "col.libelle", 110);
            bSaison = Colonne("Saison", "s.libelle", 90);
            browse1.Columns.AddRange(new Listes.BColumnHeader[] { bCode, bLibelle, bColoris, bCollection, bSaison });
            browse1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            browse1.Location = new System.Drawing.Point(12, 12);
            browse1.Size = new System.Drawing.Size(640, 300);
            browse1.Name = "browse1";
            browse1.ActiveLecture = false;
            browse1.SqlAddTable = "critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) LEFT JOIN collection AS col ON (col.no_collection = c.no_collection)" +
                " LEFT JOIN saison AS s ON (s.no_saison = c.no_saison)";
            browse1.SqlAddOrder = "m.code_modele, c.libelle";
            browse1.SqlChampDeReference = "c.no_critmod";
            vLabelCollection.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            vLabelCollection.Location = new System.Drawing.Point(12, 325);
            vLabelCollection.Size = new System.Drawing.Size(80, 20);
            vLabelCollection.Text = "Collection :";
            vCollection.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            vCollection.Location = new System.Drawing.Point(95, 322);
            vCollection.Size = new System.Drawing.Size(200, 20);
            vCollection.TableToUse = AvTextBox.AvRechFile.table.Collection;
            vCollection.Name = "vCollection";
            vLabelSaison.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            vLabelSaison.Location = new System.Drawing.Point(310, 325);
            vLabelSaison.Size = new System.Drawing.Size(60, 20);
            vLabelSaison.Text = "Saison :";
            vSaison.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            vSaison.Location = new System.Drawing.Point(375, 322);
            vSaison.Size = new System.Drawing.Size(200, 20);
            vSaison.TableToUse = AvTextBox.AvRechFile.table.Saison;
            vSaison.Name = "vSaison";
            vAppliquer.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vAppliquer.Location = new System.Drawing.Point(496, 355);
            vAppliquer.Size = new System.Drawing.Size(75, 23);
            vAppliquer.Text = "&Appliquer";
            vAppliquer.Click += new EventHandler(vAppliquer_Click);
            vFermer.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vFermer.ButtonTemplate = VButtonTemplateType.Close;
            vFermer.Location = new System.Drawing.Point(577, 355);
            vFermer.Size = new System.Drawing.Size(75, 23);
            vFermer.Text = "&Fermer";
            vFermer.Click += delegate { Close(); };
            CancelButton = vFermer;
            ClientSize = new System.Drawing.Size(664, 390);
            Controls.Add(browse1);
            Controls.Add(vLabelCollection);
            Controls.Add(vCollection);
            Controls.Add(vLabelSaison);
            Controls.Add(vSaison);
            Controls.Add(vAppliquer);
            Controls.Add(vFermer);
            Name = "ModificationMassif";
            Text = "Modification massive des modèles";
            ResumeLayout(false);
        }

        #endregion
    }
}
