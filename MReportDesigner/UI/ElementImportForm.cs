/*
 * Reads an element file written by ElementExportForm, rebuilds each element from its XML
 * definition, lists them, and saves them to mr_element on Import. Lit fills _Elements, which both
 * the list and Instructions read. Importe builds the writes with Instructions and sends them
 * through ElementsModif.Envoi in a background Traitment, then closes the form only if no error
 * occurred.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using DesignProgress;
using LienSGBDM;
using Listes;
using LoadResources;
using ManagedReports.Elements;
using MelnoBex;
using ObnoTor;
using RepGestionBase.Replication;

namespace MReportDesigner.UI
{
	/// <summary>
	/// Importation des éléments d'édition d'un fichier d'ElementExportForm : le fichier lu, ses
	/// éléments sont listés, puis écrits dans mr_element, en remplaçant ceux de même UID.
	/// </summary>
	public class ElementImportForm : VForm
	{
		private BrowseMem<EMElement> browseElements;
		private BColumnHeader bNom;
		private BColumnHeader bSorte;
		private readonly List<EMElement> _Elements = new List<EMElement>();

		public ElementImportForm()
		{
			browseElements = new BrowseMem<EMElement>();
			bNom = new BColumnHeader();
			bSorte = new BColumnHeader();
			SuspendLayout();
			bNom.Text = "Elément";
			bNom.Width = 260;
			bSorte.Text = "Sorte";
			bSorte.Width = 120;
			browseElements.Columns.Add(bNom);
			browseElements.Columns.Add(bSorte);
			browseElements.Dock = DockStyle.Fill;
			browseElements.Name = "browseElements";
			// Called for each element when the list is built; the type column follows the object's
			// class rather than re-reading the file attribute.
			browseElements.AppelLigneParLigne += (Liste, Element, Ligne) =>
			{
				Ligne.data[bNom.Index].donnee = Element.Name.ToString();
				Ligne.data[bSorte.Index].donnee = Element is EMSQLElement ? LoadPack.Translate("Brique élémentaire") : LoadPack.Translate("Calcul d'édition");
			};
			VPanel vPanelBas = ElementExportForm.PanneauBas(this, "&Importer", delegate { Importe(); });
			MelnoBex.Templates.VButtonTemplate vButtonOuvrir = ElementExportForm.Bouton(MelnoBex.Templates.VButtonTemplateType.Select, "&Ouvrir...", 5, vButtonOuvrir_Click);
			vButtonOuvrir.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			vPanelBas.Controls.Add(vButtonOuvrir);
			Controls.Add(browseElements);
			Controls.Add(vPanelBas);
			ClientSize = new System.Drawing.Size(480, 320);
			Name = "ElementImportForm";
			Text = LoadPack.Translate("Importation des éléments d'édition");
			ResumeLayout(false);
		}

		/// <summary>
		/// Eléments lus dans le fichier
		/// </summary>
		public List<EMElement> Elements
		{
			get { return _Elements; }
		}

		private void vButtonOuvrir_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog Dialogue = new OpenFileDialog())
			{
				Dialogue.Filter = LoadPack.Translate("Eléments d'édition") + " (*.xml)|*.xml";
				if (Dialogue.ShowDialog(this) == DialogResult.OK)
					Lit(Dialogue.FileName);
			}
		}

		/// <summary>
		/// Lit les éléments du fichier et les liste
		/// </summary>
		public void Lit(string Fichier)
		{
			// Clearing first makes each opened file replace the previous one instead of adding to
			// it.
			_Elements.Clear();
			XmlDocument Document = new XmlDocument();
			Document.Load(Fichier);
			foreach (XmlElement Noeud in Document.DocumentElement.GetElementsByTagName(ElementExportForm.Noeud))
			{
				// Only the SQLElement value gives an EMSQLElement; every other number gives an
				// EMOperationElement. A missing or non-numeric attribute makes Convert.ToInt32
				// throw, which leaves the elements read so far in _Elements without refreshing the
				// list.
				if (Convert.ToInt32(Noeud.GetAttribute(ElementExportForm.Sorte)) == (int)EMElement.ElementType.SQLElement)
					_Elements.Add(EMSQLElement.FromXml(Noeud.InnerText));
				else
					_Elements.Add(EMOperationElement.FromXml(Noeud.InnerText));
			}
			browseElements.Liste = _Elements;
			browseElements.GeneListeNonThread();
		}

		/// <summary>
		/// Ecrit les éléments lus dans mr_element puis ferme la fenêtre
		/// </summary>
		private void Importe()
		{
			Traitment Ecriture = new Traitment(LoadPack.Translate("Importation des éléments d'édition..."));
			Ecriture.TraitmentProc += delegate(Traitment Source, TemplateObjet.ProgressStats Stats)
			{
				// Instructions runs before Envoi, so every UID lookup sees the table as it was
				// before this import writes anything; two elements in the file with the same UID
				// both get the same number, or both get none.
				ElementsModif.Envoi(Source, Instructions(Source));
			};
			Ecriture.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
			{
				// On error the form stays open with its elements still loaded, so Import can be
				// pressed again.
				if (Error == null) Close();
			};
			Ecriture.BeginExecute(this);
		}

		/// <summary>
		/// Une écriture par élément lu : mise à jour de l'élément de même UID, insertion sinon
		/// </summary>
		public Instructions Instructions(TemplateObjet.ProgressTraitment Source)
		{
			Instructions Retour = new Instructions();
			// One connection serves every lookup; the finally block hands it back through Delock
			// even if a query throws.
			IDbConnection Connexion = SGBDM.ListeConnexions.GetConnection(Source);
			try
			{
				foreach (EMElement Element in _Elements)
					using (IDbCommand Commande = Connexion.CreateCommand())
					{
						Commande.CommandText = "SELECT no_mr_element FROM mr_element WHERE uid = @uid";
						IDbDataParameter p = Commande.CreateParameter();
						p.ParameterName = "@uid";
						p.Value = Element.UID;
						Commande.Parameters.Add(p);
						object No = Commande.ExecuteScalar();
						// A null or DBNull result, meaning no row has this UID, is passed to
						// Enregistrement as an empty number.
						InstructionIU Ecriture = ElementsModif.Enregistrement(Element, No == null || No is DBNull ? "" : Convert.ToString(No));
						// L'élément supprimé (mis en quarantaine) depuis l'exportation revient
						Ecriture.Fields.Add(new Field("quarantaine", (int)DalvaFen.TypeQuarantaine.DeQuarantaine));
						Retour.Add(Ecriture);
					}
			}
			finally
			{
				SGBDM.ListeConnexions.Delock(Connexion);
			}
			return Retour;
		}
	}
}
