/*
 * Manages, as a plugin on a parent business object, the profile groups linked to it through
 * groupe_profils_composition rows, in one of two kinds: broadcast groups, whose rights value is
 * exactly '*', and rights groups, whose rights value is anything else. The constructor picks a
 * table alias from the kind, registers the nested plugin table that builds those rows with a
 * read-only groupe_profils child, and hooks the load events to filter by rights and then index the
 * rows. The dictionary from group number to row MagicNumber is the shared state that the add,
 * delete and lookup methods consult, and the methods that change it hold _Mutex.
 */
using System;
using System.Collections.Generic;
using RepGestionBase;
using Replication = RepGestionBase.Replication;
using RepMetier;

namespace norteRo.Metier.BaseSetup
{
	public abstract class PMGroupProfil : RepMetier.PluginMetier
	{
		/// <summary>
		/// This initial value is always replaced in the constructor; it only matters for reading
		/// the field before the switch runs.
		/// </summary>
		readonly       TypeGroupProfil   _TypeGroupProfil            = TypeGroupProfil.GroupeDeDiffusion; 
		readonly       object            _Mutex                      = new object();
		PGroupeProfilsComposition        _PGroupeProfilsComposition  = null;
		string                           _AliasTable                 = "";
		/// <summary>
		/// Maps no_groupe_profils to the MagicNumber of the composition row holding it, so
		/// group-number lookups need not scan the table; rebuilt after each load.
		/// </summary>
		Dictionary<long, Replication.MagicNumber>   _DicGroupeProfils  = new Dictionary<long, Replication.MagicNumber>();

		public enum TypeGroupProfil
		{
			GroupeDeDroit,
			GroupeDeDiffusion
		}
		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="PMGroupProfil"/>.
		/// </summary>
		/// <param name="TypeGroupProfil">Type group profil.</param>
		public PMGroupProfil(TypeGroupProfil TypeGroupProfil) : base("profil")
		{
			_TypeGroupProfil   = TypeGroupProfil;

			// The alias chosen here also names the child group table through GetAliasGroupe, e.g.
			// "groupededroit" gives "groupededroitgroupe".
			switch (_TypeGroupProfil)
			{
				case PMGroupProfil.TypeGroupProfil.GroupeDeDiffusion:
					_AliasTable = "groupedediffusion";
					break;
				case PMGroupProfil.TypeGroupProfil.GroupeDeDroit:
					_AliasTable = "groupededroit";
					break;
			}
			_PGroupeProfilsComposition = new PGroupeProfilsComposition(_AliasTable);

			// Before loading, a condition on the child group table keeps only groups of this
			// plugin's kind, so a broadcast plugin never loads a rights group and the reverse.
			EvAvantLoad += delegate(object sender, RepMetier.CMetier.ContexteMetierForLoadEventArgs e)
			{
				switch (_TypeGroupProfil)
				{
					case PMGroupProfil.TypeGroupProfil.GroupeDeDiffusion:
						e.ChampWheres.Add(new RepMetier.ChampWhere(_AliasTable, string.Format("{0}.rights = '*'", GetAliasGroupe(_AliasTable)), "", ""));
						break;
					case PMGroupProfil.TypeGroupProfil.GroupeDeDroit:
						e.ChampWheres.Add(new RepMetier.ChampWhere(_AliasTable, string.Format("{0}.rights <> '*'", GetAliasGroupe(_AliasTable)), "", ""));
						break;
				}
			};

			// After loading, the index is rebuilt from scratch under the lock; if two rows carry
			// the same group number, the first one enumerated wins.
			EvApresLoad +=  delegate(object sender, RepMetier.CMetier.ContexteMetierForLoadEventArgs e)
				{
					lock (_Mutex)
					{
						_DicGroupeProfils.Clear();
						foreach (TClassTable item in _Parent.GetTables(_AliasTable))
						{
							// The cast to long expects the column to hold a non-null long value on
							// every loaded row.
							long No_Groupe_Profils =(long)item["no_groupe_profils"];
							if(!_DicGroupeProfils.ContainsKey(No_Groupe_Profils))_DicGroupeProfils.Add(No_Groupe_Profils,item.MagicNumber);
						}
					}
				};
		}

		/// <summary>
		/// Get un Plugin Table.
		/// </summary>
		protected internal override RepMetier.TPluginTable PluginTable
		{
			get { return _PGroupeProfilsComposition; }
		}

		/// <summary>
		/// Gets the groupe profils composition actif.
		/// </summary>
		/// <param name="MagicGroupeProfilsComposition">Magic groupe profils composition.</param>
		public bool GetGroupeProfilsCompositionActif(RepGestionBase.Replication.MagicNumber MagicGroupeProfilsComposition)
		{
			// Unlike the overload taking a group number, this one reads the row as it is, even if
			// it is marked for deletion.
			return (bool)_Parent.GetTables(_AliasTable)[MagicGroupeProfilsComposition]["actif"];
		}
		/// <summary>
		/// Gets the groupe profils composition actif.
		/// </summary>
		/// <param name="No_Groupe_Profils">N° groupe profils.</param>
		public bool GetGroupeProfilsCompositionActif(long No_Groupe_Profils)
		{
			// An unknown group number or a row marked for deletion both count as inactive, so a
			// caller cannot tell them apart from a row set to false.
			if (_DicGroupeProfils.ContainsKey(No_Groupe_Profils))
			{
				TClassTable item = _Parent.GetTables(_AliasTable)[_DicGroupeProfils[No_Groupe_Profils]];
				if (item.A_Supprimer)
					return false;
				else
					return (bool)_Parent.GetTables(_AliasTable)[_DicGroupeProfils[No_Groupe_Profils]]["actif"];
			}
			else
				return false;
		}

		/// <summary>
		/// A row still in the index but marked for deletion is reported as absent.
		/// </summary>
		public bool GetGroupeProfilsCompositionExist(long No_Groupe_Profils)
		{
			if (_DicGroupeProfils.ContainsKey(No_Groupe_Profils))
			{
				TClassTable item = _Parent.GetTables(_AliasTable)[_DicGroupeProfils[No_Groupe_Profils]];
				if (item.A_Supprimer)
					return false;
				else
					return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Ajoutes the groupe profils.
		/// </summary>
		/// <param name="No_Groupe_Profils">N° groupe profils.</param>
		[System.Diagnostics.DebuggerHidden]
		public Replication.MagicNumber AddGroupeProfils(long No_Groupe_Profils)
		{
			return AddGroupeProfils(No_Groupe_Profils, true);
		}
		/// <summary>
		/// Ajoutes the groupe profils.
		/// </summary>
		/// <param name="ContexteMetier">Contexte metier.</param>
		/// <param name="No_Groupe_Profils">N° groupe profils.</param>
		[System.Diagnostics.DebuggerHidden]
		public Replication.MagicNumber AddGroupeProfils(RepGestionBase.ContexteMetier ContexteMetier, long No_Groupe_Profils)
		{
			return AddGroupeProfils(ContexteMetier, No_Groupe_Profils, true);
		}
		/// <summary>
		/// Ajoutes the groupe profils.
		/// </summary>
		/// <param name="ContexteMetier">Contexte metier.</param>
		/// <param name="No_Groupe_Profils">N° groupe profils.</param>
		/// <param name="Actif">Actif.</param>
		public Replication.MagicNumber AddGroupeProfils(RepGestionBase.ContexteMetier ContexteMetier, long No_Groupe_Profils, bool Actif)
		{
			// If the number is already indexed, the same row is reused, its actif value set and
			// Restore called on it, so the group never gets a second row.
			lock (_Mutex)
			{
				TClassTables TGroupeProfilsComposition = _Parent.GetTables(_AliasTable);

				if (_DicGroupeProfils.ContainsKey(No_Groupe_Profils))
				{
					TClassTable TGroupeProfilsCompositionExist = TGroupeProfilsComposition[_DicGroupeProfils[No_Groupe_Profils]];
					TGroupeProfilsCompositionExist["actif"] = Actif;
					TGroupeProfilsCompositionExist.Restore();
					return _DicGroupeProfils[No_Groupe_Profils];
				}
				else
				{
					TClassTable TGroupeProfilsCompositionNew =  TGroupeProfilsComposition.AddNewClassTable();
					// The new row's child group table is read from the database by group number so
					// its rights value can be checked against this plugin's kind.
					TClassTable TGroupeProfils = TGroupeProfilsCompositionNew.GetTable(GetAliasGroupe(TGroupeProfilsCompositionNew.Comportement.Alias));
					TGroupeProfils.Read(ContexteMetier, new ChampWhere[] { new ChampWhere(GetAliasGroupe(TGroupeProfilsCompositionNew.Comportement.Alias), string.Format("{0}.no_groupe_profils = {1}", GetAliasGroupe(TGroupeProfilsCompositionNew.Comportement.Alias), No_Groupe_Profils), "", "") });
					TGroupeProfilsCompositionNew["no_groupe_profils"] = No_Groupe_Profils;
					TGroupeProfilsCompositionNew["actif"] = Actif;
					switch (_TypeGroupProfil)
					{
						case PMGroupProfil.TypeGroupProfil.GroupeDeDiffusion:
							if ((string)(object)TGroupeProfils["rights"] != "*")
							{
								// The new row is deleted before throwing so the parent is not left
								// holding a group of the wrong kind; the index is only updated
								// after the check, so nothing there needs undoing.
								TGroupeProfilsComposition.Delete(TGroupeProfilsCompositionNew.MagicNumber);
								throw new logger.UEG_Exception(16777378, LoadResources.LoadPack.Translate("le groupe profil doit être un groupe de diffusions"));
							}
							break;
						case PMGroupProfil.TypeGroupProfil.GroupeDeDroit:
							if ((string)(object)TGroupeProfils["rights"] == "*")
							{
								TGroupeProfilsComposition.Delete(TGroupeProfilsCompositionNew.MagicNumber);
								throw new logger.UEG_Exception(16777378, LoadResources.LoadPack.Translate("le groupe profil doit être un groupe de droits"));
							}
							break;
					}
					_DicGroupeProfils.Add(No_Groupe_Profils, TGroupeProfilsCompositionNew.MagicNumber);
					return TGroupeProfilsCompositionNew.MagicNumber;
				}
			}
		}
		/// <summary>
		/// Ajoutes the groupe profils.
		/// </summary>
		/// <param name="No_Groupe_Profils">N° groupe profils.</param>
		/// <param name="Actif">Actif.</param>
		public Replication.MagicNumber AddGroupeProfils(long No_Groupe_Profils, bool Actif)
		{
			// Unlike the overload taking a context, this one neither reads the linked group nor
			// checks its rights, so the kind of the group is not checked here.
			lock (_Mutex)
			{
				TClassTables TGroupeProfilsComposition = _Parent.GetTables(_AliasTable);

				if (_DicGroupeProfils.ContainsKey(No_Groupe_Profils))
				{
					TClassTable TGroupeProfilsCompositionExist = TGroupeProfilsComposition[_DicGroupeProfils[No_Groupe_Profils]];
					TGroupeProfilsCompositionExist["actif"] = Actif;
					TGroupeProfilsCompositionExist.Restore();
					return _DicGroupeProfils[No_Groupe_Profils];
				}
				else
				{
					TClassTable TGroupeProfilsCompositionNew = TGroupeProfilsComposition.AddNewClassTable();
					TGroupeProfilsCompositionNew["no_groupe_profils"] = No_Groupe_Profils;
					TGroupeProfilsCompositionNew["actif"] = Actif;
					_DicGroupeProfils.Add(No_Groupe_Profils, TGroupeProfilsCompositionNew.MagicNumber);
					return TGroupeProfilsCompositionNew.MagicNumber;
				}
			}
		}

		/// <summary>
		/// Deletes the groupe profils composition.
		/// </summary>
		/// <param name="No_Groupe_Profils">N° groupe profils.</param>
		public void Delete(long No_Groupe_Profils)
		{
			lock (_Mutex)
			{
				if (_DicGroupeProfils.ContainsKey(No_Groupe_Profils))
				{
					// Forwards to the MagicNumber overload; an unknown group number does nothing.
					Delete(_DicGroupeProfils[No_Groupe_Profils]);
				}
			}
		}
		/// <summary>
		/// Deletes the groupe profils composition.
		/// </summary>
		/// <param name="MagicGroupeProfilsComposition">Magic groupe profils.</param>
		public void Delete(RepGestionBase.Replication.MagicNumber MagicGroupeProfilsComposition)
		{
			lock (_Mutex)
			{
				TClassTable TGroupeProfilsComposition = _Parent.GetTables(_AliasTable)[MagicGroupeProfilsComposition];
				// Only a row created since the load leaves the index; a loaded row stays indexed
				// so the Exist and Actif lookups can see its deletion mark and a later add can
				// reuse it.
				if (TGroupeProfilsComposition.IsCreation)
				{
					if (_DicGroupeProfils.ContainsKey((long)TGroupeProfilsComposition["no_groupe_profils"]))
					{
						_DicGroupeProfils.Remove((long)TGroupeProfilsComposition["no_groupe_profils"]);
					}
				}
				TGroupeProfilsComposition.Delete();
			}

		}
		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear()
		{
			// Deletes every row in the table through the MagicNumber overload, so new rows also
			// leave the index.
			foreach (TClassTable item in _Parent.GetTables(_AliasTable))
			{
				Delete(item.MagicNumber);
			}
		}

		/// <summary>
		/// Gets the groupe profils compositions.
		/// </summary>
		public List<GroupeProfilsComposition> GetGroupeProfilsCompositions()
		{
			List<GroupeProfilsComposition> LGroupeProfilsComposition = new List<GroupeProfilsComposition>();

			// Only the rows yielded by the table's A_Afficher view are wrapped; each wrapper reads
			// and writes the live row, so changes made through it reach the table.
			foreach (TClassTable item in _Parent.GetTables(_AliasTable).A_Afficher)
			{
				LGroupeProfilsComposition.Add(new GroupeProfilsComposition(item));
			}
			return LGroupeProfilsComposition;
		}

		/// <summary>
		/// Gets the groupe profils composition.
		/// </summary>
		/// <param name="MagicGroupeProfilsComposition">Magic groupe profils composition.</param>
		public GroupeProfilsComposition GetGroupeProfilsComposition(RepGestionBase.Replication.MagicNumber MagicGroupeProfilsComposition)
		{
			return new GroupeProfilsComposition(_Parent.GetTables(_AliasTable)[MagicGroupeProfilsComposition]);
		}
		/// <summary>
		/// Sets the groupe profils composition actif.
		/// </summary>
		/// <param name="MagicGroupeProfilsComposition">Magic groupe profils.</param>
		/// <param name="Actif">Actif.</param>
		public void SetGroupeProfilsCompositionActif(RepGestionBase.Replication.MagicNumber MagicGroupeProfilsComposition, bool Actif)
		{
			// Writes the row directly; the index is not touched since the group number does not
			// change.
			_Parent.GetTables(_AliasTable)[MagicGroupeProfilsComposition]["actif"] = Actif;
		}



		/// <summary>
		/// Gets the alias groupe.
		/// </summary>
		/// <param name="Alias">Alias.</param>
		internal static string GetAliasGroupe(string Alias)
		{
			// Child group tables always use the composition alias followed by "groupe"; the load
			// filter, AddGroupeProfils and the wrapper properties all rely on this same naming.
			return Alias + "groupe";
		}

		#region table


		private class PGroupeProfilsComposition : RepMetier.TPluginTable
		{
			string _AliasTable = "";
			public PGroupeProfilsComposition(string AliasTable)
			{
				_AliasTable = AliasTable;
			}

			public override void EvConstruction(object sender, TRefTable.EventArgsConstruction e)
			{
				// When the parent is built, a collection of composition rows is attached under
				// this plugin's alias, which _Parent.GetTables later finds.
				new TClassTables(e.Parent, new Ref_GroupeProfilsComposition(_AliasTable));
			}
		}

		private class Ref_GroupeProfilsComposition : TRefTable
		{
			public Ref_GroupeProfilsComposition(string AliasTable)
				: base("groupe_profils_composition",AliasTable)
			{ 
				TypeInsWrite = RepMetier.TypeInsWrite.Lien;
				EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
				{
					// Each composition row gets its own child group table, the source of the
					// rights and groupname values used for filtering, kind checks and display.
					RepMetier.TClassTable TGroupeProfils = new TClassTable(e.Parent, new Ref_GroupeProfils(GetAliasGroupe(Alias)));
					// New rows start active; AddGroupeProfils then overwrites actif with the value
					// it was given.
					e.Parent["actif"] = true;
				};
			}

		}
		private class Ref_GroupeProfils : TRefTable
		{
			public Ref_GroupeProfils(string AliasTable)
				: base("groupe_profils", AliasTable)
			{
				// The group table is only read, so group data is never written back through this
				// plugin.
				TypeRW = DalvaFen.TypeRW.Lecture;
				EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
				{

				};
			}
		}
		#endregion

		/// <summary>
		/// GroupeProfilsComposition
		/// </summary>
		public class GroupeProfilsComposition : MetierData
		{
			/// <summary>
			/// Holds the live composition row, not a copy of its values.
			/// </summary>
			TClassTable _TGroupeProfilsComposition = null;

			/// <summary>
			/// Initialise une nouvelle instance de la classe <see cref="GroupeProfilsComposition"/>.
			/// </summary>
			/// <param name="TGroupeProfilsComposition">TGroupeProfilsComposition.</param>
			internal GroupeProfilsComposition(TClassTable TGroupeProfilsComposition)
			{
				_TGroupeProfilsComposition = TGroupeProfilsComposition;
			}
			/// <summary>
			/// Set/Get Actif.
			/// </summary>
			public bool Actif
			{
				get { return (bool)_TGroupeProfilsComposition["actif"]; }
				set { _TGroupeProfilsComposition["actif"] = value; }
			}
			/// <summary>
			/// Get Magic Groupe profils.
			/// </summary>
			public Replication.MagicNumber MagicGroupeProfilsComposition
			{
				get { return _TGroupeProfilsComposition.MagicNumber; }
			}
			/// <summary>
			/// Get Nom groupe.
			/// </summary>
			public string NomGroupe
			{
				// Reads the name from the child group table, found through the row's own alias, so
				// it works for either kind of plugin.
				get { return (string)_TGroupeProfilsComposition.GetTable(GetAliasGroupe(_TGroupeProfilsComposition.Comportement.Alias))["groupname"]; }
			}
			/// <summary>
			/// Get Rights.
			/// </summary>
			public string Rights
			{
				get { return (string)(object)_TGroupeProfilsComposition.GetTable(GetAliasGroupe(_TGroupeProfilsComposition.Comportement.Alias))["rights"]; }
			}
		}
	}

	/// <summary>
	/// Fixes the kind to rights groups, so the alias is "groupededroit" and only groups whose
	/// rights differ from '*' are loaded or accepted.
	/// </summary>
	public class PMGroupProfilGroupeDeDroit : PMGroupProfil
	{
		public PMGroupProfilGroupeDeDroit()
			: base(TypeGroupProfil.GroupeDeDroit)
		{

		}
	}

	/// <summary>
	/// Fixes the kind to broadcast groups, so the alias is "groupedediffusion" and only groups
	/// whose rights equal '*' are loaded or accepted.
	/// </summary>
	public class PMGroupProfilGroupeDeDiffusion : PMGroupProfil
	{
		public PMGroupProfilGroupeDeDiffusion()
			: base(TypeGroupProfil.GroupeDeDiffusion)
		{

		}
	}
}
