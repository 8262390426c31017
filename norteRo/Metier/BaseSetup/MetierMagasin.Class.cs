using LoadResources;
using logger;
using ParamsSet = TemplateObjet.ParamsControl.ParamsSet;
using JourBase = TemplateObjet.API.FormatDate.JourBase;
using TRefTable = RepMetier.TRefTable;
using TClassTable = RepMetier.TClassTable;
using TClassTables = RepMetier.TClassTables;
using ChampWhere = RepMetier.ChampWhere;
using Instructions = RepGestionBase.Replication.Instructions;
using Constantes = DalvaFen.Constantes;
using ParamLocation = TemplateObjet.ParamsControl.ParamLocation;
using MetierParametre = norroZo.Parametre.MetierParametre;
using System.Collections.Generic;
using System;
namespace norteRo.Metier.BaseSetup
{
	/// <summary>
	/// Représente le metier "Magasin"
	/// </summary>
	public class MetierMagasin : RepMetier.CMetier
	{
		// Table
		private RepMetier.TClassTable _Magasin = null;
		public norroZo.Parametre.MetierParametre MetierParametre { get { return _MetierParametre; } }
		norroZo.Parametre.MetierParametre _MetierParametre = null;
		#region Licence
		IOLicence.IOLicence _Licence = null;
		#endregion Licence
		TemplateObjet.ParamsControl.ParamsSet _Set = null;
		/// <summary>
		/// Constructeur du métier
		/// </summary>
		/// 
		/// 
		/// <param name="Licence">Licence</param>
		/// <param name="Set">Set</param>
		MetierMagasin(IOLicence.IOLicence Licence, TemplateObjet.ParamsControl.ParamsSet Set)
			:
			this(null, Licence, Set)
		{
		}
		/// <summary>
		/// Constructeur du métier
		/// </summary>
		/// 
		/// <param name="PluginMetier">Liste des plugins</param>
		/// <param name="Licence">Licence</param>
		/// <param name="Set">Set</param>
		public MetierMagasin(List<RepMetier.PluginMetier> PluginMetiers, IOLicence.IOLicence Licence, TemplateObjet.ParamsControl.ParamsSet Set)
			:
			base(PluginMetiers, false)
		{
			#region Optimisation Segmentation
			// This store business object opts into client transactions, while the group and sector
			// objects below set this flag to false.
			base.TransactionClient = true;
			#endregion Optimisation Segmentation
			// Store changes replicate with Critical priority, the same as store groups; sales
			// sectors use Normal.
			base.RepPriorities = DalvaFen.Constantes.RepPriorities.HighPriority;
			base.SegmentationMagasin = false;

			#region Parametre
			_Licence = Licence;
			_Set = Set;
			// The parameter object starts at the store location. Another location must be chosen
			// before any Load or Select if a different one is wanted.
			_MetierParametre = new norroZo.Parametre.MetierParametre(
				Licence, Set,
				new norroZo.Parametre.MetierParametre.ParamLocationParam(
					ParamLocation.DataBase
				),			// par défaut, nous chargerons le temp magasin... on choisira un autre lieu, avant un Load ou Select
				"", "",	// Tri propre au type de lieu ... ici il ne sert à rien
				false	// spécifique? non : base commune
				);
			// The parameter plugin is registered before NewMetier builds the tables, so it is in
			// place when the tables are constructed.
			AddPlugin(_MetierParametre.CreatePluginMetier("magasin"));
			#endregion Parametre

			// Construction de la table 
			base.NewMetier();

			#region Parametre
			// After each load, the loaded store number is copied into the parameter object so its
			// parameters follow the current record. Convert.ToString turns a null number into an
			// empty string rather than throwing.
			EvApresLoad += (sender, e)
				=>
				{
					_MetierParametre.No_Magasin = Convert.ToString(_Magasin["no_magasin"]);
				};
			#endregion Parametre
		}
		#region Override

		/// <summary>
		/// Cette procedure est appele par les parents pour la construction de la class metier courante
		/// </summary>
		/// <param name="Parent">La class parente de cette class</param>
		/// <returns>Les classes crees</returns>
		protected override RepMetier.TClassTable[] NewClass(RepMetier.TClassTable Parent, RepMetier.CMetier.ContexteCMetier ContexteCMetier)
		{
			// Ajout de la class Magasin
			_Magasin = new Magasin(Parent, ContexteCMetier);

			//Return
			return new RepMetier.TClassTable[] { _Magasin };
		}
		#endregion Override
		#region Class definition
		/// <summary>
		/// Défition de la table TRefTable pour le metier "Magasin" avec ses fils
		/// </summary>

		private class Ref_Magasin : RepMetier.TRefTable
		{
			/// <summary>
			/// Définition de la classe principale de la table "Magasin"
			/// </summary>
			public Ref_Magasin()
				:
				base("magasin")
			{
				// The photo child collection and the quarantine rule are attached when the store
				// table is built, not when this definition object is created.
				base.EvConstruction +=
					(sender, e) =>
					{
						new RepMetier.TClassTables(e.Parent, new Ref_MagasinPhoto());
						// The quarantine column is read-only here, so it cannot be changed through
						// this object.
						e.Parent.Comportement.Force(DalvaFen.TypeRW.Lecture, "quarantaine");
					};
			}
		}
		/// <summary>
		/// Défition de la table TRefTable pour le metier "Magasin" fils de "MagasinPhoto"
		/// </summary>

		private class Ref_MagasinPhoto : RepMetier.TRefTable
		{
			/// <summary>
			/// Définition de la classe principale de la table "MagasinPhoto"
			/// </summary>
			public Ref_MagasinPhoto()
				:
				base("magasinphoto")
			{
				// Photo rows use ReplaceWhenModify as their write mode, unlike the store row
				// itself.
				TypeInsWrite = RepMetier.TypeInsWrite.Lien;
				base.EvConstruction +=
					(sender, e) =>
					{
						// Each photo row has one linked sequencephoto row, used only as a
						// reference to the photo.
						new RepMetier.TClassTable(e.Parent, new Ref_SequencePhoto());
					};
			}
		}
		/// <summary>
		/// Défition de la table TRefTable pour le metier "Magasin" fils de "SequencePhoto"
		/// </summary>

		private class Ref_SequencePhoto : RepMetier.TRefTable
		{
			/// <summary>
			/// Définition de la classe principale de la table "SequencePhoto"
			/// </summary>
			public Ref_SequencePhoto()
				:
				base("sequencephoto")
			{
				TypeRW = DalvaFen.TypeRW.LectureEcriture;
				base.EvConstruction +=
					(sender, e) =>
					{

						// Every sequencephoto column is read-only except its key. Only the link to
						// the photo can be written from here.
						e.Parent.Comportement.ForceAll(DalvaFen.TypeRW.Lecture);// la sequencePhoto ne peut être que readOnly et n'a pas de procédure write d'instruction
						e.Parent.Comportement.Force(DalvaFen.TypeRW.LectureEcriture, "no_sequencephoto");
					};
			}
		}
		/// <summary>
		/// This is the store table class. It replaces the standard write instruction with a
		/// store-specific insert when a new record is created.
		/// </summary>
		class Magasin : RepMetier.TClassTable
		{
			/// <summary>
			/// Constructeur de la classe
			/// </summary>
			/// <param name="Parent">La classe parente de this</param>
			/// <param name="ContexteCMetier">Le ContexteCMetier donné par le cmetier appelant la création de la classe</param>
			public Magasin(RepMetier.TClassTable Parent, RepMetier.CMetier.ContexteCMetier ContexteCMetier)
				:
				base(Parent, new Ref_Magasin(), ContexteCMetier)
			{
				;
			}
			#region Changement d'instruction de Write
			/// <summary>
			/// Méthode surchargée qui permet de modifier l'instruction de WRITE afin de créer une procédure spéciale si une fiche est en création
			/// </summary>
			/// <param name="Fields">Les champs devant recevoir la valeur qu'ils doivent avoir avec le changeMagicK</param>
			/// <param name="Pos">La positon du record pour une répliquation rapide sans recherche des informations du record</param>
			protected override List<RepGestionBase.Replication.Instruction> ConstructionWrite(RepGestionBase.Replication.Fields Fields, ref int Pos)
			{
				//
				List<RepGestionBase.Replication.Instruction> Instructions = new List<RepGestionBase.Replication.Instruction>();
				// Only the DefaultMagicKeyMerge mode on a record being created gets the
				// store-specific insert. Every other mode, and every update, goes through the base
				// write.
				RepMetier.TypeInsWrite TypeInsWrite = base.TypeInsWrite;
				switch (TypeInsWrite)
				{
					case RepMetier.TypeInsWrite.Normal:
						{
							//
							if (base.IsCreation)
							{
								//
								_Instruction = new RepGestionBase.Replication.InstInsertMagasin(Fields);
								// The returned list holds this single insert, and Pos is left
								// unchanged.
								Instructions.Add(_Instruction);//Insert
							}
							else
								return base.ConstructionWrite(Fields, ref Pos);
						}
						break;
					default:
						return base.ConstructionWrite(Fields, ref Pos);
				}
				return Instructions;
			}
			#endregion Changement d'instruction de Write
		}
		#endregion Class definition
		#region Accesseurs

		#region Get
		/// <summary>
		/// Retourne le code du magasin
		/// </summary>
		/// <returns> le code du magasin </returns>
		public int GetMagasinCodeMagasin()
		{
			// Convert.ToInt32 throws if code_magasin is not numeric.
			return Convert.ToInt32(_Magasin["code_magasin"]);
		}
		/// <summary>
		/// Retourne le numéro du magasin dépot relié à ce magasin
		/// </summary>
		/// <returns> Le numéro du magasin dépot du magasin </returns>
		public object GetMagasinNoMagasinDepot()
		{
			// The value is returned boxed because code_depot may be null. Use IsNoMagasinDepot
			// before casting it.
			return _Magasin["code_depot"];
		}
		/// <summary>
		/// Retourne le numéro de la société dont dépend le magasin
		/// </summary>
		/// <returns> Le numéro de la société dont dépend le magasin</returns>
		public long GetMagasinNoSociete()
		{
			// This direct cast throws if no_societe is null or is not a boxed long.
			return (long)_Magasin["no_societe"];
		}
		/// <summary>
		/// Retourne le nom du magasin
		/// </summary>
		/// <returns>Le nom du magasin</returns>
		public string GetMagasinNom()
		{
			return (string)_Magasin["nom"];
		}
		/// <summary>
		/// Retourne l'adresse1 du magasin
		/// </summary>
		/// <returns> L'adresse1 du magasin </returns>
		public string GetMagasinAdresse1()
		{
			return (string)_Magasin["adresse1"];
		}
		/// <summary>
		/// Retourne l'adresse2 du magasin
		/// </summary>
		/// <returns> L' adresse2 du magasin </returns>
		public string GetMagasinAdresse2()
		{
			return (string)_Magasin["adresse2"];
		}
		/// <summary>
		/// Retourne l'adresse3 du magasin
		/// </summary>
		/// <returns> L'adresse3 du magasin </returns>
		public string GetMagasinAdresse3()
		{
			return (string)_Magasin["adresse3"];
		}
		/// <summary>
		/// Retourne le code postal du magasin
		/// </summary>
		/// <returns>Le code postal du magasin</returns>
		public string GetMagasinCodePostal()
		{
			return (string)_Magasin["code_postal"];

		}
		/// <summary>
		/// Retourne la ville du magasin
		/// </summary>
		/// <returns> La ville du magasin </returns>
		public string GetMagasinVille()
		{
			return (string)_Magasin["ville"];

		}
		/// <summary>
		/// Retourne le téléphone1 du magasin
		/// </summary>
		/// <returns> Le téléphone1 du magasin </returns>
		public string GetMagasinTel1()
		{
			return (string)_Magasin["tel1"];

		}

		/// <summary>
		/// Retourne le téléphone2 du magasin
		/// </summary>
		/// <returns> Le téléphone2 du magasin </returns>
		public string GetMagasinTel2()
		{
			return (string)_Magasin["tel2"];

		}
		/// <summary>
		/// Retourne le téléphone3 du magasin
		/// </summary>
		/// <returns> Le téléphone3 du magasin </returns>
		public string GetMagasinTel3()
		{
			return (string)_Magasin["tel3"];
		}
		/// <summary>
		/// Retourne le fax du magasin
		/// </summary>
		/// <returns> Le fax du magasin </returns>
		public string GetMagasinFax()
		{
			return (string)_Magasin["fax"];
		}
		/// <summary>
		/// Retourne le mail1 du magasin
		/// </summary>
		/// <returns> Le mail1 du magasin </returns>
		public string GetMagasinMail1()
		{
			return (string)_Magasin["mail1"];
		}
		/// <summary>
		/// Retourne le web1 du magasin
		/// </summary>
		/// <returns> Le web1 du magasin </returns>
		public string GetMagasinWeb1()
		{
			return (string)_Magasin["web1"];
		}
		/// <summary>
		/// Retourne le numéro du pays
		/// </summary>
		/// <returns> Le numéro du pays </returns>
		public long GetMagasinNoPays()
		{
			return (long)_Magasin["no_pays"];
		}
		/// <summary>
		/// Retourne le numéro du monnaie
		/// </summary>
		/// <returns> Le numéro du monnaie </returns>
		public long GetMagasinNoMonnaies()
		{
			return (long)_Magasin["no_monnaies"];
		}
		/// <summary>
		/// Retourne le numéro de la double monnaie
		/// </summary>
		/// <returns> Le numéro de la double monnaie </returns>
		public object GetMagasinNoMonnaiesSD()
		{
			return _Magasin["no_double_monnaie"];
		}
		/// <summary>
		/// Retourne la situation géographique du magasin
		/// </summary>
		/// <returns> La situation géographique du magasin </returns>
		public DalvaFen.MagasinSituationsGeo GetMagasinSituationGeo()
		{
			return (DalvaFen.MagasinSituationsGeo)_Magasin["situationgeo"];
		}
		/// <summary>
		/// Retourne le numéro du magasin
		/// </summary>
		/// <returns> Le numéro du magasin </returns>
		public long GetMagasinNoMagasin()
		{
			// This cast throws if no_magasin is null or is not a boxed long.
			return (long)_Magasin["no_magasin"];
		}
		/// <summary>
		/// Retourn le jour d'ouverture du magasin
		/// </summary>
		/// <returns> Le jour d'ouverture du magasin </returns>
		public JourBase GetMagasinJourOuverture()
		{
			return (JourBase)_Magasin["jourouverture"];
		}
		/// <summary>
		/// Retourne la taille du magasin
		/// </summary>
		/// <returns> La taille du magasin </returns>
		public DalvaFen.MagasinTailles GetMagasinTaille()
		{
			return (DalvaFen.MagasinTailles)_Magasin["taille"];
		}
		/// <summary>
		/// Retourne les attributs du magasin
		/// </summary>
		/// <returns> Les attributs du magasin </returns>
		public DalvaFen.MagasinAttributes GetMagasinAttrs()
		{
			return (DalvaFen.MagasinAttributes)_Magasin["attrs"];
		}
		/// <summary>
		/// Retourne le photo du LogoMagasin en fonction du <see cref="DalvaFen.LogoMagasin"/>
		/// </summary>
		/// <returns>le photo du magasin</returns>
		public long GetMagasinPhoto(DalvaFen.LogoMagasin LogoMagasin)
		{
			// Only the first photo row of the requested logo type is considered.
			foreach (TClassTable Table in _Magasin.GetTables("magasinphoto"))
			{
				if ((DalvaFen.LogoMagasin)Table["type"] == LogoMagasin)
				{
					// If that row is marked for deletion, the search stops and 0 is returned,
					// exactly as if no photo existed.
					if (!Table.A_Supprimer)
						return (long)Table["no_sequencephoto"];
					else
						break;
				}
			}
			//Indiquer que le record n'a pas été trouvé. on indique 0.
			return 0;
		}
		#endregion Get

		#region Set
		/// <summary>
		/// Met le code du magasin
		/// </summary>
		/// <param name="CodeMagasin"> le code du magasin </param>
		public void SetMagasinCodeMagasin(int CodeMagasin)
		{
			// The accepted range is 0 to 10 000 inclusive. Since new codes are MAX(code_magasin) +
			// 1, creating a store throws once the highest existing code is 10 000.
			if (CodeMagasin >= 0
				&&
				CodeMagasin <= 10000)
				_Magasin["code_magasin"] = CodeMagasin;
			else
				throw new UEG_Exception(16777378,
					LoadPack.StringFormat("La valeur de code_magasin ne peut être : {0}. Elle doit être comprise entre 0 et 10 000",
					CodeMagasin));
		}
		/// <summary>
		/// Met le numéro du magasin dépot relié à ce magasin
		/// </summary>
		/// <param name="value"> Le numéro du magasin dépot du magasin </param>
		public void SetMagasinNoMagasinDepot(object No_Magasin)
		{
			// Only a boxed long or null is accepted. A boxed int such as 5 is rejected, so callers
			// must pass 5L.
			if (No_Magasin == null
				||
				No_Magasin is long
				)
				_Magasin["code_depot"] = No_Magasin;
			else
				throw new UEG_Exception(16777378,
					LoadPack.Translate("La valeur de no_magasin ne peut être qu'un long ou null"));
		}
		/// <summary>
		/// Met le numéro de la société dont dépend le magasin
		/// </summary>
		/// <param name="value"> Le numéro de la société dont dépend le magasin</param>
		public void SetMagasinNoSociete(object No_Societe)
		{
			// No type check is done here. A value that is not a long will make GetMagasinNoSociete
			// throw on its cast.
			_Magasin["no_societe"] = No_Societe;
		}
		/// <summary>
		/// Met le nom du magasin
		/// </summary>
		/// <param name="value">Le nom du magasin</param>
		public void SetMagasinNom(string Nom)
		{
			// Trim throws on a null name. The name is stored lowercased, so "  Lyon Nord " becomes
			// "lyon nord".
			_Magasin["nom"] = Nom.Trim().ToLower();
		}
		/// <summary>
		/// Met l'adresse1 du magasin
		/// </summary>
		/// <param name="value"> L'adresse1 du magasin </param>
		public void SetMagasinAdresse1(string Adresse1)
		{
			// Address lines are trimmed but keep their case, unlike the other text fields.
			_Magasin["adresse1"] = Adresse1.Trim();
		}
		/// <summary>
		/// Met l'adresse2 du magasin
		/// </summary>
		/// <param name="value"> L' adresse2 du magasin </param>
		public void SetMagasinAdresse2(string Adresse2)
		{
			_Magasin["adresse2"] = Adresse2.Trim();
		}
		/// <summary>
		/// Met l'adresse3 du magasin
		/// </summary>
		/// <param name="value"> L'adresse3 du magasin </param>
		public void SetMagasinAdresse3(string Adresse3)
		{
			_Magasin["adresse3"] = Adresse3.Trim();
		}
		/// <summary>
		/// Met le code postal du magasin
		/// </summary>
		/// <param name="value">Le code postal du magasin</param>
		public void SetMagasinCodePostal(string Code_Postal)
		{
			_Magasin["code_postal"] = Code_Postal.Trim().ToLower();
		}
		/// <summary>
		/// Met la ville du magasin
		/// </summary>
		/// <param name="value"> La ville du magasin </param>
		public void SetMagasinVille(string Ville)
		{
			_Magasin["ville"] = Ville.Trim().ToLower();
		}
		/// <summary>
		/// Met le téléphone1 du magasin
		/// </summary>
		/// <param name="value"> Le téléphone1 du magasin </param>
		public void SetMagasinTel1(string Tel1)
		{
			_Magasin["tel1"] = Tel1.Trim().ToLower();
		}
		/// <summary>
		/// Met le téléphone2 du magasin
		/// </summary>
		/// <param name="value"> Le téléphone2 du magasin </param>
		public void SetMagasinTel2(string Tel2)
		{
			_Magasin["tel2"] = Tel2.Trim().ToLower();
		}
		/// <summary>
		/// Met le téléphone3 du magasin
		/// </summary>
		/// <param name="value"> Le téléphone3 du magasin </param>
		public void SetMagasinTel3(string Tel3)
		{
			_Magasin["tel3"] = Tel3.Trim().ToLower();
		}
		/// <summary>
		/// Met le fax du magasin
		/// </summary>
		/// <param name="value"> Le fax du magasin </param>
		public void SetMagasinFax(string Fax)
		{
			_Magasin["fax"] = Fax.Trim().ToLower();
		}
		/// <summary>
		/// Met le web1 du magasin
		/// </summary>
		/// <param name="value"> Le web1 du magasin </param>
		public void SetMagasinWeb1(string Web1)
		{
			_Magasin["web1"] = Web1.Trim().ToLower();
		}
		/// <summary>
		/// Met le mail1 du magasin
		/// </summary>
		/// <param name="value"> Le mail1 du magasin </param>
		public void SetMagasinMail1(string Mail1)
		{
			_Magasin["mail1"] = Mail1.Trim().ToLower();
		}
		/// <summary>
		/// Met le numéro du pays
		/// </summary>
		/// <param name="value"> Le numéro du pays </param>
		public void SetMagasinNoPays(long No_Pays)
		{
			_Magasin["no_pays"] = No_Pays;
		}
		/// <summary>
		/// Met le numéro du monnaie
		/// </summary>
		/// <param name="value"> Le numéro du monnaie </param>
		public void SetMagasinNoMonnaies(long No_Monnaies)
		{
			_Magasin["no_monnaies"] = No_Monnaies;
		}
		/// <summary>
		/// Met le numéro de la double monnaie
		/// </summary>
		/// <param name="value"> Le numéro de la double monnaie </param>
		public void SetMagasinNoMonnaiesSD(object No_Monnaies)
		{
			// The same rule as the depot: only a boxed long or null is accepted.
			if (No_Monnaies == null
				||
				No_Monnaies is long
				)
				_Magasin["no_double_monnaie"] = No_Monnaies;
			else
				throw new UEG_Exception(16777378,
					LoadPack.Translate("La valeur de No_Monnaies ne peut être qu'un long ou null"));
		}
		/// <summary>
		/// Met la situation géographique du magasin
		/// </summary>
		/// <param name="value"> La situation géographique du magasin </param>
		public void SetMagasinSituationGeo(DalvaFen.MagasinSituationsGeo MagasinSituationsGeo)
		{
			// Enums are stored as int, and the getters cast them back to the enum type.
			_Magasin["situationgeo"] = (int)MagasinSituationsGeo;
		}
		/// <summary>
		/// Met le jour d'ouverture du magasin
		/// </summary>
		/// <param name="value"> Le jour d'ouverture du magasin </param>
		public void SetMagasinJourOuverture(TemplateObjet.API.FormatDate.JourBase Jour)
		{
			_Magasin["jourouverture"] = (int)Jour;
		}
		/// <summary>
		/// Met la taille du magasin
		/// </summary>
		/// <param name="value"> La taille du magasin </param>
		public void SetMagasinTaille(DalvaFen.MagasinTailles MagasinTailles)
		{
			_Magasin["taille"] = (int)MagasinTailles;
		}
		/// <summary>
		/// Met les attributs du magasin
		/// </summary>
		/// <param name="value"> Les attributs du magasin </param>
		public void SetMagasinAttrs(DalvaFen.MagasinAttributes MagasinAttributes)
		{
			_Magasin["attrs"] = (int)MagasinAttributes;
		}
		/// <summary>
		/// Met le photo du magasin
		/// </summary>
		/// <param name="value">le photo du magasin</param>
		public void SetMagasinPhoto(DalvaFen.LogoMagasin LogoMagasin, long No_SequencePhoto)
		{
			// A photo number of 0 means "no photo for this logo type" and removes the existing
			// link.
			bool SetFound = false;
			TClassTables TablesMagasinPhoto = _Magasin.GetTables("magasinphoto");
			foreach (TClassTable Table in TablesMagasinPhoto)
			{
				if ((DalvaFen.LogoMagasin)Table["type"] == LogoMagasin)
				{
					SetFound = true;
					if (No_SequencePhoto == 0)
					{
						Table.Delete();
					}
					else
					{
						// Restore undoes any pending deletion, so setting a type that was just
						// cleared reuses its row instead of adding a second one.
						Table.Restore();
						Table["no_sequencephoto"] = No_SequencePhoto;
					}
					break;
				}
			}
			// A new row is added only when no row of this type exists and a real photo number is
			// given. Passing 0 for a missing type does nothing.
			if (SetFound == false && No_SequencePhoto != 0)
			{
				TClassTable Table = TablesMagasinPhoto.AddNewClassTable();
				Table["type"] = (int)LogoMagasin;
				Table["no_sequencephoto"] = No_SequencePhoto;
			}
		}
		#endregion Set

		#region Is
		/// <summary>
		/// Méthode qui indique si le "numéro de magasin depot" est à null dans la base ou pas
		/// </summary>
		/// <returns>true si le numéro de magasin dépot est différent de null, false si il est à null</returns>
		public bool IsNoMagasinDepot()
		{
			// This returns true when a depot is set, despite its "Is" name.
			return _Magasin["code_depot"] != null;
		}
		/// <summary>
		/// Méthode qui indique si le numéro de la double monnaie est à null dans la base ou pas
		/// </summary>
		/// <returns>true si le numéro de la double monnaie est différent de null, false si il est à null</returns>
		public bool IsNoMonnaiesSD()
		{
			return _Magasin["no_double_monnaie"] != null;
		}
		#endregion Is
		#region Delete
		/// <summary>
		/// Méthode de suppression d'une photo d'un magasin en fonction du type de photo(<see cref="DalvaFen.LogoMagasin"/>)
		/// </summary>
		public void DeleteMagasinPhoto(DalvaFen.LogoMagasin LogoMagasin)
		{
			TClassTable Table;
			// Unlike SetMagasinPhoto, this marks every row of the given type for deletion, not
			// just the first.
			foreach (TClassTable TablesMagasinPhoto in _Magasin.GetTables("magasinphoto"))
			{
				Table = TablesMagasinPhoto;
				if ((DalvaFen.LogoMagasin)Table["type"] == LogoMagasin)
				{
					Table.Delete();
				}
			}
		}
		#endregion Delete
		#endregion Accesseurs
		//
		#region Publics static methods
		/// <summary>
		/// Permet de charger un metier "Magasin" à partir de son numéro
		/// </summary>
		/// <param name="Contexte">Le contexteMetier utilisé lors de la création du metier</param>
		/// <param name="No_Magasin">Le numéro du magasin qui est chargé</param>
		/// <param name="PluginMetier">Le plugin à ajouter au metier (peut être null)</param>
		/// <param name="Licence">Licence</param>
		/// <param name="Set">Paramétrage </param>
		/// <returns>Le metier "Magasin" chargé avec le magasin</returns>
		public static MetierMagasin LoadFromMagasin(RepGestionBase.ContexteMetier Contexte, string No_Magasin, List<RepMetier.PluginMetier> PluginMetiers, IOLicence.IOLicence Licence, TemplateObjet.ParamsControl.ParamsSet Set)
		{
			//Création du metier
			MetierMagasin Metier = new MetierMagasin(PluginMetiers, Licence, Set);
			//Seul un numéro est accepté dans la condition
			long NoMagasin;
			// If parsing fails, NoMagasin stays 0, and the load then looks for no_magasin = 0.
			// Because the value is a parsed long, only digits reach the SQL text.
			long.TryParse(No_Magasin, out NoMagasin);
			//Chargement du metier
			Metier.Load(Contexte,
				new ChampWhere("magasin",
					String.Format("magasin.no_magasin = {0}"
					, NoMagasin)
					, "", ""));
			// The object is returned even when no row matched.
			return Metier;
		}
		/// <summary>
		/// Méthode permettant de créer un metier "Magasin"
		/// </summary>
		/// <param name="Contexte">Le contexteMetier utilisé lors de la création du metier</param>
		/// <param name="PluginMetier">Le plugin à ajouter au metier (peut être null)</param>
		/// <param name="Licence">Licence</param>
		/// <returns></returns>
		public static MetierMagasin CreateMetierMagasin(RepGestionBase.ContexteMetier Contexte, List<RepMetier.PluginMetier> PluginMetiers, IOLicence.IOLicence Licence, TemplateObjet.ParamsControl.ParamsSet Set)
		{
			//Création du metier
			MetierMagasin Metier = new MetierMagasin(PluginMetiers, Licence, Set);

			#region Créer Code Magasin

			//Création du reader avec la requête SQL
			RepGestionSQL.SQLDirectReader SQLReader
				=
				new RepGestionSQL.SQLDirectReader(Contexte.Pool,
				RepGestionSQL.TypeQuery.Scalar, "SELECT COALESCE(MAX(code_magasin), 0) FROM magasin");

			//Ajout du traitement sur d'évènement de reception de données
			SQLReader.DatasTraitment +=
				(Reader, SqlDataResult)
				=>
				{
					//On met la valeur du résultat de la requête au code_magasin
					Metier.SetMagasinCodeMagasin(Convert.ToInt32(SqlDataResult.ScalarResult) + 1);
				};

			//Traitement de la requête 
			SQLReader.Execute(Contexte.ProgressTraitment);

			#endregion Créer Code Magasin

			#region Mettre certaines valeurs par défauts

			//On met le pays par défaut
			Metier.SetMagasinNoPays(Defaut(Contexte.UserParam.Comportement.PaysDefaut));

			//On met la monnaie par défaut
			Metier.SetMagasinNoMonnaies(Defaut(Contexte.UserParam.Comportement.MonnaieDefaut));

			//On met la société par défaut
			Metier.SetMagasinNoSociete(Defaut(Contexte.UserParam.Comportement.SocieteDefaut));

			//On met le magasin dépot par défaut (aucun sans réglage)
			if (Contexte.UserParam.Comportement.DepotDefaut != "")
				Metier.SetMagasinNoMagasinDepot(Convert.ToInt64(Contexte.UserParam.Comportement.DepotDefaut));

			//Jour d'ouverture par défaut
			Metier.SetMagasinJourOuverture(TemplateObjet.API.FormatDate.JourBase.Ouvert_Du_Lundi_Au_Dimanche);

			#endregion Mettre certaines valeurs par défauts

			//Retourner
			return Metier;
		}
		/// <summary>
		/// Valeur d'un réglage par défaut : 0 (à choisir, les contrôles le refusent) quand il est vide
		/// </summary>
		static long Defaut(string Reglage)
		{
			return Reglage == "" ? 0 : Convert.ToInt64(Reglage);
		}
		/// <summary>
		/// Permet de cloner un metier "Magasin" à partir de son numéro
		/// </summary>
		/// <param name="Contexte">Le contexteMetier utilisé lors de la création du metier</param>
		/// <param name="No_Magasin">Le numéro du magasin qui est chargé</param>
		/// <param name="PluginMetier">Le plugin à ajouter au metier (peut être null)</param>
		/// <param name="Licence">Licence</param>
		/// <param name="Set">Paramétrage </param>
		/// <returns>Le metier "Magasin" chargé avec le magasin</returns>
		public static MetierMagasin CloneFromMagasin(RepGestionBase.ContexteMetier Contexte, string No_Magasin, List<RepMetier.PluginMetier> PluginMetiers, IOLicence.IOLicence Licence, TemplateObjet.ParamsControl.ParamsSet Set)
		{
			//Création du metier
			MetierMagasin Metier = new MetierMagasin(PluginMetiers, Licence, Set);

			//Seul un numéro est accepté dans la condition
			long NoMagasin;
			// As in LoadFromMagasin, an unparsable number becomes 0.
			long.TryParse(No_Magasin, out NoMagasin);

			//Chargement du metier
			Metier.Load(Contexte,
				new ChampWhere("magasin",
					String.Format("magasin.no_magasin = {0}"
					, NoMagasin)
					, "", ""));

			//On vide le No_Magasin trouvé dans MetierParametre
			Metier._MetierParametre.No_Magasin = "";

			//On vide les champs non destinés à être clonés
			Metier.SetMagasinAdresse1("");
			// Each cleared field passes through its setter, so lowercasing and trimming still
			// apply. The empty name makes ListCheckData report error 1 until a name is set.
			Metier.SetMagasinAdresse2("");
			Metier.SetMagasinAdresse3("");
			Metier.SetMagasinCodePostal("");
			Metier.SetMagasinFax("");
			Metier.SetMagasinMail1("");
			Metier.SetMagasinNom("");
			Metier.SetMagasinTel1("");
			Metier.SetMagasinTel2("");
			Metier.SetMagasinTel3("");
			Metier.SetMagasinVille("");
			// Country, currency, company, depot, opening day, size, attributes and photos are kept
			// from the source store.
			Metier.SetMagasinWeb1("");

			//On met le metier en mode cloneNew
			Metier.CloneNew();

			#region Créer Code Magasin

			//Création du reader avec la requête SQL
			RepGestionSQL.SQLDirectReader SQLReader
				=
				new RepGestionSQL.SQLDirectReader(Contexte.Pool,
				RepGestionSQL.TypeQuery.Scalar, "SELECT COALESCE(MAX(code_magasin), 0) FROM magasin");

			//Ajout du traitement sur d'évènement de reception de données
			SQLReader.DatasTraitment +=
				(Reader, SqlDataResult)
				=>
				{
					//On met la valeur du résultat de la requête au code_magasin
					Metier.SetMagasinCodeMagasin(Convert.ToInt32(SqlDataResult.ScalarResult) + 1);
				};

			//Traitement de la requête 
			SQLReader.Execute(Contexte.ProgressTraitment);

			#endregion Créer Code Magasin

			//Retourner
			return Metier;
		}
		#endregion Publics static methods
		#region Override
		/// <summary>
		/// Méthode qui retourne les instructions à rajouter dans la quarantaine lors d'une suppression avec "NoMetier"
		/// </summary>
		/// <param name="No_Metier">Le numéro du metier</param>
		/// <param name="Quarantaine">Le type de quarantaine</param>
		/// <returns></returns>
		public override Instructions InstructionDelete(string No_Metier, DalvaFen.TypeQuarantaine Quarantaine)
		{
			// Utilisartion d'une liste pour les instruction
			Instructions instructions = new Instructions();

			// Ajout de l'instruction à la liste
			instructions.Add(new RepGestionBase.Replication.InstructionQuarantaine("magasin", No_Metier, Quarantaine));

			// Ajout de l'instruction MetierParametre
			instructions.Add(new RepGestionBase.Replication.InstQuanrantaineWithCondition("params_magasin",
				"no_magasin = {0}", Quarantaine,
				new RepGestionBase.Replication.Field[] { new RepGestionBase.Replication.Field("no_magasin", No_Metier) }));

			// Ajout de l'instruction MetierParametre
			instructions.Add(new RepGestionBase.Replication.InstQuanrantaineWithCondition("params_magasin_profil",
				"no_magasin = {0}", Quarantaine,
				new RepGestionBase.Replication.Field[] { new RepGestionBase.Replication.Field("no_magasin", No_Metier) }));
			
			// On retourne la liste des instructions
			return instructions;
		}
		/// <summary>
		/// Méthode qui retourne la liste des erreurs gérés par le metier
		/// </summary>
		/// <returns>La lsite des erreurs</returns>
		public override List<int> ListCheckData()
		{
			//
			List<int> Result = new List<int>();

			//Le nom doit être obligatoirement rempli
			if (GetMagasinNom() == "")
				Result.Add(1);

			//Le numéro de la double monnaie ne peut pas être à 0
			if (GetMagasinNoMonnaiesSD() != null && (long)GetMagasinNoMonnaiesSD() == 0)
				Result.Add(2);

			//Le numéro de la monnaie ne peut pas être à 0
			if (GetMagasinNoMonnaies() == 0)
				Result.Add(3);

			//Le numéro du pays ne peut pas être à 0
			if (GetMagasinNoPays() == 0)
				Result.Add(4);

			//Le numéro de la société ne peut pas être à 0
			if (GetMagasinNoSociete() == 0)
				Result.Add(5);

			//Les conditions suivantes ne s'appliquent que si le numéro de magasin dépot n'est pas à null
			if (GetMagasinNoMagasinDepot() != null)
			{
				//Le numéro de magasin dépot ne peut pas être à 0
				if ((long)GetMagasinNoMagasinDepot() == 0)
					Result.Add(6);

				//Le numéro de magasin dépot ne doit pas être égal au numéro du magasin actuel si la fiche n'est pas une création
				if (!IsCreation())
				{
					// A store cannot be its own depot. The check is skipped during creation, and
					// the value compared is code_depot, not code_magasin.
					if ((long)GetMagasinNoMagasinDepot() == GetMagasinNoMagasin())
						Result.Add(7);
				}
			}
			//Retourner
			return Result;
		}
		#endregion Override
	}
}
