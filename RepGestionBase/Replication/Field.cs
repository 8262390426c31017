namespace RepGestionBase.Replication
{
	#region Champ
	/// <summary>
	/// Classe de base des champs
	/// </summary>
	[System.Serializable]
	public class Field : DalvaFen.TChamp
	{
		#region Constructeurs
		public Field() {}
		/// <summary>
		/// Constructeur d'un champ sans booleen is null
		/// </summary>
		/// <param name="champ"> Nom du champ</param>
		/// <param name="value"> valeur du champ par défaut ""=null ;"%now%"=now()</param>
		public Field(string champ, string value)
		{
			Champ = champ.ToLower();
			if(value!=null)Value = value.Replace('\\','/');
			else Value = value;
		}

		/// <summary>
		/// Constructeur d'un champ sans booleen is null
		/// </summary>
		/// <param name="champ"> Nom du champ</param>
		/// <param name="value"> valeur du champ par défaut ""=null ;"%now%"=now()</param>
		public static Field FieldToLower(string champ, string value)
		{
			return new Field(champ, value.ToLower());
		}
		/// <summary>
		/// Constructeur d'un champ sans booleen is null
		/// </summary>
		/// <param name="champ"> Nom du champ</param>
		/// <param name="value"> valeur du champ par défaut ""=null ;"%now%"=now()</param>
		public Field(string champ, int value)
		{
			IsNumeric = true;
			Champ = champ.ToLower();
			Value = value.ToString();
		}

		/// <summary>
		/// Constructeur d'un champ sans booleen is null
		/// </summary>
		/// <param name="champ"> Nom du champ</param>
		/// <param name="value"> valeur du champ par défaut ""=null ;"%now%"=now()</param>
		public Field(string champ, long value)
		{
			IsNumeric = true;
			Champ = champ.ToLower();
			Value = value.ToString();
		}		
		/// <summary>
		/// Constructeur d'un champ sans booleen is null
		/// </summary>
		/// <param name="champ"> Nom du champ</param>
		/// <param name="value"> valeur du champ par défaut ""=null ;"%now%"=now()</param>
		public Field(string champ, decimal value)
		{
			IsNumeric = true;
			Champ = champ.ToLower();
			Value = DalvaFen.StringSQL.FormatSQLDecimal(value);
		}
		/// <summary>
		/// Constructeur d'un champ sans booleen is null
		/// </summary>
		/// <param name="champ"> Nom du champ</param>
		/// <param name="value"> valeur du champ par défaut ""=null ;"%now%"=now()</param>
		public Field(string champ, double value)
		{
			IsNumeric = true;
			Champ = champ.ToLower();
			Value = DalvaFen.StringSQL.FormatSQLDouble(value);
		}
		/// <summary>
		/// Constructeur d'un champ sans booleen is null
		/// </summary>
		/// <param name="champ"> Nom du champ</param>
		/// <param name="value"> valeur du champ par défaut ""=null ;"%now%"=now()</param>
		public Field(string champ, System.DateTime value)
		{
			Champ = champ.ToLower();
			Value = value != System.DateTime.MinValue ? DalvaFen.StringSQL.FormatSQLDate(value) : "%nil%";
		}
		/// <summary>
		/// Constructeur d'un champ sans booleen is null
		/// </summary>
		/// <param name="champ"> Nom du champ</param>
		/// <param name="value"> valeur du champ par défaut ""=null ;"%now%"=now()</param>
		public Field(string champ, bool value)
		{
			Champ = champ.ToLower();
			Value = value.ToString();
		}
		#endregion

		#region Champs
		/// <summary>
		/// Nom du champ
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("C")] public string Champ = "";
		/// <summary>
		/// Valeur du champ
		/// </summary>
		[System.Xml.Serialization.XmlElement("V")] [System.ComponentModel.DefaultValue("")] public string Value = "";
		/// <summary>
		/// indique si c'est un objet integer/double
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("INC")] [System.ComponentModel.DefaultValue(false)] public bool IsNumeric = false;
		#endregion

		#region Méthodes

		/// <summary>
		/// Retourne une chaine " = TrimSlash(Valeur)" OU " = nom" selon si le parametre is null est activé
		/// </summary>
		/// <returns>Valeur du champ avec ajout de ' si nécessaire</returns>
		/// <remarks>Méthode toujours redéfinie</remarks>
		public virtual string SafeValue(RepEnvironment Environment, System.Data.IDbConnection SqlConnection, bool Condition = false)
		{
            if (Value == null || Value == "%nil%")
            { if (Condition) return " is null"; else return "null"; }
            else if (Value == "%now%")
            { if (Condition) return "= now()"; else return "now()"; }
            else
            {
                double Numeric;
                if (IsNumeric && double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out Numeric))
                { if (Condition) return string.Format("= {0}", Value.Trim()); else return string.Format("{0}", Value.Trim()); }
                else
                { if (Condition) return string.Format("= '{0}'", DalvaFen.StringSQL.AddSlash(Value)); else return string.Format("'{0}'", DalvaFen.StringSQL.AddSlash(Value)); };

            }
		}
		/// <summary>
		/// Implémentation de l'intérface IRef
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public string Reference
		{
			get
			{
			return Champ;
			}
		}
		/// <summary>
		/// Redéfinition de ToString
		/// </summary>
		/// <returns> Code sql de la clause </returns>
		/// <remarks>Méthode toujours redéfinie</remarks>
		public override string ToString()
		{
			return "("+Champ+" = "+Value+")";
		}

		/// <summary>
		/// Indique si un champ correspond à une relation
		/// </summary>
		/// <returns>
		/// true si relation 0 ou 00000000000000
		/// false si pas relation
		/// </returns>
		public bool IsRef()
		{
			return !(Value != null && Value != "" && Value != "%nil%" && Value != "0");
		}
		#endregion
	}
	#endregion








	#region Espace opération
	/// <summary>
	/// Classe de gestion des espaces d'opération
	/// </summary>
	public class EspaceOperation
	{
		/// <summary>
		/// Bits bas d'un numéro interne qui portent le NUR du réplicateur (14 bits).
		/// </summary>
		public const long MASK = 0x3FFF;
		internal System.Collections.Generic.Dictionary<string, Operation.InfoTableMax> _DicInfoTableMax = new System.Collections.Generic.Dictionary<string, Operation.InfoTableMax>();
		internal System.Collections.Generic.Dictionary<string, Operation.InfoTableMax> _DicInfoCodeMax = new System.Collections.Generic.Dictionary<string, Operation.InfoTableMax>();
		internal System.Collections.Generic.Dictionary<uint, Instruction> _DicID = null;
        internal System.Collections.Generic.Dictionary<uint, AutoCalCul> _DicAutoID = null;
		internal System.Collections.Generic.Dictionary<string, bool> _DicCountTaille = new System.Collections.Generic.Dictionary<string,bool>();
		internal System.Collections.Generic.Dictionary<string, bool> _DicCountTailleGencod = new System.Collections.Generic.Dictionary<string, bool>();
		internal System.Collections.Generic.Dictionary<string, bool> _DicCountTailleScriptGencod = new System.Collections.Generic.Dictionary<string, bool>();
		internal System.Collections.Generic.Dictionary<string, bool> _DicCountTailleScriptGencodTaille = new System.Collections.Generic.Dictionary<string, bool>();
		internal System.Collections.Generic.Dictionary<string, bool> _DicCritmod = new System.Collections.Generic.Dictionary<string,bool>();
		internal System.Collections.Generic.Dictionary<string, string> _DicExistArt = new System.Collections.Generic.Dictionary<string,string>();
		internal System.Collections.Generic.Dictionary<string, bool> _DicLectureArt = new System.Collections.Generic.Dictionary<string, bool>();
		internal System.Collections.Generic.Dictionary<string, string> _DicMonnaiesMagasin = new System.Collections.Generic.Dictionary<string, string>();
		internal System.Collections.Generic.Dictionary<string, InstArticle.GuessPrice> _DicGuessPrices = new System.Collections.Generic.Dictionary<string, InstArticle.GuessPrice>();
		internal System.Collections.Generic.Dictionary<TagOperation, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<RepJob>>> _DicOperation = new System.Collections.Generic.Dictionary<TagOperation, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<RepJob>>>();
		internal System.Collections.Generic.Dictionary<uint, NoReturns.IDRetour> _DicMagic = new System.Collections.Generic.Dictionary<uint, NoReturns.IDRetour>();
		internal bool _Plan = false;
		internal System.Collections.Generic.List<InstPlantAchat._InfoPlan> _InfoPlans = null;
		internal System.Collections.Generic.List<string> _ListCollection = null;
		internal System.Collections.Generic.Dictionary<string, System.DateTime[]> _DicCollection = null;
		internal System.Collections.Generic.Dictionary<string, long> _MaxCode = new System.Collections.Generic.Dictionary<string, long>();
		internal RepJob.OperationWay _OpWay = RepJob.OperationWay.Inner;
		internal bool HaveOperationDelayed = false;
		internal RepGestionBase.ReplicationTriggers _RepTriggers = null;
		internal CacheOperationStats _Stats = new CacheOperationStats();
		#region Truc gen supplémentaires

		internal System.Collections.Generic.List<RepGestionBase.Replication.Utilities.GenedOps> GeneratedOps = new System.Collections.Generic.List<RepGestionBase.Replication.Utilities.GenedOps>();
		
		#endregion

		#region Jobs ou methods à la fin de la replication
		
		/// <summary>
		/// Liste des jobs a executer ou fin de l'opération (remplira après l'envoi des opérations au serveur ?)
		/// </summary>
		public bool HaveInstrsAfterCommit { get { if(_JobAfterCommit == null ||_JobAfterCommit.Count < 1 ) return false; return true; } }

		/// <summary>
		/// Liste des appels à faire à la fin de l'opération (remplira après l'envoi des opérations au serveur ?)
		/// </summary>
		public bool HaveCallsAfterCommit { get { if(_CallsAfterCommit == null ||_CallsAfterCommit.Count < 1 ) return false; return true; } }

		/// <summary>
		/// Liste des jobs a executer aprés l'operation
		/// </summary>
		public System.Collections.Generic.List<RepJob> JobsAfterCommit { get { if(_JobAfterCommit == null )_JobAfterCommit = new System.Collections.Generic.List<RepJob>(); return _JobAfterCommit; } }

		/// <summary>
		/// Liste des méthodes à appeler aprés l'operation
		/// </summary>
		public System.Collections.Generic.List<EspaceOperation.DelegateToCall > CallsAfterCommit { get { if(_CallsAfterCommit == null )_CallsAfterCommit = new System.Collections.Generic.List<EspaceOperation.DelegateToCall >(); return _CallsAfterCommit; } }

		private System.Collections.Generic.List<RepJob> _JobAfterCommit = null;

        private System.Collections.Generic.List<DelegateToCall> _CallsAfterCommit = null;
		#endregion

        internal readonly RepEnvironment Environment;

		#region Gestion du mode de transfert des donnée entre TLRs
		public readonly NoReturns Results = new NoReturns();
		#endregion
		#region Utilisé par le moteur de réplication
		//Flag pour empêcher lancement de job si déjà fait (utilisé par la réplication et l'atelier)
		internal bool _CommitDone = false;
		#endregion

		internal EspaceOperation(RepEnvironment Environment)
		{
            this.Environment = Environment;
            _RepTriggers = Environment.Daemon.CreateNewTriggersEnv();
		
        }
		#region Classe permettant de stocker les delegate a appeler a la fin de l'operation
		public class DelegateToCall
        {
            private System.Delegate Handler = null;
            private object[] Params = null;


            public DelegateToCall(System.Delegate Handler, params object[] Args)
            {
                this.Handler = Handler;
                Params = Args;
            }

            public void Call()
            {
                Handler.DynamicInvoke(Params);
            }
        }
        #endregion
    }
	#endregion



	#region Champ magique
	/// <summary>
	/// Classe de base des champs magics
	/// </summary>
	[System.Serializable]
	public class MagicField : Field
	{
		#region Constructeurs
		public MagicField() {}
		public MagicField(string champ, string value) : base(champ, value){}
		public MagicField(string champ, string value, uint MagicID) : base(champ, value)
		{
			this.MagicID = MagicID;
		}
		
		public MagicField(string champ, string value, MagicNumber MagicNumber) : base(champ, value)
		{
			MagicID = MagicNumber.Magic;
		}
		#endregion

		#region Champs
		/// <summary>
		/// Valeur de l'id magique
		/// </summary>
		public uint MagicID = 0;
		#endregion
	}
	#endregion
	#region Auto increment -> un update avec ajout
	/// <summary>
	/// Classe de base des champs
	/// </summary>
	[System.Serializable]
	public class UField : Field
	{
		#region Constructeurs
		public UField() {}
		/// <summary>
		/// Constructeur d'un champ sans booleen is null
		/// </summary>
		/// <param name="champ"> Nom du champ</param>
		/// <param name="value"> valeur du champ par défaut ""=null ;"%now%"=now()</param>
		public UField(string champ, string value)
            : base(champ, value) { }

		/// <summary>
		/// Constructeur d'un champ sans booleen is null
		/// </summary>
		/// <param name="champ"> Nom du champ</param>
		/// <param name="value"> valeur du champ par défaut ""=null ;"%now%"=now()</param>
		public static UField FieldToLower(string champ, string value)
		{
			return new UField(champ, value.ToLower());
		}
		/// <summary>
		/// Constructeur d'un champ sans booleen is null
		/// </summary>
		/// <param name="champ"> Nom du champ</param>
		/// <param name="value"> valeur du champ par défaut ""=null ;"%now%"=now()</param>
		public UField(string champ, int value)
            : base(champ, value) { }

		/// <summary>
		/// Constructeur d'un champ sans booleen is null
		/// </summary>
		/// <param name="champ"> Nom du champ</param>
		/// <param name="value"> valeur du champ par défaut ""=null ;"%now%"=now()</param>
		public UField(string champ, long value)
            : base(champ, value) { }

		/// <summary>
		/// Constructeur d'un champ sans booleen is null
		/// </summary>
		/// <param name="champ"> Nom du champ</param>
		/// <param name="value"> valeur du champ par défaut ""=null ;"%now%"=now()</param>
		public UField(string champ, decimal value)
            : base(champ, value) { }
		/// <summary>
		/// Constructeur d'un champ sans booleen is null
		/// </summary>
		/// <param name="champ"> Nom du champ</param>
		/// <param name="value"> valeur du champ par défaut ""=null ;"%now%"=now()</param>
		public UField(string champ, double value)
            : base(champ, value) { }
		/// <summary>
		/// Constructeur d'un champ sans booleen is null
		/// </summary>
		/// <param name="champ"> Nom du champ</param>
		/// <param name="value"> valeur du champ par défaut ""=null ;"%now%"=now()</param>
		public UField(string champ, System.DateTime value)
            : base(champ, value) { }
		/// <summary>
		/// Constructeur d'un champ sans booleen is null
		/// </summary>
		/// <param name="champ"> Nom du champ</param>
		/// <param name="value"> valeur du champ par défaut ""=null ;"%now%"=now()</param>
		public UField(string champ, bool value)
            : base(champ, value) { }
		#endregion

		#region Champs
		/// <summary>
		/// Action a réaliser
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("A")] [System.ComponentModel.DefaultValue("+")] public string Action = "+";
		#endregion
	}
	#endregion
	#region Fields
	/// <summary>
	/// Classe de base d'accés aux champs d'une table
	/// </summary>
	[System.Serializable]
	[System.Xml.Serialization.XmlInclude(typeof(NumField))]
	[System.Xml.Serialization.XmlInclude(typeof(RefXMLField))]
	[System.Xml.Serialization.XmlInclude(typeof(UField))]
	[System.Xml.Serialization.XmlInclude(typeof(AutoIncrementStringField))]
	[System.Xml.Serialization.XmlInclude(typeof(MagicField))]
	public class Fields : DalvaFen.TChamps<Field>
	{
		#region Méthodes
		/// <summary>
		/// Ajoute chaque champ du tableau (un champ déjà présent est remplacé)
		/// </summary>
		public void Add(params Field[] fields)
		{
			foreach (Field _Field in fields)
				base.Add(_Field);
		}
		/// <summary>
		/// Retourne la valeur d'un champ si existe ou null si n'existe pas
		/// </summary>
		/// <param name="champ">Nom du champ</param>
		/// <returns>Valeur ou """"</returns>
		public string ValeurChamp(string champ)
		{
			if (_ListeH.Count == 0) return ""; 
			champ = champ.Trim().ToLower();
			try
			{
				Field temp = ReturnObject(champ);
				if (temp == null || temp.Value == null) return "";
				return temp.Value;
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Retourne la valeur d'un champ si existe ou null si n'existe pas
		/// </summary>
		/// <param name="champ">Nom du champ</param>
		/// <returns>Valeur ou """"</returns>
		public string SafeValueChamp(string champ, RepEnvironment Environment, System.Data.IDbConnection SqlConnection, bool Condition)
		{
			if (_ListeH.Count == 0) return "";
			champ = champ.Trim().ToLower();
			try
			{
				Field temp = ReturnObject(champ);
				if (temp == null || temp.Value == null) return "";
				return temp.SafeValue(Environment, SqlConnection, Condition);
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Retourne la valeur d'un champ si existe ou null si n'existe pas
		/// </summary>
		/// <param name="champ">Nom du champ</param>
		/// <returns>Valeur ou null</returns>
		public string ValeurChampNull(string champ)
		{
			if (_ListeH.Count == 0) return null;
			champ = champ.Trim().ToLower();
			try
			{
				Field temp = ReturnObject(champ);
				if (temp == null || temp.Value == null) return null;
				return temp.Value;
			}
			catch
			{
				return null;
			}
		}
		
            public void AddLocalisableField(string SqlField, LoadResources.LocalizableString Value)
            {
                foreach (System.Globalization.CultureInfo ci in LoadResources.LoadPack.NeutralCultures)
                {
                    string s = SqlField;
                    if (ci.TwoLetterISOLanguageName != "fr") s = DalvaFen.StringSQL.LangTransformField(ci, SqlField);
                    Add(new RepGestionBase.Replication.Field(s, Value[ci]));
                }
            }
		#endregion
	}
	#endregion
}
