/*
 * Writes report data as CSV text, to a file named at construction or to a caller's Stream or
 * StreamWriter. Render opens a StreamWriter only in the file-name case, then drives the base page
 * loop: BeginRender, RenderPage until it returns true, then EndRender. BeginPage writes a header
 * row of level, detail and visible column titles, and RenderLine writes one row per deepest line.
 * Every field is built with a leading separator, which is stripped before the row is written. At
 * the end, a stream this class opened is closed, and a caller's stream is only flushed.
 */
using System;
using System.IO;
using System.Text;
using LoadResources;
using VReport.Configuration;
using VReport.Constantes;
using VReport.ReportDatas;

namespace VReport.Formaters
{
	#region CSVFormater
	/// <summary>
	/// Classe de formatage pour CSV
	/// </summary>
	public class CSVFormater:VReportFormater
	{
		StreamWriter _FileStream = null;
		string _Filename = "";
		/// <summary>
		/// Set only when Render opens the file itself, and it decides between Close and Flush at
		/// the end of Render.
		/// </summary>
		bool					_MustCloseStream = false;
		/// <summary>
		/// May be longer than one character, because rows strip exactly _Sep.Length leading
		/// characters.
		/// </summary>
		string _Sep = ",";
		/// <summary>
		/// Séparateur utilisé entre les champs.
		/// </summary>
		public string Separator
		{
			get {return _Sep;}
			set {_Sep = value;}
		}

		/// <summary>
		/// Construit un formateur à écrire dans un fichier.
		/// </summary>
		/// <param name="Filename">Nom du fichier cible.</param>
		public CSVFormater(string Filename)
		{
			_Filename = Filename;
		}
		/// <summary>
		/// Construit un formateur à écrire dans un stream.
		/// </summary>
		/// <param name="Stream">Le stream à utiliser.</param>
		public CSVFormater(Stream Stream)
		{
			// Render only flushes this writer and never closes it, so the wrapped Stream stays
			// open for the caller.
			_FileStream = new StreamWriter(Stream);
		}
		/// <summary>
		/// Construit un formateur à écrire dans un StreamWriter.
		/// </summary>
		/// <param name="Stream">Le stream à utiliser.</param>
		public CSVFormater(StreamWriter Stream)
		{
			_FileStream = Stream;
		}

		public override string ToString()
		{
			// Only the file-name constructor sets _Filename, so stream-based formaters fall to the
			// generic text.
			if(_Filename != "") return LoadPack.StringFormat(
					  "Exportation CSV vers le fichier '{0}'"
					  ,Path.GetFileName(_Filename)
				  );
			else return LoadPack.Translate("Exportation CSV");
		}
		protected override double BeginPage(bool Evaluate,ref double Position)
		{
			// The evaluate pass writes nothing, and both passes report a height of 0.
			if(!Evaluate)
			{
				StringBuilder B = new StringBuilder();
				foreach(LevelParameter Param in ReportDataSet._LevelsDef)
				{
					B.Append(_Sep);
					B.Append("\"");
					// Titles are quoted, CR and LF become spaces so the row stays on one line, and
					// quotes are doubled: A "B" becomes "A ""B""".
					B.Append(Param.Title.ToString().Replace('\n',' ').Replace('\r',' ').Replace("\"","\"\""));
					B.Append("\"");
				}
				foreach(DetailParameter Param in ReportDataSet._DetailsDef)
				{
					B.Append(_Sep);
					B.Append("\"");
					B.Append(Param.Title.ToString().Replace('\n',' ').Replace('\r',' ').Replace("\"","\"\""));
					B.Append("\"");
				}
				foreach(ColumnParameter Param in ReportDataSet._ColumnsDef)
				{
					if(!Param.Visible) continue;

					B.Append(_Sep);
					B.Append("\"");
					B.Append(Param.Title.ToString().Replace('\n',' ').Replace('\r',' ').Replace("\"","\"\""));
					B.Append("\"");

					if(Param.DetailsElement != null)
					{
						// Each detail key adds a header cell after the column title, in the same
						// sorted order RenderLine uses, so headers and data stay aligned.
						foreach(object key in Param.ExDataInfosSortedKeys)
						{
							B.Append(_Sep);
							B.Append("\"");
							B.Append(Param.DetailsElement.Format(key).Text.Replace('\n',' ').Replace('\r',' ').Replace("\"","\"\""));
							B.Append("\"");
						}
					}
				}
			
				// Substring drops the leading separator, whatever its length.
				// A row with no fields would throw here.
				_FileStream.WriteLine(B.ToString().Substring(_Sep.Length));
			}
			return 0;
		}

		/// <summary>
		/// Emits one field with its leading separator, and a null Parameter emits nothing;
		/// first=true prepends the field, which RenderLine needs while walking from child to root.
		/// </summary>
		private void ToCSV(StringBuilder Builder,bool first,VisualElementParameter Parameter,string Formated,object Data)
		{
			if(Parameter == null) return;
			
			string Xml = _Sep;
			switch (Parameter.Type)
			{
				case ElementFieldType.Mois:
				case ElementFieldType.Quinzaine:
				case ElementFieldType.Trimestre:
				case ElementFieldType.Semaine:
				case ElementFieldType.Heure:
				case ElementFieldType.Enum:
				case ElementFieldType.Bool:
				case ElementFieldType.Date:
				case ElementFieldType.Reference:
				// Any type that is neither an image nor numeric is written as quoted, escaped
				// text.
				default:
					Xml += "\"";
					Xml += Formated.Replace('\n',' ').Replace('\r',' ').Replace("\"","\"\"");
					Xml += "\"";
					break;
				case ElementFieldType.RefPhoto:
				case ElementFieldType.Image:
					// Images give an empty quoted field so the column count still matches the
					// header.
					Xml += "\"\"";
					break;
				case ElementFieldType.Money:
				case ElementFieldType.UnitPrice:
				case ElementFieldType.Percentage:
				case ElementFieldType.Quantity:
				case ElementFieldType.Multiplic:
					// Numbers use the raw value, unquoted, in invariant culture, so 1234.5 is
					// written with a '.' whatever the locale; a null value becomes 0.
					if(Data != null) Xml += string.Format(System.Globalization.CultureInfo.InvariantCulture
						,"{0}",Data).Replace('\n',' ').Replace('\r',' ');
					else Xml += "0";
					break;
			}
			if(first) Builder.Insert(0,Xml);
			else Builder.Append(Xml);
		}

		protected override double RenderLine(double Position,DataSetLine Datas,bool Evaluate)
		{
			// Pour cette ligne, filtrage des niveaux de reports
			if(Datas.Level != _nbLevels) return 0;
			if(Datas.DetailLevel != _nbDetails) return 0;

			if(!Evaluate)
			{
				StringBuilder B = new StringBuilder();

				DataSetLine Parent = Datas;
				// Each ancestor is prepended, so for levels Region then City the row starts
				// Region,City; a line with DetailLevel above 0 uses its detail definition.
				while(Parent != null && Parent.Level != 0)
				{
					if(Parent.DetailLevel > 0)
					{
						ToCSV(B,true,ReportDataSet._DetailsDef[Parent.DetailLevel-1],ReportDataSet._DetailsDef[Parent.DetailLevel-1].Format(Parent.Key).Text,Parent.Key);
					}
					else
					{
						ToCSV(B,true,ReportDataSet._LevelsDef[Parent.Level - 1],ReportDataSet._LevelsDef[Parent.Level - 1].Format(Parent.Key).Text,Parent.Key);
					}
					Parent = Parent.Parent;
				}
				foreach (ColumnParameter Param in ReportDataSet._ColumnsDef)
				{
					if (!Param.Visible) continue;

					object data = Datas.ColumnsDatas[Param.DataStockIndex];
					ToCSV(B, false, Param, Param.Format(data).Text, data);

					if (Param.DetailsElement != null)
					{
						//Gestion des données suplémentaire.
						foreach (object key in Param.ExDataInfosSortedKeys)
						{
							int Index = Param.ExDataInfos[key].DataIndex;
							// An extra-data index out of range gives null, which numeric types
							// write as 0.
							if (Index >= 0 && Index < Datas.ColumnsDatas.Count) data = Datas.ColumnsDatas[Index];
							else data = null;

							ToCSV(B, false, Param, Param.DetailedFormat(data).Text, data);
						}
					}
				}
				_FileStream.WriteLine(B.ToString().Substring(_Sep.Length)); 
			}
			return 0;
		}

		/// <summary>
		/// Traduit un DataSet au format CSV.
		/// </summary>
		/// <param name="DataSet">DataSet à traduire</param>
		public override void Render(ReportDatas.DataSet DataSet)
		{
			base.Render (DataSet);

			try
			{
				// A stream supplied at construction is used as is, and a file is opened only when
				// there is none.
				if(_FileStream == null)
				{
					_MustCloseStream = true;
					_FileStream = new StreamWriter(_Filename);
				}

				BeginRender();
				try
				{
					while(RenderPage(false)==false){}
				}
				finally
				{
					// EndRender still runs if a page throws.
					EndRender();
				}
			}
			finally
			{
				if(_FileStream != null)
				{
					if(_MustCloseStream)
					{
						_FileStream.Close();
						_FileStream = null;
						_MustCloseStream = false;
					}
					else _FileStream.Flush();
				}
			}
		}
	}
	#endregion
}
