namespace RepGestionBase.Replication
{
	/// <summary>
	/// Instruction de base de supression dans la base SQL
	/// </summary>
	public class InstructionDelete : Instruction
	{
		#region Constructeurs
		public InstructionDelete() {}
		
		public InstructionDelete(string table, string Numero) : base(table) 
		{
			_Numero = Numero;
		}
		#endregion

		#region Champs

		/// <summary>
		/// Numero de l'enregistrement à supprimer
		/// </summary>
        [System.Xml.Serialization.XmlAttribute("Numero")]
		public string Numero { get { return _Numero; } set { _Numero = value; } }

		protected string _Numero = "";
		#endregion
		#region Methodes	

		
		/// <summary>
		/// Mehode de comparaison des instructions
		/// </summary>
		/// <param name="Instr">Instruction a comparer</param>
		/// <returns>True si equiv</returns>
		public override bool CompareTo(Instruction Instr)
		{
			return TemplateObjet.AutoObject.StaticCompareTo(this, Instr) == 0;
		}
		/// <summary>
		/// Retourne le code Sql a executer
		/// </summary>
		/// <returns>Code sql a executer</returns>
		protected internal override string _SqlQuery()
		{
			string CodeSql = string.Format("DELETE FROM {0} WHERE {1} = '{2}'",_Table, _ChampInterne, _Numero == null ? _Numero : DalvaFen.StringSQL.AddSlash(_Numero));
			return CodeSql;
		}

		/// <summary>
		/// Méthode d'execution en mode relais
		/// </summary>
		protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
		{
			try
			{
				_InitEnvironement(Operation);
				NoReturn TempNoreturn = new NoReturn(this, _Table);

				using (System.Data.IDbCommand com = _Operation._SqlConnection.CreateCommand())
				{
					_Numero = _ReturnRNoInterne(_ChampInterne, _Numero, Table);
					com.CommandText = _SqlQuery();
					com.ExecuteNonQuery();
				}

			   TypeInstruction = DalvaFen.TypeInstruction.Replicateur;
				foreach (Instruction Instr in Instructions)
				{
					Instr._WriteSql(Operation, Version, NoReturns);
				}
				NoReturns.Add(TempNoreturn);
			}
			catch(System.Exception exc)
			{throw new System.Exception(_SqlQuery(), exc);}
		}
		#endregion
	}
}
