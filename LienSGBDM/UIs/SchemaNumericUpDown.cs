/*
 * Restricts a numeric up-down control to the range and precision of a database column described by
 * a FileSchema. Setting Negatif, AutoIntervale, FileSchema or Champs reruns FixRestriction, and so
 * does every ChangementDeLaTable event of the attached schema. FixRestriction looks up the
 * column's DescriptionChamp in the schema's InfoTable. From the column's type and Taille it
 * derives DecimalPlaces and, while AutoIntervale is on, Minimum and Maximum. Because every setter
 * recomputes, the properties can be assigned in any order, and nothing happens until both a schema
 * and a column name are present. Unsupported column types raise exceptions instead of leaving the
 * control unconstrained.
 */
using System;
using System.ComponentModel;
using System.Drawing ;
using System.Windows.Forms ;
using DalvaFen ;
using MelnoBex ;
using logger ;
using LoadResources;
using Parametre ;

namespace LienSGBDM.UIs
{
    /// <summary>
    /// Classe SchemaNumericUpDown
    /// </summary>
    public partial class SchemaNumericUpDown : VNumericUpDown
    {
        #region Variable
        /// <summary>
        /// When false, automatic ranges start at zero; when true, they extend down to the type's
        /// negative limit.
        /// </summary>
        private bool _Negatif = false;
        /// <summary>
        /// While true, FixRestriction owns Minimum and Maximum, and assignments to them from
        /// outside are dropped.
        /// </summary>
        private bool _AutoIntervale = true;
        private DescriptionChamp _DescriptionChamp;
        /// <summary>
        /// Column name, kept in lower case; it may carry a qualifier before a dot.
        /// </summary>
        private string _Champs = "";
        /// <summary>
        /// Schema whose ChangementDeLaTable event this control is subscribed to; Dispose
        /// unsubscribes when disposing.
        /// </summary>
        private FileSchema _FileSchema;
        #endregion

        #region Propriétées
        /// <summary>
        /// Retourne ou definit si les négatifs font partie de l'interval de saisie des nombres
        /// </summary>
        [Category("Comportement")]
        [Description("Retourne ou definit si les négatifs font partie de l'interval de saisie des nombres")]
        [DefaultValue(false)]
        [Browsable(true)]
        public bool Negatif
        {
            get
            { return _Negatif; }
            set
            {
                _Negatif = value ;
                // Reapplies the range at once, so toggling negatives on a bound control updates
                // Minimum immediately.
                FixRestriction();
            }
        }
        /// <summary>
        /// Retourne ou définit si l'interval de saisie des nombres est calculé automatiquement
        /// </summary>
        [Category("Comportement")]
        [Description("Retourne ou définit si l'interval de saisie des nombres est calculé automatiquement")]
        [DefaultValue(true)]
        [Browsable(true)]
        public bool AutoIntervale 
        {
            get
            {return _AutoIntervale;}
            set 
            {
                _AutoIntervale = value;
                // Turning this off leaves the last computed bounds in place, because
                // FixRestriction then stops touching them; only later explicit assignments change
                // them.
                FixRestriction();
            }
        }
        /// <summary>
        /// Maximun
        /// </summary>
        [Category("Données")]
        [Description("Maximun")]
        [DefaultValue(typeof(Decimal), "100")]
        [Browsable(true)]
        public override decimal Maximum
        {
            get
            {
                return base.Maximum;
            }
            // While AutoIntervale is on, assignments from outside are ignored; FixRestriction sets
            // the bound through the base property.
            set
            {
                if (!_AutoIntervale)
                    base.Maximum = value;
            }
        }
        /// <summary>
        /// Minimum
        /// </summary>
        [Category("Données")]
        [Description("Minimum")]
        [DefaultValue(typeof(Decimal), "0")]
        [Browsable(true)]
        public override decimal Minimum
        {
            get
            {
                return base.Minimum;
            }
            set
            {
                // Follows the same rule as Maximum: the value is ignored while AutoIntervale is
                // on.
                if (!_AutoIntervale)
                    base.Minimum = value;
            }
        }
        /// <summary>
        /// Retourne ou définit le FileSchema associé à SchemaTextBox
        /// </summary>
        [Category("Table")]
        [Description("Retourne ou définit le FileSchema associé à SchemaTextBox")]
        [DefaultValue(null)]
        [Browsable(true)]
        public FileSchema FileSchema
        {
            get
            {
                return _FileSchema;
            }
            set
            {
                // The handler is removed from the previous schema before subscribing to the new one.
                if (_FileSchema != null)
                    _FileSchema.ChangementDeLaTable -= new EventHandler(_FileSchema_ChangementDeLaTable);
                _FileSchema = value;
                if (_FileSchema != null)
                    _FileSchema.ChangementDeLaTable += new EventHandler(_FileSchema_ChangementDeLaTable);
                // Recomputes against the new schema; a null schema leaves the current bounds and
                // DescriptionChamp unchanged.
                FixRestriction();
            }
        }
        /// <summary>
        /// Retourne ou définit le champ de la table SQL utilisé
        /// </summary>
        [Category("Table")]
        [Description("Retourne ou définit le champ de la table SQL utilisé")]
        [DefaultValue("")]
        [Browsable(true)]
        public string Champs
        {
            get { return _Champs; }
            set
            {
                // Stored in lower case, so the schema lookup uses the lower-case name; a null
                // value throws from ToLower before anything is stored.
                _Champs = value.ToLower( );
                FixRestriction();
            }
        }

        /// <summary>
        /// Column description found by the last lookup in FixRestriction; it is null until a lookup
        /// has happened.
        /// </summary>
        public DescriptionChamp DescriptionChamp
        {
            get { return _DescriptionChamp; }
        }

        #endregion
        #region Constructors
        /// <summary>
        /// New
        /// </summary>
        public SchemaNumericUpDown()
		{
			InitializeComponent();
		}
        #endregion

        #region Fonctions privatives

        /// <summary>
        /// Does nothing in design mode, or when the schema, the column name or the schema's
        /// InfoTable is missing. Otherwise it resolves the column and switches on its lower-cased
        /// TypeChamp: text and date types, a Taille of -1 and unknown types throw; integer and
        /// floating types take their bounds from Taille; numeric encodes its precision in the
        /// fraction of Taille.
        /// </summary>
        private void FixRestriction()
        {
            if (!Parametre.Params.DesignMode)
            {
                if (_FileSchema != null && _Champs != "")
                {
                    if (_FileSchema.InfoTable == null)
                        return;

                    // Recup du champ
                    string[] ss = _Champs.Split('.');

                    // Only the part after the last dot is looked up, trimmed, so "client.nom"
                    // resolves "nom".
                    _DescriptionChamp = _FileSchema.InfoTable.Champs.ReturnObject(ss[ss.Length - 1].Trim());
                    if (_DescriptionChamp == null)
                    {
                        // A name missing from the table raises UEG_Exception naming the table and
                        // the full Champs value, and DescriptionChamp is left null.
                        throw new UEG_Exception(ErreurEvent.DebugFormMsg, LoadPack.StringFormat("Le champ \"{1}\" n'existe pas dans la table {0}", _FileSchema.InfoTable.Table, _Champs));
                    }
                    
                    if (_DescriptionChamp.Taille != -1)
                    {
                        switch (_DescriptionChamp.TypeChamp.ToLower())
                        {
                            case "varchar":
                            case "bpchar":
                            case "char":
                                // Text columns are refused, and the message points to
                                // SchemaTextBox instead.
                                throw new Exception(string.Format("Type de donnée {0} n'est pas pris en charge par SchemaNumericUpDown, utilisez SchemaTextBox pour le champ \"{1}\"", _DescriptionChamp.TypeChamp, _Champs));
                            case "date":
                                throw new Exception("Utilisez AvDate pour le type de champ \"date\"");
                            #region Les numeric
                            case "int2":
                            case "int4":
                            case "int8":
                                // Integers never show decimals, whether or not the range is
                                // automatic.
                                DecimalPlaces = 0;
                                if (_AutoIntervale)
                                {
                                    // Taille is the byte width: 2, 4 and 8 give the Int16, Int32
                                    // and Int64 limits, so Taille 4 allows up to 2147483647, or
                                    // down to -2147483648 with Negatif; any other width throws.
                                    switch ((int)_DescriptionChamp.Taille)
                                    {
                                        case 2:
                                            base.Maximum = 32767;
                                            break;
                                        case 4:
                                            base.Maximum = 2147483647;
                                            break;
                                        case 8:
                                            base.Maximum = 9223372036854775807;
                                            break;
                                        default:
                                            throw new Exception(string.Format("Les valeurs entières de taille {0} ne sont pas prises en compte", _DescriptionChamp.Taille));
                                    }

                                    if (!_Negatif)
                                    {
                                        base.Minimum = 0;
                                    }
                                    else
                                    {
                                        switch ((int)_DescriptionChamp.Taille)
                                        {
                                            case 2:
                                                base.Minimum = -32768;
                                                break;
                                            case 4:
                                                base.Minimum = -2147483648;
                                                break;
                                            case 8:
                                                base.Minimum = -9223372036854775808;
                                                break;
                                            default:
                                                throw new Exception(string.Format("Les valeurs entière de taille {0} ne sont pas prise en compte", _DescriptionChamp.Taille));
                                        }
                                    }
                                }
                                break;
                            case "numeric":
                                // The digits after the decimal point of Taille, times 100, give
                                // the scale, and the integer part of Taille is the count of
                                // integer digits passed to GenerationMaxDecimal.
                                DecimalPlaces = (int)((_DescriptionChamp.Taille - Math.Truncate(_DescriptionChamp.Taille)) *100);
                                // A scale of 4 is replaced by the user's TailleDecimal setting.
                                if (DecimalPlaces == 4)
                                    DecimalPlaces = Parametre.CurrentUser.Params.Comportement.TailleDecimal;
                                if (_AutoIntervale)
                                {
                                    // With 3 integer digits and 2 decimals, the maximum is 999.99.
                                    base.Maximum = GenerationMaxDecimal((int)_DescriptionChamp.Taille, DecimalPlaces);
                                    if (!_Negatif)
                                    {
                                        base.Minimum = 0;
                                    }
                                    else
                                    {
                                        // The negative bound uses one integer digit fewer, so in
                                        // the same case the minimum is -99.99.
                                        base.Minimum = -GenerationMaxDecimal((int)_DescriptionChamp.Taille -1, DecimalPlaces);
                                    }
                                }
                                break;
                            #endregion
                            #region Les numeric flottant
                            // Floating columns of width 4, 6 or 8 take the full decimal range and
                            // the user's decimal count; any other width throws.
                            case "float8":
                                DecimalPlaces = Parametre.CurrentUser.Params.Comportement.TailleDecimal;
                                if (_AutoIntervale)
                                {
                                    switch ((int)_DescriptionChamp.Taille)
                                    {
                                        case 4:
                                            base.Maximum = decimal.MaxValue;
                                            break;
                                        case 6:
                                        case 8:
                                            base.Maximum = decimal.MaxValue;
                                            break;
                                        default:
                                            throw new Exception(string.Format("Les flottante entière de taille {0} ne sont pas prise en compte", _DescriptionChamp.Taille));
                                    }
                                    if (!_Negatif)
                                    {
                                        base.Minimum = 0;
                                    }
                                    else
                                    {
                                        switch ((int)_DescriptionChamp.Taille)
                                        {
                                            case 4:
                                                base.Minimum = decimal.MinValue;
                                                break;
                                            case 6:
                                            case 8:
                                                base.Minimum = decimal.MinValue;
                                                break;
                                            default:
                                                throw new Exception(string.Format("Les valeurs flottante de taille {0} ne sont pas prise en compte", _DescriptionChamp.Taille));
                                        }
                                    }
                                }
                                break;
                            case "float4":
                            case "float16":
                                // float4 and float16 share the float8 handling, including its
                                // width check.
                                goto case "float8";
                            #endregion
                            default:
                                throw new Exception(string.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox pour le champ \"{1}\"", _DescriptionChamp.TypeChamp, _Champs));
                        }

                    }
                    else
                    {
                        // A Taille of -1 is rejected whatever the type is.
                        throw new Exception(string.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox pour le champ \"{1}\"", _DescriptionChamp.TypeChamp, _Champs));
                    }
                }
            }
        }

        /// <summary>
        /// Builds PEntier nines, then the current culture's currency decimal separator, then
        /// PDecimal nines, and parses the result; PEntier 3 and PDecimal 2 give "999", the
        /// separator, then "99".
        /// </summary>
        private decimal GenerationMaxDecimal(int PEntier, int PDecimal)
        {
            string Res = "";
            for (int i = 0; i < PEntier; i++)
            {
                Res += "9";
            }

            Res += LoadPack.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;

            for (int i = 0; i < PDecimal; i++)
            {
                Res += "9";
            }
            try
            {
                return Convert.ToDecimal(Res);
            }
            catch
            {
                //On ne considère pas qu'un maximun est défini : pour raison d'overflow
                return decimal.MaxValue;
            }
        }
        #endregion
        #region Evenements
        /// <summary>
        /// Re-derives the type, precision and bounds whenever the attached schema reports a table
        /// change.
        /// </summary>
        private void _FileSchema_ChangementDeLaTable(object sender, EventArgs e)
        {
            FixRestriction();
        }
        #endregion
    }
}
