/*
 * Imports sales from a delimited file and writes them to the database through the replicator. Each
 * line goes to TraitmentEntete, which sends it to the header, debit, detail and payment readers.
 * These readers build a tree in memory, grouped by store and date, then by register, then by
 * encoded debit number; each debit holds its item lines and payments. The tree is held in
 * _EntVente, and _Key, _Caisse and _NDebit mark the current position in it. Init must run before
 * any line is read. When Fin sees no errors, Enregistrement runs read_RawTraitement, which walks
 * the tree and creates or updates sales records, client cards, taxes, payments and register
 * recalculation requests.
 */
namespace mellaNia.Importateur
{
	using GestionBase.ClassWrite;
	using LoadResources;
	using logger;
	using mellaNia.Common;
	using mellaNia.Utilitaire;
	using RepClient;
	using DalvaFen;
	using RepGestionBase.Replication;
	using RepGestionSQL;
	using System;
	using System.Collections.Generic;
	using System.Data;
	using TemplateObjet;
	using TemplateObjet.ParamsControl;
	
	
	/// <summary>
	/// Line parsing only fills the in-memory tree. Nothing reaches the database until
	/// Enregistrement runs.
	/// </summary>
	public class IVente : Extracteur
	{
		
		/// <summary>
		/// Key of the current header, "{No_Magasin}-{Date_Vte:d}". It is empty until the first
		/// header line, and the debit, detail and payment readers refuse lines while it is empty.
		/// </summary>
		private string _Key = "";
		
		/// <summary>
		/// Register of the current header or debit line. Detail and payment lines attach to the
		/// debit under this register.
		/// </summary>
		private int _Caisse = 0;
		
		/// <summary>
		/// Encoded number of the current debit. The detail and payment readers treat 0 as "no debit
		/// read yet".
		/// </summary>
		private long _NDebit = 0;
		
		/// <summary>
		/// Sales headers keyed by _Key. It is null until Init creates it, so Init must run before
		/// any line is parsed.
		/// </summary>
		private Dictionary<string, EntVente> _EntVente = null;

		/// <summary>
		/// Chooses the OptionAuto of the MAJVTE request sent for each register after its debits are
		/// written.
		/// </summary>
		private bool _ForceMAJ = false;

		/// <summary>
		/// When set, each written item line gets MAJ = TraiteCorrectement.
		/// </summary>
		private bool _SansModifStock = false;
		
		/// <summary>
		/// Fallback sub-family for item lines without an EAN. It is also used when a sub-family
		/// code cannot be resolved.
		/// </summary>
		private string _No_Sous_Famille = "";
		
		/// <summary>
		/// Allows an existing ligvte with the same debit number to be overwritten. Without it, such
		/// a debit is skipped.
		/// </summary>
		private bool _ModifVte = false;
		
		/// <summary>
		/// Default seller number, used when a debit has no cashier or a detail has no seller.
		/// </summary>
		private string _No_Vendeur = "";
		
		/// <summary>
		/// Count of distinct debits read. Enregistrement uses it as the progress total.
		/// </summary>
		private int _CptDebit = 0;
		
		public IVente(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier, bool ForMaj, string No_Sous_Famille, bool ModifVte, string No_Vendeur, bool ForcerMonnaies, string No_Monnaies, bool SansModifStock) : 
				base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, "", ForcerMonnaies, No_Monnaies)
		{
			this._ForceMAJ = ForMaj;
			this._No_Sous_Famille = No_Sous_Famille;
			this._ModifVte = ModifVte;
			this._No_Vendeur = No_Vendeur;
			this._SansModifStock = SansModifStock;
		}
		
		public override TImp TypeImport
		{
			get
			{
				return TImp.Vente;
			}
		}
		
		protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
		{
		}
		
		/// <summary>
		/// For each of the four record kinds, an active type field means the line is imported only
		/// if that field equals the configured type option in lowercase. Without an active type
		/// field, every reader runs on every line. For example, with no EntVte or DebVte type
		/// fields, one line produces both a header and a debit.
		/// </summary>
		protected override void TraitmentEntete(ProgressTraitment Source, string Ligne)
		{
			InfoChamp InfoChampDocente = this._InfoImportation[mellaNia.Common.ChampDImportation.EntVte];
			if (((InfoChampDocente != null) 
						&& InfoChampDocente.Actif))
			{
				if ((InfoChampDocente.Champ == this._InfoImportation[mellaNia.Common.OptionImportion.TypeEntVte].String.ToLower()))
				{
					this._ImportEntete(Source, Ligne);
				}
			}
			else
			{
				this._ImportEntete(Source, Ligne);
			}
			InfoChamp InfoChampPyramide = this._InfoImportation[mellaNia.Common.ChampDImportation.DebVte];
			if (((InfoChampPyramide != null) 
						&& InfoChampPyramide.Actif))
			{
				if ((InfoChampPyramide.Champ == this._InfoImportation[mellaNia.Common.OptionImportion.TypeDebVte].String.ToLower()))
				{
					this._ImportDebit(Source, Ligne);
				}
			}
			else
			{
				this._ImportDebit(Source, Ligne);
			}
			InfoChamp InfoChampProfondeur = this._InfoImportation[mellaNia.Common.ChampDImportation.DetVte];
			if (((InfoChampProfondeur != null) 
						&& InfoChampProfondeur.Actif))
			{
				if ((InfoChampProfondeur.Champ == this._InfoImportation[mellaNia.Common.OptionImportion.TypeDetVte].String.ToLower()))
				{
					this._ImportDetail(Source, Ligne);
				}
			}
			else
			{
				this._ImportDetail(Source, Ligne);
			}
			InfoChamp InfoChampEnseigne = this._InfoImportation[mellaNia.Common.ChampDImportation.RegVte];
			if (((InfoChampEnseigne != null) 
						&& InfoChampEnseigne.Actif))
			{
				if ((InfoChampEnseigne.Champ == this._InfoImportation[mellaNia.Common.OptionImportion.TypeRegVte].String.ToLower()))
				{
					this._ImportReglement(Source, Ligne);
				}
			}
			else
			{
				this._ImportReglement(Source, Ligne);
			}
		}

		/// <summary>
		/// Resolves store and date (both required, else UEG_Exception), sets _Key and makes sure
		/// the register entry exists under it. A later header with the same store and date reuses
		/// the first EntVente, and the new one is dropped.
		/// </summary>
		private void _ImportEntete(ProgressTraitment Source, string Ligne)
		{
			EntVente NewEntVente = new EntVente();
			string codemagasin = "";
			InfoTable InfoMagasin = this._IExtracteur.InfoTables["ref_magasin"];
			DescriptionChamp DescriptionChampMag = InfoMagasin.Champs["code_magasin"];
			InfoChamp InfoChampDocente = this._InfoImportation[mellaNia.Common.ChampDImportation.Magasin];
			if (InfoChampDocente.Actif)
			{
				// When MagasinRensaren is False, _CalculNo resolves the code and also fills
				// NewEntVente.Magasin by ref. Otherwise NoMagasin resolves it directly.
				if ((this._InfoImportation[mellaNia.Common.OptionImportion.MagasinRensaren].TBool == mellaNia.Common.TBool.False))
				{
					NewEntVente.No_Magasin = this._CalculNo(Source, this.ALaBonneTaille(InfoChampDocente.Champ, DescriptionChampMag), _ErrMagasin, _RMagasin, ref _OpenMagasin, ref NewEntVente.Magasin, "ref_magasin", "code_magasin", LoadResources.LoadPack.Translate("Le code magasin ({0}) n\'est pas défini"), ref codemagasin);
				}
				else
				{
					NewEntVente.No_Magasin = this.NoMagasin(Source, this.ALaBonneTaille(InfoChampDocente.Champ, DescriptionChampMag));
				}
			}
			else
			{
				throw new UEG_Exception(16777319, LoadResources.LoadPack.Translate("Magasin"));
			}
			InfoChamp InfoChampIntermediate1 = this._InfoImportation[mellaNia.Common.ChampDImportation.DateVte];
			if (InfoChampIntermediate1.Actif)
			{
				NewEntVente.Date_Vte = this.DeFormatDate(InfoChampIntermediate1.Champ, mellaNia.Common.OptionImportion.TypeDate);
			}
			else
			{
				throw new UEG_Exception(16777319, LoadResources.LoadPack.Translate("Date de ventes"));
			}
			// The {1:d} format keeps only the date, so several lines from the same day and store
			// share one header.
			_Key = string.Format("{0}-{1:d}", NewEntVente.No_Magasin, NewEntVente.Date_Vte);
			if (!this._EntVente.ContainsKey(_Key))
			{
				this._EntVente.Add(_Key, NewEntVente);
			}
			// With no Caisse field the register is 0. Convert.ToInt32 throws on text that is not a
			// number.
			InfoChamp InfoChampIntermediate2 = this._InfoImportation[mellaNia.Common.ChampDImportation.Caisse];
			if (InfoChampIntermediate2.Actif)
			{
				this._Caisse = System.Convert.ToInt32(InfoChampIntermediate2.Champ);
				if (!this._EntVente[_Key].DCaisse.ContainsKey(_Caisse))
				{
					EntCaisse NewCaisse = new EntCaisse();
					NewCaisse.Caisse = System.Convert.ToInt32(InfoChampIntermediate2.Champ);
					this._EntVente[_Key].DCaisse.Add(_Caisse, NewCaisse);
				}
			}
			else
			{
				this._Caisse = 0;
				if (!this._EntVente[_Key].DCaisse.ContainsKey(_Caisse))
				{
					EntCaisse NewCaisse = new EntCaisse();
					NewCaisse.Caisse = 0;
					this._EntVente[_Key].DCaisse.Add(_Caisse, NewCaisse);
				}
			}
			// Registers are limited to 0..9999. For example, a Caisse field of 10000 raises
			// UEG_Exception even though the entry was already added.
			if (((this._EntVente[_Key].DCaisse[_Caisse].Caisse < 0) 
						|| (this._EntVente[_Key].DCaisse[_Caisse].Caisse > 9999)))
			{
				throw new UEG_Exception(16777319, LoadResources.LoadPack.StringFormat("Caisse {0} non supporté par le systéme", this._EntVente[_Key].DCaisse[_Caisse].Caisse));
			}
		}

		/// <summary>
		/// Adds a debit under the current header and register. A debit number already present keeps
		/// its first client and cashier, and only the first occurrence increments _CptDebit.
		/// </summary>
		private void _ImportDebit(ProgressTraitment Source, string Ligne)
		{
			if ((_Key == ""))
			{
				MessageErr(LoadResources.LoadPack.StringFormat("Entête de vente non définie la ligne suivante ne peut pas être importée : {0}", Ligne));
			}
			else
			{
				InfoChamp InfoChampDocente = this._InfoImportation[mellaNia.Common.ChampDImportation.CaisseDebit];
				// A CaisseDebit field switches the current register for this debit. Without it,
				// the register from the last header stays in use.
				if (InfoChampDocente.Actif)
				{
					this._Caisse = System.Convert.ToInt32(InfoChampDocente.Champ);
					if (!this._EntVente[_Key].DCaisse.ContainsKey(_Caisse))
					{
						EntCaisse NewCaisse = new EntCaisse();
						NewCaisse.Caisse = System.Convert.ToInt32(InfoChampDocente.Champ);
						this._EntVente[_Key].DCaisse.Add(_Caisse, NewCaisse);
					}
				}
				if (((this._EntVente[_Key].DCaisse[_Caisse].Caisse < 0) 
							|| (this._EntVente[_Key].DCaisse[_Caisse].Caisse > 9999)))
				{
					throw new UEG_Exception(16777319, LoadResources.LoadPack.StringFormat("Caisse {0} non supporté par le systéme", this._EntVente[_Key].DCaisse[_Caisse].Caisse));
				}
				// The cashier defaults to _No_Vendeur. An unknown cashier code reports an error
				// and returns before the debit number is read, so _NDebit keeps its previous
				// value.
				string No_Caissier = this._No_Vendeur;
				InfoChamp InfoChampIntermediate1 = this._InfoImportation[mellaNia.Common.ChampDImportation.Caisier];
				if (InfoChampIntermediate1.Actif)
				{
					InfoTable InfoVendeur = this._IExtracteur.InfoTables["vendeur"];
					DescriptionChamp DescriptionCodeVendeur = InfoVendeur.Champs["code_vendeur"];
					// Escaping is applied before the code is placed into the _RVendeur query text.
					No_Caissier = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RVendeur, _EchapperSQL(this.ALaBonneTaille(InfoChampIntermediate1.Champ, DescriptionCodeVendeur))));
					if ((No_Caissier == ""))
					{
						MessageErr(LoadResources.LoadPack.StringFormat("Le code vendeur {0} n\'existe pas", this.ALaBonneTaille(InfoChampIntermediate1.Champ, DescriptionCodeVendeur)));
						return;
					}
				}
				string Code_Client = "";
				string Nom = "";
				string Prenom = "";
				InfoTable InfoMembre = this._IExtracteur.InfoTables["membre"];
				DescriptionChamp DescriptionChampNom = InfoMembre.Champs["nom"];
				DescriptionChamp DescriptionChampPrenom = InfoMembre.Champs["prenom"];
				InfoChamp InfoChampIntermediate2 = this._InfoImportation[mellaNia.Common.ChampDImportation.CodeClient];
				if (InfoChampIntermediate2.Actif)
				{
					Code_Client = InfoChampIntermediate2.Champ;
				}
				InfoChamp InfoChampEffet = this._InfoImportation[mellaNia.Common.ChampDImportation.NomClient];
				if (InfoChampEffet.Actif)
				{
					Nom = this.ALaBonneTaille(InfoChampEffet.Champ, DescriptionChampNom);
				}
				InfoChamp InfoChampSimple = this._InfoImportation[mellaNia.Common.ChampDImportation.PrenomClient];
				if (InfoChampSimple.Actif)
				{
					Prenom = this.ALaBonneTaille(InfoChampSimple.Champ, DescriptionChampPrenom);
				}
				InfoChamp InfoChampGrille = this._InfoImportation[mellaNia.Common.ChampDImportation.Code_debit];
				string[] splitdebit;
				// Debit numbers keep the debit part in bits 14 and up, leaving the low 14 bits for
				// a suffix. With DebFormat True, "12-3" gives 12 + (3 << 14) = 49164 and "7" stays
				// 7. With DebFormat False, "5" gives 5 << 14 = 81920, with its low bits zero.
				if (InfoChampGrille.Actif)
				{
					if ((this._InfoImportation[mellaNia.Common.OptionImportion.DebFormat].TBool == mellaNia.Common.TBool.True))
					{
						splitdebit = InfoChampGrille.Champ.Split('-');
						if (splitdebit.Length > 1)
							_NDebit = System.Convert.ToInt64(splitdebit[0]) + (System.Convert.ToInt64(splitdebit[1]) << 14);
						else
							_NDebit = System.Convert.ToInt64(splitdebit[0]);
					}
					else
						_NDebit = (System.Convert.ToInt64(InfoChampGrille.Champ) << 14);

					if (!this._EntVente[_Key].DCaisse[_Caisse].ListDebit.ContainsKey(_NDebit))
					{
						DebitVente NewDebit = new DebitVente();
						NewDebit.N_Debit = this._NDebit;
						// Leading zeros are stripped, so "000123" becomes "123", and an all-zero
						// code becomes "". The writer creates no card in that case.
						NewDebit.CodeClient = Code_Client.Trim().TrimStart('0');
						NewDebit.Nom = Nom.Trim();
						NewDebit.Prenom = Prenom.Trim();
						NewDebit.No_Caissier = No_Caissier;
						this._EntVente[this._Key].DCaisse[_Caisse].ListDebit.Add(this._NDebit, NewDebit);
						++this._CptDebit;
					}
				}
				else
				{
					// A debit line without a debit number field is rejected with UEG_Exception.
					throw new UEG_Exception(16777319, LoadResources.LoadPack.Translate("N_Débit"));
				}
			}
		}
		
		/// <summary>
		/// Runs a separate direct read whose callback loads the cards matching CodeClient. Returns
		/// null if the callback never ran.
		/// </summary>
		private LCartes _LectureCarte(ProgressTraitment Source, string CodeClient)
		{
			LCartes RetourCarte = null;
			SQLDirectReader Reader = new SQLDirectReader(this.IExtracteur.SqlConnection);
			Reader.RawTraitement += delegate(SQLDirectReader ReaderCarte)
					{
						RetourCarte = LCartes.CreateOnCode(CodeClient, ReaderCarte);
					};
			Reader.Execute(Source, new object[0]);
			return RetourCarte;
		}

		/// <summary>
		/// Backslashes are doubled before quotes are escaped, so the backslash added in front of a
		/// quote is not doubled again. For example, O'Neil becomes O\'Neil and a\b becomes a\\b.
		/// Null gives "".
		/// </summary>
		private static string _EchapperSQL(string Valeur)
		{
			if (Valeur == null)
				return "";
			return Valeur.Replace("\\", "\\\\").Replace("\'", "\\\'");
		}

		/// <summary>
		/// Parses an item line into the debit at _Key, _Caisse and _NDebit. Both a header and a
		/// debit must have been read first, otherwise the line is only reported.
		/// </summary>
		private void _ImportDetail(ProgressTraitment Source, string Ligne)
		{
			if ((_Key == ""))
			{
				MessageErr(LoadResources.LoadPack.StringFormat("Entête de vente non définie la ligne suivante ne peut pas être importée : {0}", Ligne));
			}
			else if ((this._NDebit == 0))
			{
				MessageErr(LoadResources.LoadPack.StringFormat("Débit de vente non définie la ligne suivante ne peut pas être importée : {0}", Ligne));
			}
			else
			{
				DetailVente NewDetail = new DetailVente();
				InfoChamp InfoEan13 = this._InfoImportation[mellaNia.Common.ChampDImportation.Ean];
				// The EAN is taken through Ean(Ligne) only when the EAN field is active and not
				// empty. Otherwise it is "", and the writer then books the line on a sub-family.
				if (InfoEan13.Actif)
				{
					if ((InfoEan13.Champ != ""))
						NewDetail.Ean13 = this.Ean(Ligne);
					else
						NewDetail.Ean13 = "";
				}
				else
				{
					NewDetail.Ean13 = "";
				}
				string codesousfamille = "";
				InfoTable InfoSousFamille = this._IExtracteur.InfoTables["ref_sous_famille"];
				DescriptionChamp DescriptionCodeFamille = InfoSousFamille.Champs["code_sous_famille"];
				NewDetail.No_Sous_Famille = this._No_Sous_Famille;
				// In RFS mode, Groupe3 alone is the code, resolved with _RSousFamilleNormal.
				// Otherwise the active Groupe0..Groupe3 values are joined in order.
				if ((this._InfoImportation[mellaNia.Common.OptionImportion.RFSRensaren].TBool == mellaNia.Common.TBool.True))
				{
					InfoChamp InfoRfs = this._InfoImportation[mellaNia.Common.ChampDImportation.Groupe3];
					if (InfoRfs.Actif)
					{
						NewDetail.No_Sous_Famille = this._CalculNo(Source, InfoRfs.Champ, _ErrSous_Famille, _RSousFamilleNormal, ref _OpenSous_Famille, ref NewDetail.Sous_Famille, "ref_sous_famille", "code_sous_famille", LoadResources.LoadPack.Translate("Le code RFS fournisseur ({0}) n\'est pas défini"), ref codesousfamille);
					}
					else
						NewDetail.No_Sous_Famille = this._No_Sous_Famille;
				}
				else
				{
					InfoChamp Info1 = this._InfoImportation[mellaNia.Common.ChampDImportation.Groupe0];
					InfoChamp Info2 = this._InfoImportation[mellaNia.Common.ChampDImportation.Groupe1];
					InfoChamp Info3 = this._InfoImportation[mellaNia.Common.ChampDImportation.Groupe2];
					InfoChamp Info4 = this._InfoImportation[mellaNia.Common.ChampDImportation.Groupe3];
					string NoDetail = "";
					// Nbre counts the active group fields. This tells "no groups configured",
					// where the default sub-family stays, apart from "groups configured but all
					// empty", which throws.
					int Nbre = 0;
					if (Info1.Actif)
					{
						NoDetail = (NoDetail + Info1.Champ);
						Nbre++;
					}
					if (Info2.Actif)
					{
						NoDetail = (NoDetail + Info2.Champ);
						Nbre++;
					}
					if (Info3.Actif)
					{
						NoDetail = (NoDetail + Info3.Champ);
						Nbre++;
					}
					if (Info4.Actif)
					{
						NoDetail = (NoDetail + Info4.Champ);
						Nbre++;
					}
					// The joined code must fit the code_sous_famille column. For example, "A" +
					// "12" + "7" = "A127" is accepted only if Taille is at least 4, otherwise
					// UEG_Exception 16777331.
					if ((NoDetail.Length > DescriptionCodeFamille.Taille))
						throw new UEG_Exception(16777331);
					if ((NoDetail != ""))
					{
						NewDetail.No_Sous_Famille = this._CalculNo(Source, NoDetail, _ErrSous_Famille, _RSousFamille, ref _OpenSous_Famille, ref NewDetail.Sous_Famille, "ref_sous_famille", "code_sous_famille", LoadResources.LoadPack.Translate("Le code RFS fournisseur ({0}) n\'est pas défini"), ref codesousfamille);
					}
					else if ((Nbre != 0))
					{
						throw new UEG_Exception(16777319, LoadResources.LoadPack.Translate("Sous-Famille"));
					}
				}
				InfoChamp InfoChampSimple = this._InfoImportation[mellaNia.Common.ChampDImportation.Vendeur];
				if (InfoChampSimple.Actif)
				{
					InfoTable InfoVendeur = this._IExtracteur.InfoTables["vendeur"];
					DescriptionChamp DescriptionCodeVendeur = InfoVendeur.Champs["code_vendeur"];
					NewDetail.No_Vendeur = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RVendeur, _EchapperSQL(this.ALaBonneTaille(InfoChampSimple.Champ, DescriptionCodeVendeur))));
					// An unknown seller code reports an error and drops this item line, leaving
					// the debit unchanged.
					if ((NewDetail.No_Vendeur == ""))
					{
						MessageErr(LoadResources.LoadPack.StringFormat("Le code vendeur {0} n\'existe pas", this.ALaBonneTaille(InfoChampSimple.Champ, DescriptionCodeVendeur)));
						return;
					}
				}
				InfoChamp InfoQte = this._InfoImportation[mellaNia.Common.ChampDImportation.Qte];
				if (InfoQte.Actif)
				{
					// Quantity is required. Purchase price, unit price and total price are
					// optional and stay 0 when their fields are inactive.
					NewDetail.Qte = InfoQte.ChampInt;
				}
				else
				{
					throw new UEG_Exception(16777319, LoadResources.LoadPack.Translate("Quantité"));
				}
				InfoChamp InfoPamp = this._InfoImportation[mellaNia.Common.ChampDImportation.PA];
				if (InfoPamp.Actif)
				{
					NewDetail.Pamp = InfoPamp.ChampNumeric;
				}
				InfoChamp InfoPvu = this._InfoImportation[mellaNia.Common.ChampDImportation.PVU];
				if (InfoPvu.Actif)
				{
					NewDetail.PVU = InfoPvu.ChampNumeric;
				}
				InfoChamp InfoPvt = this._InfoImportation[mellaNia.Common.ChampDImportation.PVT];
				if (InfoPvt.Actif)
				{
					NewDetail.PVT = InfoPvt.ChampNumeric;
				}
				// When TypeDePrix is True, prices arrive in hundredths. For example, 1250 becomes
				// 12.50. Only fields that were actually read are divided.
				if (((mellaNia.Common.TBool)(this._InfoImportation[mellaNia.Common.OptionImportion.TypeDePrix].Donnee) == mellaNia.Common.TBool.True))
				{
					if (InfoPamp.Actif)
					{
						NewDetail.Pamp = (NewDetail.Pamp / new decimal(100));
					}
					if (InfoPvu.Actif)
					{
						NewDetail.PVU = (NewDetail.PVU / new decimal(100));
					}
					if (InfoPvt.Actif)
					{
						NewDetail.PVT = (NewDetail.PVT / new decimal(100));
					}
				}
				InfoChamp InfoChampIntermediate1 = this._InfoImportation[mellaNia.Common.ChampDImportation.Heure];
				if (InfoChampIntermediate1.Actif)
				{
					// Convert.ToDateTime parses the hour text with the current culture and throws
					// on invalid text.
					NewDetail.Heure = System.Convert.ToDateTime(InfoChampIntermediate1.Champ);
				}
				// Details are kept in file order. The writer matches them to existing ligvte
				// details by this position.
				this._EntVente[this._Key].DCaisse[this._Caisse].ListDebit[this._NDebit].ListDetail.Add(NewDetail);
			}
		}
		
		/// <summary>
		/// Parses a payment line into the current debit, under the same header and debit
		/// preconditions as item lines.
		/// </summary>
		private void _ImportReglement(ProgressTraitment Source, string Ligne)
		{
			if ((_Key == ""))
			{
				MessageErr(LoadResources.LoadPack.StringFormat("Entête de vente non définie la ligne suivante ne peut pas être importée : {0}", Ligne));
			}
			else if ((this._NDebit == 0))
			{
				MessageErr(LoadResources.LoadPack.StringFormat("Débit de vente non définie la ligne suivante ne peut pas être importée : {0}", Ligne));
			}
			else
			{
				RegVente NewReg = new RegVente();
				InfoChamp InfoMontantRg = this._InfoImportation[mellaNia.Common.ChampDImportation.MontantRg];
				if (InfoMontantRg.Actif)
				{
					NewReg.Rg = InfoMontantRg.ChampNumeric;
				}
				InfoChamp InfoDeviseRg = this._InfoImportation[mellaNia.Common.ChampDImportation.DeviseRg];
				if (InfoDeviseRg.Actif)
				{
					NewReg.Devise = InfoDeviseRg.ChampNumeric;
				}
				// The TypeDePrix option that scales item prices also divides payment amount and
				// currency value by 100.
				if (((mellaNia.Common.TBool)(this._InfoImportation[mellaNia.Common.OptionImportion.TypeDePrix].Donnee) == mellaNia.Common.TBool.True))
				{
					if (InfoDeviseRg.Actif)
					{
						NewReg.Devise = (NewReg.Devise / new decimal(100));
					}
					if (InfoMontantRg.Actif)
					{
						NewReg.Rg = (NewReg.Rg / new decimal(100));
					}
				}
				InfoChamp InfoNomDevise = this._InfoImportation[mellaNia.Common.ChampDImportation.Devise];
				if (InfoNomDevise.Actif)
				{
					// The payment type is lowercased here because the writer compares it with
					// lower(type_reg).
					NewReg.NomDevise = InfoNomDevise.Champ.ToLower();
				}
				InfoChamp InfoDateDif = this._InfoImportation[mellaNia.Common.ChampDImportation.DateRg];
				// An empty date field leaves DateDif at DateTime.MinValue instead of being parsed.
				if (InfoDateDif.Actif && InfoDateDif.Champ != "")
				{
					NewReg.DateDif = this.DeFormatDate(InfoDateDif.Champ, mellaNia.Common.OptionImportion.TypeDate);
				}
				InfoChamp InfoReg = this._InfoImportation[mellaNia.Common.ChampDImportation.Rg];
				if (InfoReg.Actif)
				{
					NewReg.TypeReg = InfoReg.Champ.ToLower();
				}
				InfoChamp InfoOReg = this._InfoImportation[mellaNia.Common.ChampDImportation.TypeRg];
				if (InfoOReg.Actif)
				{
					// The numeric field is cast straight to ComportementReglement, so any integer
					// is accepted.
					NewReg.OReg = ((ComportementReglement)(System.Convert.ToInt32(InfoOReg.Champ)));
				}
				// Payments are kept in file order. The writer matches them to existing ligvte
				// payments by position.
				this._EntVente[this._Key].DCaisse[this._Caisse].ListDebit[this._NDebit].ListReg.Add(NewReg);
			}
		}
		
		/// <summary>
		/// Resets the progress display and creates a fresh tree and debit counter. _Key, _Caisse
		/// and _NDebit are not reset here.
		/// </summary>
		protected override void Init(ProgressTraitment Source)
		{
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Importation des ventes"), LoadResources.LoadPack.Translate("Traitement du fichier"), false));
			Source.Stats.Invalidate();
			this.IExtracteur.Message(LoadResources.LoadPack.Translate("Traitement des ventes"));
			_EntVente = new Dictionary<string, EntVente>();
			this._CptDebit = 0;
		}

		/// <summary>
		/// Any parse error sets _ToBeContinue to false and nothing is written. Without errors,
		/// writing happens here only when the extractor is in Graphique mode.
		/// </summary>
		protected override void Fin(ProgressTraitment Source)
		{
			if (this.CptError != 0)
				this._ToBeContinue = false;
			else
			{
				if (this._IExtracteur.Graphique)
					Enregistrement(Source);
			}
		}
				
		/// <summary>
		/// One sales day for one store, holding its registers keyed by register number.
		/// </summary>
		private class EntVente
		{
			public DateTime Date_Vte = DateTime.MinValue;
			public string No_Magasin = "";
			/// <summary>
			/// Filled from the magasin table at write time and used in error messages.
			/// </summary>
			public int Code_Magasin = 0;
			public string Magasin = "";
			public Dictionary<int, EntCaisse> DCaisse = new Dictionary<int, EntCaisse>();
		}
		
		/// <summary>
		/// One register for a sales day. No_EntVte is filled at write time with the found or newly
		/// inserted entvte number.
		/// </summary>
		private class EntCaisse
		{
			public int Caisse = 0;
			public long MaxDebit = 0L;
			public string No_EntVte = "";
			public Dictionary<long, DebitVente> ListDebit = new Dictionary<long, DebitVente>();
		}
		
		/// <summary>
		/// One receipt: its items, payments and client data. Carte is resolved or created at write
		/// time.
		/// </summary>
		private class DebitVente
		{
			public long N_Debit = 0L;
			public List<DetailVente> ListDetail = new List<DetailVente>();
			public List<RegVente> ListReg = new List<RegVente>();
			public LCarte Carte = null;
			public string CodeClient = "";
			public string Nom = "";
			public string Prenom = "";
			public string No_Caissier = "";
		}
		
		/// <summary>
		/// One imported item line. No_CritMod and No_Article keep "%nil%" unless an EAN lookup
		/// finds them.
		/// </summary>
		private class DetailVente
		{
			public string Ean13 = "";
			public decimal Pamp = new decimal(0);
			public decimal PVU = new decimal(0);
			public decimal PVT = new decimal(0);
			public int Qte = 0;
			public DateTime Heure = DateTime.MinValue;
			public string No_Sous_Famille = "";
			public string Sous_Famille = "";
			public string No_CritMod = "%nil%";
			public string No_Article = "%nil%";
			public string No_Groupe_Taxe = "";
			public string No_Vendeur = "";
		}
		
		/// <summary>
		/// One imported payment. TypeReg is the lowercased payment type name looked up in the
		/// reglement table.
		/// </summary>
		private class RegVente
		{
			public decimal Rg = new decimal(0);
			public decimal Devise = new decimal(0);
			public string NomDevise = "";
			public DateTime DateDif = DateTime.MinValue;
			public string TypeReg = "";
			public ComportementReglement OReg;
		}

		/// <summary>
		/// Sets the progress total to the number of debits. It then runs a direct read whose
		/// callback, read_RawTraitement, does all the writing. Source travels as the first context
		/// item.
		/// </summary>
		public override void Enregistrement(ProgressTraitment Source)
		{
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Importation des ventes"), LoadResources.LoadPack.Translate("Ecriture dans la base"), true));
			Source.Stats.ChangeToStep(0, this._CptDebit);
			Source.Stats.Invalidate();
			SQLDirectReader Reader = new SQLDirectReader(this._IExtracteur.SqlConnection);
			Reader.RawTraitement += new SQLDirectReader.RawTraitementEventHandler(read_RawTraitement);
			Reader.Execute(Source, new object[] {
						Source});
		}

		/// <summary>
		/// Writes the tree: for each register, it finds or creates the entvte row, then builds or
		/// updates one ligvte per debit, and then requests a recalculation. A return on an unknown
		/// store or payment type stops the whole write, including the final control file.
		/// </summary>
		private void read_RawTraitement(SQLDirectReader Reader)
		{
			ProgressTraitment Source = (ProgressTraitment)Reader.ContextDatas[0];
			InfoChamp InfoMagChamps = this._InfoImportation[mellaNia.Common.ChampDImportation.Magasin];
			// CptFamille counts the configured sub-family fields: up to 4 in grouped mode, at most
			// 1 in RFS mode. If it is 0, unresolved sub-families are not looked up again.
			int CptFamille = 0;
			InfoChamp InfoRfsFamille = this._InfoImportation[mellaNia.Common.ChampDImportation.Groupe3];
			if ((this._InfoImportation[mellaNia.Common.OptionImportion.RFSRensaren].TBool == mellaNia.Common.TBool.False))
			{
				InfoChamp InfoRfsGroupe1 = this._InfoImportation[mellaNia.Common.ChampDImportation.Groupe0];
				InfoChamp InfoRfsGroupe2 = this._InfoImportation[mellaNia.Common.ChampDImportation.Groupe1];
				InfoChamp InfoRfsGroupe3 = this._InfoImportation[mellaNia.Common.ChampDImportation.Groupe2];
				if (InfoRfsGroupe1.Actif)
				{
					CptFamille++;
				}
				if (InfoRfsGroupe2.Actif)
				{
					CptFamille++;
				}
				if (InfoRfsGroupe3.Actif)
				{
					CptFamille++;
				}
				if (InfoRfsFamille.Actif)
				{
					CptFamille++;
				}
			}
			else
			{
				if (InfoRfsFamille.Actif)
				{
					CptFamille++;
				}
			}
			IDataReader read;
			foreach (EntVente EntVente in this._EntVente.Values)
			{
				// The tax group cache is per sales day and store, because groups are loaded for
				// that date and store. Registers of the same day share it.
				Dictionary<string, LGroupe_Taxe> Taxes = new Dictionary<string, LGroupe_Taxe>();
				foreach (EntCaisse Caisse in EntVente.DCaisse.Values)
				{
					if (Caisse.ListDebit.Count > 0)
					{
						// A store left unresolved during parsing is looked up again by its code.
						// If it is still unknown, the write ends here.
						if ((!this._AModifier(EntVente.No_Magasin) && InfoMagChamps.Actif))
						{
							EntVente.No_Magasin = this.NoMagasin(Source, _EchapperSQL(EntVente.Magasin));
							if ((!this._AModifier(EntVente.No_Magasin)))
							{
								MessageErr(LoadResources.LoadPack.StringFormat("Le code magasin ({0}) n\'est pas défini, le fichier est ignoré", EntVente.Magasin.ToUpper()));
								return;
							}
						}
						EntVente.Code_Magasin = System.Convert.ToInt32(this._IExtracteur.DonneeMoiLeNoDe(Reader, string.Format("SELECT code_magasin FROM magasin WHERE no_magasin = \'{0}\'", EntVente.No_Magasin)));
						IDbCommand commandentvte = Reader.CreateCommand(string.Format("SELECT no_entvte, cloture FROM entvte WHERE no_magasin = \'{0}\' AND caisse = \'{1}\' AND date_vte = \'{2}\' ", EntVente.No_Magasin, Caisse.Caisse, StringSQL.FormatSQLDate(EntVente.Date_Vte)));
						try
						{
							read = commandentvte.ExecuteReader();
							try
							{
								string NoEntVette = "";
								if (read.Read())
								{
									NoEntVette = read.GetString(0);
									// A closed sales day skips this register entirely: its debits
									// and its MAJVTE request. The finally blocks still close the
									// reader and command.
									if (read.GetBoolean(1))
									{
										MessageErr(LoadResources.LoadPack.StringFormat("Journée de vente du {0:d} du magasin [MAG({1})] de la caisse {2} est clôturée ", EntVente.Date_Vte, EntVente.Code_Magasin, Caisse.Caisse));
										continue;
									}
								}
								// When no entvte row exists, one is inserted through the
								// replicator and its internal number is read from the returned
								// numbers.
								if ((NoEntVette == ""))
								{
									InstructionInsert InstructionEntVte = new InstructionInsert("entvte", new Field[] {
													new Field("no_magasin", EntVente.No_Magasin),
													new Field("caisse", Caisse.Caisse),
													new Field("date_vte", EntVente.Date_Vte),
													new Field("libelle", LoadResources.LoadPack.Translate("Importation des ventes"))});
									NoReturns NoEntVatte = this._IExtracteur.SendToReplicateur(Reader, InstructionEntVte);
									NoEntVette = NoEntVatte.ReturnNo_Interne("entvte");
								}
								Caisse.No_EntVte = NoEntVette;
							}
							finally
							{
								read.Close();
							}
						}
						finally
						{
							Reader.CloseCommand(commandentvte);
						}
						string CodePays = this._IExtracteur.DonneeMoiLeNoDe(Reader, string.Format("SELECT no_pays FROM magasin WHERE no_magasin = \'{0}\'", EntVente.No_Magasin));
						foreach (DebitVente Debit in Caisse.ListDebit.Values)
						{
							// A client code with no matching card creates a family with one
							// member, address and card, using the default country and card type.
							// The card is then read again, so Carte stays null if that read finds
							// nothing.
							if ((((Debit.CodeClient != "") 
										&& (Debit.CodeClient != "0"))))
							{
								LCartes LCartes = this._LectureCarte(Reader, Debit.CodeClient);
								if (((LCartes != null) 
											&& (LCartes.Count > 0)))
								{
									Debit.Carte = LCartes[0];
								}
								else
								{
									TFamilleClient Famille = TFamilleClient.CreateFamilleClient();
									TMembre Membre = Famille.Membres[0];
									TAdresses Adresse = Famille.Adresses;
									TCarte Carte = Membre.Cartes[0];
									Membre.Nom = Debit.Nom.ToLower();
									Membre.Prenom = Debit.Prenom.ToLower();
									Membre.TypeMailingMembre = DalvaFen.TypeMailingMembre.ACCEPT;
									Membre.No_SequencePhoto = "%nil%";
									Famille.No_Magasin = EntVente.No_Magasin;
									Famille.Date_Create = EntVente.Date_Vte;
									Adresse.No_Pays = this._UserParams.Comportement.PaysDefaut;
									Carte.No_TypeCarte = this._UserParams.GetString("ParamsCarteDefaut");
									Carte.Date_Emit = EntVente.Date_Vte;
									Carte.CodeCartes[0].Code.Code = Debit.CodeClient.ToLower();
									this._IExtracteur.SendToReplicateur(Reader, Famille.InstructionWrite());
									LCartes Carte1 = this._LectureCarte(Reader, Debit.CodeClient);
									if ((Carte1.Count > 0))
										Debit.Carte = Carte1[0];
								}
							}
							else
							{
								Debit.Carte = null;
							}
							int CountDetail = 0;
							int CountReg = 0;
							string No_LigVteM = "";
							string No_LigVte = "";
							// When the debit has low bits set, the match is exact. Otherwise
							// -16384 masks off the low 14 bits of stored numbers. For example,
							// 81920 (5 << 14) matches a stored 81920 + suffix.
							No_LigVteM = ((Debit.N_Debit & 16383) != 0 ? string.Format("SELECT no_ligvte FROM ligvte WHERE no_entvte = \'{0}\' AND n_debit = \'{1}\'", Caisse.No_EntVte, Debit.N_Debit) : string.Format("SELECT no_ligvte FROM ligvte WHERE no_entvte = \'{0}\' AND n_debit & {2} = \'{1}\'", Caisse.No_EntVte, Debit.N_Debit, -16384L));
							IDbCommand command_LigVte = Reader.CreateCommand(No_LigVteM);
							try
							{
								IDataReader read1 = command_LigVte.ExecuteReader();
								try
								{
									if (read1.Read())
									{
										No_LigVte = read1.GetString(0);
									}
								}
								finally
								{
									read1.Close();
								}
							}
							finally
							{
								Reader.CloseCommand(command_LigVte);
							}
							// A new debit is always written. An existing one is rewritten only
							// with _ModifVte, and otherwise it is skipped but still counted in
							// progress.
							if ((((No_LigVte != "") 
										&& this._ModifVte) 
										|| (No_LigVte == "")))
							{
								LGroupe_Taxe GTaxe = null;
								TLigVte NewLigVte = null;
								if ((No_LigVte != "") && this._ModifVte)
								{
									// In modify mode, the existing ligvte is loaded with its
									// details and payments so they can be overwritten in place.
									NewLigVte = TLigVte.CreateOnLigVte(No_LigVte, CodePays, new TLigVte.TInfoEntete(EntVente.Date_Vte, EntVente.No_Magasin, Caisse.Caisse, EntVente.Code_Magasin, this.IExtracteur.No_Profil), new TLigVte.TOptionMaj(false, false, this._UserParams.Comportement.RbRemise, this._UserParams.Comportement.DateDActivation, this._UserParams.Comportement.TailleDecimal), Reader);
									NewLigVte.ModificationDebit = true;
								}
								else
								{
									NewLigVte = new TLigVte(new TLigVte.TInfoEntete(EntVente.Date_Vte, EntVente.No_Magasin, Caisse.Caisse, EntVente.Code_Magasin, this.IExtracteur.No_Profil), new TLigVte.TOptionMaj(false, false, this._UserParams.Comportement.RbRemise, this._UserParams.Comportement.DateDActivation, this._UserParams.Comportement.TailleDecimal));
								}
								NewLigVte.No_EntVte = Caisse.No_EntVte;
								// A debit with empty low bits gets IExtracteur.ID added. This is
								// why the lookup above masks the low bits.
								if ((Debit.N_Debit & 16383) == 0) Debit.N_Debit += this.IExtracteur.ID;
								NewLigVte.N_Debit = Debit.N_Debit.ToString();
								if (Debit.No_Caissier != "")
									NewLigVte.No_Vendeur = Debit.No_Caissier;
								else
									NewLigVte.No_Vendeur = this._No_Vendeur;
								NewLigVte.SetCarte(Debit.Carte);
								foreach (DetailVente Detail in Debit.ListDetail)
								{
									bool IsNew = false;
									if (Detail.Ean13 != "")
									{
										// Finds the tax group, model criterion and, for this
										// store, the article of a code whose type is 1 or 0. No
										// match clears Ean13, so the line falls back to the
										// sub-family branch below.
										IDbCommand command_DetailVte = Reader.CreateCommand(string.Format("SELECT co.no_code, m.no_groupe_taxe, c.no_critmod, a.no_article FROM code AS co LEFT JOIN critcode AS cc ON(cc.no_code = co.no_code) LEFT JOIN critmod AS c ON(c.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) LEFT JOIN article AS a ON(a.no_libtaille = cc.no_libtaille AND a.no_critmod = cc.no_critmod AND a.no_magasin = \'{3}\') WHERE co.code = \'{0}\' AND (co.type = \'{1}\' OR co.type = \'{2}\')", _EchapperSQL(Detail.Ean13), 1, 0, EntVente.No_Magasin));
										try
										{
											IDataReader read_DetailVte = command_DetailVte.ExecuteReader();
											try
											{
												if (!read_DetailVte.Read())
												{
													Detail.Ean13 = "";
												}
												else
												{
													Detail.No_Groupe_Taxe = read_DetailVte.GetString(1);
													Detail.No_CritMod = read_DetailVte.GetString(2);
													if ((!read_DetailVte.IsDBNull(3)))
													{
														Detail.No_Article = read_DetailVte.GetString(3);
													}
												}
											}
											finally
											{
												read_DetailVte.Close();
											}
											// Tax groups are loaded once per group number and
											// reused from Taxes for later lines of the same day
											// and store.
											if ((Detail.No_Groupe_Taxe != ""))
											{
												if (Taxes.ContainsKey(Detail.No_Groupe_Taxe))
												{
													GTaxe = Taxes[Detail.No_Groupe_Taxe];
												}
												else
												{
													GTaxe = LGroupe_Taxe.CreateOnGroupe_Taxe(Detail.No_Groupe_Taxe, EntVente.Date_Vte, EntVente.No_Magasin, Reader);
													Taxes.Add(Detail.No_Groupe_Taxe, GTaxe);
												}
											}
										}
										finally
										{
											Reader.CloseCommand(command_DetailVte);
										}
									}
									TDetVte NewDetVte = null;
									// In modify mode, the n-th imported detail overwrites the n-th
									// existing one, and imported details beyond the existing count
									// are appended.
									if (((No_LigVte != "") 
												&& this._ModifVte))
									{
										if ((CountDetail >= NewLigVte.DetVtes.Count))
										{
											NewDetVte = new TDetVte();
											IsNew = true;
										}
										else
										{
											NewDetVte = NewLigVte.DetVtes[CountDetail];
										}
									}
									else if ((No_LigVte == ""))
									{
										NewDetVte = new TDetVte();
										IsNew = true;
									}
									else
									{
										continue;
									}
									if ((Detail.Ean13 == ""))
									{
										// An unresolved sub-family is looked up again by its code
										// in grouped mode. If it still fails, the line is reported
										// and booked on the default sub-family.
										if ((!this._AModifier(Detail.No_Sous_Famille) 
													&& (CptFamille > 0)))
										{
											if ((this._InfoImportation[mellaNia.Common.OptionImportion.RFSRensaren].TBool == mellaNia.Common.TBool.False))
											{
												Detail.No_Sous_Famille = this.IExtracteur.DonneeMoiLeNoDe(Reader, string.Format(_RSousFamille, _EchapperSQL(Detail.Sous_Famille), this._No_Param_Referencier));
											}
											if ((!this._AModifier(Detail.No_Sous_Famille)))
											{
												MessageErr(LoadResources.LoadPack.StringFormat("Le code sous-famille ({0}) n\'est pas défini", Detail.Sous_Famille.ToUpper()));
												Detail.No_Sous_Famille = this._No_Sous_Famille;
											}
										}
										// The sub-family's tax group supplies the taxes of a line
										// without an article, through the same cache.
										IDbCommand commandsfamille = Reader.CreateCommand(string.Format("SELECT no_groupe_taxe FROM sous_famille WHERE no_sous_famille = \'{0}\'", Detail.No_Sous_Famille));
										try
										{
											string No_GroupeTaxeSF = System.Convert.ToString(commandsfamille.ExecuteScalar());
											if (Taxes.ContainsKey(No_GroupeTaxeSF))
											{
												GTaxe = Taxes[No_GroupeTaxeSF];
											}
											else
											{
												GTaxe = LGroupe_Taxe.CreateOnGroupe_Taxe(No_GroupeTaxeSF, EntVente.Date_Vte, EntVente.No_Magasin, Reader);
												Taxes.Add(No_GroupeTaxeSF, GTaxe);
											}
										}
										finally
										{
											Reader.CloseCommand(commandsfamille);
										}
										NewDetVte.No_Sous_Famille = Detail.No_Sous_Famille;
										NewDetVte.No_Article = "%nil%";
										NewDetVte.No_Critmod = "%nil%";
									}
									else
									{
										NewDetVte.Code = Detail.Ean13;
										NewDetVte.No_Article = Detail.No_Article;
										NewDetVte.No_Critmod = Detail.No_CritMod;
									}
									NewDetVte.Quarantaine = DalvaFen.TypeQuarantaine.DeQuarantaine;
									NewDetVte.Heure = Detail.Heure;
									if (Detail.No_Vendeur != "")
										NewDetVte.No_Vendeur = Detail.No_Vendeur;
									else
										NewDetVte.No_Vendeur = this._No_Vendeur;
									NewDetVte.PAMP = Detail.Pamp;
									NewDetVte.PV = Detail.PVU;
									NewDetVte.QT_Vte = Detail.Qte;
									NewDetVte.TypeVente = DalvaFen.TTypeVente.tsVteArticle;
									NewDetVte.PVT = Detail.PVT;
									// GTaxe comes from the EAN or sub-family branch above for this
									// detail, or from an earlier detail when this one set none.
									NewDetVte.SetTaxes(GTaxe.Taxes);
									NewDetVte.Quarantaine = DalvaFen.TypeQuarantaine.DeQuarantaine;
									if (this._SansModifStock)
										NewDetVte.MAJ = DalvaFen.OpMaj.TraiteCorrectement;
									// Only new details are appended and linked to the ligvte
									// internal number. Reused ones are already attached.
									if (IsNew)
									{
										NewLigVte.DetVtes.Add(NewDetVte);
										NewDetVte.No_LigVte = NewLigVte.No_Interne;
									}
									CountDetail++;
								}
								foreach (RegVente Reg in Debit.ListReg)
								{
									bool IsNew = false;
									TModReg NewReg = null;
									// Payments follow the same positional rule as details: reuse
									// the n-th existing payment, or append a new one past the end.
									if (((No_LigVte != "") 
												&& this._ModifVte))
									{
										if ((CountReg >= NewLigVte.ModRegs.Count))
										{
											NewReg = new TModReg();
											IsNew = true;
										}
										else
										{
											NewReg = NewLigVte.ModRegs[CountReg];
										}
									}
									else if ((No_LigVte == ""))
									{
										NewReg = new TModReg();
										IsNew = true;
									}
									else
									{
										continue;
									}
									// An unknown payment type stops the whole write, leaving later
									// debits, registers and the control file unsent.
									IDbCommand command_ModeReg = Reader.CreateCommand(string.Format("SELECT no_reglement FROM reglement WHERE lower(type_reg) = \'{0}\'", _EchapperSQL(Reg.TypeReg)));
									try
									{
										IDataReader read_ModeReg = command_ModeReg.ExecuteReader();
										try
										{
											if (read_ModeReg.Read())
											{
												NewReg.No_Reglement = read_ModeReg.GetString(0);
											}
											else
											{
												MessageErr(LoadResources.LoadPack.StringFormat("Mode de règlement {0} inconnue", Reg.TypeReg));
												return;
											}
										}
										finally
										{
											read_ModeReg.Close();
										}
									}
									finally
									{
										Reader.CloseCommand(command_ModeReg);
									}
									// The payment mode is loaded for the sales date before amounts
									// are copied onto the payment.
									TReglement Mode = TReglement.CreateOnReglement(NewReg.No_Reglement, EntVente.Date_Vte, Reader);
									NewReg.SetReglement(Mode);
									NewReg.Date_Dif = Reg.DateDif;
									NewReg.Rg = Reg.Rg;
									NewReg.ValeurDevise = Reg.Devise;
									NewReg.Quarantaine = DalvaFen.TypeQuarantaine.DeQuarantaine;
									if (IsNew)
									{
										NewLigVte.ModRegs.Add(NewReg);
										NewReg.No_LigVte = NewLigVte.No_Interne;
									}
									CountReg++;
								}
								// Existing details beyond the imported count are neutralised, not
								// removed. For example, with 3 existing and 2 imported, the third
								// gets quantity 0, total 0 and Quarantaine.
								if ((CountDetail < NewLigVte.DetVtes.Count))
								{
									for (int cpt = CountDetail; (cpt < NewLigVte.DetVtes.Count); cpt++)
									{
										TDetVte DetVteAjout = NewLigVte.DetVtes[cpt];
										DetVteAjout.MAJ = DalvaFen.OpMaj.TraiteCorrectement;
										DetVteAjout.NoMAJ = false;
										DetVteAjout.Quarantaine = DalvaFen.TypeQuarantaine.Quarantaine;
										DetVteAjout.QT_Vte = 0;
										DetVteAjout.PVT = new decimal(0);
									}
								}
								// Surplus existing payments are likewise set to Quarantaine with
								// zero amount and currency value.
								if ((CountReg < NewLigVte.ModRegs.Count))
								{
									for (int cpt = CountReg; (cpt < NewLigVte.ModRegs.Count); cpt++)
									{
										TModReg ModRegAjout = NewLigVte.ModRegs[cpt];
										ModRegAjout.Quarantaine = DalvaFen.TypeQuarantaine.Quarantaine;
										ModRegAjout.Rg = new decimal(0);
										ModRegAjout.ValeurDevise = new decimal(0);
									}
								}
								// The ligvte is sent only when building it produced instructions.
								Instructions InstructionEntVte = NewLigVte.InstructionWrite();
								if ((InstructionEntVte.Count > 0))
									this._IExtracteur.SendToReplicateur(Reader, InstructionEntVte);
								// The balance check runs after sending, so an unbalanced debit is
								// still written and only reported. For example, items 10.00 + 5.50
								// against a payment of 15.00 gives a message.
								decimal TotalVente = new decimal(0);
								decimal TotalReg = new decimal(0);
								foreach (TDetVte d in NewLigVte.DetVtes)
								{
									TotalVente = (TotalVente + d.PVT);
								}
								foreach (TModReg d in NewLigVte.ModRegs)
								{
									TotalReg = (TotalReg + d.Rg);
								}
								if ((TotalReg != TotalVente))
								{
									MessageErr(LoadResources.LoadPack.StringFormat("Erreur débit {0} à la date du {1:d} du magasin [MAG({2})] de la caisse {3} est déséquilibré ", (DalvaFen.ProcedureFormatage.PCode(this._UserParams, NewLigVte.N_Debit)), EntVente.Date_Vte, EntVente.Code_Magasin, Caisse.Caisse));
								}
							}

							// Progress advances once per debit, including skipped ones, to reach
							// the _CptDebit total.
							Source.Stats.CurrentNbMade += 1;
						}
						ParameCaisse ParamsET = new ParameCaisse();
						ParamsET.DateDeb = EntVente.Date_Vte;
						ParamsET.DateFin = EntVente.Date_Vte;
						List<string> MagsDeb = new List<string>();
						MagsDeb.Add(EntVente.No_Magasin);
						ParamsET.ListMagasin = MagsDeb;
						ParamsET.CaisseDeb = Caisse.Caisse;
						ParamsET.CaisseFin = Caisse.Caisse;
						ParamsET.AllCaisse = false;
						ParamsET.OptionAuto = ParameCaisse.TOptionAuto.TraAju;
						ParamsET.No_SousFamille = this._No_Sous_Famille;
						List<int> MagsTraite = new List<int>();
						ParamsET.ListMagasinTra = MagsTraite;
						ParamsET.Retour = true;
						if (this._ForceMAJ)
							ParamsET.OptionAuto = ParameCaisse.TOptionAuto.TraAju;
						else
							ParamsET.OptionAuto = ParameCaisse.TOptionAuto.Aucun;
						this._IExtracteur.SendToReplicateur(Reader, "MAJVTE", ParamsET);
					}
				}
			}
			// The control file is sent once, after all sales days, and only if no early return
			// ended the loop.
			this._IExtracteur.SendToReplicateur(Reader, this.AddControlFile());
		}
	}
}
