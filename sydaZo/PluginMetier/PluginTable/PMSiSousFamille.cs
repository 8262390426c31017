using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using DalvaFen;
using RepGestionBase.Replication;
using RepMetier;
using static RepMetier.CMetier;

namespace sydaZo.PluginMetier.PluginTable
{
	/// <summary>
	/// Business plugin for the "si_sous_famille" table; it works the same way as PMSiFamille, with
	/// at most one record per site number kept in an in-memory index.
	/// </summary>
	public class PMSiSousFamille : PMInternet
	{
		#region Constructor
		public PMSiSousFamille()
			: base("sous_famille")
		{
			this._PSiSousFamille = null;

			this._Table = "";

			// Maps a site number to the magic number of its record, and is what keeps
			// AddSiSousFamille from creating a second record for a site already indexed.
			this._DicSiSite = new Dictionary<long, MagicNumber>();

			this._Table = "si_sous_famille";

			this._PSiSousFamille = new PSiSousFamille();

			// The index is rebuilt from scratch after every load, so records added before the load
			// but not saved are dropped from it.
			this.EvApresLoad += delegate(object sender, ContexteMetierForLoadEventArgs e) {
				lock (this._Mutex)
				{
					this._DicSiSite.Clear();
					foreach (TClassTable SousFamille in (TClassTable)this._Parent.GetTables(this._Table))
					{
						// The cast throws if a loaded record has a null or non-long "no_si_site".
						long No_Si_Site = (long)SousFamille["no_si_site"];
						// When several loaded records share a site number, the first one met stays
						// indexed and the later ones are ignored.
						if (!this._DicSiSite.ContainsKey(No_Si_Site))
							this._DicSiSite.Add(No_Si_Site, SousFamille.MagicNumber);
					}
				}
			};
			// Before saving, a record that was created but never had a field changed is set to
			// Ecriture; every other record is set to EcritureForce.
			this.EvAvantSauvegarde += delegate(object sender, ContexteMetierEventArgs e) {
				foreach (TClassTable SousFamille in (TClassTable)this._Parent.GetTables(this._Table))
				{
					if (SousFamille.IsCreation && !SousFamille.IsModificationChamps)
						SousFamille.LectureON(TypeRW.Ecriture);
					else
						SousFamille.LectureON(TypeRW.LectureEcriture);
				}
			};
			// After saving, every record goes back to EcritureForce, so the split made before the
			// save holds for that one save only.
			this.EvApresSauvegarde += delegate(object sender, ContexteMetierNoReturnsEventArgs e) {
				foreach (TClassTable PSiSousFamille in (TClassTable)this._Parent.GetTables(this._Table))
					PSiSousFamille.LectureON(TypeRW.LectureEcriture);
			};
		}
		#endregion

		#region Private
		class PSiSousFamille : TPluginTable
		{
			public PSiSousFamille()
			{
			}

			public override void EvConstruction(object sender, TRefTable.EventArgsConstruction e)
			{
				new TClassTables(e.Parent, new Ref_SiSousFamille());
			}
		}

		class Ref_SiSousFamille : TRefTable
		{
			#region Constructeur
			public Ref_SiSousFamille()
				: base("si_sous_famille")
			{
				this.EvConstruction += delegate(object sender, EventArgsConstruction e) {
					// "published" is forced to writing and "smart_url" to reading, so smart_url is
					// read from the table and never set here.
					e.Parent.Comportement.Force(TypeRW.Ecriture, "published");
					e.Parent.Comportement.Force(TypeRW.Lecture, "smart_url");
					// These defaults let the string getters and the int cast in
					// GetSiSousFamilleOrdre work on a record whose fields were never set.
					e.Parent.SetLecture("libelle", "");
					e.Parent.SetLecture("description", "");
					e.Parent.SetLecture("summary", "");
					e.Parent.SetLecture("ordre", 0);
				};	
			}
			#endregion
		}

		private readonly Object _Mutex = new Object();
		private PSiSousFamille _PSiSousFamille;
		private string _Table;
		private Dictionary<long, MagicNumber> _DicSiSite;
		#endregion

		#region Protected
		protected internal override TPluginTable PluginTable { get { return this._PSiSousFamille; } }
		#endregion

		#region GetSiSousFamille
		/// <summary>
		/// Retourne la valeur du champ "summary" de l'enregistrement sélectionné dans la table SiSousFamille
		/// </summary>
		/// <param name="MagicSiSousFamille">Magic number</param>
		/// <returns>Summary</returns>
		public string GetSiSousFamilleSummary(MagicNumber MagicSiSousFamille)
		{
			return (string)((TClassTable)this._Parent.GetTables(this._Table))[MagicSiSousFamille]["summary"];
		}

		/// <summary>
		/// Retourne la valeur du champ "smart_url" de l'enregistrement sélectionné dans la table SiSousFamille
		/// </summary>
		/// <param name="MagicSiSousFamille">Magic number</param>
		/// <returns>SmartURL</returns>
		public string GetSiSousFamilleSmartURL(MagicNumber MagicSiSousFamille)
		{
			return (string)((TClassTable)this._Parent.GetTables(this._Table))[MagicSiSousFamille]["smart_url"];
		}

		/// <summary>
		/// Retourne la valeur du champ "ordre" de l'enregistrement sélectionné dans la table SiSousFamille
		/// </summary>
		/// <param name="MagicSiSousFamille">Magic number</param>
		/// <returns>Ordre</returns>
		public int GetSiSousFamilleOrdre(MagicNumber MagicSiSousFamille)
		{
			return (int)((TClassTable)this._Parent.GetTables(this._Table))[MagicSiSousFamille]["ordre"];
		}

		/// <summary>
		/// Retourne la valeur du champ "libelle" de l'enregistrement sélectionné dans la table SiSousFamille
		/// </summary>
		/// <param name="MagicSiSousFamille">Magic number</param>
		/// <returns>Libelle</returns>
		public string GetSiSousFamilleLibelle(MagicNumber MagicSiSousFamille)
		{
			return (string)((TClassTable)this._Parent.GetTables(this._Table))[MagicSiSousFamille]["libelle"];
		}

		/// <summary>
		/// Retourne la valeur du champ "description" de l'enregistrement sélectionné dans la table SiSousFamille
		/// </summary>
		/// <param name="MagicSiSousFamille">Magic number</param>
		/// <returns>Description</returns>
		public string[] GetSiSousFamilleDescription(MagicNumber MagicSiSousFamille)
		{
			// Line breaks are normalised, so "a\r\nb" gives ["a", "b"]; an empty description gives
			// one empty line, not an empty array.
			return ((string)((TClassTable)this._Parent.GetTables(this._Table))[MagicSiSousFamille]["description"]).Replace("\r", "").Split('\n');
		}

		/// <summary>
		/// Retourne la valeur du champ "no_sequencephoto" de l'enregistrement sélectionné dans la table SiSousFamille
		/// </summary>
		/// <param name="MagicSiSousFamille">Magic number</param>
		/// <returns>No_SequencePhoto</returns>
		public long GetSiSousFamilleNoSequencePhoto(MagicNumber MagicSiSousFamille)
		{
			// A null photo number is returned as 0, which mirrors the setter storing 0 as null.
			object NoSequencePhoto = ((TClassTable)this._Parent.GetTables(this._Table))[MagicSiSousFamille]["no_sequencephoto"];
			if (NoSequencePhoto != null)
				return (long)NoSequencePhoto;
			else
				return 0;
		}

		/// <summary>
		/// Retourne la valeur du champ "no_si_site" de l'enregistrement sélectionné dans la table SiSousFamille
		/// </summary>
		/// <param name="MagicSiSousFamille">Magic number</param>
		/// <returns>No_Si_Site</returns>
		public long GetSiSousFamilleNoSiSite(MagicNumber MagicSiSousFamille)
		{
			// A record with no site number gives 0, the same value AddSiSousFamille refuses.
			object NoSiteSite = ((TClassTable)this._Parent.GetTables(this._Table))[MagicSiSousFamille]["no_si_site"];
			if (NoSiteSite != null)
				return (long)NoSiteSite;
			else
				return 0;
		}
		#endregion

		#region AddSiSousFamille / Set SiSousFamille
		/// <summary>
		/// Ajoute un objet "Si_SousFamille" dans la table "si_sous_famille"
		/// </summary>
		/// <param name="No_Si_Site">no_si_site</param>
		/// <returns>MagicNumber</returns>
		public MagicNumber AddSiSousFamille(long No_Si_Site)
		{
			// Site number 0 means no site, so no record is created and the caller gets null, which
			// the setters treat as a no-op.
			if (No_Si_Site == 0L)
				return null;

			TClassTables SousFamille = this._Parent.GetTables(this._Table);


			// This check is not made under _Mutex, while the reload that clears the index is.
			if (this._DicSiSite.ContainsKey(No_Si_Site))
			{
				return this._DicSiSite[No_Si_Site];
			}
			else
			{
				TClassTable Nouveau_SousFamille = SousFamille.AddNewClassTable();
				// The new record is indexed before its field is set, so asking again for the same
				// site returns this record instead of a duplicate.
				this._DicSiSite.Add(No_Si_Site, Nouveau_SousFamille.MagicNumber);

				Nouveau_SousFamille["no_si_site"] = No_Si_Site;
				return Nouveau_SousFamille.MagicNumber;
			}
		}

		/// <summary>
		/// Met à jour le champ "summary" de l'enregistrement sélectionné dans la table SiSousFamille
		/// </summary>
		/// <param name="MagicSiSousFamille">Magic number</param>
		/// <param name="Summary">Summary</param>
		public void SetSiSousFamilleSummary(MagicNumber MagicSiSousFamille, string Summary)
		{
			// A null magic number is silently ignored; a null Summary throws on Trim, and the
			// value is stored trimmed and lower-cased.
			if (MagicSiSousFamille == null)
				return;
			((TClassTable)this._Parent.GetTables(this._Table))[MagicSiSousFamille]["summary"] = Summary.Trim().ToLower();
		}

		/// <summary>
		/// Met à jour le champ "ordre" de l'enregistrement sélectionné dans la table SiSousFamille
		/// </summary>
		/// <param name="MagicSiSousFamille">Magic number</param>
		/// <param name="Ordre">Ordre</param>
		public void SetSiSousFamilleOrdre(MagicNumber MagicSiSousFamille, int Ordre)
		{
			if (MagicSiSousFamille == null)
				return;
			((TClassTable)this._Parent.GetTables(this._Table))[MagicSiSousFamille]["ordre"] = Ordre;
		}

		/// <summary>
		/// Met à jour le champ "libelle" de l'enregistrement sélectionné dans la table SiSousFamille
		/// </summary>
		/// <param name="MagicSiSousFamille">Magic number</param>
		/// <param name="Libelle">Libelle</param>
		public void SetSiSousFamilleLibelle(MagicNumber MagicSiSousFamille, string Libelle)
		{
			if (MagicSiSousFamille == null)
				return;
			((TClassTable)this._Parent.GetTables(this._Table))[MagicSiSousFamille]["libelle"] = Libelle.Trim().ToLower();
		}

		/// <summary>
		/// Met à jour le champ "description" de l'enregistrement sélectionné dans la table SiSousFamille
		/// </summary>
		/// <param name="MagicSiSousFamille">Magic number</param>
		/// <param name="Description">Description</param>
		public void SetSiSousFamilleDescription(MagicNumber MagicSiSousFamille, string Description)
		{
			// Unlike summary and libelle, description keeps its case and is only trimmed.
			if (MagicSiSousFamille == null)
				return;
			((TClassTable)this._Parent.GetTables(this._Table))[MagicSiSousFamille]["description"] = Description.Trim();
		}

		/// <summary>
		/// Met à jour le champ "no_sequencephoto" de l'enregistrement sélectionné dans la table SiSousFamille
		/// </summary>
		/// <param name="MagicSiSousFamille">Magic number</param>
		/// <param name="No_SequencePhoto">No_SequencePhoto</param>
		public void SetSiSousFamilleNoSequencePhoto(MagicNumber MagicSiSousFamille, object No_SequencePhoto)
		{
			if (MagicSiSousFamille == null)
				return;
			// Only a boxed long or null is accepted; an int such as 5 is not a long and is
			// rejected with the exception.
			if (No_SequencePhoto == null || No_SequencePhoto is long)
			{
				// A photo number of 0 is stored as null, so "no photo" has one stored form.
				if (No_SequencePhoto != null && ((long)No_SequencePhoto == 0))
					No_SequencePhoto = null;
				((TClassTable)this._Parent.GetTables(this._Table))[MagicSiSousFamille]["no_sequencephoto"] = No_SequencePhoto;
			}
			else
				throw new logger.UEG_Exception(0x10000A2, new object[] { LoadResources.LoadPack.Translate("La valeur de No_SequencePhoto ne peut être qu'un long ou null") });
		}
		#endregion
	}
}
