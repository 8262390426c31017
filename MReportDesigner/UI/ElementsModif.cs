using System;
using System.Data;
using System.Windows.Forms;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using ManagedReports.Elements;
using MelnoBex;
using RepClient;
using RepGestionBase;
using RepGestionBase.Replication;
using TemplateRecord;

namespace MReportDesigner.UI
{
	/// <summary>
	/// Fiche d'un élément d'édition (mr_element, définition dans xml_def) : nom, titre, légende et
	/// type de la donnée, puis la partie propre à chaque sorte d'élément. L'élément est lu dans la
	/// base et écrit par le service de réplication.
	/// </summary>
	public abstract class ElementsModif : RecordObjectControl
	{
		protected EMElement _Element = null;
		private VTextBox vTextBoxNom;
		private VTextBox vTextBoxTitre;
		private VTextBox vTextBoxLegende;
		private AvComboBoxEnum avEnumType;
		private int _Haut = 8;

		protected ElementsModif()
		{
			vTextBoxNom = (VTextBox)Ligne("Nom", new VTextBox());
			vTextBoxTitre = (VTextBox)Ligne("Titre", new VTextBox());
			vTextBoxLegende = (VTextBox)Ligne("Légende", new VTextBox());
			avEnumType = new AvComboBoxEnum();
			avEnumType.Enumeration = typeof(VReport.Constantes.ElementFieldType).FullName;
			Ligne("Type de donnée", avEnumType);
			Size = new System.Drawing.Size(480, 260);
		}

		/// <summary>
		/// Ajoute une saisie avec son libellé sous les précédentes
		/// </summary>
		protected Control Ligne(string Libelle, Control Saisie)
		{
			VLabel Label = new VLabel();
			Label.Text = LoadPack.Translate(Libelle);
			Label.SetBounds(8, _Haut + 3, 110, 17);
			Saisie.SetBounds(120, _Haut, 350, Saisie is TextBox && ((TextBox)Saisie).Multiline ? 80 : 21);
			Saisie.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(Label);
			Controls.Add(Saisie);
			_Haut += Saisie.Height + 6;
			return Saisie;
		}

		/// <summary>Elément neuf de la sorte de la fiche</summary>
		protected abstract EMElement NouvelElement();
		/// <summary>Elément de la sorte de la fiche lu dans sa définition</summary>
		protected abstract EMElement LitElement(string Xml);
		/// <summary>Affiche la partie propre à la sorte d'élément</summary>
		protected abstract void AfficheSpecifique();
		/// <summary>Reporte dans l'élément la partie propre à sa sorte</summary>
		protected abstract void LitSpecifique();

		/// <summary>
		/// Elément affiché par la fiche
		/// </summary>
		public EMElement Element
		{
			get { return _Element; }
		}

		/// <summary>
		/// La fiche ne fait plus que montrer l'élément
		/// </summary>
		public void SetReadOnly()
		{
			foreach (Control c in Controls)
				if (!(c is Label)) c.Enabled = false;
		}

		protected override string GetTitleOnCreate()
		{
			return LoadPack.Translate("Nouvel élément d'édition");
		}

		protected override string GetTitleOnUpdate()
		{
			return LoadPack.StringFormat("Elément d'édition {0}", _Element == null ? "" : _Element.Name.ToString());
		}

		protected override string GetSQLTableName()
		{
			return "mr_element";
		}

		protected override void OnOpeningCreation()
		{
			_Element = NouvelElement();
			Affiche();
		}

		protected override object LoadingData(Traitment ReadingTraitment)
		{
			IDbConnection Connexion = SGBDM.ListeConnexions.GetConnection(ReadingTraitment);
			try
			{
				using (IDbCommand Commande = Connexion.CreateCommand())
				{
					Commande.CommandText = "SELECT xml_def FROM mr_element WHERE no_mr_element = @no";
					IDbDataParameter p = Commande.CreateParameter();
					p.ParameterName = "@no";
					p.Value = Convert.ToInt64(_Reference);
					Commande.Parameters.Add(p);
					return LitElement(Convert.ToString(Commande.ExecuteScalar()));
				}
			}
			finally
			{
				SGBDM.ListeConnexions.Delock(Connexion);
			}
		}

		protected override void DataLoaded(object LoadedData)
		{
			_Element = (EMElement)LoadedData;
			Affiche();
		}

		private void Affiche()
		{
			vTextBoxNom.Text = _Element.Name.ToString();
			vTextBoxTitre.Text = _Element.Title.ToString();
			vTextBoxLegende.Text = _Element.Legend.ToString();
			avEnumType.SelectedItem = _Element.Type;
			AfficheSpecifique();
		}

		protected override void PrepareData()
		{
			_Element.Name = new LocalizableString(vTextBoxNom.Text);
			_Element.Title = new LocalizableString(vTextBoxTitre.Text);
			_Element.Legend = new LocalizableString(vTextBoxLegende.Text);
			if (avEnumType.SelectedItem != null) _Element.Type = (VReport.Constantes.ElementFieldType)avEnumType.SelectedItem;
			LitSpecifique();
		}

		protected override bool CheckData()
		{
			if (_Element.Name.ToString().Trim() != "") return true;
			MessageBox.Show(FindForm(), LoadPack.Translate("L'élément doit avoir un nom."));
			return false;
		}

		/// <summary>
		/// L'élément en ligne de mr_element : insertion pour une création, mise à jour sinon
		/// </summary>
		protected override object PrepareSaving(ref bool Cancel)
		{
			Instructions Retour = new Instructions();
			Retour.Add(Enregistrement(_Element, _CreationMode ? "" : Convert.ToString(_Reference)));
			return Retour;
		}

		/// <summary>
		/// Instruction qui écrit l'élément dans mr_element (insertion sans numéro, mise à jour sinon)
		/// </summary>
		public static InstructionIU Enregistrement(EMElement Element, string No_Mr_Element)
		{
			Fields Champs = new Fields();
			Champs.Add(new Field("uid", Element.UID), new Field("type_element", Element.GetBaseType().ToString()),
				new RefXMLField("xml_def", Element.ExportToXml()));
			Champs.AddLocalisableField("libelle", Element.Name);
			Champs.AddLocalisableField("loc_titre", Element.Title);
			Champs.AddLocalisableField("loc_legend", Element.Legend);
			if (No_Mr_Element == "") return new InstructionInsert("mr_element", Champs);
			return new InstructionUpdate("mr_element", Champs, No_Mr_Element);
		}

		protected override void WritingData(Traitment WritingTraitment, object Data)
		{
			Envoi(WritingTraitment, (Instructions)Data);
		}

		protected override void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
		{
			Instructions Retour = new Instructions();
			foreach (object No in reference)
				Retour.Add(new InstructionQuarantaine("mr_element", Convert.ToString(No), DalvaFen.TypeQuarantaine.Quarantaine));
			Envoi(DeleteTraitment, Retour);
		}

		/// <summary>
		/// Envoie les instructions au service de réplication ; un refus devient une erreur
		/// </summary>
		public static void Envoi(Traitment Source, Instructions Instructions)
		{
			RepMessage Reponse = SGBDM.SendToReplicateur(Source, Instructions);
			if (Reponse.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
				throw new RepException(Reponse);
		}
	}

	/// <summary>
	/// Fiche d'une brique élémentaire : le champ SQL qu'elle lit et la table qui le porte.
	/// </summary>
	public class SQLElementsModif : ElementsModif
	{
		private VTextBox vTextBoxSQL;
		private VTextBox vTextBoxTable;

		public SQLElementsModif()
		{
			vTextBoxSQL = new VTextBox();
			vTextBoxSQL.Multiline = true;
			Ligne("Champ SQL", vTextBoxSQL);
			vTextBoxTable = (VTextBox)Ligne("Table imposée", new VTextBox());
		}

		protected override EMElement NouvelElement()
		{
			return new EMSQLElement();
		}

		protected override EMElement LitElement(string Xml)
		{
			return EMSQLElement.FromXml(Xml);
		}

		protected override void AfficheSpecifique()
		{
			EMSQLElement e = (EMSQLElement)_Element;
			vTextBoxSQL.Text = e.SQLField.SQLField;
			vTextBoxTable.Text = e.SQLField.SQLForceTable;
		}

		protected override void LitSpecifique()
		{
			EMSQLElement e = (EMSQLElement)_Element;
			e.SQLField.SQLField = vTextBoxSQL.Text;
			e.SQLField.SQLForceTable = vTextBoxTable.Text;
		}
	}

	/// <summary>
	/// Fiche d'un calcul d'édition : sa formule sur les briques élémentaires.
	/// </summary>
	public class OperationElementsModif : ElementsModif
	{
		private VTextBox vTextBoxFormule;
		private VCheckBox vCheckBoxNull;

		public OperationElementsModif()
		{
			vTextBoxFormule = new VTextBox();
			vTextBoxFormule.Multiline = true;
			Ligne("Formule", vTextBoxFormule);
			vCheckBoxNull = new VCheckBox();
			vCheckBoxNull.Text = LoadPack.Translate("La formule traite les valeurs nulles");
			Ligne("", vCheckBoxNull);
		}

		protected override EMElement NouvelElement()
		{
			return new EMOperationElement();
		}

		protected override EMElement LitElement(string Xml)
		{
			return EMOperationElement.FromXml(Xml);
		}

		protected override void AfficheSpecifique()
		{
			EMOperationElement e = (EMOperationElement)_Element;
			vTextBoxFormule.Text = e.Formula;
			vCheckBoxNull.Checked = e.FormulaHandleNull;
		}

		protected override void LitSpecifique()
		{
			EMOperationElement e = (EMOperationElement)_Element;
			e.Formula = vTextBoxFormule.Text;
			e.FormulaHandleNull = vCheckBoxNull.Checked;
		}
	}
}
