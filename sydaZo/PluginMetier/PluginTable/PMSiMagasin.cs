/*
 * Keeps one row of the si_magasin table per site number and reads or writes that row's fields
 * through its magic-number handle. After each load, the EvApresLoad handler rebuilds _DicSiSite
 * from the rows' no_si_site column. AddSiMagasin checks that map first, so a site maps to one row,
 * and adds a new row and map entry only when the site is missing. Before a save, each row is set
 * to read or read-write, and after the save every row goes back to read. The setters do nothing
 * when given a null handle.
 */
using System;
using System.Collections.Generic;

using logger;

using GefSiMagasin = RepGestionBase.Replication.MagicNumber;

namespace sydaZo.PluginMetier.PluginTable
{
	public class PMSiMagasin : PMInternet
	{
		private readonly object _Mutex;
		private PSiMagasin _PSiMagasin;
		private string _Table;
		/// <summary>
		/// Maps a site number to the handle of its row. It is cleared and refilled after each load
		/// and extended by AddSiMagasin.
		/// </summary>
		Dictionary<long, GefSiMagasin> _DicSiSite;
		public PMSiMagasin() : base("magasin")
		{
			_Mutex = new object();
			_PSiMagasin = null;
			_Table = "";
			_DicSiSite = new Dictionary<long, GefSiMagasin>();

			// Variable(s) locale(s)
			_Table = "si_magasin";
			_PSiMagasin = new PSiMagasin();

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
						// When two rows share a site number, the first one enumerated is kept.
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
					// Rows created but with no field changed are only read, so the save skips them;
					// every other row is read and written.
					if (Row.IsCreation && !Row.IsModificationChamps)
						Row.LectureON(DalvaFen.TypeRW.Lecture);
					else
						Row.LectureON(DalvaFen.TypeRW.LectureEcriture);
				}
			};
			// Apres save
			EvApresSauvegarde += delegate(object sender, RepMetier.CMetier.ContexteMetierNoReturnsEventArgs e)
			{
				// Resets every row to Lecture, whatever mode the before-save handler picked.
				foreach (RepMetier.TClassTable Row in _Parent.GetTables(_Table))
					Row.LectureON(DalvaFen.TypeRW.Lecture);
			};
		}

		protected internal override RepMetier.TPluginTable PluginTable { get { return _PSiMagasin; } }

		public string GetSiMagasinLibelle(GefSiMagasin MagicSiMagasin)
		{ return (string)_Parent.GetTables(_Table)[MagicSiMagasin]["libelle"]; }

		public string[] GetSiMagasinDescription(GefSiMagasin MagicSiMagasin)
		{ return ((string)_Parent.GetTables(_Table)[MagicSiMagasin]["description"]).Replace("\r", "").Split('\n'); }

		public long GetSiMagasinNoSequencePhoto(GefSiMagasin MagicSiMagasin)
		{
			object No_SequencePhoto = _Parent.GetTables(_Table)[MagicSiMagasin]["no_sequencephoto"];
			// A null sequence reads as 0, matching the setter that stores null for 0.
			if (No_SequencePhoto != null)
				return (long)No_SequencePhoto;
			else
				return 0;
		}

		public long GetSiMagasinNoSiSite(GefSiMagasin MagicSiMagasin)
		{
			object No_Si_Site = _Parent.GetTables(_Table)[MagicSiMagasin]["no_si_site"];
			if (No_Si_Site != null)
				return (long)No_Si_Site;
			else
				return 0;
		}

		public bool GetSiMagasinPublished(GefSiMagasin MagicSiMagasin)
		{ return (int)_Parent.GetTables(_Table)[MagicSiMagasin]["published"] !=0; }

		public GefSiMagasin AddSiMagasin(long No_Si_Site)
		{
			// Site 0 yields a null handle, which every setter here ignores.
			if (No_Si_Site == 0)
				return null;
			RepMetier.TClassTables Tab = _Parent.GetTables(_Table);
			// Calling AddSiMagasin(42) twice returns the same handle the second time and adds no
			// second row.
			if (_DicSiSite.ContainsKey(No_Si_Site))
			{
				return _DicSiSite[No_Si_Site];
			}
			else
			{
				RepMetier.TClassTable Row = Tab.AddNewClassTable();
				// The map entry is added at once, so later calls within the same load see the new
				// row before any save.
				_DicSiSite.Add(No_Si_Site, Row.MagicNumber);
				Row["no_si_site"] = No_Si_Site;
				return Row.MagicNumber;
			}
		}

		public void SetSiMagasinLibelle(GefSiMagasin MagicSiMagasin, string Libelle)
		{ if (MagicSiMagasin == null) { return; } _Parent.GetTables(_Table)[MagicSiMagasin]["libelle"] = Libelle.Trim().ToLower(); }

		public void SetSiMagasinDescription(GefSiMagasin MagicSiMagasin, string Description)
		{ if (MagicSiMagasin == null) { return; } _Parent.GetTables(_Table)[MagicSiMagasin]["description"] = Description.Trim(); }

		public void SetSiMagasinPublished(GefSiMagasin MagicSiMagasin, bool Published)
		{ if (MagicSiMagasin == null) { return; }  _Parent.GetTables(_Table)[MagicSiMagasin]["published"] = (Published ? 1 : 0); }

		public void SetSiMagasinNoSequencePhoto(GefSiMagasin MagicSiMagasin, object No_SequencePhoto)
		{
			if (MagicSiMagasin == null) { return; }
			// Only a boxed long passes. A boxed int such as 5 throws here.
			if ((No_SequencePhoto != null) && !(No_SequencePhoto is long))
				throw new UEG_Exception(UEG_Context.EXCEPTION, LoadResources.LoadPack.Translate("La valeur de No_SequencePhoto ne peut être qu'un long ou null"));

			// 0 is stored as null, so the getter returns 0 either way.
			if ((No_SequencePhoto != null) && ((long)No_SequencePhoto == 0))
				No_SequencePhoto = null;
			_Parent.GetTables(_Table)[MagicSiMagasin]["no_sequencephoto"] = No_SequencePhoto;
		}

		private class PSiMagasin : RepMetier.TPluginTable
		{
			public PSiMagasin()
			{ }

			public override void EvConstruction(Object sender, RepMetier.TRefTable.EventArgsConstruction e)
			{
				new RepMetier.TClassTables(e.Parent, new Ref_SiMagasin());
			}
		}
		private class Ref_SiMagasin : RepMetier.TRefTable
		{
			public Ref_SiMagasin()
				: base(@"si_magasin")
			{
				// E V E N E M E N T S
				// Construction
				EvConstruction += delegate(object sender, RepMetier.TRefTable.EventArgsConstruction e)
				{
					// Gives new rows starting values: empty libelle and description, and published
					// 0.
					e.Parent.SetLecture("libelle", "");
					e.Parent.SetLecture("description", "");
					e.Parent.SetLecture("published", 0);
				};
			}
		}
	}
}
