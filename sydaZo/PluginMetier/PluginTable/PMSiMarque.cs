/*
 * Holds one si_marque row per site number, using the same load map, save-mode handlers and
 * magic-number access as the store table. It adds summary, description2 and smart_url fields.
 * smart_url follows libelle: setting libelle regenerates it while it is empty or still equals
 * SmartURLize of the old libelle, and a value set any other way is kept. SetSiMarqueSmartURL
 * passes its input, or libelle when the input is blank, through SmartURLize.
 */
using System;
using System.Collections.Generic;

using RepMetier;

using logger;

using GefSiMarque = RepGestionBase.Replication.MagicNumber;

namespace sydaZo.PluginMetier.PluginTable
{
	public class PMSiMarque : PMInternet
	{
		private readonly object _Mutex;
		private PSiMarque _PSiMarque;
		private string _Table;
		/// <summary>
		/// Maps a site number to the handle of its row. It is rebuilt after each load and extended
		/// by AddSiMarque, and the first row wins for duplicate site numbers.
		/// </summary>
		Dictionary<long, GefSiMarque> _DicSiSite;
		public PMSiMarque() : base("marque")
		{
			_Mutex = new object();
			_PSiMarque = null;
			_Table = "";
			_DicSiSite = new Dictionary<long, GefSiMarque>();

			// Variable(s) locale(s)
			_Table = "si_marque";
			_PSiMarque = new PSiMarque();

			// E V E N E M E N T S
			// Apres load
			EvApresLoad += delegate(object sender, RepMetier.CMetier.ContexteMetierForLoadEventArgs e)
			{
				lock (_Mutex)
				{
					_DicSiSite.Clear();
					foreach (RepMetier.TClassTable Row in _Parent.GetTables(_Table))
					{
						// The unboxing cast needs every loaded row to hold a long in no_si_site.
						long No_Si_Site = (long)Row["no_si_site"];
						if (!_DicSiSite.ContainsKey(No_Si_Site))
							_DicSiSite.Add(No_Si_Site, Row.MagicNumber);
					}
				}
			};
			// Avant save
			EvAvantSauvegarde += delegate(object sender, RepMetier.CMetier.ContexteMetierEventArgs e)
			{
				foreach (RepMetier.TClassTable Row in _Parent.GetTables(_Table))
				{
					// Created rows with no changed field are only read, so the save skips them;
					// the rest are read and written.
					if (Row.IsCreation && !Row.IsModificationChamps)
						Row.LectureON(DalvaFen.TypeRW.Lecture);
					else
						Row.LectureON(DalvaFen.TypeRW.LectureEcriture);
				}
			};
			// Apres save
			EvApresSauvegarde += delegate(object sender, RepMetier.CMetier.ContexteMetierNoReturnsEventArgs e)
			{
				// Returns every row to Lecture after the save, whatever mode was set before it.
				foreach (RepMetier.TClassTable Row in _Parent.GetTables(_Table))
					Row.LectureON(DalvaFen.TypeRW.Lecture);
			};
		}

		protected internal override RepMetier.TPluginTable PluginTable { get { return _PSiMarque; } }

		public string GetSiMarqueSummary(GefSiMarque MagicSiMarque)
		{ return (string)_Parent.GetTables(_Table)[MagicSiMarque]["summary"]; }

		public string GetSiMarqueSmartURL(GefSiMarque MagicSiMarque)
		{ return (string)_Parent.GetTables(_Table)[MagicSiMarque]["smart_url"]; }

		public string GetSiMarqueLibelle(GefSiMarque MagicSiMarque)
		{ return (string)_Parent.GetTables(_Table)[MagicSiMarque]["libelle"]; }

		public string[] GetSiMarqueDescription2(GefSiMarque MagicSiMarque)
		{ return ((string)_Parent.GetTables(_Table)[MagicSiMarque]["description2"]).Replace("\r", "").Split('\n'); }

		public string[] GetSiMarqueDescription(GefSiMarque MagicSiMarque)
		{ return ((string)_Parent.GetTables(_Table)[MagicSiMarque]["description"]).Replace("\r", "").Split('\n'); }

		public long GetSiMarqueNoSequencePhoto(GefSiMarque MagicSiMarque)
		{
			object No_SequencePhoto = _Parent.GetTables(_Table)[MagicSiMarque]["no_sequencephoto"];
			// A null sequence reads as 0, because the setter stores null in place of 0.
			if (No_SequencePhoto != null)
				return (long)No_SequencePhoto;
			else
				return 0;
		}

		public long GetSiMarqueNoSiSite(GefSiMarque MagicSiMarque)
		{
			object No_Si_Site = _Parent.GetTables(_Table)[MagicSiMarque]["no_si_site"];
			if (No_Si_Site != null)
				return (long)No_Si_Site;
			else
				return 0;
		}

		public GefSiMarque AddSiMarque(long No_Si_Site)
		{
			// Site 0 yields a null handle, which the setters then ignore.
			if (No_Si_Site == 0)
				return null;
			RepMetier.TClassTables Tab = _Parent.GetTables(_Table);
			// A second AddSiMarque for the same site returns the existing handle and creates no
			// new row.
			if (_DicSiSite.ContainsKey(No_Si_Site))
			{
				return _DicSiSite[No_Si_Site];
			}
			else
			{
				RepMetier.TClassTable Row = Tab.AddNewClassTable();
				_DicSiSite.Add(No_Si_Site, Row.MagicNumber);
				Row["no_si_site"] = No_Si_Site;
				return Row.MagicNumber;
			}
		}

		public void SetSiMarqueSummary(GefSiMarque MagicSiMarque, string Summary)
		{ if (MagicSiMarque == null) return; _Parent.GetTables(_Table)[MagicSiMarque]["summary"] = Summary.Trim().ToLower(); }

		public void SetSiMarqueLibelle(GefSiMarque MagicSiMarque, string Libelle)
		{ if (MagicSiMarque == null) return; Libelle = Libelle.Trim ().ToLower(); 
		  string SmartURL = (string)_Parent.GetTables(_Table)[MagicSiMarque]["smart_url"];
		  // This compares against the stored libelle before it is overwritten, which is why
		  // libelle is written last. For example, with libelle "nike" and smart_url equal to
		  // SmartURLize("nike"), setting "Adidas" regenerates smart_url from "adidas", while a
		  // customised smart_url is left unchanged.
		  if (SmartURL == null || SmartURL == "" || 
		      SmartURLize((string)_Parent.GetTables(_Table)[MagicSiMarque]["libelle"]) == SmartURL)
			_Parent.GetTables(_Table)[MagicSiMarque]["smart_url"] = SmartURLize (Libelle);
		  _Parent.GetTables(_Table)[MagicSiMarque]["libelle"] = Libelle;
		}

		public void SetSiMarqueDescription(GefSiMarque MagicSiMarque, string Description)
		{ if (MagicSiMarque == null) return; _Parent.GetTables(_Table)[MagicSiMarque]["description"] = Description.Trim(); }

		public void SetSiMarqueDescription2(GefSiMarque MagicSiMarque, string Description2)
		{ if (MagicSiMarque == null) return; _Parent.GetTables(_Table)[MagicSiMarque]["description2"] = Description2.Trim(); }

		public void SetSiMarqueSmartURL(GefSiMarque MagicSiMarque, string SmartURL)
		{ if (MagicSiMarque == null) return; SmartURL = SmartURL.Trim ();
		  // A blank value, after trimming, falls back to SmartURLize of the current libelle. In
		  // both branches, the stored value is SmartURLize output.
		  if (SmartURL == "")
			_Parent.GetTables(_Table)[MagicSiMarque]["smart_url"] = SmartURLize((string)_Parent.GetTables(_Table)[MagicSiMarque]["libelle"]);
		else
			_Parent.GetTables(_Table)[MagicSiMarque]["smart_url"] = SmartURLize(SmartURL); }

		public void SetSiMarqueNoSequencePhoto(GefSiMarque MagicSiMarque, object No_SequencePhoto)
		{
			if (MagicSiMarque == null) { return; }
			// Only a boxed long or null is accepted, and any other type throws.
			if ((No_SequencePhoto != null) && !(No_SequencePhoto is long))
				throw new UEG_Exception(UEG_Context.EXCEPTION, LoadResources.LoadPack.Translate("La valeur de No_SequencePhoto ne peut être qu'un long ou null"));

			// 0 is turned into null before storing.
			if ((No_SequencePhoto != null) && ((long)No_SequencePhoto == 0))
				No_SequencePhoto = null;
			_Parent.GetTables(_Table)[MagicSiMarque]["no_sequencephoto"] = No_SequencePhoto;
		}

		private class PSiMarque : RepMetier.TPluginTable
		{
			public PSiMarque()
			{ }

			public override void EvConstruction(Object sender, RepMetier.TRefTable.EventArgsConstruction e)
			{
				new RepMetier.TClassTables(e.Parent, new Ref_SiMarque());
			}
		}
		private class Ref_SiMarque : RepMetier.TRefTable
		{
			public Ref_SiMarque()
				: base(@"si_marque")
			{
				// E V E N E M E N T S
				// Construction
				EvConstruction += delegate(object sender, RepMetier.TRefTable.EventArgsConstruction e)
				{
					// Comportement.Force gives published the Ecriture mode and smart_url the
					// Lecture mode, separately from the per-row modes set around a save.
					e.Parent.Comportement.Force(DalvaFen.TypeRW.Ecriture, new string[] { "published" });
					e.Parent.Comportement.Force(DalvaFen.TypeRW.Lecture, new string[] { "smart_url" });
					// New rows start with empty libelle, description, description2 and summary.
					e.Parent.SetLecture("libelle", "");
					e.Parent.SetLecture("description", "");
					e.Parent.SetLecture("description2", "");
					e.Parent.SetLecture("summary", "");
				};
			}
		}
	}
}
