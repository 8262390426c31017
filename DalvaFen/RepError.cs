/*
 * RepError holds an exception chain in a form that SerializableXml<RepError> can write as XML,
 * marking database errors and the database type. The constructor fills the root from the first
 * DbException found along InnerException, or from the exception itself, then links one RepError
 * per exception of the whole chain, starting again from the outer exception, through InnerError.
 * GetFormated writes the root as translated lines and recurses into InnerError with two more
 * spaces of indentation at each level.
 */
using System;
using System.Data.Common;
using TemplateObjet;
using System.Text;

namespace DalvaFen
{
	/// <summary>
	/// Erreur serialisable en XML
	/// </summary>
	public class RepError : SerializableXml<RepError>
	{
		public bool BaseError = false;

		/// <summary>
		/// Computed from BaseTypeError each time it is read.
		/// </summary>
		public string BaseStringError { get { return EnumDescription.ReturnDescription(BaseTypeError); } }
		public StringSQL.SqlCommonError BaseTypeError = StringSQL.SqlCommonError.NotSpecified;

		public string BaseTypeRawError = "";

		public string BaseStringRawError = "";
		public string CallStack = "";

		public RepError InnerError = null;

		public StringSQL.SqlSGBDM TypeSGBDM = StringSQL.SqlSGBDM.PostgreSQL;
		public RepError() {}

		/// <summary>
		/// The root entry repeats one link of the chain: an outer exception wrapping a DbException
		/// gives a root from the DbException, followed by InnerError entries for the outer
		/// exception and then the DbException.
		/// </summary>
		public RepError(Exception e)
		{
			// première DbException
			Exception cur = e;
			while(cur != null) 
			{
				if(cur is System.Data.Common.DbException) break;
				cur = cur.InnerException;
			}
			if(cur == null) cur = e;
			FillErrorWithException(this, cur);
			RepError prop = this;
			cur = e;
			while(cur != null) 
			{
				prop.InnerError = new RepError();
				prop = prop.InnerError;
				FillErrorWithException(prop, cur);
				cur = cur.InnerException;
			}
		}

		/// <summary>
		/// The non-database branch leaves TypeSGBDM at its field initializer value.
		/// </summary>
		private static void FillErrorWithException(RepError RepError, Exception e)
		{
			if(e is DbException) 
			{
				RepError.BaseError = true;
				RepError.BaseTypeError = StringSQL.GetSqlCommonError((DbException)e, out RepError.BaseTypeRawError);
                RepError.BaseStringRawError = e.Message;
				RepError.CallStack = e.StackTrace;
				RepError.TypeSGBDM = StringSQL.GetSqlSGBDMFromDbException((DbException) e);
			}
			else
			{
				RepError.BaseError = false;
				RepError.BaseTypeError = StringSQL.SqlCommonError.NotSpecified;
				RepError.BaseTypeRawError = "";
				RepError.BaseStringRawError = e.Message;
				RepError.CallStack = e.StackTrace;
			}
		}

		public string GetFormated(string StartOfEachLine)
		{
			StringBuilder Ret = new StringBuilder();
			Ret.Append(StartOfEachLine);
			Ret.Append(LoadResources.LoadPack.Translate("Type d'erreur : "));
			if (BaseError)
			{
				Ret.AppendLine(LoadResources.LoadPack.Translate("Erreur de base de données"));	
				Ret.Append(StartOfEachLine);
				Ret.AppendLine(LoadResources.LoadPack.StringFormat("Erreur SQL : {0}",this.BaseTypeRawError));
				Ret.Append(StartOfEachLine);
				Ret.AppendLine(LoadResources.LoadPack.StringFormat("Erreur SQL identifiée : {0}",this.BaseTypeError.ToString()));
				Ret.Append(StartOfEachLine);
				Ret.AppendLine(LoadResources.LoadPack.StringFormat("Sur SGBD de type : {0}", EnumDescription.ReturnDescription(TypeSGBDM)));
				Ret.Append(StartOfEachLine);
				Ret.AppendLine(LoadResources.LoadPack.StringFormat("Libellé complet : {0}",this.BaseStringRawError));
			}
			else
			{
				Ret.AppendLine(LoadResources.LoadPack.Translate("Erreur standard"));
				Ret.Append(StartOfEachLine);
				Ret.AppendLine(LoadResources.LoadPack.StringFormat("Libellé : {0}",this.BaseStringRawError));
			}
			// Continuation lines of the call stack are indented by the prefix plus one space per
			// character of the translated label, so a two-space prefix and a 14-character label
			// give 16 spaces.
			string spaces=StartOfEachLine;
			string TransCallStack=LoadResources.LoadPack.Translate("Pile d'appel : ");
			for (int i=0;i<TransCallStack.Length;i++) spaces=spaces+' ';
			Ret.Append(StartOfEachLine);
			Ret.Append(TransCallStack);
			// StackTrace is null for an exception that was never thrown, hence the "" fallback.
			Ret.AppendLine((CallStack ?? "").Replace("\n","\n" + spaces));
			if (InnerError!=null)
			{
				Ret.Append(StartOfEachLine);
				Ret.AppendLine(LoadResources.LoadPack.Translate("Générée depuis : "));
				Ret.AppendLine(InnerError.GetFormated(StartOfEachLine + "  "));
			}
			return Ret.ToString();
		}
	}
}
