using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Browse;
using Listes;
using LoadResources;
using MelnoBex;
using ObnoTor;
using PlugIns;

namespace SelectionUniversel.SelectionAction
{
    /// <summary>
    /// Travaux sur une liste : la liste filtrée (le filtre de la liste, ou importé par
    /// ImporteXMLFilter) est confiée au travail choisi parmi ceux que les plug-ins déclarent pour ce
    /// genre de liste (PluginSelectModele, PluginSelectClient), lancé avec TypeParam.Execute (une liste : FiltreBase) et le filtre.
    /// </summary>
    public abstract class ListeAction : VForm, PluginSelectList.ISAction
    {
        protected Browse.Browse browseListe;
        private VComboBox vComboBoxTravaux;

        protected ListeAction(string Titre, string Table, string Reference)
        {
            Text = Titre;
            ClientSize = new Size(640, 440);
            browseListe = new Browse.Browse();
            browseListe.SqlAddTable = Table;
            browseListe.SqlChampDeReference = Reference;
            browseListe.Dock = DockStyle.Fill;

            FlowLayoutPanel vPanelTravail = new FlowLayoutPanel();
            vPanelTravail.Dock = DockStyle.Bottom;
            vPanelTravail.Height = 34;
            VLabel label = new VLabel();
            label.Text = LoadPack.Translate("Travail");
            label.AutoSize = true;
            label.Margin = new Padding(6, 8, 0, 0);
            vComboBoxTravaux = new VComboBox();
            vComboBoxTravaux.DropDownStyle = ComboBoxStyle.DropDownList;
            vComboBoxTravaux.Width = 320;
            VButton vExecuter = new VButton();
            vExecuter.Text = LoadPack.Translate("&Exécuter");
            vExecuter.Click += delegate { Executer(); };
            // Les filtres de la liste, édités comme ceux des autres listes (030 DefinePlan, 077 Alertes)
            ExtractionWindow.FiltreBouton vButtonFiltre = new ExtractionWindow.FiltreBouton();
            vButtonFiltre.ButtonType = ExtractionWindow.FiltreBouton.FilterButtonType.Standard;
            vButtonFiltre.FilterComponent = browseListe.CurrentFilter;
            vButtonFiltre.SelectedFilter += delegate { browseListe.UpdateForFilter(); };
            vPanelTravail.Controls.AddRange(new Control[] { vButtonFiltre, label, vComboBoxTravaux, vExecuter });
            Controls.Add(browseListe);
            Controls.Add(vPanelTravail);
            Shown += delegate { browseListe.GeneListe(); };
        }

        /// <summary>Le genre de liste dont les travaux sont proposés.</summary>
        protected abstract PluginSelectList.TypeParam TypeListe { get; }

        public override void RunPlug(PluginEntry Options, object Param)
        {
            // Les travaux déclarés pour ce genre de liste, que la licence et les droits permettent
            PluginManager Manager = Options != null && Options.ParentPlugin != null && Options.ParentPlugin.Manager != null ? Options.ParentPlugin.Manager : PluginManager.DefaultManager;
            foreach (PluginEntry Entree in Manager.GetAllEntries())
                if (Entree is PluginSelectList && ((PluginSelectList)Entree).TypeDonnees == TypeListe
                    && Entree.Control(Manager.Licence, Manager.Rights))
                    vComboBoxTravaux.Items.Add(new Travail(Entree));
            if (vComboBoxTravaux.Items.Count > 0)
                vComboBoxTravaux.SelectedIndex = 0;
            base.RunPlug(Options, Param);
        }

        public void ImporteXMLFilter(string XMLFilter)
        {
            browseListe.SetFilters(XMLFilter);
            browseListe.UpdateForFilter();
        }

        private void Executer()
        {
            Travail Choisi = vComboBoxTravaux.SelectedItem as Travail;
            if (Choisi == null)
                return;
            // Une liste (la fiche clients) prend le filtre pour filtre de base, un travail s'exécute sur lui
            PluginSelectList.TypeParam Forme = typeof(Templates.ManagingParent).IsAssignableFrom(Choisi.Entree.CallEntry) ? PluginSelectList.TypeParam.FiltreBase : PluginSelectList.TypeParam.Execute;
            Choisi.Entree.Launch(new object[] { Forme, browseListe.CurrentFilter });
        }

        private class Travail
        {
            public readonly PluginEntry Entree;

            public Travail(PluginEntry Entree)
            {
                this.Entree = Entree;
            }

            public override string ToString()
            {
                string[] Niveaux = Entree.Name.Split('|');
                return Niveaux[Niveaux.Length - 1].Replace("&", "");
            }
        }
    }

    /// <summary>Travaux sur listes ou filtres de modèles.</summary>
    public class ModeleAction : ListeAction
    {
        public ModeleAction()
            : base(LoadPack.Translate("Travaux sur listes ou filtres de modèles"), "critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele)", "c.no_critmod")
        {
            browseListe.AjouteColonne("m.code_modele", "Modèle", 120, ColumnCasing.Normal);
            browseListe.AjouteColonne("m.libelle", "Libellé", 250, ColumnCasing.Normal);
            browseListe.AjouteColonne("c.libelle", "Coloris", 150, ColumnCasing.Normal);
        }

        protected override PluginSelectList.TypeParam TypeListe
        {
            get { return PluginSelectList.TypeParam.ListCrit; }
        }
    }

    /// <summary>Travaux sur listes ou filtres de clients.</summary>
    public class ClientAction : ListeAction
    {
        public ClientAction()
            : base(LoadPack.Translate("Travaux sur listes ou filtres de clients"), "membre AS m", "m.no_membre")
        {
            browseListe.AjouteColonne("m.nom", "Nom", 200, ColumnCasing.Normal);
            browseListe.AjouteColonne("m.prenom", "Prénom", 150, ColumnCasing.Normal);
            browseListe.AjouteColonne("m.ident", "Identifiant", 120, ColumnCasing.Normal);
        }

        protected override PluginSelectList.TypeParam TypeListe
        {
            get { return PluginSelectList.TypeParam.ListClient; }
        }
    }
}
