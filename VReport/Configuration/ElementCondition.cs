/*
 * Evaluates a stored comparison between two operands against one report data line.
 * ResolveOperandes must run first on the data set: it turns the text operands into column
 * definitions or a literal and stores them in ResolvedOp1 and ResolvedOp2. Evaluate then reads
 * column values from the line, handles nulls, converts mismatched types to a common form and
 * applies Operator. It returns isTrue, isFalse or unknow.
 */
using System;
using DalvaFen;

namespace VReport.Configuration
{
	/// <summary>
	/// Défini la cible d'un paramètres d'état
	/// </summary>
    [Serializable]
	public class ElementCondition
	{
		#region Fields de definition
		/// <summary>
		/// When false, Evaluate returns isFalse without looking at the operands.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool IsActive = false;
		[System.ComponentModel.DefaultValue(Constantes.ConditionOperator.Equality)]
		public Constantes.ConditionOperator Operator = Constantes.ConditionOperator.Equality;
		[System.ComponentModel.DefaultValue("")]
		public string Operand1 = "";
		[System.ComponentModel.DefaultValue("")]
		public string Operand2 = "";
		#endregion


		#region Internal resolution system
		/// <summary>
		/// Not serialized by XmlSerializer, so ResolveOperandes has to fill it again before
		/// Evaluate gives anything but unknow.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
        [TemplateObjet.NonClone]
        public object ResolvedOp1 = null;
        /// <summary>
        /// Champs qui sera pas clone
        /// </summary>
		[TemplateObjet.NonClone]
		[System.Xml.Serialization.XmlIgnore]
        public object ResolvedOp2 = null;
		#endregion


		#region Construction
		public ElementCondition() { }
		#endregion


		#region Public Members
		/// <summary>
		/// Permet de vérifie si une condition est vrail dans le cas d'un element où les composantes ne votn pas def d'elles même le résutat de la condition
		/// </summary>
		public enum ConditionResult
		{
			unknow, isTrue, isFalse
		}
        /// <summary>
        /// Résultat de la condition
        /// </summary>
        /// <param name="DataLine">Numéro de ligne</param>
        /// <returns>Meilleure condition possible</returns>
		public ConditionResult Evaluate(ReportDatas.DataSetLine DataLine)
		{
			// An inactive condition is false. An unresolved first operand gives unknow rather than
			// a verdict.
			if (IsActive == false)
				return ConditionResult.isFalse;
			else if (ResolvedOp1 == null)
				return ConditionResult.unknow;
			else
			{
                try
                {
                    IComparable Op1 = null;
                    // A column operand is read from the line at the column's DataStockIndex, and a
                    // missing value in a decimal column counts as 0m.
                    if (ResolvedOp1 != null && ResolvedOp1 is ColumnParameter)
                    {
                        Op1 = (IComparable)DataLine.ColumnsDatas[((ColumnParameter)ResolvedOp1).DataStockIndex];
                        if (Op1 == null)
                        {
                            if (((ColumnParameter)ResolvedOp1).IsDecimal == true) Op1 = 0m;
                        }
                    }
					else
                        Op1 = (IComparable)ResolvedOp1;
                    IComparable Op2 = null;
                    if (ResolvedOp2 != null && ResolvedOp2 is ColumnParameter)
                    {
						Op2 = (IComparable)DataLine.ColumnsDatas[((ColumnParameter)ResolvedOp2).DataStockIndex];
						if (Op2 == null)
                        {
                            if (((ColumnParameter)ResolvedOp2).IsDecimal == true) Op2 = 0m;
                        }
                    }
					else
                        Op2 = (IComparable)ResolvedOp2;

					// With a null operand, null ranks below any value. For example, Equality is
					// true only when both are null. Op1HigherThanOp2 with Op1 = 5 and Op2 = null
					// is true. Op1LowerThanOp2 with Op1 = null and Op2 = 5 is true.
					if (Op1 == null || Op2 == null)
					{
						switch (Operator)
						{
							case Constantes.ConditionOperator.Equality:
								if (Op1 != null || Op2 != null)
									return ConditionResult.isFalse;
								break;
							case Constantes.ConditionOperator.NotEqual:
								if (Op1 == null && Op2 == null)
									return ConditionResult.isFalse;
								break;
							case Constantes.ConditionOperator.Op1HigherOrEqualThanOp2:
								if (Op2 != null)
									return ConditionResult.isFalse;
								break;
							case Constantes.ConditionOperator.Op1HigherThanOp2:
								if (Op1 == null)
									return ConditionResult.isFalse;
								break;
							case Constantes.ConditionOperator.Op1LowerOrEqualThanOp2:
								if (Op1 != null)
									return ConditionResult.isFalse;
								break;
							case Constantes.ConditionOperator.Op1LowerThanOp2:
								if (Op2 == null)
									return ConditionResult.isFalse;
								break;
						}
						return ConditionResult.isTrue;
					}

					// The literal "[currentdate]" is replaced by the current local date and time
					// before comparison.
					if (Op2 is string)
                    {
                        switch ((string)Op2)
                        {
                            case ("[currentdate]"):
								Op2 = DateTime.Now;
                                break;
                        }
                    }

                    // Mismatched types are converted to Op1's kind. For example, Op1 = 12.5m and
                    // Op2 = "10" gives Op2 = 10m. Dates are both formatted with FormatSQLDate and
                    // compared as strings. Any other pair is compared through ToString.
                    if (Op1.GetType() != Op2.GetType())
                    {
                        if (Op1 is decimal)
                        {
							Op2 = Convert.ToDecimal(Op2);
                        }
                        else if (Op1 is DateTime)
                        {
							Op1 = StringSQL.FormatSQLDate((DateTime)Op1);

							if (Op2 is DateTime)
								Op2 = StringSQL.FormatSQLDate((DateTime)Op2);
							else
								Op2 = Op2.ToString();
						}
                        else if (Op1 is bool)
                        {
							Op2 = Convert.ToBoolean(Op2);
						}
						else
                        {
                            Op1 = Op1.ToString();
                            Op2 = Op2.ToString();
                        }
                    }
                    else if (Op1 is DateTime)
                    {
						Op1 = StringSQL.FormatSQLDate((DateTime)Op1);
                        Op2 = StringSQL.FormatSQLDate((DateTime)Op2);
                    }

                    // Each operator returns isFalse when its test fails and otherwise breaks out
                    // to the isTrue at the end of the method.
                    switch (Operator)
                    {
                        case Constantes.ConditionOperator.Equality:
                            if (Op1.CompareTo(Op2) != 0)
                                return ConditionResult.isFalse;
                            break;
                        case Constantes.ConditionOperator.NotEqual:
                            if (Op1.CompareTo(Op2) == 0)
                                return ConditionResult.isFalse;
                            break;
                        case Constantes.ConditionOperator.Op1HigherOrEqualThanOp2:
                            if (Op1.CompareTo(Op2) < 0)
                                return ConditionResult.isFalse;
                            break;
                        case Constantes.ConditionOperator.Op1HigherThanOp2:
                            if (Op1.CompareTo(Op2) <= 0)
                                return ConditionResult.isFalse;
                            break;
                        case Constantes.ConditionOperator.Op1LowerOrEqualThanOp2:
                            if (Op1.CompareTo(Op2) > 0)
                                return ConditionResult.isFalse;
                            break;
                        case Constantes.ConditionOperator.Op1LowerThanOp2:
                            if (Op1.CompareTo(Op2) >= 0)
                                return ConditionResult.isFalse;
                            break;
                        // An operator value outside the handled cases is logged as a warning and
                        // gives unknow.
                        default:
							logger.RensarenLogs.logs.AddWarning(LoadResources.LoadPack.StringFormat("Opérateur \u00AB{0}\u00BB inconnu lors de la vérification de la condition pour des données", Operator));
                            return ConditionResult.unknow;
                    }
                }
                catch
                {
                    return ConditionResult.isFalse;
                }
				return ConditionResult.isTrue;
			}
		}
        /// <summary>
        /// Convertie une condition
        /// </summary>
        /// <param name="Set">dataSet</param>
        /// <remarks>
        /// Cette fonction doit être appelée après le Report.Init.
        /// </remarks>
        public void ResolveOperandes(ReportDatas.DataSet Set)
		{
			// Both operands are cleared first, so an empty Operand1 leaves the condition
			// unresolved and Evaluate returns unknow.
			ResolvedOp1 = null;
			ResolvedOp2 = null;
			if (Operand1 == null || Operand1 == "")
				return;

			// Test Operand 1
			foreach (ColumnParameter p in Set._ColumnsDef)
			{
				// The first matching column wins. If none matches, ResolvedOp1 stays null.
				if (p.IsColumnSearchedForOperandResolution(Operand1))
				{
                    ResolvedOp1 = p;
                    break;
				}
			}

			// Test Operand 2
			if (Operand2 != null && Operand2.Length > 1 && Operand2.Substring(0, 1) == "{")
			{
				foreach (ColumnParameter p in Set._ColumnsDef)
				{
					if (p.IsColumnSearchedForOperandResolution(Operand2))
					{
                        ResolvedOp2 = p;
                        break;
					}
				}

				// A column reference in Operand2 that matches no column also clears ResolvedOp1,
				// so the whole condition evaluates to unknow.
				if (ResolvedOp2 == null)
				{
					ResolvedOp1 = null;
				}
			}
			else
				ResolvedOp2 = Operand2;
		}
        #endregion
    }

}
