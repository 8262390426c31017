using System;
using System.IO;
using System.Net;
using System.Text;
using LoadResources;
using VReport.Configuration;
using VReport.ReportDatas;

namespace VReport.Formaters
{
	#region HTMLFormater
	/// <summary>
	/// Classe de formatage pour HTML : le rapport est écrit sous forme d'un tableau (fragment HTML,
	/// sans en-tête de document) dans le TextWriter donné, que la page web englobe.
	/// Une ligne par ligne du rapport, de classe "niveauN" selon son niveau ; la clé de la ligne est
	/// écrite dans la cellule de son niveau (ou de son détail), puis les colonnes visibles.
	/// </summary>
	public class HTMLFormater:VReportFormater
	{
		/// <summary>
		/// Le flux reste à l'appelant : il n'est jamais fermé ici.
		/// </summary>
		TextWriter _Writer = null;

		/// <summary>
		/// Construit un formateur à écrire dans un TextWriter (StreamWriter, flux de rendu d'une page web...).
		/// </summary>
		/// <param name="Writer">Le flux à utiliser.</param>
		public HTMLFormater(TextWriter Writer)
		{
			_Writer = Writer;
		}

		public override string ToString()
		{
			return LoadPack.Translate("Exportation HTML");
		}

		private static void Cell(StringBuilder Builder,string Tag,string Text)
		{
			Builder.Append("<").Append(Tag).Append(">");
			Builder.Append(WebUtility.HtmlEncode(Text ?? "").Replace("\n","<br/>").Replace("\r",""));
			Builder.Append("</").Append(Tag).Append(">");
		}

		/// <summary>
		/// Ligne d'en-tête : titres des niveaux, des détails, puis des colonnes visibles.
		/// </summary>
		protected override double BeginPage(bool Evaluate,ref double Position)
		{
			if(!Evaluate)
			{
				StringBuilder B = new StringBuilder("<tr>");
				foreach(LevelParameter Param in ReportDataSet._LevelsDef)
					Cell(B,"th",Param.Title.ToString());
				foreach(DetailParameter Param in ReportDataSet._DetailsDef)
					Cell(B,"th",Param.Title.ToString());
				foreach(ColumnParameter Param in ReportDataSet._ColumnsDef)
				{
					if(!Param.Visible) continue;
					Cell(B,"th",Param.Title.ToString());
				}
				B.Append("</tr>");
				_Writer.WriteLine(B.ToString());
			}
			return 0;
		}

		protected override double RenderLine(double Position,DataSetLine Datas,bool Evaluate)
		{
			if(!Evaluate)
			{
				StringBuilder B = new StringBuilder();
				B.Append("<tr class='niveau").Append(Datas.Level).Append(Datas.DetailLevel > 0 ? " detail" : "").Append("'>");

				// Cellule de la clé : celle du détail de la ligne, sinon celle de son niveau
				int KeyCell = -1;
				string Key = "";
				if(Datas.DetailLevel > 0)
				{
					KeyCell = ReportDataSet._LevelsDef.Length + Datas.DetailLevel - 1;
					Key = ReportDataSet._DetailsDef[Datas.DetailLevel-1].Format(Datas.Key).Text;
				}
				else if(Datas.Level > 0)
				{
					KeyCell = Datas.Level - 1;
					Key = ReportDataSet._LevelsDef[Datas.Level-1].Format(Datas.Key).Text;
				}
				int NbKeyCells = ReportDataSet._LevelsDef.Length + ReportDataSet._DetailsDef.Length;
				for(int i = 0; i < NbKeyCells; ++i)
					Cell(B,"td",i == KeyCell ? Key : "");

				foreach (ColumnParameter Param in ReportDataSet._ColumnsDef)
				{
					if (!Param.Visible) continue;
					object data = Datas.ColumnsDatas[Param.DataStockIndex];
					Cell(B,"td",Param.Format(data).Text);
				}
				B.Append("</tr>");
				_Writer.WriteLine(B.ToString());
			}
			return 0;
		}

		/// <summary>
		/// Traduit un DataSet en tableau HTML.
		/// </summary>
		/// <param name="DataSet">DataSet à traduire</param>
		public override void Render(ReportDatas.DataSet DataSet)
		{
			base.Render (DataSet);

			_Writer.WriteLine("<table class='vreport'>");
			BeginRender();
			try
			{
				// RenderPage returns true on the last page, so this loop renders every page.
				while(RenderPage(false)==false){}
			}
			finally
			{
				EndRender();
				_Writer.WriteLine("</table>");
				_Writer.Flush();
			}
		}
	}
	#endregion
}
