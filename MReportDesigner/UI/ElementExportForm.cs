/*
 * Lists the rows of mr_element and writes the chosen ones to an XML file that ElementImportForm
 * reads back. The browse loads each row's label, plus its XML definition and element type as
 * hidden custom data. Exporte writes each chosen row as an Element node under an ElementsEdition
 * root, with the type in the type attribute and the definition as text. PanneauBas and Bouton
 * build the bottom button bar that both forms share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Listes;
using LoadResources;
using ManagedReports.Elements;
using MelnoBex;
using ObnoTor;

namespace MReportDesigner.UI
{
	/// <summary>
	/// Exportation des éléments d'édition dans un fichier : les éléments choisis dans la liste. Le
	/// fichier porte la définition de chaque élément et sa
	/// sorte (type_element) ; ElementImportForm le relit.
	/// </summary>
	public class ElementExportForm : VForm
	{
		/// <summary>Racine et éléments du fichier d'exportation</summary>
		public const string Racine = "ElementsEdition", Noeud = "Element", Sorte = "type";

		private Browse.Browse browse;
		private Browse.BrowseColumnHeader bLibelle;
		private Browse.BrowseColumnHeader bSorte;

		public ElementExportForm()
		{
			browse = new Browse.Browse();
			bLibelle = new Browse.BrowseColumnHeader();
			bSorte = new Browse.BrowseColumnHeader();
			SuspendLayout();
			bLibelle.ChampSQL = "e.libelle";
			bLibelle.Text = "Elément";
			bLibelle.Width = 260;
			bLibelle.ListView = browse;
			bSorte.ChampSQL = "e.type_element";
			bSorte.Text = "Sorte";
			bSorte.Width = 120;
			bSorte.FormatChamp = ColumnCasing.ProcString;
			// A type equal to SQLElement shows as an elementary brick; any other value shows as an
			// edition calculation.
			bSorte.procStyle = (Params, Valeurs) => Convert.ToInt32(Valeurs[0]) == (int)EMElement.ElementType.SQLElement ? LoadPack.Translate("Brique élémentaire") : LoadPack.Translate("Calcul d'édition");
			browse.Columns.AddRange(new BColumnHeader[] { bLibelle, bSorte });
			browse.Dock = DockStyle.Fill;
			browse.MultiSelect = true;
			browse.Name = "browse";
			browse.SqlAddTable = "mr_element AS e";
			// These extra columns become per-row custom data in this order, so in Exporte
			// GetCustomData index 0 is xml_def and index 1 is type_element.
			browse.SqlAddColSelect = "e.xml_def, e.type_element";
			browse.SqlChampDeReference = "e.no_mr_element";
			browse.SqlAddOrder = "e.libelle";
			Controls.Add(browse);
			Controls.Add(PanneauBas(this, "&Exporter", vButtonExporter_Click));
			ClientSize = new System.Drawing.Size(480, 320);
			Name = "ElementExportForm";
			Text = LoadPack.Translate("Exportation des éléments d'édition");
			// The list is only queried once the form loads.
			Load += delegate { browse.GeneListe(); };
			ResumeLayout(false);
		}

		/// <summary>
		/// Bas des fenêtres de fichier d'éléments : le bouton de l'action et celui de fermeture
		/// </summary>
		internal static VPanel PanneauBas(Form Fenetre, string Action, EventHandler Clic)
		{
			VPanel Panneau = new VPanel();
			Panneau.Dock = DockStyle.Bottom;
			Panneau.Size = new System.Drawing.Size(480, 30);
			// The action button sits at x 290 and Close at x 385, both anchored top-right so they
			// stay at the right edge when the form widens; ElementImportForm adds its own Open
			// button at x 5 on the left.
			Panneau.Controls.Add(Bouton(MelnoBex.Templates.VButtonTemplateType.OK, Action, 290, Clic));
			Panneau.Controls.Add(Bouton(MelnoBex.Templates.VButtonTemplateType.Close, "&Fermer", 385, delegate { Fenetre.Close(); }));
			return Panneau;
		}

		internal static MelnoBex.Templates.VButtonTemplate Bouton(MelnoBex.Templates.VButtonTemplateType Type, string Texte, int X, EventHandler Clic)
		{
			MelnoBex.Templates.VButtonTemplate Bouton = new MelnoBex.Templates.VButtonTemplate();
			Bouton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			Bouton.ButtonTemplate = Type;
			Bouton.Location = new System.Drawing.Point(X, 3);
			Bouton.Size = new System.Drawing.Size(90, 23);
			Bouton.Text = Texte;
			Bouton.Click += Clic;
			return Bouton;
		}

		private void vButtonExporter_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog Dialogue = new SaveFileDialog())
			{
				Dialogue.Filter = LoadPack.Translate("Eléments d'édition") + " (*.xml)|*.xml";
				if (Dialogue.ShowDialog(this) == DialogResult.OK)
					Exporte(Dialogue.FileName);
			}
		}

		/// <summary>
		/// Ecrit dans le fichier les éléments choisis dans la liste ; rend leur nombre
		/// </summary>
		public int Exporte(string Fichier)
		{
			// With no row chosen, the file still gets an empty root element and 0 is returned.
			List<BListViewItem> Lignes = browse.GetMultiSelect();
			XmlWriterSettings Reglages = new XmlWriterSettings();
			Reglages.Indent = true;
			using (XmlWriter Ecrit = XmlWriter.Create(Fichier, Reglages))
			{
				Ecrit.WriteStartElement(Racine);
				foreach (BListViewItem Ligne in Lignes)
				{
					Ecrit.WriteStartElement(Noeud);
					Ecrit.WriteAttributeString(Sorte, Convert.ToString(browse.GetCustomData(Ligne, 1)));
					// WriteString escapes the definition's markup, so it is stored as text and the
					// reader gets it back whole through InnerText.
					Ecrit.WriteString(Convert.ToString(browse.GetCustomData(Ligne, 0)));
					Ecrit.WriteEndElement();
				}
				Ecrit.WriteEndElement();
			}
			return Lignes.Count;
		}
	}
}
