using System.Collections.Generic;
using System;
using System.Globalization;
using PdfSharp.Drawing;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;

namespace EditionsSpec.Facture
{
	public class Facture
	{
		public enum ExiDateVisibility
		{
			Always,
			Never,
			IfAmount
		}

		public class ContactFacture
		{
			public string No = ""; 			// Contenu du NoCli/NoFour

			public string Titre = "";		// Non Renseigné/M./Mme/Mlle
			public string Nom = "";			// Nom, Code si Nom non renseigné
			public string Prenom = "";		// Prénom, Ville si Nom/Prenom non renseigné
			public string Adresse1 = "";	// Adresse 1
			public string Adresse2 = "";
			public string Adresse3 = "";
			public string CP = "";			// Code postal
			public string Ville = "";		// Ville
			public string Province = "";
			public string Pays = "";		// Pays
			public string Tel1 = "";		// Téléphone n°1
			public string Fax = "";			// Télécopie
			public string Email = "";		// E-mail
			public string WebSite = "";
			public string Notes = "";		// Notes

			public CultureInfo RenderCulture = null;
			public XImage Logo = null;

			public ContactFacture()
			{
			}

			/// <summary>
			/// Only Nom is set, built from the code, name, town and company name; the other fields
			/// keep their empty defaults.
			/// </summary>
			public ContactFacture(IParamsValues UserParams, string Code, string Nom, string Ville, string NomSociete)
			{
				this.Nom = DalvaFen.ProcedureFormatage.NomMagasin(UserParams, new string[] {Code, Nom, Ville, NomSociete});
			}
		}

		public class DetFacture
		{
			public string Ref = ""; // Référence article
			public string RFS = null; // Internale. Prix conditionnel à la société, etc.
			public string Designation = ""; // Designation de l'article
			/// <summary>
			/// A rate is stored as a fraction (0.196), not a percentage; the Create methods divide
			/// by 1 + Taux.
			/// </summary>
			public decimal TauxTVA = 19.6m / 100; // Taux T.V.A de l'article
			public int Qte = 1; // Quantité
			public decimal PUHT = 0; // PU Net HT
			public decimal PUTTC = 0; // PU Net TTC
			public decimal MontantHT = 0; // Montant HT (= PUHT * Qte)
			public decimal MontantTTC = 0; // Montant TTC
			public decimal MontantTVA = 0; // Montant TVA

			// Utilisé par l'automate
			public string NoSequencePhoto = "";

			public DetFacture(string Ref, string Designation)
			{
				this.Ref = Ref;
				this.Designation = Designation;
			}

			public DetFacture()
			{
			}

			/// <summary>
			/// A utiliser si le prix de vente est TTC et que le toutes les informations nécessaires sont connues
			/// </summary>
			public static Facture.DetFacture CreateFromPVTttc(string Ref, string RFS, string Designation, decimal PVTttc, decimal Taux, int Qte)
			{
				var Ret = new Facture.DetFacture(Ref, Designation);
				Ret.RFS = RFS;
				Ret.Qte = Qte;

				// Qte 0 throws DivideByZeroException here, since decimal division by zero is not
				// allowed.
				Ret.PUTTC = PVTttc / Qte;
				Ret.PUHT = Ret.PUTTC / (1 + Taux);

				// Line total comes from the TTC total, not PUHT * Qte, so it carries no rounding
				// from the unit price. With PVTttc 120, Taux 0.2, Qte 2: PUTTC 60, PUHT 50,
				// MontantHT 100, MontantTVA 20.
				Ret.MontantHT = PVTttc / (1 + Taux);
				Ret.MontantTTC = PVTttc;
				Ret.MontantTVA = Ret.MontantTTC - Ret.MontantHT;

				Ret.TauxTVA = Taux;

				return Ret;
			}

			/// <summary>
			/// A utiliser si le prix de cession HT est fourni et que le toutes les informations nécessaires sont connues
			/// </summary>
			public static Facture.DetFacture CreateFromPUHT(string Ref, string RFS, string Designation, decimal PUHT, decimal Taux, int Qte)
			{
				var Ret = new Facture.DetFacture(Ref, Designation);
				Ret.RFS = RFS;
				Ret.Qte = Qte;

				// Here the VAT comes from the unit price: PUHT 50, Taux 0.2, Qte 3 gives PUTTC 60,
				// MontantHT 150, MontantTVA 30, MontantTTC 180.
				Ret.MontantHT = PUHT * Qte;
				Ret.PUTTC = PUHT * ( 1 + Taux);
				Ret.PUHT = PUHT;
				Ret.MontantTVA = (Ret.PUTTC - Ret.PUHT) * Qte ;
				Ret.MontantTTC = Ret.MontantHT + Ret.MontantTVA;
				Ret.TauxTVA = Taux;

				return Ret;
			}

			/// <summary>
			/// A utiliser si le prix de vente TTC est fourni et que le toutes les informations nécessaires sont connues
			/// </summary>
			public static Facture.DetFacture CreateFromPUTTC(string Ref, string RFS, string Designation, decimal PUTTC, decimal Taux, int Qte)
			{
				var Ret = new Facture.DetFacture(Ref, Designation);
				Ret.Qte = Qte;
				Ret.RFS = RFS;
				Ret.MontantTTC = PUTTC * Qte;
				Ret.PUTTC = PUTTC;
				Ret.PUHT = PUTTC / (1 + Taux);
				Ret.MontantTVA = (Ret.PUTTC - Ret.PUHT) * Qte;
				// MontantHT is taken as TTC minus VAT so that MontantHT + MontantTVA always equals
				// MontantTTC.
				Ret.MontantHT = Ret.MontantTTC - Ret.MontantTVA;
				Ret.TauxTVA = Taux;

				return Ret;
			}
		}

		public class DetailTVA
		{
			public decimal Taux;
			public decimal Base;
			public decimal Montant;

			public DetailTVA(decimal Taux, decimal Base, decimal Montant)
			{
				this.Taux = Taux;
				this.Base = Base;
				this.Montant = Montant;
			}
		}

		public class DetailReg
		{
			public DateTime Date;
			public string Reglement;
			public decimal Montant;

			public DetailReg(DateTime Date, string Reglement, decimal Montant)
			{
				this.Date = Date;
				this.Reglement = Reglement;
				this.Montant = Montant;
			}
		}

		// Pré-renseignés dans le constructeur de CatalogueFile.DocAbstract
		public string FactureTypeName = "Facture n° {0}";
		public string ExiDateTypeName = null;
		public string FactureMonnaieDescription = "Cette facture est éditée en {0}";
		public ExiDateVisibility ExiDateShow = Facture.ExiDateVisibility.IfAmount;

		// Pouvant être modifiés avant génération
		public string InformationsSupplementaires = null;
		
		// Informations
		 //  . Document
		public string NoFacture = ""; // Le numéro de la facture
		public string NoDebit = ""; // Le numéro du débit (valable pour les factures magasin et centrale)
		public string MonnaieLibelle = ""; // En monnaie
		public DateTime DateCreation = DateTime.Now; // Date de création du document ("Date d'émission")
		public DateTime DateExigible = DateTime.Now; // Date d'exigibilité du document
		public object Tag = null; // Utilisé par plugin. Permet de transmettre les objects infra/metier
		 // . Fournisseur
		public Facture.ContactFacture Fournisseur = new Facture.ContactFacture();
		 // . Client
		public Facture.ContactFacture Client = new Facture.ContactFacture();

		// La liste des détails de facture (articles facturés)
		public List<Facture.DetFacture> Details = new List<Facture.DetFacture>();

		// Monnaies
		public Parite PariteMonnaie = new Parite(1, CalculParite.Multiplie, 1, CalculParite.Multiplie);
		public string Monnaie2ndLibelle = "";
		public string MonnaieDeviseLibelle = "";
		public decimal PariteMonnaieDevise = 1.0m;
		public CalculParite CalculPariteDevise = CalculParite.Multiplie;

		private Facture.DetailTVA[] _DetailsTVA = null;
		/// <summary>
		/// Built on first read by grouping Details by VAT rate and then cached; call Invalidate
		/// after changing Details or the table stays stale. Lines at rate 0 are left out, so an
		/// invoice with only zero-rate lines gives an empty array.
		/// </summary>
		public Facture.DetailTVA[] DetailsTVA
		{
			get
			{
				if(_DetailsTVA==null)
				{
					System.Collections.Generic.Dictionary<decimal, Facture.DetailTVA> Dic = new System.Collections.Generic.Dictionary<decimal,DetailTVA>();
					foreach(Facture.DetFacture FFac in Details)
					{
						if (FFac.TauxTVA != 0)
						{
							if (Dic.ContainsKey(FFac.TauxTVA))
							{
								Dic[FFac.TauxTVA].Base += FFac.MontantHT;
								Dic[FFac.TauxTVA].Montant += FFac.MontantTVA;
							}
							else
							{
								Facture.DetailTVA T2 = new Facture.DetailTVA(FFac.TauxTVA, FFac.MontantHT, FFac.MontantTVA);
								Dic.Add(FFac.TauxTVA, T2);
							}
						}
					}

					// Copie des détails dans un tableau - pour avoir une propriété "Tableau"
					_DetailsTVA = new Facture.DetailTVA[Dic.Count];
					int Index2 = 0;
					foreach(Facture.DetailTVA Coupl in Dic.Values) _DetailsTVA[Index2++] = Coupl;
				}
				return _DetailsTVA;
			}
		}
		public List<Facture.DetailReg> Reglements = new List<Facture.DetailReg>();
		public decimal DejaPaye {
			get {
				var Ret = new decimal(0);
				foreach(Facture.DetailReg Re in Reglements) Ret += Re.Montant;
				return Ret;
			}
		}
		/// <summary>
		/// Can be negative when the payments go over the total.
		/// </summary>
		public decimal NetAPayer { 
			get { 
				return (TotalGeneralTTC- DejaPaye); 
			} 
		}

		/// <summary>
		/// Applies the second-currency parity; with Divise and a zero parity it returns 0 rather
		/// than throwing.
		/// </summary>
		private decimal NormalToDevise(decimal Montant, int Round)
		{
			if(CalculPariteDevise==CalculParite.Divise)
			{
				if(PariteMonnaieDevise!=0)
				{
					return Math.Round(Montant/PariteMonnaieDevise, Round);
				}
				else
				{
					return 0;
				}
			}
			else
			{
				return Math.Round(Montant * PariteMonnaieDevise, Round);
			}
		}

		/// <summary>
		/// A parity of exactly 1 skips both the conversion and the rounding, so Round is then
		/// ignored.
		/// </summary>
		public decimal ConvertToDevise(decimal Montant, int Round)
		{
			// Si pas besoin de conversion
			if(PariteMonnaieDevise==1) return Montant;

			// Conversion en devise
			return NormalToDevise(PariteMonnaie.Monnaie1ToMonnaieRef(Montant, 28), Round);
		}

		//
		// Helpers pour les métiers
		//

		private bool _TotalHTCorrect = false;
		private decimal _TotalHT = 0;
		/// <summary>
		/// Cached like TotalTVA; adding to Details after the first read needs Invalidate, or the
		/// old sum is returned.
		/// </summary>
		public decimal TotalHT
		{
			get
			{
				if(! _TotalHTCorrect)
				{
					_TotalHT = 0;
					foreach(Facture.DetFacture F in Details) _TotalHT += F.MontantHT;
					_TotalHTCorrect = true;
				}
				return _TotalHT;
			}
		}

		private bool _TotalTVACorrect = false;
		private decimal _TotalTVA = 0;
		public decimal TotalTVA
		{
			get
			{
				if(! _TotalTVACorrect)
				{
					_TotalTVA = 0;
					foreach(Facture.DetFacture F in Details) _TotalTVA += F.MontantTVA;
					_TotalTVACorrect = true;
				}
				return _TotalTVA;
			}
		}


		private decimal _FraisDePort = 0;
		public decimal FraisDePort
		{
			get
			{
				return _FraisDePort;
			}
			set
			{
				_FraisDePort = value;
			}
		}

		/// <summary>
		/// FraisDePort is added as given and is not part of any VAT line.
		/// </summary>
		public decimal TotalGeneralTTC
		{
			get
			{
				return (TotalHT + TotalTVA + FraisDePort);
			}
		}

		/// <summary>
		/// Clears every cached total; call it after any change to Details.
		/// </summary>
		public void Invalidate()
		{
			_DetailsTVA = null;
			_TotalHTCorrect = false;
			_TotalTVACorrect = false;
		}
	}
}
