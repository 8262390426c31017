namespace RepGestionBase.Replication
{
	/// <summary>
	/// Instruction d'insertion de plusieurs lignes
	/// </summary>
	[System.Serializable]
	public class InstBlockLienMagic : InstructionIU, IInstructionCascade
    {
		protected System.Collections.Generic.List<Fields> _ListFields = new System.Collections.Generic.List<Fields>();
		#region Constructeurs
		public InstBlockLienMagic() {}
		
		public InstBlockLienMagic(string table, Field[][] ListFields, string NomNoDelele) : base(table, (Field[])null) 
		{
			_NomNoDelele = NomNoDelele;
			if(ListFields != null)
			{
				foreach(Field[] valeurs in ListFields)
				{
					Fields ch = new Fields();
					foreach(Field temp in valeurs) ch.Add(temp);
					_ListFields.Add(ch);	
				}
			}
				
		}


		public InstBlockLienMagic(string table, Fields[] ListFields, string NomNoDelele) : base(table, (Fields)null)
		{
			_NomNoDelele = NomNoDelele;
			if(ListFields != null)
				foreach(Fields temp in ListFields) this._ListFields.Add(temp);

		}
		#endregion

		#region Champs

        /// <summary>
        /// Liste des champs permettant de faire un update
        /// </summary>
        [System.Xml.Serialization.XmlArray("lFs")]
        [System.Xml.Serialization.XmlArrayItem("lFd")]
        public System.Collections.Generic.List<Fields> ListFields { get { return _ListFields; } }

		/// <summary>
		/// Nom du champs no utilisé pour la clause de suprression
		/// </summary>
		public string NomNoDelele { get { return _NomNoDelele; } set { _NomNoDelele = value; } }

		//Nom du champs no utilisé pour la clause de suprression
		protected string _NomNoDelele = "";

		//interdit le choix des Update en mode diffusion des modification (pour les methodes qui utilisent des remplacements locaux par l'environement)
		public bool MAJUpdate = true;
		#endregion

		#region Méthodes

		/// <summary>
		/// Retourne la chaine  de modification sql
		/// </summary>
		/// <remarks>
		/// seul les champs non nuls sont mis à jour
		/// </remarks>
		/// <returns>Code sql de modification</returns>
		protected internal override string _SqlQuery()
		{
			string Valchamps = "";

			//Recuperation des champs dans l'instruction
			foreach(Field Champ in _Fields)
			{
				Valchamps += Champ.Champ+", ";
			}
			Valchamps = Valchamps.TrimEnd(',',' ');
			string Valdatas = "";
			foreach(Field Champ in _Fields)
			{
				Valdatas += Champ.SafeValue(_Operation._Environment, _Operation._SqlConnection, false)+", ";
			}
			Valdatas = Valdatas.TrimEnd(',',' ');
			return string.Format("INSERT INTO {0} ({1})"+" VALUES ({2})", _Table, Valchamps, Valdatas);
		}


		/// <summary>
		/// Méthode d'écriture en mode relayé
		/// </summary>
		protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
		{
			_InitEnvironement(Operation);
			_ErreurSiPasDeModif = false;	
			NoReturn NoReturnObj = new NoReturn(this, Table);
			foreach(Fields fied in _ListFields)
			{
				_Fields = fied;

				_ChangeNumeroKey();
			}

			string No = "";
			string ValNo = "";
			string CodeDelete = ""; 

			try
			{
				if (TypeInstruction == DalvaFen.TypeInstruction.Requete)
				{
					foreach(Fields field in _ListFields)
					{
						Fields temp = field;
						System.Collections.Generic.List<Field> FieldsM = new System.Collections.Generic.List<Field>();
						
						foreach(Field ch in temp)
						{
							if(ch as MagicField != null)
							{
								uint ID = (ch as MagicField).MagicID;

								if( ch.Value == "" || ch.Value == "%nil%")
								{
									if (_Operation._EspaceOperation._DicMagic.ContainsKey(ID))
									{
										
										FieldsM.Add(new Field(ch.Champ,_Operation._EspaceOperation._DicMagic[ID].Valeur));									
									}
									else if (ch.Value != "%nil%")
									{
										throw new logger.UEG_Exception(16777373);
									}
								}
								else
								{
									if (!_Operation._EspaceOperation._DicMagic.ContainsKey(ID))
									{
										_Operation._EspaceOperation._DicMagic.Add(ID, new NoReturns.IDRetour(ID,ch.Value, true));
									}
								}
							}
						}
						foreach (Field ch in FieldsM)
						{
							Field ch2 = ch;
							temp.Add(ch2);
						}
					}
				}
				foreach(Fields field in _ListFields)
				{
					Fields temp = field;
					string num = temp.ValeurChamp(_NomNoDelele);
					if(num != null && num != "")
					{
						No = num;
						ValNo = temp.SafeValueChamp(_NomNoDelele, _Operation._Environment, _Operation._SqlConnection, false);
					}
				}

				if(No != "")
				{
					CodeDelete = string.Format("DELETE FROM {0} WHERE {1} = {2}", _Table, _NomNoDelele , ValNo);
					
					_Execute(CodeDelete);
				}



				foreach(Fields fied in _ListFields)
				{
					Fields temp = fied;
					_Fields = temp;

					CodeDelete = _SqlQuery();
					
					_Execute(CodeDelete);
				}
				if(TypeInstruction == DalvaFen.TypeInstruction.Replicateur)
				{
					if(_Operation._Environment.Daemon.IsTLR && MAJUpdate)
					{
						InstBlockLienMagic q = new InstBlockLienMagic(_Table, _ListFields.ToArray(), _NomNoDelele);
						q.DNRAM = DNRAM;
						AddUpdate(q);
					}
				}
			}
            catch (System.Exception e) { throw new logger.UEG_Exception(e, 0, CodeDelete); }
			TypeInstruction = DalvaFen.TypeInstruction.Replicateur;
			NoReturns.Add(NoReturnObj);
		}
		/// <summary>
		/// Méthode d'initialisation lors de l'execution de l'instruction
		/// </summary>
		protected override void _InitEnvironement(Operation Operation)
		{
			_Operation = Operation;
			DalvaFen.InfoTable Infos = _Operation._Environment.Daemon.SqlPool.BaseSchema.ReturnObject(_Table);
			_ChampControl.Clear();
			foreach (DalvaFen.DescriptionRelation Rel in Infos.RelationMontante)
			{
				_ChampControl.Add(new RepGestionBase.Replication.Cle(new string[]{Infos.Champs[Rel.Index[0]].Nom, Rel.ForeignTable}));
			}
		}
		#endregion

        #region Implementation de l'interface de cascade
        //interdit le choix des Update en mode diffusion des modification (pour les methodes qui utilisent des remplacements locaux par l'environement)
        public void StopCascade() { MAJUpdate = false; }
        public bool DoCascade() { return MAJUpdate; }
        public void SetReplicateurInstruction() { TypeInstruction = DalvaFen.TypeInstruction.Replicateur; }
        public Instruction GetInstruction() { return this; }
        #endregion
	}
}
