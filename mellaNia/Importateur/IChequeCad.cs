/*
 * Imports vouchers or cheques from a delimited file and writes each one whose barcode is not
 * already known to the database. Import turns each line into an _ImportBase record and keeps it in
 * _DicBase under its barcode. Init clears that dictionary and sets up a single progress step. Fin
 * blocks writing when any line failed; otherwise it writes at once, but only in graphical mode.
 * Importer first sets _Libelle to the file name, so every voucher gets the file name as its label.
 * Enregistrement then checks each code against the code table and sends the new vouchers to the
 * replicator in batches.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Data;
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
using GestionBase.ClassWrite;
using GestionBase.ClassWrite.StuctureTable;
using RepGestionSQL;
using System.Drawing;



#endregion

namespace mellaNia.Importateur
{
	public class IChequeCad: Extracteur
	{
		/// <summary>
		/// Pending vouchers keyed by barcode as read from the line; the first line for a barcode
		/// wins and later lines with the same barcode are dropped.
		/// </summary>
		protected Dictionary<string, _ImportBase> _DicBase = new Dictionary<string, _ImportBase>();
		protected string _Libelle = "";
		protected DateTime _Date = DateTime.Today;
		protected string _No_Magasin = "%nil%";

		public IChequeCad(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier)
			: base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, "", false, "")
		{
		}

		#region implementation abstract
		public override TImp TypeImport { get { return TImp.ChequeCad; } }

		/// <summary>
		/// Barcode and amount are mandatory: an inactive field raises UEG_Exception naming the
		/// missing field. Dates and client code are optional. Dates that are not read stay at
		/// DateTime.MinValue, which Enregistrement treats as "not supplied".
		/// </summary>
		protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
		{
			_ImportBase Data = new _ImportBase();
			InfoChamp InfoChampEan = _InfoImportation[ChampDImportation.Ean];
			if (InfoChampEan.Actif)
			{
				// An active barcode field with an empty value is rejected the same way as an
				// inactive one.
				if (InfoChampEan.Champ != "")
					Data.Code_Barres = Ean(Ligne);
				else
					throw new UEG_Exception(ErreurEtendues.ErrImportationDonneesSansChampControle
							  , LoadPack.Translate("Code barres"));
			}
			else
				throw new UEG_Exception(ErreurEtendues.ErrImportationDonneesSansChampControle
							  , LoadPack.Translate("Code barres"));

			InfoChamp InfoChampQte = _InfoImportation[ChampDImportation.MontantBon];
			if (InfoChampQte.Actif)
			{
				Data.Montant = InfoChampQte.ChampNumeric;
			}
			else
				throw new UEG_Exception(ErreurEtendues.ErrImportationDonneesSansChampControle
							  , LoadPack.Translate("Montant"));

			InfoChamp InfoChampDateEmis = _InfoImportation[ChampDImportation.DateBonEmis];
			if (InfoChampDateEmis.Actif)
			{
				Data.DateEmis = DeFormatDate(InfoChampDateEmis.Champ, OptionImportion.TypeDate);
			}

			InfoChamp InfoChampDateValidite = _InfoImportation[ChampDImportation.DateBonValidite];
			if (InfoChampDateValidite.Actif)
			{
				Data.DateValidite = DeFormatDate(InfoChampDateValidite.Champ, OptionImportion.TypeDate);
			}

			InfoChamp InfoChampCodeClient = _InfoImportation[ChampDImportation.CodeClient];
			if (InfoChampCodeClient.Actif)
			{
				Data.CodeClient = InfoChampCodeClient.Champ;
			}

			// The voucher type comes from an import option, not from the line, so every record of
			// one file gets the same type.
			Data.TypeBon = (TType_Bon)_InfoImportation[OptionImportion.TChequeCad].Donnee;
			Data.Libelle = _Libelle;
			// Duplicates keep the first record, e.g. code 123 with amount 10 then 123 with amount
			// 20 imports only the 10.
			if (!_DicBase.ContainsKey(Data.Code_Barres)) _DicBase.Add(Data.Code_Barres, Data);
		}

		protected override void Init(ProgressTraitment Source)
		{
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation de bons ou de chèques"),
							  LoadPack.Translate("Traitement du fichier"),
							  false));
			Source.Stats.Invalidate();
			IExtracteur.Message(LoadPack.Translate("Importation de bons ou de chèques"));
			_DicBase.Clear();
		}

		/// <summary>
		/// Any line error clears _ToBeContinue so nothing is written; without errors, writing
		/// happens here only in graphical mode.
		/// </summary>
		protected override void Fin(ProgressTraitment Source)
		{
			if (CptError != 0)
			{
				_ToBeContinue = false;
			}
			else
			{
				if (_IExtracteur.Graphique) Enregistrement(Source);
			}
		}
		#endregion

		public override void Enregistrement(ProgressTraitment Source)
		{
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation de bons ou de chèques"),
							  LoadPack.Translate("Ecriture dans la base"),
							  true));
			// The progress total is the number of distinct barcodes, advanced once per record
			// whether or not a voucher is created.
			Source.Stats.ChangeToStep(0, _DicBase.Count);
			Source.Stats.Invalidate();

			InfoTable TableBon = _IExtracteur.InfoTables.ReturnObject("bon");
			InfoTable TableCode = _IExtracteur.InfoTables.ReturnObject("code");


			DescriptionChamp ChampBonLibelle = TableBon.Champs.ReturnObject("libelle");
			DescriptionChamp ChampCodeCode = TableCode.Champs.ReturnObject("code");

			Instructions Instructs = new Instructions();
			
			int cpt = 0;
			foreach (_ImportBase Data in _DicBase.Values)
			{
				// The code is fitted to the code column and then stripped of surrounding spaces
				// and leading zeros before the lookup, so "000123" is searched as "123".
				Data.Code_Barres = ALaBonneTaille(Data.Code_Barres, ChampCodeCode).Trim().TrimStart('0');
				// Single quotes are doubled to keep the literal valid, and ConditionCode adds the
				// voucher-specific restriction on the code rows.
				string REQ =
					string.Format(@"SELECT count(*) FROM code AS co WHERE co.code = '{0}' AND ({1})"
								  , Data.Code_Barres.Replace("'", "''"), ConditionCode.RetourWhereBon("co"));

				long count = 0;
				SQLDirectReader SqlResult = new SQLDirectReader(_IExtracteur.SqlConnection, REQ);
				// The handler reads the single count row; if no row comes back, count stays 0 and
				// the voucher is treated as new.
				SqlResult.DatasTraitment += delegate(SQLDirectReader Reader,SQLReaderResult SqlDataResult)
                {
                    if (SqlDataResult.DataReader.Read())
                        count =  SqlDataResult.DataReader.GetInt64(0);
                };

				SqlResult.Execute(Source);
				
				// Codes already present are skipped and only advance the progress counter.
				if (count == 0)
				{
					TBon Bon = new TBon();
					if (Data.DateEmis != DateTime.MinValue)
						Bon.Date_Emis = Data.DateEmis;
					else
						Bon.Date_Emis = DateTime.Now;
					Bon.Montant = Data.Montant;
					Bon.No_Monnaies = _UserParams.Comportement.MonnaieDefaut;
					Bon.Type_Bon = Data.TypeBon;
					Bon.Libelle = ALaBonneTaille(Data.Libelle, ChampBonLibelle);

					// A supplied validity date is kept. Otherwise the voucher type's NombreJours
					// is added to the emission date, e.g. emitted 1 March with 30 days gives 31
					// March. Zero or fewer days leave MinValue.
					if (Data.DateValidite != DateTime.MinValue)
						Bon.Date_Validite = Data.DateValidite;
					else
					{//On va mettre la date en fonction des paramètres
						Bon.Date_Validite = DateTime.MinValue;
						OptionsBon pb = quaveZa.ParamVente.OptionVente.SelectParamBon(Bon.Type_Bon);
						if (pb.NombreJours > 0)
						{
							Bon.Date_Validite = Bon.Date_Emis.AddDays(pb.NombreJours);
						}
					}
					// The client code is matched against card codes, with leading zeros stripped,
					// to find the member; when no row is found, No_Membre is left unset.
					if (Data.CodeClient != "")
					{
						string REQClient = @"SELECT c.no_membre FROM carte AS c LEFT JOIN codecarte AS cc ON(cc.no_carte = c.no_carte) LEFT JOIN code AS co ON(co.no_code = cc.no_code) WHERE co.code = '{0}' AND ({1})";
						REQClient = string.Format(REQClient, Data.CodeClient.Trim().TrimStart('0').Replace("'", "''"), ConditionCode.RetourWhereClient("co"));

						SQLDirectReader SqlResultClient = new SQLDirectReader(_IExtracteur.SqlConnection, REQClient);
						SqlResultClient.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
						{
							if (SqlDataResult.DataReader.Read())
								Bon.No_Membre = SqlDataResult.DataReader.GetString(0);
						};
						SqlResultClient.Execute(Source);
					}

					Bon.Code.Code = ALaBonneTaille(Data.Code_Barres, ChampCodeCode);
					Instructs.Add(Bon.InstructionWrite());
					// Batches are flushed once they exceed 20 instructions, i.e. 21 at a time at
					// low priority; the remainder is sent after the loop with the default
					// priority.
					if (Instructs.Count > 20)
					{
						_IExtracteur.SendToReplicateur(Source, Instructs, RepPriorities.LowPriority);
						Instructs.Clear();
					}
					// Counts only vouchers actually created; it feeds the final message.
					cpt++;
				}
				Source.Stats.CurrentNbMade += 1;
			}
			if (Instructs.Count > 0)
				_IExtracteur.SendToReplicateur(Source, Instructs);

			IExtracteur.Message(LoadPack.StringFormat("{0} bons d'importés", cpt));
		}

		public override void Importer(string FileName, ProgressTraitment Source)
		{
			FileInfo Info = new FileInfo(FileName);
			_Libelle = Info.Name;
			base.Importer(FileName, Source);
		}

		/// <summary>
		/// One parsed line; MinValue dates mean the file gave no date, and TypeBon is always
		/// overwritten by Import.
		/// </summary>
		protected class _ImportBase
		{
			public string Code_Barres = "";
			public decimal Montant = 0;
			public DateTime DateEmis = DateTime.MinValue;
			public DateTime DateValidite = DateTime.MinValue;
			public string Libelle = "";
			public TType_Bon TypeBon = TType_Bon.Bon_d_achat;
			public string CodeClient = "";
		}
	}
}
