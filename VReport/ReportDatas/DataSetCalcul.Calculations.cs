/*
 * Column calculations that rewrite a data set's stored values in place: running totals, optionally
 * turned into shares of a base, and deviations from the average, optionally relative to it.
 * OnDataSetCalculInit creates the args object shared across one run and returns how many passes
 * are needed. OnDataSetCalculPass then picks its step from the pass number, so a second pass reads
 * the values the first pass left behind. An attribute placed on enum fields maps each value to a
 * calculation type, which is built by reflection.
 */
using System;

namespace VReport.ReportDatas
{
	#region Classes de calcul

	public class DataSetCalculCumul : DataSetCalcul<DataSetCalculCumul.CalculsCumulArgs>
	{
		public class CalculsCumulArgs
		{
			public decimal Cumul = 0;
		}

		/// <summary>
		/// When true, a second pass divides each running total by a base value.
		/// </summary>
		private bool _Perc = false;
		private bool _FromMainTotal = true;

		public DataSetCalculCumul(DataSet set, Configuration.ColumnParameter column) : base(set, column)
		{
		}

		public DataSetCalculCumul(DataSet set, Configuration.ColumnParameter column, bool Relative, bool FromMainTotal)
			: base(set, column)
		{
			this._Perc = Relative;
			this._FromMainTotal = FromMainTotal;
		}

		/// <summary>
		/// Returns two passes for the relative form and one for a plain running total.
		/// </summary>
		protected override int OnDataSetCalculInit(out CalculsCumulArgs args)
		{
			args = new CalculsCumulArgs();
			if (_Perc) return 2;
			else return 1;
		}

		protected override void OnDataSetCalculPass(DataSetLine dataLine, int dataStockIndex, CalculsCumulArgs args, int noPass)
		{
			if (noPass == 1)
			{
				object oV = dataLine.ColumnsDatas[dataStockIndex];
				// Null or non-decimal values add nothing, but the line still receives the running
				// total: values 5, null, 3 become 5, 5, 8.
				if (oV != null && oV is decimal) args.Cumul += (decimal)oV;
				dataLine.ColumnsDatas[dataStockIndex] = args.Cumul;
			}
			else
			{
				if (_Perc)
				{
					decimal bas = 0;
					if (dataLine != null)
					{
						if (_FromMainTotal)
						{
							// From the main total, the base is the root line's original value,
							// read through SafeGetOriginalData because the stored value has
							// already been cumulated.
							DataSetLine parent = dataLine;
							while (parent.Parent != null)
							{
								parent = parent.Parent;
							}

							if (parent.ColumnsDatas[dataStockIndex] != null) bas = Convert.ToDecimal(parent.SafeGetOriginalData(dataStockIndex));
						}
						else
						{
							// From the level, the base is the parent's original value, or the
							// line's own value when it has no parent.
							if (dataLine.Parent == null)
							{
								if (dataLine.ColumnsDatas[dataStockIndex] != null)
								{
									bas = Convert.ToDecimal(dataLine.SafeGetOriginalData(dataStockIndex));
								}
							}
							else
							{
								if (dataLine.Parent.ColumnsDatas[dataStockIndex] != null)
								{
									bas = Convert.ToDecimal(dataLine.Parent.SafeGetOriginalData(dataStockIndex));
								}
							}
						}

						// A zero base gives 0 rather than a division error; a total of 30 over a
						// base of 120 gives 0.25.
						if (bas == 0) dataLine.ColumnsDatas[dataStockIndex] = 0m;
						else if (dataLine.ColumnsDatas[dataStockIndex] != null) dataLine.ColumnsDatas[dataStockIndex] = ((decimal)dataLine.ColumnsDatas[dataStockIndex]) / bas;
						else dataLine.ColumnsDatas[dataStockIndex] = 0m;
					}
				}
			}
		}
	}

	public class DataSetCalculCumulRelFromTotal : DataSetCalculCumul
	{
		public DataSetCalculCumulRelFromTotal(DataSet set, Configuration.ColumnParameter column)
			: base(set, column, true, true)
		{
		}
	}

	public class DataSetCalculCumulRelFromLevel : DataSetCalculCumul
	{
		public DataSetCalculCumulRelFromLevel(DataSet set, Configuration.ColumnParameter column)
			: base(set, column, true, false)
		{
		}
	}

	public abstract class DataSetCalculEcartMoyenne : DataSetCalcul<DataSetCalculEcartMoyenne.CalculsMoyenneArgs>
	{
		public class CalculsMoyenneArgs
		{
			public decimal Cumul = 0;
			public int NbEchantillon = 0;
			public decimal GetAverage()
			{
				// An empty sample gives an average of 0 instead of dividing by zero.
				if (NbEchantillon == 0) return 0;
				return Cumul / NbEchantillon;
			}
		}

		bool _Perc = false;
		public DataSetCalculEcartMoyenne(DataSet set, Configuration.ColumnParameter column, bool percentage)
			: base(set, column)
		{
			_Perc = percentage;
		}

		protected override int OnDataSetCalculInit(out CalculsMoyenneArgs contextData)
		{
			contextData = new CalculsMoyenneArgs();
			return 2;
		}

		protected override void OnDataSetCalculPass(DataSetLine dataLine, int dataStockIndex, CalculsMoyenneArgs contextData, int noPass)
		{
			// Null or non-decimal values are skipped in both passes, so they are neither counted
			// nor changed.
			object oV = dataLine.ColumnsDatas[dataStockIndex];
			if (oV != null && oV is decimal)
			{
				if (noPass == 1)
				{
					contextData.Cumul += (decimal)oV;
					contextData.NbEchantillon++;
				}
				else
				{
					if (_Perc)
					{
						decimal moyenne = contextData.GetAverage();
						// With values 10, 20 and 30 the average is 20: the relative form gives
						// -0.5, 0 and 0.5, while the plain form gives -10, 0 and 10.
						if (moyenne == 0) dataLine.ColumnsDatas[dataStockIndex] = 0m;
						else dataLine.ColumnsDatas[dataStockIndex] = ((decimal)dataLine.ColumnsDatas[dataStockIndex] - moyenne) / moyenne;
					}
					else
						dataLine.ColumnsDatas[dataStockIndex] = ((decimal)dataLine.ColumnsDatas[dataStockIndex] - contextData.GetAverage());
				}

			}
		}
	}

	public class DataSetCalculEcartMoyenneRel : DataSetCalculEcartMoyenne
	{
		public DataSetCalculEcartMoyenneRel(DataSet set, Configuration.ColumnParameter column)
			: base(set, column, true)
		{
		}
	}

	#endregion

	#region Attribut DataSetCalculInfos

	public class DataSetCalculInfosAttribute : Attribute
	{
		public enum DataSetCalculMethod
		{
			FromTotal,
			FromLevel,
		}

		public readonly Type CalculType;
		public readonly DataSetCalculMethod Method = DataSetCalculMethod.FromTotal;

		public DataSetCalculInfosAttribute(Type CalculType, DataSetCalculMethod Method)
		{
			this.CalculType = CalculType;
			this.Method = Method;
		}

		/// <summary>
		/// CalculType needs a public constructor taking (DataSet, ColumnParameter), or
		/// Activator.CreateInstance throws. Method is not used here.
		/// </summary>
		public DataSetCalcul CreateDataSetCalcul(DataSet set, Configuration.ColumnParameter column)
		{
			Type type = this.CalculType;
			object[] arrArguments = new object[2];
			arrArguments[0] = set;
			arrArguments[1] = column;
			return (DataSetCalcul)Activator.CreateInstance(type, arrArguments);
		}

		public static DataSetCalculInfosAttribute ReturnAttribute(object value)
		{
			try
			{
				// Finds the enum field named by the value. Any failure, such as an undefined value
				// or a field without the attribute, returns null.
				System.Reflection.FieldInfo fi = value.GetType().GetField(Enum.GetName(value.GetType(), value));
				return
					(DataSetCalculInfosAttribute)
					fi.GetCustomAttributes(
						typeof(DataSetCalculInfosAttribute), false)[0];
			}
			catch
			{
				return null;
			}
		}
	}

	#endregion
}
