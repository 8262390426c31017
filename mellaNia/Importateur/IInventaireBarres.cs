/*
 * Imports a barcode inventory file: quantities are summed per barcode and written as one inventory
 * header with its counted lines. The constructor refuses to build the importer without the
 * inventory licence option. TraitmentEntete reads date, store and label from the first line into
 * _Date, _No_Magasin and _Libelle, and Import copies these onto each new record. Init clears
 * _DicBase and Fin blocks writing after any error. Otherwise Fin writes directly in graphical
 * mode. Enregistrement creates a header when the label, store or date changes and batches the
 * remaining lines under its number, closing with a control-file instruction.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;

using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.TypeParametre;
using LoadResources;
using logger;
using DalvaFen;
using mellaNia.Common;
using IOLicence;
using mellaNia.Utilitaire;
using DalvaFen.Constantes;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using GestionBase;

#endregion

namespace mellaNia.Importateur
{
	public class IInventaireBarres: Extracteur
	{
		/// <summary>
		/// Keyed by barcode as read; repeated barcodes add their quantity to the first entry
		/// instead of creating a new one.
		/// </summary>
		protected Dictionary<string, _ImportBase> _DicBase = new Dictionary<string, _ImportBase>();
		protected string _Libelle = "";
		protected DateTime _Date = DateTime.Today;
		protected string _No_Magasin = "%nil%";

		public IInventaireBarres(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier)
			: base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, "", false, "")
		{
			// Throws InvalidOperationException during construction when the licence lacks
			// OptionImportInvent, so no instance exists without that option.
			if (!UserParams.Licence.HaveOption(IOLicenceOptions.OptionImportInvent))
			{
				throw new InvalidOperationException(LoadPack.Translate("L'importation d'inventaires est disponible sur option, si vous souhaitez utiliser ce module contactez votre revendeur."));
			}
		}

		#region implementation abstract
		public override TImp TypeImport { get { return TImp.Inventaire; } }

		/// <summary>
		/// Barcode and quantity are both mandatory; an inactive field, or an empty barcode value,
		/// raises UEG_Exception naming the missing field.
		/// </summary>
		protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
		{
			_ImportBase Data = new _ImportBase();
			InfoChamp InfoChampEan = _InfoImportation[ChampDImportation.Ean];
			if (InfoChampEan.Actif)
			{
				if (InfoChampEan.Champ != "")
					Data.Code_Barres = Ean(Ligne);
				else
					throw new UEG_Exception(ErreurEtendues.ErrImportationDonneesSansChampControle
							  , LoadPack.Translate("Code barres"));
			}
			else
				throw new UEG_Exception(ErreurEtendues.ErrImportationDonneesSansChampControle
							  , LoadPack.Translate("Code barres"));

			InfoChamp InfoChampQte = _InfoImportation[ChampDImportation.Qte];
			if (InfoChampQte.Actif)
				Data.Qte = InfoChampQte.ChampInt;
			else
				throw new UEG_Exception(ErreurEtendues.ErrImportationDonneesSansChampControle
							  , LoadPack.Translate("Quantité"));

			// A repeated barcode adds to the stored quantity, e.g. 123 with 2 then 123 with 3
			// stores 5. The record is stored by reference, so the assignments below reach a newly
			// added entry. For a repeated barcode they only touch the discarded record.
			if (!_DicBase.ContainsKey(Data.Code_Barres)) 
				_DicBase.Add(Data.Code_Barres, Data);
			else 
				_DicBase[Data.Code_Barres].Qte += Data.Qte;
			// On va récupérer les propriétés gloable du document
			Data.No_Magasin = _No_Magasin;
			Data.Date = _Date;
			Data.Libelle = _Libelle;
		}

		protected override void Init(ProgressTraitment Source)
		{
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation d'inventaire par code barres"),
							  LoadPack.Translate("Traitement du fichier"),
							  false));
			Source.Stats.Invalidate();
			IExtracteur.Message(LoadPack.Translate("Importation d'inventaire par code barres"));
			_DicBase.Clear();
		}

		protected override void Fin(ProgressTraitment Source)
		{
            if (CptError != 0)
            {
                _ToBeContinue = false;
            }
            else
            {
				if(_IExtracteur.Graphique) Enregistrement(Source);
            }
		}

		/// <summary>
		/// Handles the first line. When the header tag field is active, the line counts as a header
		/// only if its value equals the configured tag; date and store are then read from it and it
		/// is not imported. When the tag field is absent or inactive, date and store are still read
		/// from this line, and it is also imported as data.
		/// </summary>
		protected override void TraitmentEntete(ProgressTraitment Source, string Ligne)
		{
			bool ImportEntete = true;
			InfoChamp InfoTagEnteteInv = _InfoImportation[ChampDImportation.TagEnteteInv];
			if (InfoTagEnteteInv != null && InfoTagEnteteInv.Actif)
			{
				// Only the configured tag is lowercased; the field value is compared exactly as
				// read.
				if (InfoTagEnteteInv.Champ == _InfoImportation[OptionImportion.TagEnteteInv].String.ToLower())
				{
					ImportEntete = false;
					InfoChamp InfoCheckDate = _InfoImportation[ChampDImportation.DateInv];
					if (InfoCheckDate.Actif)
					{
						_Date = DeFormatDate(InfoCheckDate.Champ, OptionImportion.TypeDate);
					}
					InfoChamp InfoCheckMagasin = _InfoImportation[ChampDImportation.Magasin];
					if (InfoCheckMagasin.Actif)
					{
						InfoTable TabMag = _IExtracteur.InfoTables.ReturnObject("ref_magasin");
						DescriptionChamp ChampMagasinCode = TabMag.Champs.ReturnObject("code_magasin");
						// With MagasinRensaren set to False the store number is resolved through
						// _CalculNo, which receives the "store code not defined" message;
						// otherwise NoMagasin resolves it. Both get the code fitted to the
						// code_magasin column.
						if (_InfoImportation[OptionImportion.MagasinRensaren].TBool == TBool.False)
						{
							string errCustomText = "";
							_No_Magasin = _CalculNo(Source,
								 ALaBonneTaille(InfoCheckMagasin.Champ, ChampMagasinCode),
								 _ErrMagasin,
								 _RMagasin,
								 ref _OpenMagasin,
								 ref InfoCheckMagasin.Champ,
								 "ref_magasin",
								 "code_magasin",
								 LoadPack.Translate("Le code magasin ({0}) n'est pas défini"),
								 ref errCustomText);
						}
						else
						{
							_No_Magasin = NoMagasin(Source, ALaBonneTaille(InfoCheckMagasin.Champ, ChampMagasinCode));
						}
					}
				}
			}
			else
			{
				InfoChamp InfoCheckDate = _InfoImportation[ChampDImportation.DateInv];
				if (InfoCheckDate.Actif)
				{
					_Date = DeFormatDate(InfoCheckDate.Champ, OptionImportion.TypeDate);
				}
				InfoChamp InfoCheckMagasin = _InfoImportation[ChampDImportation.Magasin];
				if (InfoCheckMagasin.Actif)
				{
					InfoTable TabMag = _IExtracteur.InfoTables.ReturnObject("ref_magasin");
					DescriptionChamp ChampMagasinCode = TabMag.Champs.ReturnObject("code_magasin");
					if (_InfoImportation[OptionImportion.MagasinRensaren].TBool == TBool.False)
					{
						string errCustomText = "";
						_No_Magasin = _CalculNo(Source,
							 ALaBonneTaille(InfoCheckMagasin.Champ, ChampMagasinCode),
							 _ErrMagasin,
							 _RMagasin,
							 ref _OpenMagasin,
							 ref InfoCheckMagasin.Champ,
							 "ref_magasin",
							 "code_magasin",
							 LoadPack.Translate("Le code magasin ({0}) n'est pas défini"),
							 ref errCustomText);
					}
					else
					{
						_No_Magasin = NoMagasin(Source, ALaBonneTaille(InfoCheckMagasin.Champ, ChampMagasinCode));
					}
				}
			}
			// The label follows the same tag rule; a matching label tag also marks the line as
			// header-only. A label read here replaces the file name set by Importer.
			InfoChamp InfoTagLibelleInv = _InfoImportation[ChampDImportation.TagLibelleInv];
			if (InfoTagLibelleInv != null && InfoTagLibelleInv.Actif)
			{
				if (InfoTagLibelleInv.Champ == _InfoImportation[OptionImportion.TagLibelleInv].String.ToLower())
				{
					ImportEntete = false;
					InfoChamp InfoCheckLibelle = _InfoImportation[ChampDImportation.LibelleInv];
					if (InfoCheckLibelle.Actif)
						_Libelle = InfoCheckLibelle.Champ;
				}
			}
			else
			{
				InfoChamp InfoCheckLibelle = _InfoImportation[ChampDImportation.LibelleInv];
				if (InfoCheckLibelle.Actif)
					_Libelle = InfoCheckLibelle.Champ;
			}

			// On sort en fin du traitement d'entete si on a trouvé le tag d'entete
			// pour ne pas importer la première ligne.
			if (ImportEntete)
				Import(Source, 0, Ligne);
		}

		#endregion implementation abstract

		/// <summary>
		/// Writes the summed inventory; the progress total is the number of distinct barcodes.
		/// </summary>
		public override void Enregistrement(ProgressTraitment Source)
		{
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation d'inventaire par code barres"),
							  LoadPack.Translate("Ecriture dans la base"),
							  true));
			Source.Stats.ChangeToStep(0, _DicBase.Count);
			Source.Stats.Invalidate();

			InfoTable TableEnt = _IExtracteur.InfoTables.ReturnObject("entinvbar");
			InfoTable TableCode = _IExtracteur.InfoTables.ReturnObject("invcode");


			DescriptionChamp ChampEntinvbarLibelle = TableEnt.Champs.ReturnObject("libelle");
			DescriptionChamp ChampInvcodeCode = TableCode.Champs.ReturnObject("code");

			string NoInv = "";
			Instructions Instructs = new Instructions();
			string oldLib = "";
			string oldMag = "";
			DateTime oldDate = DateTime.MinValue;
			foreach (_ImportBase Data in _DicBase.Values)
			{
				Data.Code_Barres = ALaBonneTaille(Data.Code_Barres, ChampInvcodeCode);
				// Each record carries the label, store and date that applied when it was first
				// added. A change from the previous record resets NoInv, so a new header is
				// created.
				if (oldLib != Data.Libelle || oldMag != Data.No_Magasin || oldDate != Data.Date)
				{
					oldLib = Data.Libelle;
					oldMag = Data.No_Magasin;
					oldDate = Data.Date;
					NoInv = ""; // on remet à zéro pour récupérer le nouveau no_interne.
				}
				// The first record of each group is sent alone inside the header creation, so that
				// its no_interne can be read back. Later records become invcode lines pointing to
				// that number.
				if (NoInv == "")
				{
					Instruction Create = Add.EntInvBar(Data.Libelle,
													   "%nil%",
													   Data.No_Magasin,
													   Data.Date,
													   Data.Code_Barres,
													   Data.Qte);
					IExtracteur.Message(LoadPack.StringFormat("Création de : {0}", Data.Libelle));
					NoReturns Ret = _IExtracteur.SendToReplicateur(Source, Create);
					NoInv = Ret.ReturnNo_Interne("entinvbar");
				}
				else
				{
					Instructs.Add(Add.InvCode(Data.Code_Barres, Data.Qte, NoInv));
					// Line instructions are flushed once there are more than 20, i.e. in batches
					// of 21.
					if (Instructs.Count > 20)
					{
						_IExtracteur.SendToReplicateur(Source, Instructs);
						Instructs.Clear();
					}
				}

				Source.Stats.CurrentNbMade += 1;
			}
			//Qui devrait on terminer l'inventaire pour que ce soit consistant
			Instructs.Add(AddControlFile());

			// The control-file instruction is always added, so this final send always runs, even
			// for an empty file.
			if (Instructs.Count > 0)
				_IExtracteur.SendToReplicateur(Source, Instructs);
		}

		/// <summary>
		/// The file name, extension included, is the default label, used unless the header supplies
		/// one.
		/// </summary>
		public override void Importer(string FileName, ProgressTraitment Source)
		{
			FileInfo Info = new FileInfo(FileName);
			_Libelle = Info.Name;
			base.Importer(FileName, Source);
		}

		#region Class et enum
		/// <summary>
		/// One summed barcode with the header values that applied when it was first read.
		/// </summary>
		protected class _ImportBase
		{
			public string Code_Barres = "";
			public int Qte = 0;
			public string No_Magasin = "%nil%";
			public DateTime Date = DateTime.MinValue;
			public string Libelle = "";
		}
		#endregion
	}
}
