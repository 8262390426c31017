/*
 * Produces bar codes from a mask in which <id> becomes the NUR padded to four digits, each "_" is
 * a free digit and <key> marks a check digit. CalCul turns the mask into a step, a length, a match
 * pattern and a query for the highest existing code of the listed types inside the mask's range.
 * CalculChampAuto takes the larger of that result and the maxcodebarre table, adds the step,
 * checks the result against the pattern and records it in the operation space. It also caches the
 * result in a static buffer shared by all instances, so later codes for the same key come from
 * memory until ClearBuffer.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using RepGestionSQL;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using DalvaFen;
using TemplateObjet.API;
using logger;

namespace RepGestionBase.Replication
{
    [Serializable]
    public class AutoCodeBarres : AutoCalCul
    {   public AutoCodeBarres() 
            : base(false)
        {   }

        public AutoCodeBarres(string Masque, params TTypeDeCode[] typeDeCode)
            : this()
        {   _ChampAutoCalcul = "code";
            _Masque = Masque;

            // The first listed type is the one used for the buffer key and the maxcodebarre row,
            // while the query covers all of them.
            foreach (TTypeDeCode ttdc in typeDeCode)
                _TypeDeCode.Add(ttdc);
        }

        private string _ControlFormat;

        [XmlAttribute("Masque")]
        public string Masque
        {   get { return _Masque; }
            set { _Masque = value; }
        }

        public List<TTypeDeCode> TypeDeCode
        {   get { return _TypeDeCode; }
            set { _TypeDeCode = value; }
        }

        private bool _Key = false;
        /// <summary>
        /// Step added to the previous code: 10 raised to the number of characters after the last
        /// "_" of the mask.
        /// </summary>
        private decimal _Cpt = 1;
        private int _TailleCode = 13;

        protected List<TTypeDeCode> _TypeDeCode = new List<TTypeDeCode>();
        protected string _Masque = "";
        /// <summary>
        /// Gestion des maximum des codes barres independemment de la déconnexion
        /// </summary>
        private static object ObjSync = new object();
        private static Dictionary<string, string> _MaxCodeBarre = new Dictionary<string,string>();

        protected internal override void CalCul(InstructionInsert InstructionInsert, NoReturns NoReturns, Dictionary<uint, NoReturns.IDRetour> DicMagic)
        {   string Resultat = _Masque.ToLower().Replace("<id>", string.Format("{0:0000}", InstructionInsert.NUR));

            // The <key> placeholder becomes one more free digit, and _Key makes CalculChampAuto
            // rebuild that last digit through Ean13.
            if (Resultat.IndexOf("<key>") >= 0)
            {   _Key = true;
                Resultat = Resultat.Replace("<key>", "_");
            }

            _Cpt = 1;

            // Example: "29<id>____00" with NUR 7 gives "290007____00"; the two trailing zeros make
            // _Cpt 100, so codes grow in hundreds.
            for (int i = Resultat.Length - 1; i > 0; i--)
            {   if (Resultat[i] != '_')
                    _Cpt = _Cpt*10;
                else
                    break;
            }

            _TailleCode = Resultat.Length;
            // Each "_" becomes the regex wildcard ".", so the pattern accepts any character in the
            // free places.
            _ControlFormat = Resultat.Replace('_', '.').TrimStart('0');

            string IniCode = Resultat.Replace('_', '0');

            string RequetModele = "";

            foreach (TTypeDeCode Type in _TypeDeCode)
                RequetModele += string.Format(" OR c.type = '{0}'", (int)Type);
            // Substring(3) strips the leading " OR", so at least one type is required; an empty
            // list throws here.
            RequetModele = RequetModele.Substring(3);

            // The upper bound fills every free place with 9 and the floor with 0, and GREATEST
            // keeps the floor when no code lies in range. Example: "290007____00" searches codes
            // below 290007999900 and starts from 290007000000.
            SetSQLAutoCalcul(string.Format("SELECT GREATEST(COALESCE(MAX(CAST(c.code AS numeric)), '{1}'), '{1}') " +
                            "FROM code AS c WHERE ({2}) AND CAST(c.code AS numeric) < '{0}'", Resultat.Trim().TrimStart('0').Replace('_', '9'), IniCode.Trim().TrimStart('0').PadLeft(1, '0')
                            , RequetModele), "code");
            base.CalCul(InstructionInsert, NoReturns, DicMagic);
        }

        protected override string CalculChampAuto(InstructionInsert InstructionInsert)
        {   lock (ObjSync)
            {   try
                {   string IndexCode = string.Format("{0}-{1}-{2}-{3}", Masque, InstructionInsert.NUR, (int)_TypeDeCode[0], InstructionInsert._Operation._Environment.Daemon.Licence.LicenceID);
                    Regex ExpReguliere = new Regex(_ControlFormat);
                    string Max = "";
                    string MaxBase = "";

                    // on recupère le max dans le buffer
                    if (!_MaxCodeBarre.ContainsKey(IndexCode))
                    {   // Sinon on requete la base des données
                        Max = base.CalculChampAuto(InstructionInsert);
                        MaxBase = CodeMaximum(InstructionInsert);
                        // on comparera le max de la base et le max du séquencer pour prendre le code le plus grand

                        if (MaxBase != null && MaxBase != "")
                        {   if (ExpReguliere.IsMatch(MaxBase.PadLeft(_TailleCode, '0')))
                            {   if (Max.CompareTo(MaxBase) < 0)
                                    Max = MaxBase;
                            }
                        }
                        else
                            MaxBase = null;
                    }
                    else
                        Max = _MaxCodeBarre[IndexCode];

                    string CodeBarre = "";

                    if (_Key)
                    {   decimal Cle = Math.Truncate(Convert.ToDecimal(Max) / 10) + _Cpt;

                        CodeBarre = Ean13.CalculEan(string.Format("{0:d" + (_TailleCode - 1) + "}", Convert.ToInt64(Cle))).TrimStart('0').Trim();
                    }
                    else
                    {   decimal IdTemp = Convert.ToDecimal(Max) + _Cpt;

                        // Without a check digit the step is added to the whole code, which is
                        // padded to the mask length and then stripped of leading zeros.
                        CodeBarre = string.Format("{0:d" + _TailleCode + "}", Convert.ToInt64(IdTemp)).TrimStart('0').Trim();
                    }

                    // Codes are stored without their leading zeros: checked at their full length, as the mask.
                    if (!ExpReguliere.IsMatch(CodeBarre.PadLeft(_TailleCode, '0')))
                        throw new UEG_Exception(0x100002C);

                    EnregisteMaxCode(CodeBarre, InstructionInsert, MaxBase == null ? true : false);

                    if (!_MaxCodeBarre.ContainsKey(IndexCode))
                        _MaxCodeBarre.Add(IndexCode, CodeBarre);
                    else
                        _MaxCodeBarre[IndexCode] = CodeBarre;

                    return CodeBarre;
                }
                catch (Exception e)
                {   throw new UEG_Exception(e, 0x100002B);
                }
            }
        }

        /// <summary>
        /// Reads the recorded maximum for the first type from maxcodebarre; no value gives an empty
        /// string, and leading zeros are removed to match the stored form of codes.
        /// </summary>
        protected string CodeMaximum(InstructionInsert InstructionInsert)
        {   string Req = "";

            try
            {   IDbCommand Commande = InstructionInsert._Operation._SqlConnection.CreateCommand();

                Req = string.Format("SELECT max_code FROM maxcodebarre WHERE type = '{0}'", (int)_TypeDeCode[0]);
                Commande.CommandText = Req;

                string Code = (string)Commande.ExecuteScalar();

                if (Code == null)
                    Code = "";

                Code = Code.TrimStart('0').Trim();
                return Code;
            }
            catch (Exception e)
            {   throw new UEG_Exception(e, 0, Req);
            }
        }

        /// <summary>
        /// One entry per mask in the operation space; after creation only Max changes, so the
        /// Insert flag keeps the value given by the first code of that mask.
        /// </summary>
        protected void EnregisteMaxCode(string MaxCode, InstructionInsert InstructionInsert, bool Insert)
        {   if (!InstructionInsert._Operation._EspaceOperation._DicInfoCodeMax.ContainsKey(_Masque))
            {   Operation.InfoTableMax Info = new Operation.InfoTableMax();

                Info.Max = MaxCode;
                Info.Table = "maxcodebarre";
                Info.Type = (int)_TypeDeCode[0];
                Info.Insert = Insert;
                InstructionInsert._Operation._EspaceOperation._DicInfoCodeMax.Add(_Masque, Info);
            }
            else
                InstructionInsert._Operation._EspaceOperation._DicInfoCodeMax[_Masque].Max = MaxCode;
        }

        /// <summary>
        /// Empties the static buffer so the next code for every key is queried again.
        /// </summary>
        public static void ClearBuffer()
        {   lock (ObjSync)
                _MaxCodeBarre.Clear();
        }
    }
}
