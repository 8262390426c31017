/*
 * Element computed from a formula over other SQL elements, written as braced UIDs with an optional
 * aggregate mode, as in {{uid}/Sum}. LinkWithContext resolves these references against an
 * EMElementLibrary. It builds PrimaryData, one component per distinct element and mode, and
 * ExecutableFormula, where each reference becomes an indexed array access. Tables and SqlFields
 * are the unions of the components' values, so they stay empty until linking. Only Formula and
 * FormulaHandleNull are carried through XML; the linked state has to be rebuilt after loading.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Schema;
using LoadResources;
using logger;
using DalvaFen;
using RepGestionSQL;
using RepGestionBase;
using System.Text.RegularExpressions;
using TemplateObjet;
using VReport.Constantes;

namespace ManagedReports.Elements
{
    [Serializable]
    [XmlInclude(typeof(LocalizableString))]
	public class EMOperationElement : EMElement, IEMExportable
	{
        /// <summary>
        /// Rebuilt by LinkWithContext; XmlSerializer does not write private fields.
        /// </summary>
        [NonSerialized]
		private EMOperationComposante[] _Datas = new EMOperationComposante[0];
        [NonSerialized]
		private string _ExecutableFormula = "";

		public string ExecutableFormula { get { return _ExecutableFormula; } }

		public string Formula = "";
		public bool FormulaHandleNull = false;

		public EMOperationComposante[] PrimaryData { get { return _Datas; } }
		
		public override string[] Tables
		{
			get
			{
				List<string> Values = new List<string>();
				// Duplicates are kept: two components on the same table list it twice.
				foreach (EMOperationComposante Opc in _Datas)
					Values.AddRange(Opc.SqlElement.Tables);
				return Values.ToArray();
			}
		}
		
		public override EMSQLField[] SqlFields
		{
			get
			{
				List<EMSQLField> Rets = new List<EMSQLField>();
				foreach (EMOperationComposante Opc in _Datas)
					Rets.AddRange(Opc.SqlElement.SqlFields);
				return Rets.ToArray();
			}
		}
		
		public override int GetBaseType()
		{
            return 1;
		}

		private string _ConvertNumber(int index, EMSQLElement element)
		{
            string IndexStr = index.ToString();
            // Example: index 2 of a Quantity element gives "Convert.ToDecimal(entier[2])"; types
            // not listed fall to "nombre[2]".
            switch (element.Type)
            {
                case ElementFieldType.Texte:
                case ElementFieldType.Reference:
                case ElementFieldType.Image:
                    return "texte["+IndexStr+"]";
                case ElementFieldType.Quantity:
                case ElementFieldType.Enum:
                    return "Convert.ToDecimal(entier["+IndexStr+"])";
                default:
                    return "nombre["+IndexStr+"]";
            }
		}
		
		public void LinkWithContext(EMElementLibrary elementsCollection)
		{
			Dictionary<string, int> TmpDico = new Dictionary<string, int>();
			List<EMOperationComposante> tempComposants = new List<EMOperationComposante>();
			
			// Line breaks are removed because "." in the anchored patterns does not match them.
			string Siz = Formula.Replace("\n", "").Replace("\r", "");
			// The greedy leading (.*) makes each pass match the last reference in the text;
			// Enum.Parse throws on an unknown mode name.
			Regex regex_rolling1 = new Regex(@"^(.*)\{\{(?<uid>[a-fA-F0-9-]+)\}\/(?<mode>[a-zA-Z0-9]+)\}(.*)$");
			MatchCollection mc;
			string NumberToken, UID;
			VReportAgregatMode Mode;
			while ((mc = regex_rolling1.Matches(Siz)).Count > 0)
			{
				// An unresolved reference is replaced by "?", which removes it so the loop still
				// ends.
				NumberToken = "?";
				UID = "{" + mc[0].Groups["uid"].Value + "}";
				Mode = (VReportAgregatMode)Enum.Parse(typeof(VReportAgregatMode), mc[0].Groups["mode"].Value);
				EMElement DetectedElement = elementsCollection[UID];
				if (null != DetectedElement && DetectedElement is EMSQLElement)
				{
					EMSQLElement SqlEl = (EMSQLElement)DetectedElement;
					var Component = new EMOperationComposante(SqlEl, Mode);
					int Index;
					// Components are keyed by "{uid/Mode}", so one element under two modes gets
					// two indexes.
					if (!TmpDico.ContainsKey(Component.UID))
					{
						Index = tempComposants.Count;
						TmpDico.Add(Component.UID, Index);
						tempComposants.Add(Component);
					}
					else
						Index = TmpDico[Component.UID];
					NumberToken = _ConvertNumber(Index, SqlEl);
				}
				// Replacing every occurrence shrinks the text each pass; e.g. "{{u}/Sum}*2" with u
				// a Quantity element becomes "Convert.ToDecimal(entier[0])*2".
				Siz = Siz.Replace("{" + UID + "/" + Mode.ToString() + "}", NumberToken);
			}
			// Runs after the aggregated pass, because this pattern would also match the inner
			// {uid} of {{uid}/Mode}; bare references get the default Sum mode.
			regex_rolling1 = new Regex(@"^(.*)\{(?<uid>[a-fA-F0-9-]+)\}(.*)$");
			while ((mc = regex_rolling1.Matches(Siz)).Count > 0)
			{
				NumberToken = "?";
				UID = "{" + mc[0].Groups["uid"].Value + "}";
				EMElement DetectedElement = elementsCollection[UID];
				if (null != DetectedElement && DetectedElement is EMSQLElement)
				{
					EMSQLElement SqlEl = (EMSQLElement)DetectedElement;
					var Component = new EMOperationComposante(SqlEl);
					int Index;
					if (!TmpDico.ContainsKey(Component.UID))
					{
						Index = tempComposants.Count;
						TmpDico.Add(Component.UID, Index);
						tempComposants.Add(Component);
					}
					else
						Index = TmpDico[Component.UID];
					NumberToken = _ConvertNumber(Index, SqlEl);
				}
				Siz = Siz.Replace(UID, NumberToken);
			}
			_Datas = tempComposants.ToArray();
			_ExecutableFormula = Siz;
		}

		public string GetHumanReadableFormule()
		{
			// Aggregated references are replaced first, since each component code equals the whole
			// "{{uid}/Mode}" text; the bare UID pass then handles the remaining references.
			string Ret = Formula;
			foreach (EMOperationComposante Composant in _Datas)
				Ret = Ret.Replace(Composant.UID, Composant.ToString());
			foreach (EMOperationComposante Composant in _Datas)
				Ret = Ret.Replace(Composant.SqlElement.UID, Composant.ToString());
			return Ret;
		}

		public override string ToString()
		{
			return Formula;
		}

		public static EMOperationElement FromXml(string Xml)
		{
			var Sr = new StringReader(Xml);
			try
			{
				var xs = new XmlSerializer(typeof(EMOperationElement));
				return xs.Deserialize(Sr) as EMOperationElement;
			}
			finally
			{
				Sr.Close();
			}
		}

		public IEMExportable ImportFromXml(string Xml)
		{
			// Delegates to this class's own parser.
			return FromXml(Xml);
		}
	}
}
