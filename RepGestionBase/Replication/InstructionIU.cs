/*
 * Carries a list of field values for one table row during replication and resolves the row's
 * internal number from the table's unique keys. _InitEnvironement reads the table schema and sets
 * three key sets: the unique keys (_ChampUnique), the control pairs (_ChampControl) and the child
 * tables (_TableLien). It caches them in a static dictionary that all instances share under
 * ObjSync, and ClearBuffer empties that cache. The _ExistChampUnique and _ReturnChampUnique
 * overloads join a key's field values into an AND clause, then query the table for a row count or
 * for the internal-number column. _ForceNoInterne copies a resolved number into child and linked
 * instructions, and _WarpNoInterne repoints linked tables before it deletes the old row. The
 * key-based methods read the key sets, so _InitEnvironement must run first.
 */
using System;
using System.Data;
using System.Text ;
using System.Collections.Generic;
using System.Xml.Serialization ;
using System.ComponentModel;
using TemplateObjet;
using RepGestionBase.ControlCle;
using RepGestionSQL;
using logger ;
using DalvaFen ;
using LoadResources;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Description de InstructionIU.
	/// </summary>
	[Serializable()]
	public abstract class InstructionIU : Instruction
	{
		/// <summary>
		/// Tables reached through the schema's descending relations, except names containing
		/// "view_". _WarpNoInterne rewrites these tables, and _InitEnvironement rebuilds the set
		/// because it is not serialized.
		/// </summary>
		[NonSerialized]
		[XmlIgnore]
		protected Cle	_TableLien	 = new Cle();
		/// <summary>
		/// Pairs of (column, table). The first pair is the internal column with this table, then
		/// one pair per ascending relation. _ChangeNumeroKey reads them as [0] and [1].
		/// </summary>
		[NonSerialized]
		[XmlIgnore]
		protected Cles 	_ChampControl = new Cles();
		/// <summary>
		/// One key per unique index of the table, except an index made only of the internal column.
		/// Each key may carry a Contrainte condition that decides whether it applies.
		/// </summary>
		[NonSerialized]
		[XmlIgnore]
		protected Cles _ChampUnique	 = new Cles();
		protected Fields _Fields = new Fields();
		protected bool _ForceUpdateMaster = false ;

		/// <summary>
		/// XmlSerializer omits the "Fm" element while the value equals the DefaultValue of false.
		/// </summary>
		[DefaultValue(false)]
		[XmlElement("Fm")]
		public bool ForceUpdateMaster {get{return _ForceUpdateMaster;}set{_ForceUpdateMaster = value;}}
		/// <summary>
		/// Has no setter, so XmlSerializer fills the existing collection through the getter.
		/// </summary>
		[XmlArrayItem("Fd")]
		[XmlArray("Fs")]
		public Fields	 Fields	    { get { return _Fields; }}

		public InstructionIU(){}
		/// <summary>
		/// A null array leaves the field list empty.
		/// </summary>
		public InstructionIU(string table, params Field[] fields):base(table)
		{
			if (fields != null)
				_Fields.Add(fields);
		}
		public InstructionIU(string table, Fields fields):base(table)
		{
			if (fields != null)
				foreach (Field _Field in fields)
					_Fields.Add(_Field);
		}
		/// <summary>
		/// Each field is rendered as "[champ =  value]" after the base text, e.g. "..., Champs
		/// ([no_x =  5])".
		/// </summary>
		public override string ToString()
		{
			StringBuilder msg = new StringBuilder() ;
			msg.Append(base.ToString()) ;
			msg.Append(", Champs (") ;
			foreach (Field _FieldTmp in _Fields)
				msg.AppendFormat("[{0} =  {1}]", _FieldTmp.Champ, _FieldTmp.Value);
			msg.Append(")") ;
			return msg.ToString() ;
		}
		/// <summary>
		/// Returns true only when AutoObject.StaticCompareTo reports 0.
		/// </summary>
		public override bool CompareTo(Instruction Instr) {
			return AutoObject.StaticCompareTo(this, Instr) == 0 ;
		}
		/// <summary>
		/// Returns true as soon as one applicable unique key matches at least one row. A key is
		/// skipped when its constraint fails or when one of its fields is unusable. Every exception
		/// is rethrown as UEG_BASE_ERROR with the last SQL text, including the definition error for
		/// an empty key.
		/// </summary>
		protected virtual bool _ExistChampUnique()
		{
			string commandText = "" ;
			try {
				foreach	(Cle _ChampUni in _ChampUnique)
				{
					if (_ChampUni.Count == 0 )
						throw new UEG_Exception(UEG_Exception.CodeErreur.UEG_ERREUR_DEFINITION_CHAMP_UNIQUE, _Table);

					if	(_ChampUni.Contrainte != "")
					{
						ControleurCle regle = ControleurCle.New(_ChampUni.Contrainte, _Fields);
						if	(!regle.Verifie()) 
							continue ;
					}
					IDbCommand commande = _Operation._SqlConnection.CreateCommand() ;
					StringBuilder where = new StringBuilder() ;
					bool IsValide = true ;
					foreach (string champ	in _ChampUni)
					{
						//si un des champs est non renseigné ou null
						Field ValueChamp = _Fields.ReturnObject(champ) ;
						// A field is unusable when it is absent, when its column name starts with
						// "no_" and its value is empty, or when its value is "%nil%".
						if (ValueChamp == null ||
							(champ.IndexOf("no_") == 0 && ValueChamp.Value == "")			||
							(ValueChamp.Value == "%nil%") ) 
						{
							IsValide = false;
							break ;
						}
						
						where.Append(champ) ;
						where.Append(ValueChamp.SafeValue(_Operation._Environment, _Operation._SqlConnection, true));
						where.Append(" AND ") ;
						
					}
					if (IsValide)
					{
						where = where.Remove(where.Length - 5,5) ;
						commandText = string.Format("SELECT count(*) FROM {0} WHERE {1}", _Table, where.ToString()) ;
						commande.CommandText = commandText ;
						if (Convert.ToInt64(commande.ExecuteScalar()) > 0)
							return true ;
					}
				}
			}
			catch (Exception exc) {
				throw new UEG_Exception(exc, UEG_Exception.CodeErreur.UEG_BASE_ERROR, commandText);
			}
			return false;
		}
		/// <summary>
		/// With Control true, this overload gives the same result as the parameterless one. With
		/// Control false, every applicable key is queried even when its fields are missing or
		/// empty.
		/// </summary>
		protected virtual bool _ExistChampUnique(bool Control)
		{
			string commandText = "" ;
			try {
				foreach	(Cle _ChampUni in _ChampUnique)
				{
					if (_ChampUni.Count == 0) 	throw new UEG_Exception(UEG_Exception.CodeErreur.UEG_ERREUR_DEFINITION_CHAMP_UNIQUE, _Table);
					if	(_ChampUni.Contrainte != "")
					{
						ControleurCle regle = ControleurCle.New(_ChampUni.Contrainte, _Fields);
						if	(!regle.Verifie()) 
							continue ;
					}
					IDbCommand commande = _Operation._SqlConnection.CreateCommand() ;
					StringBuilder where = new StringBuilder() ;
					bool IsValide = Control ;
					foreach (string champ	in _ChampUni)
					{
						//si un des champs est non renseigné ou null
						Field ValueChamp = _Fields.ReturnObject(champ) ;
						// The &= keeps collecting across all fields without breaking, so the WHERE
						// clause always names every column of the key.
						IsValide &= (ValueChamp != null &&
							((champ.IndexOf("no_") != 0) || (ValueChamp.Value != ""))  &&
							(ValueChamp.Value != "%nil%")) ;
						// A missing field is compared as an empty value, so the column still
						// appears in the clause.
						if (ValueChamp == null)		ValueChamp = new Field(champ, "");
						where.Append(champ) ;
						where.Append(ValueChamp.SafeValue(_Operation._Environment, _Operation._SqlConnection, true));
						where.Append(" AND ") ;

					}
					// With Control false, IsValide starts false but !Control is true, so the query
					// always runs. With Control true, the query runs only when every field was
					// usable.
					if (IsValide || !Control) 
					{
						where = where.Remove(where.Length - 5,5) ;
						commandText = string.Format("SELECT count(*) FROM {0} WHERE {1}", _Table, where.ToString()) ;
						commande.CommandText = commandText ;
						if (Convert.ToInt64(commande.ExecuteScalar()) > 0)
							return true ;
					}
				}
			}
			catch (Exception exc) {
				throw new UEG_Exception(exc, UEG_Exception.CodeErreur.UEG_BASE_ERROR, commandText);
			}
			return false;
		}
		/// <summary>
		/// Returns the internal number of the row matched by unique key listKey. It falls back to
		/// the instruction's own _ChampInterne value in three cases: there are no unique keys, the
		/// key's constraint fails, or one of its fields is unusable. It returns "" when the query
		/// finds no row.
		/// </summary>
		protected virtual string _ReturnChampUnique(int listKey)
		{
			string RNoInterne = "" ;
			IDbCommand commande = 	_Operation._SqlConnection.CreateCommand() ; 
			StringBuilder where ;
			try {
				where = new StringBuilder() ;
				if (_ChampUnique.Count > 0)
				{
					// listKey must be a valid index into _ChampUnique.
					Cle	_ChampUni = _ChampUnique[listKey];
					if (_ChampUni.Count == 0) 
						throw new UEG_Exception(UEG_Exception.CodeErreur.UEG_ERREUR_DEFINITION_CHAMP_UNIQUE, _Table);
					
					if	(_ChampUni.Contrainte != "")
					{
						ControleurCle regle = ControleurCle.New(_ChampUni.Contrainte, _Fields);
						if	(!regle.Verifie()) 
							return Fields.ReturnObject(_ChampInterne).Value ;
					}
					
					bool IsValide = true ;
					foreach (string champ	in _ChampUni)
					{
						//si un des champs est non renseigné ou null
						Field ValueChamp = _Fields.ReturnObject(champ) ;
						if (ValueChamp == null ||
							(champ.IndexOf("no_") == 0 && ValueChamp.Value == "")			||
							(ValueChamp.Value == "%nil%") ) 
						{
							IsValide = false;
							break ;
						}									
						where.Append(champ) ;
						where.Append(_Fields.SafeValueChamp(champ, _Operation._Environment, _Operation._SqlConnection, true));
						where.Append(" AND ") ;
					}
					if (!IsValide)
						return Fields.ReturnObject(_ChampInterne).Value ;
					where = where.Remove(where.Length - 5,5) ;
				}
				else
				{
					return Fields.ReturnObject(_ChampInterne).Value ;
				}
				commande.CommandText = string.Format("SELECT {0} FROM {1} WHERE {2}", _ChampInterne, _Table, where.ToString()) ;
	
				// ExecuteScalar gives the first column of the first row, or null when nothing
				// matches.
				object Ret = commande.ExecuteScalar() ;
				if (Ret != null)
					RNoInterne = Ret.ToString();
			}
			catch (Exception exc) {
				throw new UEG_Exception(exc, UEG_Exception.CodeErreur.UEG_BASE_ERROR, commande.CommandText);
			}
			return RNoInterne;
		}
		/// <summary>
		/// Uses a caller-supplied column list instead of a schema key. An empty list, or any
		/// unusable field, returns "" without querying. The parameter hides the Fields property, so
		/// values come from _Fields.
		/// </summary>
		protected virtual string _ReturnChampUnique(string[] Fields)
		{
			IDbCommand From_Commande = _Operation._SqlConnection.CreateCommand() ; 
			string RNoInterne = "" ;
			try
			{
				if(Fields.Length == 0)
					return "";
				StringBuilder where = new StringBuilder() ;
				bool IsValide = true ;
				foreach(string champ in Fields)
				{
					Field ValueChamp = _Fields.ReturnObject(champ) ;
					//si un des champs est non renseigné ou null
					if (ValueChamp == null ||
						(ValueChamp.Champ.IndexOf("no_") == 0 && ValueChamp.Value == "")			||
						(ValueChamp.Value == "%nil%") ) 
					{
						IsValide = false;
						break ;
					}
					where.Append(champ) ;
					where.Append(_Fields.SafeValueChamp(champ, _Operation._Environment, _Operation._SqlConnection, true));
					where.Append(" AND ") ;
				}
				if (!IsValide)
					return RNoInterne ;

				if (where.Length > 0)
					where = where.Remove(where.Length - 5,5) ;

				From_Commande.CommandText = string.Format("SELECT {0} FROM {1} WHERE {2}", _ChampInterne, _Table, where.ToString()) ;

				object Ret = From_Commande.ExecuteScalar() ;
				if (Ret != null)
					RNoInterne = Ret.ToString();
			}
			catch (Exception exc) {
				throw new UEG_Exception(exc, UEG_Exception.CodeErreur.UEG_BASE_ERROR, From_Commande.CommandText);
			}
			return RNoInterne;
		}
		/// <summary>
		/// Like the int overload, but also reads the matched row back into PFields. Here the
		/// constraint is checked after the fields are collected. When the key is unusable or the
		/// constraint fails, the query matches on _ChampInterne equal to the instruction's own
		/// value.
		/// </summary>
		protected virtual string _ReturnChampUnique(int listKey, ref Fields PFields)
		{
			IDbCommand From_Commande = _Operation._SqlConnection.CreateCommand() ; 
			string RNoInterne ="" ;
			StringBuilder where ;
			Cle	_ChampUni ;
			bool IsValide ;

			try
			{
				where = new StringBuilder() ;
				if (_ChampUnique.Count != 0)
				{
					_ChampUni = _ChampUnique[listKey];

					if (_ChampUni.Count == 0) throw new UEG_Exception(UEG_Exception.CodeErreur.UEG_ERREUR_DEFINITION_CHAMP_UNIQUE, _Table);

					IsValide = true ;

					foreach (string champ	in _ChampUni)
					{
						Field ValueChamp = _Fields.ReturnObject(champ) ;
						//si un des champs est non renseigné ou null
						if (ValueChamp == null 
							||
							(ValueChamp.Champ.IndexOf("no_") == 0 && ValueChamp.Value == "")			
							||
							(ValueChamp.Value == "%nil%") 
							) 
						{
							IsValide = false;
							break ;
						}
						
						where.Append(champ) ;
						where.Append(_Fields.SafeValueChamp(champ, _Operation._Environment, _Operation._SqlConnection, true));
						where.Append(" AND ") ;
					}

					if	(_ChampUni.Contrainte != "")
					{
						ControleurCle regle = ControleurCle.New(_ChampUni.Contrainte, _Fields);
						if	(!regle.Verifie()) 
							IsValide = false ;
					}

					if	(!IsValide)
					{
						where = new StringBuilder() ;
						where.AppendFormat("{0} = '{1}'", _ChampInterne, _Litteral(_Fields.ReturnObject(_ChampInterne).Value));
					}
					else if (where.Length > 0)
							where = where.Remove(where.Length - 5,5) ;
				}
				else
				{
					where.AppendFormat("{0} = '{1}'", _ChampInterne, _Litteral(_Fields.ReturnObject(_ChampInterne).Value));
				}

				StringBuilder Champs = new StringBuilder() ;
				// Adds the internal column so that it is always selected, along with every column
				// already in PFields.
				PFields.Add(new Field(_ChampInterne, "")) ;
				foreach (object o in PFields)
				{
					Field fl = (Field) o ;
					Champs.Append(", ");
					Champs.Append(fl.Champ);
				}
				// Each name is prefixed by ", ", and Substring(2) drops the first one, so fields a
				// and b give "a, b".
				From_Commande.CommandText = string.Format("SELECT {2} FROM {0} WHERE {1}", _Table, where.ToString(), Champs.ToString().Substring(2)) ;

				IDataReader reader = From_Commande.ExecuteReader() ;
				try{
					// Only the first row is read. If there is none, PFields keeps only the added
					// internal column and the result is "".
					if(reader.Read())
					{
						for(int i=0; i < reader.FieldCount; i++)
						{
							// Column names are lowercased before they are compared with
							// _ChampInterne and stored as field names.
							string Nom = reader.GetName(i).ToLower() ;
							if (Nom == _ChampInterne) RNoInterne = reader.GetString(i) ;
							if (!reader.IsDBNull(i))
							{
								object val = reader.GetValue(i) ;
								// Decimal and DateTime values keep their typed Field constructors,
								// other types are read as strings, and database nulls become
								// "%nil%".
								if (val is decimal)
								{
									PFields.Add(new Field(Nom, (decimal) val)) ;	
								}
								else if (val is DateTime)
								{
									PFields.Add(new Field(Nom, (DateTime) val)) ;	
								}
								else 
									PFields.Add(new Field(Nom, reader.GetString(i)));
							}
							else 
							{
								PFields.Add(new Field(Nom, "%nil%"));
							}
						}
					}
				}
				finally
				{
					// The reader is closed even when reading fails, before the outer catch wraps
					// the error.
					reader.Close() ;
				}
			}
			catch (Exception exc) {
				throw new UEG_Exception(exc, UEG_Exception.CodeErreur.UEG_BASE_ERROR, From_Commande.CommandText);
			}
			return RNoInterne;
		}
		/// <summary>
		/// Key 0 gives the result. Every other key that resolves a non-empty number must agree with
		/// it, or UEG_ERREUR_CLE_UNIQUE is thrown. For example, if key 0 gives "12", key 1 giving
		/// "12" or "" passes, but "15" throws.
		/// </summary>
		protected virtual string _ReturnChampUnique() 
		{
			// On prend le premier de la liste portant les champs unique
			string RNoInterne = _ReturnChampUnique(0);

			// On vérifie que la clé unique est cohérente si il existe plusieurs clé unique
			for (int i=1; i < _ChampUnique.Count; i++)
			{
				string RNoInterne_Tmp = _ReturnChampUnique(i);
				if	(RNoInterne != RNoInterne_Tmp && RNoInterne_Tmp != "")
				{
					throw new UEG_Exception(UEG_Exception.CodeErreur.UEG_ERREUR_CLE_UNIQUE) ;
				}
			}

			return RNoInterne ;
		}
		/// <summary>
		/// Same consistency check, but only the first key fills PFields; the other keys use the int
		/// overload.
		/// </summary>
		protected virtual string _ReturnChampUnique(ref Fields PFields) 
		{
			// On prend le premier de la liste portant les champs unique
			string RNoInterne = _ReturnChampUnique(0, ref PFields);

			for (int i=1; i < _ChampUnique.Count; i++)
			{
				string RNoInterne_Tmp = _ReturnChampUnique(i);
				if	(RNoInterne != RNoInterne_Tmp && RNoInterne_Tmp != "")
				{
					throw new UEG_Exception(UEG_Exception.CodeErreur.UEG_ERREUR_CLE_UNIQUE) ;
				}
			}

			return RNoInterne ;
		}

		//verifie si ChampInterne existe dans la table
		protected virtual bool _Exist()
		{
			// An empty or "%nil%" internal number returns false without querying; otherwise the
			// string overload decides.
			if	(Fields.ValeurChamp(_ChampInterne) == "" ||
				Fields.ValeurChamp(_ChampInterne) == "%nil%") 
				return false;
			else
				return _Exist(Fields.ValeurChamp(_ChampInterne));
		}
		/// <summary>
		/// Child instructions are updated before linked ones.
		/// </summary>
		protected virtual void _ForceNoInterne(string NoInterne)
		{
			_ForceNoInterneEnfant(NoInterne);
			_ForceNoInterneLien(NoInterne);
		}
		/// <summary>
		/// InstMajCde children receive the number as "no_detmvt". Other InstructionIU children
		/// receive it as _ChampInterne only if their table's schema has that column. Any other
		/// child is left unchanged.
		/// </summary>
		protected virtual void _ForceNoInterneEnfant(string NoInterne)
		{
			if (Instructions.Count == 0)
				return ;
			//changement du numéro interne qui est clé externe dans les filles
			foreach (Instruction _Instrtemp in Instructions)
			{
				if (_Instrtemp is InstMajCde)
				{
					(_Instrtemp as InstructionIU).Fields.Add(new Field("no_detmvt", NoInterne)) ;
					continue ;
				}
				else if (_Instrtemp is InstructionIU)
				{
					// si la table est une vue pour le master, on bypasse le warp du NoInterne 
					// pour ne pas rajouter les champs calculés qui s'en suivent
					InfoTable info = _Operation._Environment.Daemon.SqlPool.BaseSchema.ReturnObject(_Instrtemp.Table) ;
					if (info!= null && info.Champs.ReturnObject(_ChampInterne) != null)
					{
						(_Instrtemp as InstructionIU).Fields.Add(new Field(_ChampInterne, NoInterne));
					}
				}
			}
		}
		/// <summary>
		/// Each link id is resolved with _RechIdInst, and ids that resolve to null are skipped.
		/// InstMajPrix and InstMajPAMP receive the number as "no_critmod"; other instructions
		/// receive _ChampInterne only if their schema has that column.
		/// </summary>
		protected virtual void _ForceNoInterneLien(string NoInterne)
		{
			if (Liens.Count == 0)
				return;
			//changement du numéro interne qui est clé externe dans les tables liées
			foreach (uint _IdInst in Liens)
			{
				Instruction INSTemp = _RechIdInst(_IdInst) ;
				if (INSTemp != null)
				{
					if (INSTemp is InstMajPrix || INSTemp is InstMajPAMP)
					{
						(INSTemp as InstructionIU).Fields.Add(new Field("no_critmod", NoInterne)) ;
					}
					else
					{
						InfoTable info = _Operation._Environment.Daemon.SqlPool.BaseSchema.ReturnObject(INSTemp.Table) ;
						if (info != null && info.Champs.ReturnObject(_ChampInterne) != null)
						{
							(INSTemp as InstructionIU).Fields.Add(new Field(_ChampInterne, NoInterne));
						}
					}
				}
			}
		}
		/// <summary>
		/// Deletes are skipped. For each (column, table) control pair, an absent field is ignored
		/// and an empty value becomes "%nil%". A filled value goes through _ReturnRNoInterne with
		/// the column, value and table, and replaces the field only if the result differs.
		/// </summary>
		protected virtual void _ChangeNumeroKey()
		{
			if (TypeInstruction == TypeInstruction.Delete) return ;
			// si une des clés uniques est vide, il faut alors aller la chercher 
			string value ,valuenewkey ;
			foreach (Cle _ChampUni in _ChampControl)
			{
				value = _Fields.ValeurChampNull(_ChampUni[0]);
				// si le champ n'existe pas on ne le prend pas en compte (ie %nil%)
				if	(value != null)
				{
					//va chercher en base la valeur de la clé
					if (value != "" && value != "%nil%") 
					{
						valuenewkey = _ReturnRNoInterne(_ChampUni[0], value, _ChampUni[1]);
						if (valuenewkey != value)
							_Fields.Add(new Field(_ChampUni[0], valuenewkey));
					} 
					else if (value == "") 
					{
						_Fields.Add(new Field(_ChampUni[0], "%nil%"));
					}
				}
			}
		}
		/// <summary>
		/// The cache key combines table, NUR and licence ID. A cache hit assigns the shared key
		/// objects by reference, so all instances with that key use the same Cles and Cle
		/// instances.
		/// </summary>
		protected override void _InitEnvironement(Operation Operation)
		{
			base._InitEnvironement (Operation);
			lock (ObjSync)
			{
				string Key = String.Format("{0}-{1}-{2}", _Table, NUR, Operation._Environment.Daemon.Licence.LicenceID) ;					
				if (_DicDonneeBase.ContainsKey(Key))
				{
					_DonneeBase DonneeBase = _DicDonneeBase[Key]  ;
					_ChampControl = DonneeBase.ChampControl ;
					_ChampUnique = DonneeBase.ChampUnique ;
					_TableLien = DonneeBase.TableLien ;
				}
				else
				{
					InfoTable info = _Operation._Environment.Daemon.SqlPool.BaseSchema.ReturnObject(_Table) ;

					Cles pCles = new Cles() ;
					foreach (DescriptionCle cle in info.Index)
					{
						if (cle.Unique)
						{
							// A unique index whose field positions cannot be resolved is skipped
							// with no error.
							try
							{
								string[] champs = new string[cle.Index.Length] ;
								int i = 0 ;
								foreach(int champLoc in cle.Index)
								{
									champs[i] = info.Champs[champLoc].Nom ;
									i ++ ;
								}
								// A single-column index on the internal column is excluded,
								// because the internal number is handled separately.
								if ((champs.Length == 1) && (champs[0].ToLower() == _ChampInterne))
								{
									continue ;
								}
								pCles.Add(new Cle(champs, cle.Contrainte)) ;
							}
							catch 
							{}
						}
					}

					Cles pCles1 = new Cles() ;
					// The first control pair is always the table's own internal column.
					pCles1.Add(new Cle(new string[]{_ChampInterne, _Table})) ;

					foreach (DescriptionRelation rel in info.RelationMontante)
					{
						// Foreign tables whose lowercased name contains "view_" are skipped, and
						// only the first column of each relation is used.
						if ((rel.ForeignTable.ToLower()).IndexOf("view_") < 0)
						{
							pCles1.Add(new Cle(new string[]{info.Champs[rel.Index[0]].Nom, rel.ForeignTable})) ;
						}
					}

					Cle pTableLien = new Cle() ;
					foreach (DescriptionRelation rel in info.RelationDescendante)
					{
						if ((rel.ForeignTable.ToLower()).IndexOf("view_") < 0)
							pTableLien.Add(rel.ForeignTable) ;
					}
					_DonneeBase DonneeBase = new _DonneeBase() ;
					DonneeBase.ChampControl = pCles1 ;
					DonneeBase.ChampUnique = pCles ;
					DonneeBase.TableLien = pTableLien ;
					// Stored so that later instances with the same table, NUR and licence skip the
					// schema scan.
					_DicDonneeBase.Add(Key, DonneeBase) ;
					
					_ChampControl = pCles1 ;
					_ChampUnique = pCles ;
					_TableLien = pTableLien ;
				}
			}
		}

		/// <summary>
		/// Shared by every instance and thread; each read and write happens under ObjSync.
		/// </summary>
		private static Dictionary<string, _DonneeBase>  _DicDonneeBase = new Dictionary<string, _DonneeBase>();
		private class _DonneeBase
		{
			public Cle TableLien	 = null;
			public Cles	 ChampControl = null;
			public Cles ChampUnique = null;
		}

		#region Utilitaires
		/// <summary>
		/// Every linked table is repointed from OldNo to NewNo before the OldNo row is deleted, so
		/// the linked rows are moved off the row before it disappears. Both numbers are quoted
		/// through _Litteral.
		/// </summary>
		protected void _WarpNoInterne(string OldNo, string NewNo)
		{
			IDbCommand commande = _Operation._SqlConnection.CreateCommand() ;

			// Avertissement si changement de numero interne
			foreach	(string table in _TableLien)
			{
				_LogInfos(LoadPack.StringFormat("Changement du numéro {0} liant la table {2} à la table {3} en numéro {1}", OldNo, NewNo, Table, table));
				commande.CommandText = string.Format("UPDATE {0} SET {1} = '{2}' WHERE {1} = '{3}'", table, _ChampInterne, _Litteral(NewNo), _Litteral(OldNo)) ;
				commande.ExecuteNonQuery();
			}
			_LogInfos(LoadPack.StringFormat("Supprime le numéro {0} de la table {1}", OldNo, _Table));
			commande.CommandText = string.Format("DELETE FROM {0} WHERE {1} = '{2}'", _Table, _ChampInterne, _Litteral(OldNo)) ;
			commande.ExecuteNonQuery();
		}

		/// <summary>
		/// Doubles single quotes for use inside a quoted literal, so l'eau becomes l''eau. A null
		/// value gives "".
		/// </summary>
		private static string _Litteral(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}
		#endregion Utilitaires
		
		/// <summary>
		/// After this call, the next _InitEnvironement rebuilds the key sets from the schema.
		/// Instances already initialised keep their current sets.
		/// </summary>
		public static void ClearBuffer()
		{
			lock (ObjSync)
			{
				_DicDonneeBase.Clear();
			}
		}
	}
}
