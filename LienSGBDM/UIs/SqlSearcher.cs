/*
 * Keyword search whose results are rendered as an HTML list in an embedded browser. Pressing Tab
 * runs DoSearch, which splits the input into quoted phrases and single words, adds to each query
 * from GetSqlQueries a filter requiring every word in one of its GetSqlSearchFields columns, and
 * joins the queries with UNION into one SQLReader. Search_DatasReady appends rows through
 * FormatAnswer up to NbMaxAnswer, and Search_TraitmentComplete closes and displays the page.
 * Subclasses supply queries, columns, CSS and row layout; clicking a link raises WantToSeeNo
 * instead of navigating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DalvaFen;
using RepGestionSQL;
using TemplateObjet;
using LoadResources;
using DesignProgress;
using System.Text.RegularExpressions;
using System.Net;
using utilitaires;
using Parametre;
using MelnoBex;
using MelnoBex.Templates;

namespace LienSGBDM.UIs
{
	public class SqlSearcher : VUserControl
	{
		public delegate void WantToSeeNoEventHandler(SqlSearcher Source, string Url);

		private MelnoBex.VTextBox vTextBox1;
		private MelnoBex.Templates.VExplainations vExplainations1;
		private MelnoBex.VLabel vLabel1;
		private MelnoBex.VWebBrowser webBrowser1;
		private MelnoBex.VPanel panel1;
		private System.ComponentModel.IContainer components = null;

		private string _LastSearch = "";

		[Category("Comportement")]
		[Description("L'utilisateur a cliquer sur un résultat de recherche qu'il aimerait consulter")]
		public event WantToSeeNoEventHandler WantToSeeNo;

		[Category("Comportement")]
		[Description("Nombre maximum de réponse affichées")]
		public int NbMaxAnswer
		{
			get { return _maxAnswer; }
			set { _maxAnswer = value; }
		}
		private int _maxAnswer = 2000;
		
		public SqlSearcher()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Words are ANDed, and for each word the columns are ORed, compared in lowercase with
		/// quotes doubled. Fields {a, b} and words {x, y} give ((LOWER(a) LIKE '%x%' OR LOWER(b)
		/// LIKE '%x%') AND (LOWER(a) LIKE '%y%' OR LOWER(b) LIKE '%y%')). With no fields or no
		/// words the result is empty.
		/// </summary>
		private string AddWhere(string[] Fields, Dictionary<string, bool> WordsSearched)
		{
			string Where = "";
			string CurW;
			foreach (KeyValuePair<string, bool> Words in WordsSearched)
			{
				CurW = "";
				foreach (string Field in Fields)
					CurW += " OR LOWER(" + Field + ") LIKE '%" + Words.Key.Replace("'", "''") + "%'";
				if (CurW.Length > 4)
					Where += " AND (" + CurW.Substring(4) + ")";
			}
			if (Where.Length > 5)
				return "(" + Where.Substring(5) + ")";
			else
				return "";
		}

		private void Search_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			// On error the list isn't closed and the browser keeps its previous page.
			if (Error == null)
			{
				StringBuilder html = (StringBuilder)((object[])Source.ContextReturnData)[0];
				html.AppendLine("</ul>");
				html.AppendLine("</body>");
				html.AppendLine("</html>");
				webBrowser1.DocumentText = html.ToString();
			}
		}

		private void Search_DatasReady(SQLReader Reader, SQLReaderResult SqlDataResult)
		{
			// The context array holds the page being built, the number of rows still allowed and
			// the alternate-shading flag. Both of the last two are written back at the end, so the
			// next batch continues the count and the alternation.
			object[] returnData = (object[])Reader.ContextReturnData;
			StringBuilder html = (StringBuilder)returnData[0];
			int Resultaux = (int)returnData[1];
			bool t = (bool)returnData[2];
			while (SqlDataResult.DataReader.Read() && Resultaux > 0)
			{
				Resultaux--;
				if (t) html.AppendLine("<li class=\"t\">");
				else html.AppendLine("<li>");
				t = !t;

				FormatAnswer(html, (Dictionary<string,bool>)Reader.ContextData, SqlDataResult.DataReader);
				
				html.AppendLine("</li>");
			}
			returnData[1] = Resultaux;
			returnData[2] = t;
		}

		protected virtual RepGestionSQL.SQLSelectQuery[] GetSqlQueries()
		{
			return new SQLSelectQuery[0];
		}
		protected virtual string[] GetSqlSearchFields(SQLSelectQuery Query)
		{
			return new string[0];
		}

		protected virtual void GetCSS(StringBuilder HTMLOut)
		{
			HTMLOut.AppendLine("body { font-family: arial; font-size: 8pt; margin: 0; padding: 0;}");
			HTMLOut.AppendLine("td { font-size: 8pt;}");
			HTMLOut.AppendLine(".hl { background: yellow; }");
			HTMLOut.AppendLine("ul { padding: 0; margin: 0; list-style-type: none; }");
			HTMLOut.AppendLine("p { padding: 0.2; margin: 0; }");
			HTMLOut.AppendLine("li { padding: 1ex 0.5em; margin: 0; }");
			HTMLOut.AppendLine(".t { background: " + utilitaires.Drawsplus.getHTMLColorCode(CurrentUser.Params.Theme.ParamsCouleurLigne1) + "; }");
			HTMLOut.AppendLine(".ipt { font-weight: bold; color: " + utilitaires.Drawsplus.getHTMLColorCode(CurrentUser.Params.Theme.ParamsCouleurImportant2) + "; }");
			HTMLOut.AppendLine(".vipt { font-weight: bold; color: " + utilitaires.Drawsplus.getHTMLColorCode(CurrentUser.Params.Theme.ParamsCouleurImportant3) + "; }");
			HTMLOut.AppendLine(".r { text-align: right; }");
			HTMLOut.AppendLine("a { text-decoration: underline; color: royalblue; }");
			HTMLOut.AppendLine("a:hover { text-decoration: none; color: gray; }");
			HTMLOut.AppendLine(".pb { color: darkgray; padding-left: 1em;}");
		}
		protected virtual void FormatAnswer(StringBuilder HTMLOut, Dictionary<string, bool> SearchedWords, IDataReader Result)
		{
			string Line = "";
			// Columns are joined with " - "; Substring(3) removes the leading separator.
			for (int i = 0; i < Result.FieldCount; i++)
				Line += " - " + HighLight(SearchedWords, Result.GetString(i));
			if (Line.Length > 0)
				HTMLOut.AppendLine(Line.Substring(3));
		}

		public string HighLight(Dictionary<string, bool> SearchedWords, string Text)
		{
			if (Text == null)
				return Text;
			// Each word is escaped and combined into one case-insensitive alternation. Text
			// between matches and the matches themselves are HTML-encoded separately, so the only
			// markup added is the highlight span: words {"ab"} and "xAby" give x<span
			// class="hl">Ab</span>y.
			List<string> patterns = new List<string>();
			foreach (string aux in SearchedWords.Keys)
				if (!string.IsNullOrEmpty(aux))
					patterns.Add(Regex.Escape(aux));
			if (patterns.Count == 0)
				return WebUtility.HtmlEncode(Text);

			StringBuilder sb = new StringBuilder();
			int pos = 0;
			foreach (Match m in Regex.Matches(Text, string.Join("|", patterns.ToArray()), RegexOptions.IgnoreCase))
			{
				sb.Append(WebUtility.HtmlEncode(Text.Substring(pos, m.Index - pos)));
				sb.Append("<span class=\"hl\">").Append(WebUtility.HtmlEncode(m.Value)).Append("</span>");
				pos = m.Index + m.Length;
			}
			sb.Append(WebUtility.HtmlEncode(Text.Substring(pos)));
			return sb.ToString();
		}

		public void DoSearch(string Text)
		{
			Dictionary<string, bool> Words = new Dictionary<string, bool>();
			// The lazy (.*?) stops at the next quote, so each quoted group on one line becomes
			// its own term.
			Regex rg = new Regex("\"(.*?)\"", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
			// Lowercasing here pairs with the LOWER() applied to the columns in AddWhere.
			Text = Text.ToLower();

			MatchCollection myc = rg.Matches(Text);
			string aux;
			// Quoted phrases are taken first and removed from the input, then the rest is split on
			// spaces; the flag is true for a phrase. Input 'rue "la paix" 12' yields "la paix"
			// (true), "rue" and "12" (false), and the empty piece left by the double space is
			// skipped.
			foreach (Match mt in myc)
			{
				aux = mt.Value;
				if (aux.Length > 2)
					aux = aux.Substring(1, aux.Length - 2);
				if (!Words.ContainsKey(aux))
					Words.Add(aux, true);
				Text = Text.Replace(mt.Value, "");
			}

			foreach (string Word in Text.Split(' '))
			{
				aux = Word;
				aux = aux.Trim();
				if (aux.Length > 0)
				{
					if (!Words.ContainsKey(aux))
						Words.Add(aux, false);
				}
			}

			string usql = "";
			SQLSelectQuery[] sql = GetSqlQueries();
			foreach (SQLSelectQuery q in sql)
			{
				string addWhere = AddWhere(GetSqlSearchFields(q), Words);
				// The filter is appended to the WhereClause of the object GetSqlQueries returned,
				// joined to an existing clause with AND.
				if (q.WhereClause.Length > 0 && addWhere.Length > 0)
					q.WhereClause += " AND ";
				q.WhereClause += addWhere;
				
				if (usql.Length > 0)
					usql += " UNION ";
				usql += q.Query;
			}

			SQLReader myreader = new SQLReader(usql);
			myreader.Title = LoadPack.Translate("Recherche en cours...");
			myreader.ContextData = Words;
			myreader.DatasTraitment += new SQLReader.DataTraitmentEventHandler(Search_DatasReady);
			myreader.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(Search_TraitmentComplete);
			StringBuilder html = new StringBuilder();
			html.AppendLine("<html>");
			html.AppendLine("<style>");
			GetCSS(html);
			html.AppendLine("</style>");
			html.AppendLine("<body>");
			html.AppendLine("<ul>");
			// The shading flag starts false, so the first row is a plain <li> and the second gets
			// class t.
			myreader.ContextReturnData = new object[]{ html, _maxAnswer, false };

			myreader.BeginExecute(FindForm());
		}

		private void vTextBox1_PressTabKey(object sender, MelnoBex.VTextBox.EventArgTab e)
		{
			// Searching only when the text changed avoids rerunning the same query on repeated Tab
			// presses.
			if (_LastSearch != vTextBox1.Text)
			{
				DoSearch(vTextBox1.Text);
				_LastSearch = vTextBox1.Text;
			}
		}

		private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			// Setting DocumentText loads about:blank, which must proceed. Any other navigation is
			// a click on a result, which is cancelled and reported with the URL's path.
			if (e.Url.ToString() != "about:blank")
			{
				e.Cancel = true;
				if (WantToSeeNo != null)
					WantToSeeNo(this, e.Url.AbsolutePath);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.vTextBox1 = new MelnoBex.VTextBox();
			this.vExplainations1 = new MelnoBex.Templates.VExplainations();
			this.vLabel1 = new MelnoBex.VLabel();
			this.webBrowser1 = new MelnoBex.VWebBrowser();
			this.panel1 = new MelnoBex.VPanel();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// vTextBox1
			// 
			this.vTextBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.vTextBox1.ForceColor = false;
			this.vTextBox1.Location = new System.Drawing.Point(67, 48);
			this.vTextBox1.Name = "vTextBox1";
			this.vTextBox1.Size = new System.Drawing.Size(450, 20);
			this.vTextBox1.TabIndex = 2;
			this.vTextBox1.PressTabKey += new System.EventHandler<MelnoBex.VTextBox.EventArgTab>(this.vTextBox1_PressTabKey);
			// 
			// vExplainations1
			// 
			this.vExplainations1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
			this.vExplainations1.ColorFix = true;
			this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
			this.vExplainations1.Image = null;
			this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vExplainations1.Location = new System.Drawing.Point(0, 0);
			this.vExplainations1.Name = "vExplainations1";
			this.vExplainations1.Size = new System.Drawing.Size(517, 45);
			this.vExplainations1.TabIndex = 0;
			this.vExplainations1.Text = "Entrez votre recherche ci-dessous, tous les mots clés entrés figureront dans les réponses, les groupes de mots clés indissociables sont indiqués avec des guillemets.";
			this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// vLabel1
			// 
			this.vLabel1.AutoSize = true;
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(3, 51);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(58, 13);
			this.vLabel1.TabIndex = 1;
			this.vLabel1.Text = "&Mots clés :";
			// 
			// webBrowser1
			// 
			this.webBrowser1.AllowWebBrowserDrop = false;
			this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
			this.webBrowser1.Location = new System.Drawing.Point(0, 0);
			this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowser1.Name = "webBrowser1";
			this.webBrowser1.Size = new System.Drawing.Size(513, 166);
			this.webBrowser1.TabIndex = 0;
			this.webBrowser1.WebBrowserShortcutsEnabled = false;
			this.webBrowser1.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser1_Navigating);
			// 
			// panel1
			// 
			this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.webBrowser1);
			this.panel1.Location = new System.Drawing.Point(0, 74);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(517, 170);
			this.panel1.TabIndex = 3;
			// 
			// SqlSearcher
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.vLabel1);
			this.Controls.Add(this.vExplainations1);
			this.Controls.Add(this.vTextBox1);
			this.Name = "SqlSearcher";
			this.Size = new System.Drawing.Size(517, 244);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
