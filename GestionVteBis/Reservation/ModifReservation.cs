using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using AvTextBox;
using DalvaFen;
using DesignProgress;
using GestionBase.ClassWrite;
using InfosReaders;
using LectureCodeBarres;
using LienSGBDM;
using Listes;
using LoadResources;
using MelnoBex;
using ObnoTor;
using RepGestionSQL;
using TemplateRecord;
using sydaZo.GestionCdes;

namespace GestionVteBis.Reservation
{
	/// <summary>
	/// Fiche d'une réservation, d'un devis ou d'une commande client (si_entcdecli), ouverte par la liste
	/// ListeReservation qui lui donne {magasin, membre, date} : son type, son magasin, son client, sa date
	/// de validité et son texte, puis ses articles, ajoutés par leur code (quantité, au prix de l'article
	/// dans le magasin) et listés par BrowseReservation, où leur quantité se change. Elle est écrite par 056 CommandeClient comme les
	/// commandes internet (Sauvegarde), à l'adresse de la famille du client.
	/// </summary>
	public class ModifReservation : RecordObjectControl
	{
		static readonly TypeCdeClient[] Types = { TypeCdeClient.Reservation, TypeCdeClient.Commande, TypeCdeClient.Devis };
		CommandeClient _Cde = null;
		DateTime _DateCde = DateTime.Now;
		string _No_Magasin = "", _No_Membre = "";

		VGroupBox vGroupMain = new VGroupBox();
		VComboBox vComboType = new VComboBox();
		AvRechFile avMagasin = new AvRechFile();
		AvRechFile avClient = new AvRechFile();
		AvDateNull vDateValidite = new AvDateNull();
		VTextBox vTexte = new VTextBox();
		ControlCode controlCode = new ControlCode();
		VNumericUpDown vQte = new VNumericUpDown();
		BrowseReservation browseLignes = new BrowseReservation();

		public ModifReservation()
		{
			int Rang = 0;
			Size = new Size(600, 402);
			vGroupMain.Text = LoadPack.Translate("Réservation, devis ou commande client");
			vGroupMain.SetBounds(0, 0, 600, 170);
			vGroupMain.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			foreach (TypeCdeClient Type in Types)
				vComboType.Items.Add(LoadPack.Translate(EnumDescription(Type)));
			vComboType.DropDownStyle = ComboBoxStyle.DropDownList;
			vComboType.SelectedIndex = 0;
			avMagasin.TableToUse = AvRechFile.table.Magasin;
			avClient.TableToUse = AvRechFile.table.Membre;
			Ligne(vComboType, "vComboType", "&Type", ref Rang);
			Ligne(avMagasin, "avMagasin", "&Magasin", ref Rang);
			Ligne(avClient, "avClient", "&Client", ref Rang);
			Ligne(vDateValidite, "vDateValidite", "Date de &validité", ref Rang);
			Ligne(vTexte, "vTexte", "&Texte", ref Rang);

			controlCode.TypeRecherche = TypeRecherche.Article;
			controlCode.Name = "controlCode";
			controlCode.SetBounds(0, 176, 200, 20);
			controlCode.EvRechercheTerminee += controlCode_EvRechercheTerminee;
			vQte.Name = "vQte";
			vQte.SetBounds(206, 176, 60, 20);
			vQte.Minimum = 1;
			vQte.Maximum = 9999;
			vToolTip.SetToolTip(vQte, LoadPack.Translate("Quantité de l'article ajouté par son code"));

			browseLignes.Name = "browseLignes";
			browseLignes.SetBounds(0, 202, 600, 200);
			// La quantité d'une ligne se saisit dans sa case ; 0, ou « Suppr » sur la ligne, l'ôte de la pièce
			browseLignes.SaisieBox = true;
			browseLignes.ValideChampSaisie += browseLignes_ValideChampSaisie;
			browseLignes.KeyDown += browseLignes_KeyDown;
			browseLignes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			foreach (string Colonne in new[] { "Modèle", "Niveau 1", "Niveau 2", "Niveau 3", "Niveau 4", "Taille", "Quantité", "P.V.U.", "P.V.T.",
				"Date prévue", "Sous-famille", "Marque", "Catégorie 1", "Catégorie 2", "Catégorie 3", "Catégorie 4" })
			{
				BColumnHeader Entete = new BColumnHeader();
				Entete.ListView = browseLignes;
				Entete.Text = LoadPack.Translate(Colonne);
				Entete.Width = 70;
				// La quantité, les prix et la date dans le format de leur valeur
				if (Colonne == "Quantité")
				{
					// saisie par le contrôle des entiers de la liste
					Entete.FormatChamp = ColumnCasing.Entier;
					Entete.ColonneEdit = true;
					Entete.TypeSaisie = 2;
				}
				else if (Colonne.StartsWith("P.V.")) Entete.FormatChamp = ColumnCasing.Monetaire;
				else if (Colonne == "Date prévue") Entete.FormatChamp = ColumnCasing.Date;
				browseLignes.Columns.Add(Entete);
			}

			Controls.AddRange(new Control[] { vGroupMain, controlCode, vQte, browseLignes });
			Name = "ModifReservation";
		}

		static string EnumDescription(TypeCdeClient Type)
		{
			object[] Attributs = typeof(TypeCdeClient).GetField(Type.ToString()).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
			return Attributs.Length > 0 ? ((System.ComponentModel.DescriptionAttribute)Attributs[0]).Description : Type.ToString();
		}

		void Ligne(Control Saisie, string Nom, string Texte, ref int Rang)
		{
			Clients.ModifLigneClient.Poser(vGroupMain, Saisie, Nom, Texte, Rang++, 150);
		}

		protected override string GetSQLTableName() { return "si_entcdecli"; }
		protected override string GetTitleOnCreate() { return LoadPack.Translate("Création d'une réservation, d'un devis ou d'une commande client"); }
		protected override string GetTitleOnUpdate() { return LoadPack.Translate("Modification d'une réservation, d'un devis ou d'une commande client"); }

		/// <summary>Le contexte de la liste : {magasin, membre, date}, chacun vide (ou DateTime.MinValue) s'il n'est pas donné</summary>
		public override void SetBrowseContext(object Data)
		{
			object[] Contexte = Data as object[];
			if (Contexte == null || Contexte.Length < 3) return;
			_No_Magasin = Convert.ToString(Contexte[0]);
			_No_Membre = Convert.ToString(Contexte[1]);
			if (Contexte[2] is DateTime && (DateTime)Contexte[2] != DateTime.MinValue)
				_DateCde = (DateTime)Contexte[2];
		}

		protected override void OnOpeningCreation()
		{
			_Cde = CommandeClient.CreateCommande(_DateCde, Parametre.CurrentUser.Params);
			// Sans magasin donné, celui de la session
			Choisir(avMagasin, _No_Magasin != "" ? _No_Magasin : SGBDM.Replicateur.CurrentToken.NoMagasin);
			Choisir(avClient, _No_Membre);
			browseLignes.Load(_Cde, null);
		}

		static void Choisir(AvRechFile Saisie, string No)
		{
			if (!string.IsNullOrEmpty(No)) Saisie.Choix = No;
		}

		protected override object LoadingData(Traitment ReadingTraitment)
		{
			return CommandeClient.CreateFromNoCdeClient(ReadingTraitment, SGBDM.ListeConnexions, Parametre.CurrentUser.Params, Convert.ToString(_Reference));
		}

		protected override void DataLoaded(object LoadedData)
		{
			_Cde = (CommandeClient)LoadedData;
			_DateCde = _Cde.DateCde;
			vComboType.SelectedIndex = Math.Max(0, Array.IndexOf(Types, _Cde.CdeClient));
			Choisir(avMagasin, _Cde.No_Magasin);
			Choisir(avClient, _Cde.Client.NoMembre);
			vDateValidite.IsUsed = _Cde.Date_Annulation != DateTime.MinValue;
			if (vDateValidite.IsUsed) vDateValidite.Date = _Cde.Date_Annulation;
			vTexte.Text = _Cde.Texte;
			browseLignes.Load(_Cde, null);
		}

		/// <summary>Un article trouvé par son code est ajouté dans la quantité saisie, au prix de l'article dans le magasin de la fiche</summary>
		void controlCode_EvRechercheTerminee(object sender, EventArgsSelect e)
		{
			QueVeuxTu.RetourArticle Article = e.Parametre as QueVeuxTu.RetourArticle;
			if (Article == null || _Cde == null) return;
			int Qte = (int)vQte.Value;
			string No_Magasin = avMagasin.Choix;
			Traitment Lecture = new Traitment();
			Lecture.TraitmentProc += delegate(Traitment Source, TemplateObjet.ProgressStats Stats)
			{
				InfosProduit Produit = InfosProduit.CreateFromNo(Source, SGBDM.ListeConnexions, "0", Article.No_CritMod);
				InfosTaille Taille = InfosTaille.CreateFromNo(Source, SGBDM.ListeConnexions, Article.No_LibTaille);
				Source.ContextData = new object[] { Produit, Taille, PrixArticle(Source, Article, No_Magasin) };
			};
			Lecture.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool Handled)
			{
				if (Error != null) return;
				object[] Lu = (object[])Source.ContextData;
				decimal[] Prix = (decimal[])Lu[2];
				_Cde.AddQte((InfosProduit)Lu[0], (InfosTaille)Lu[1], Qte,
					new DetailLigneCommandeClient.DetailCommandeClientArgs(Prix[0], Prix[0], Prix[1], 1, DateTime.MinValue));
				browseLignes.Load(_Cde, null);
			};
			Lecture.BeginExecute(FindForm());
		}

		void browseLignes_ValideChampSaisie(object sender, EventArgsEdit e)
		{
			FixeQte(browseLignes.GetChampDeReference(e.Ligne), Convert.ToInt32(e.ControlSaisie.Donnee));
		}

		void browseLignes_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete && !browseLignes.CaseEditActivate && browseLignes.SelectValide())
				FixeQte(browseLignes.GetChampDeReference(browseLignes.Selected), 0);
		}

		/// <summary>La quantité de la ligne fixée par 056 CommandeClient.FixeQte (0 l'ôte), la liste relue une fois la saisie finie</summary>
		void FixeQte(DonneeReservation Ligne, int Qte)
		{
			_Cde.FixeQte(Ligne.LigneCommandeClient.Produit, Ligne.DetailLigneCommandeClient.Taille, Qte, null);
			BeginInvoke((MethodInvoker)delegate { browseLignes.Load(_Cde, null); });
		}

		/// <summary>Prix de vente de l'article (celui du magasin, sinon d'un autre) et multiplicateur de ses TVA dans le pays du magasin, lues
		/// comme la caisse les lit (025 LGroupe_Taxe : le groupe de taxes du modèle, sinon de sa sous-famille ; taux en fraction)</summary>
		static decimal[] PrixArticle(Traitment Source, QueVeuxTu.RetourArticle Article, string No_Magasin)
		{
			if (No_Magasin == "") No_Magasin = "0";
			SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions);
			Reader.RawTraitement += delegate(SQLDirectReader R)
			{
				decimal[] Prix = { 0m, 1m };
				string Groupe = "0";
				using (IDbCommand Cmd = R.SQLConnection.CreateCommand())
				{
					Cmd.CommandText = "SELECT a.pva, COALESCE(mo.no_groupe_taxe, sf.no_groupe_taxe, 0) FROM article AS a LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) " +
						"LEFT JOIN modele AS mo ON (mo.no_modele = c.no_modele) LEFT JOIN sous_famille AS sf ON (sf.no_sous_famille = mo.no_sous_famille) " +
						"WHERE a.no_critmod = @c AND a.no_libtaille = @t ORDER BY (a.no_magasin = @m) DESC LIMIT 1";
					Valeur(Cmd, "@m", Convert.ToInt64(No_Magasin));
					Valeur(Cmd, "@c", Convert.ToInt64(Article.No_CritMod));
					Valeur(Cmd, "@t", Convert.ToInt64(Article.No_LibTaille));
					using (IDataReader Lecteur = Cmd.ExecuteReader())
						if (Lecteur.Read()) { Prix[0] = Convert.ToDecimal(Lecteur.GetValue(0)); Groupe = Convert.ToString(Lecteur.GetValue(1)); }
				}
				foreach (LTaxe Taxe in LGroupe_Taxe.CreateOnGroupe_Taxe(Groupe, DateTime.Now, No_Magasin, R).Taxes)
					if (Taxe.TypeTaxe == TypeTaxe.TVA) Prix[1] += Taxe.TauxTaxe.Taux;
				R.ContextReturnData = Prix;
			};
			Reader.Execute(Source);
			return (decimal[])Reader.ContextReturnData;
		}

		static void Valeur(IDbCommand Cmd, string Nom, object Donnee)
		{
			IDbDataParameter P = Cmd.CreateParameter();
			P.ParameterName = Nom;
			P.Value = Donnee;
			Cmd.Parameters.Add(P);
		}

		/// <summary>Magasin, client et au moins un article sont obligatoires (une commande sans ligne n'est pas écrite)</summary>
		protected override bool CheckData()
		{
			if (!avMagasin.CheckMustExist(true) || !avClient.CheckMustExist(true))
				return false;
			foreach (LigneCommandeClient Ligne in _Cde)
				return true;
			new VCtrlHotSpot(controlCode, 150994945);
			return false;
		}

		class Saisies
		{
			public TypeCdeClient Type;
			public string No_Magasin, No_Membre, Texte;
			public DateTime Validite;
		}

		protected override object PrepareSaving(ref bool Cancel)
		{
			Saisies S = new Saisies();
			S.Type = Types[vComboType.SelectedIndex];
			S.No_Magasin = avMagasin.Choix;
			S.No_Membre = avClient.Choix;
			S.Texte = vTexte.Text;
			S.Validite = vDateValidite.IsUsed ? vDateValidite.Date : DateTime.MinValue;
			return S;
		}

		protected override void WritingData(Traitment WritingTraitment, object Data)
		{
			Saisies S = (Saisies)Data;
			string No_Adresses = "";
			IDbConnection Cnx = SGBDM.ListeConnexions.GetConnection(WritingTraitment);
			try
			{
				using (IDbCommand Cmd = Cnx.CreateCommand())
				{
					Cmd.CommandText = "SELECT f.no_adresses FROM membre AS m JOIN familleclient AS f ON (f.no_familleclient = m.no_familleclient) WHERE m.no_membre = @n";
					Valeur(Cmd, "@n", Convert.ToInt64(S.No_Membre));
					No_Adresses = Convert.ToString(Cmd.ExecuteScalar());
				}
			}
			finally { SGBDM.ListeConnexions.Delock(Cnx); }
			// Une pièce existante d'un autre type (un devis passé en commande) devient une nouvelle pièce de ce type
			if (_Cde.NoCde != "" && S.Type != _Cde.CdeClient)
			{
				_DateCde = DateTime.Now;
				_Cde.PasseEnNewCde(S.Type, "0", _DateCde, S.Validite);
			}
			_Cde.SetCommandeClient(S.Type, S.No_Magasin, S.No_Membre, No_Adresses, _DateCde, S.Texte, S.Validite, "");
			_Cde.Sauvegarde(new ContexteFrontEnd(WritingTraitment));
			_Reference = _Cde.NoCde;
		}
	}
}
