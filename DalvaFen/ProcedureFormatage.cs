using System;
using System.Data;
using System.Text;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using LoadResources;
using System.Globalization;
using NetworkLayer;

namespace DalvaFen
{
	/// <summary>
	/// Procédures de formatage des champs pour l'affichage.
	/// </summary>
	public class ProcedureFormatage
	{
		/// <summary>
		/// Dernier nombre du compteur
		/// </summary>
		public enum CptCode : int
		{
			MaxCpt = 999999
		}

		#region Inutile !
		/// <summary>
		/// Same shape as the P* formatters, which take the row values as a params array.
		/// </summary>
		public delegate string PTransform(IParamsValues UserParams, object[] Reader);
		/// <summary>
		/// Copies nb consecutive columns starting at index into a new array; for example index 2
		/// and nb 3 give columns 2, 3 and 4 at positions 0 to 2, so the reader needs at least index
		/// + nb columns.
		/// </summary>
		public static object [] ExtractObjects(IDataReader dr,int index,int nb) 
		{
			object[] ret = new object[nb];
			int i = 0;
			for(int j = index; j < index + nb; j++)
				ret[i++] = dr.GetValue(j);
			return ret;
		}
		#endregion
		
		#region Divers types Base
		/// <summary>
		/// Shared by PPrix and PPrixVide; each call overwrites its currency symbol and decimal
		/// digits before formatting.
		/// </summary>
		static NumberFormatInfo _Num = null;
		/// <summary>
		/// Reader[0] is the postal code and Reader[1] the town; the final Trim drops the trailing
		/// space left when the town is missing, so "75001" alone stays "75001".
		/// </summary>
		public static string PCodePostal(IParamsValues UserParam, params object[] Reader)
		{
			string ret = "";
			if( Reader[0] != null && !(Reader[0] is DBNull ))
				ret = ((string)Reader[0]).Trim()+" ";
			if( Reader[1] != null && !(Reader[1] is DBNull ) && (string)Reader[1] != "")
				ret += FormatString.Style((string)Reader[1]);
			return ret.Trim();
		}

		/// <summary>
		/// Each decimal digit is swapped for the element of MotAchatCode at that digit's index and
		/// any other character, such as a separator, is kept; "12,5" becomes MotAchatCode[1] +
		/// MotAchatCode[2] + "," + MotAchatCode[5].
		/// </summary>
		public static string PrixAchatCode(IParamsValues UserParam, string Prix)
		{
			string Ret = "";
			foreach(char Car in Prix)
			{
				int Num = -1;
				switch(Car)
				{
					case '0' : Num = 0; break;
					case '1' : Num = 1; break;
					case '2' : Num = 2; break;
					case '3' : Num = 3; break;
					case '4' : Num = 4; break;
					case '5' : Num = 5; break;
					case '6' : Num = 6; break;
					case '7' : Num = 7; break;
					case '8' : Num = 8; break;
					case '9' : Num = 9; break;
				}
				if( Num >= 0 )
					Ret += UserParam.Comportement.MotAchatCode[Num];
				else
					Ret += Car;
			}
			return Ret;			
		}

		/// <summary>
		/// Splits one packed number into the part kept by ConstId.Masque and the part shifted right
		/// by ConstId.DecalageDroit; if these gave 3 and 42 the result would be "3-000042". Empty
		/// or zero input returns "".
		/// </summary>
		public static string PCode(IParamsValues UserParam, params object[] Reader)
		{
			if( Reader[0].ToString() == "" ) return "";
			long lib = Convert.ToInt64(Reader[0]);
			if(lib == 0) return "";
			string Ret = "";
			try
			{
				Ret = string.Format("{0}-{1:000000}",lib & (long)ConstId.Masque,lib >> (int)ConstId.DecalageDroit);
			}
			catch
			{
			}
			return Ret;
		}
		public static string PModele(IParamsValues UserParam, params object[] Reader)
		{
			return FormatModele(UserParam, Reader);
		}
		/// <summary>
		/// Ignores the user's setting and always shows code and model label.
		/// </summary>
		public static string PModeleOnly(IParamsValues UserParam, params object[] Reader)
		{
			return FormatModele(Formats.TypeModele.ModeleLibModele, Reader);
		}
		/// <summary>
		/// Matches the seven columns of ChampModele, read by FormatModele as 0 code, 1 model label,
		/// 2 criterion-model label, 3 to 6 the four criterion labels.
		/// </summary>
		public static int NbSqlField_Modele = 7;

		/// <summary>
		/// Without alias_critmod the five criterion columns become literal nulls, so the count
		/// stays at seven and the crit aliases are ignored; ("m","cm",null,null,null,null) gives
		/// "m.code_modele, m.libelle, cm.libelle, null, null, null, null".
		/// </summary>
		public static string ChampModele(string alias_modele, string alias_critmod, string alias_crit1, string alias_crit2, string alias_crit3, string alias_crit4)
		{ 
			string Ret = alias_modele.Trim()+".code_modele";
			Ret += ", "+alias_modele.Trim()+".libelle";
			if(alias_critmod != null)
			{
				Ret += ", "+alias_critmod.Trim()+".libelle";
				if(alias_crit1 != null)
					Ret += ", "+alias_crit1.Trim()+".libelle";
				else
					Ret += ", null";
				if(alias_crit2 != null)
					Ret += ", "+alias_crit2.Trim()+".libelle";
				else
					Ret += ", null";
				if(alias_crit3 != null)
					Ret += ", "+alias_crit3.Trim()+".libelle";
				else
					Ret += ", null";
				if(alias_crit4 != null)
					Ret += ", "+alias_crit4.Trim()+".libelle";
				else
					Ret += ", null";
			}
			else
				Ret += ",null, null, null, null, null";
			return Ret;
		}

		public static string FormatModele(IParamsValues UserParam, params object[] Champ)
		{
			return FormatModele((Formats.TypeModele) UserParam.Comportement.TypeModele, false, Champ);
		}
		
		public static string FormatModele(Formats.TypeModele type, params object[] Champ)
		{
			return FormatModele(type,false,Champ);
		}

		/// <summary>
		/// Flag bits of type pick the parts, added in this order: uppercased code, model label,
		/// criteria 3 to 6, then the criterion-model label from column 2 last. When no part is
		/// added Ret stays null and "-" is returned.
		/// </summary>
		public static string FormatModele(Formats.TypeModele type, bool SupportNewLine, params object[] Champ)
		{
			StringBuilder Ret = null;
			if( Champ[0] != null && !(Champ[0] is DBNull ) && (type & Formats.TypeModele.Modele) != 0 )
			{
				Ret = FormatString.SansChaineVide(Ret, ((string)Champ[0]).ToUpper() );
			}
			if( Champ[1] != null && !(Champ[1] is DBNull ) && (type & Formats.TypeModele.LibModele) != 0)
			{
				Ret = TemplateObjet.API.FormatString.SansChaineVide(Ret, (string)Champ[1] );
			}
			if( (type & Formats.TypeModele.Critere) != 0)
			{
				// A line break goes before the criteria only when SupportNewLine is set and text
				// already exists; both shorter overloads pass false.
				if(Ret != null && Ret.Length != 0 && SupportNewLine) Ret.AppendLine();
				if(Champ[3] != null && !(Champ[3] is DBNull))
					Ret = TemplateObjet.API.FormatString.SansChaineVide(Ret, (string)Champ[3]);
				if(Champ[4] != null && !(Champ[4] is DBNull))
					Ret = TemplateObjet.API.FormatString.SansChaineVide(Ret, (string)Champ[4]);
				if(Champ[5] != null && !(Champ[5] is DBNull))
					Ret = TemplateObjet.API.FormatString.SansChaineVide(Ret, (string)Champ[5]);
				if(Champ[6] != null && !(Champ[6] is DBNull))
					Ret = TemplateObjet.API.FormatString.SansChaineVide(Ret, (string)Champ[6]);
			}
			if( (type & Formats.TypeModele.LibCritere) != 0 && (Champ[2] != null && !(Champ[2] is DBNull) ))
			{
				Ret = TemplateObjet.API.FormatString.SansChaineVide(Ret, (string)Champ[2] );
			}
			if( Ret == null ) return "-";
			return Ret.ToString(); 
		}

		/// <summary>
		/// Lowercases and trims the label, then replaces the "{0}" placeholder with "monnaie
		/// secondaire" before styling.
		/// </summary>
		public static string PLibReglement(IParamsValues UserParam, params object[] Reader)
		{
			if( Reader[0] is DBNull ) Reader[0] = "";
			string Ret = ((string)Reader[0]).ToLower().Trim();
			return FormatString.Style( Ret.Replace("{0}","monnaie secondaire") );
		}

		/// <summary>
		/// For example, with CodeFournisseur set, "ACME SARL" is styled from "ACME" only.
		/// </summary>
		public static string PMarque(IParamsValues UserParam, params object[] Reader)
		{
			if(UserParam.Comportement.CodeFournisseur)
			{
				string s = (string)Reader[0];
				//ne garde que la partie avant le premier blanc
				string[] Str = s.Split(' ');
				return FormatString.StylePrenom(Str[0]);
			}
			else
				return FormatString.StylePrenom((string)Reader[0]);
		}

		/// <summary>
		/// Reader[0] is read with ToString so a numeric code works; Reader[1] to Reader[3] follow
		/// ChampSqlMagasin's order of nom, ville and t_nomsociete.
		/// </summary>
		public static string PMagasin(IParamsValues UserParam, params object[] Reader)
		{
			for(int i = 1; i < 4; i++)
				if( Reader[i] is DBNull )
					Reader[i] = "";
			return ProcedureFormatage.NomMagasin(UserParam, Reader[0].ToString(), ((string)Reader[1]).Trim(), ((string)Reader[2]).Trim(), ((string)Reader[3]).Trim() );
		}

		public static int NbSqlField_Magasin = 4;
		/// <summary>
		/// Only alias[0] is used.
		/// </summary>
		public static string ChampSqlMagasin(params string[] alias)
		{
			return alias[0].Trim()+".code_magasin, "+alias[0].Trim()+".nom,"+alias[0].Trim()+".ville,"+alias[0].Trim()+".t_nomsociete";
		}		

		/// <summary>
		/// COALESCE turns NULL names into '' so PMembre's string casts get strings; name comes
		/// before first name, matching Reader[0] and Reader[1].
		/// </summary>
		public static string ChampSqlMembre(params string[] alias)
		{
			return "COALESCE("+alias[0].Trim()+".nom,''), COALESCE("+alias[0].Trim()+".prenom, '')";
		}

		/// <summary>
		/// Champ holds code, name, town, company in that order; CodeMag_NomMag_VilleMag with "12",
		/// "dupont", "lyon" gives "12 " + Style("dupont") + " " + StylePrenom("lyon"). An unlisted
		/// setting returns "".
		/// </summary>
		public static string NomMagasin(IParamsValues UserParam, params string[] Champ)
		{
			string Ret = "";
			switch((Formats.TypeMagasin) UserParam.Comportement.TypeMagasin)
			{
				case Formats.TypeMagasin.CodeMag_NomMag : 
					Ret = Champ[0] + " " + FormatString.Style( Champ[1]);
					break;
				case Formats.TypeMagasin.CodeMag_NomMag_VilleMag : 
					Ret = Champ[0] + " " + FormatString.Style(Champ[1]) + " " + FormatString.StylePrenom(Champ[2]);
					break;
				case Formats.TypeMagasin.CodeMag_NomSoc_VilleMag : 
					Ret = Champ[0] + " " + FormatString.Style(Champ[3]) + " " + FormatString.StylePrenom(Champ[2]);
					break;
				case Formats.TypeMagasin.NomSoc_VilleMag : 
					Ret = FormatString.Style(Champ[3]) + " " + FormatString.StylePrenom(Champ[2]);
					break;
				case Formats.TypeMagasin.NomMag_VilleMag : 
					Ret = FormatString.Style(Champ[1]) + " " + FormatString.StylePrenom(Champ[2]);
					break;
				case Formats.TypeMagasin.CodeMag : 
					Ret = Champ[0];
					break;
				case Formats.TypeMagasin.CodeMagVille : 
					Ret = Champ[0] + " " + FormatString.StylePrenom(Champ[2]);  
					break;
			}
			return Ret;
		}

		/// <summary>
		/// Nom_Prenom puts the uppercased name first, as "MARTIN" + " " + styled "paul"; any other
		/// setting puts the styled first name first.
		/// </summary>
		public static string PMembre(IParamsValues UserParam, params object[] Reader)
		{
			string nom = "";
			Formats.TypeMembre type = (Formats.TypeMembre) UserParam.Comportement.TypeMembre;
			if(type==Formats.TypeMembre.Nom_Prenom)
			{
				nom = FormatString.StylePrenom((string)Reader[1]);
				nom = ((string)Reader[0]).Trim().ToUpper()+" "+nom.Trim();
			}
			else
			{
				nom = FormatString.StylePrenom((string)Reader[1]);
				nom = nom.Trim()+" "+((string)Reader[0]).Trim().ToUpper();
			}
			return nom;
		}

		public static string POpTra(IParamsValues UserParam, params object[] Reader)
		{
			try 
			{
				// Only the low byte is the operation; PTypeTra reads bits 8 to 15 of the same kind
				// of value, so 0x0203 gives operation 3 and type 2. Only the text before the first
				// '=' of the description is kept.
				OpTra lib = (OpTra)(Convert.ToInt32(Reader[0]) & 255);
				string[] tmpStr = TemplateObjet.EnumDescription.ReturnDescription (lib).Split('=');
				return tmpStr[0].Trim();
			}
			catch 
			{
			}
			return "";
		}

		public static string PPays(IParamsValues UserParam, params object[] Reader)
		{
			for(int i = 0; i < 2; i++)
				if( Reader[i] is DBNull )
					Reader[i] = "";
			// The second value is optional and, when present, follows after ", "; "FRANCE" with ""
			// gives Style("france").
			string p		 = ((string)Reader[0]).ToLower().Trim();
			string libetat = ((string)Reader[1]).ToLower().Trim();
			if (libetat.Length != 0)
				return FormatString.Style(p)+", "+FormatString.Style(libetat);
			return	FormatString.Style(p);
		}

		public static string PPrix(IParamsValues UserParam, params object[] Reader)
		{
			if( _Num == null )
				_Num = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
			// A missing currency returns "" before the amount is looked at, and a zero amount
			// returns "" too.
			if( Reader[1] == null || Reader[1] == DBNull.Value)
				return "";
			_Num.CurrencySymbol = FormatString.Style((string)Reader[1]).Trim();
			// The "c" format then uses the culture's currency pattern with TailleDecimal digits,
			// so 12.5 with TailleDecimal 2 shows as 12.50 plus the styled symbol.
			_Num.CurrencyDecimalDigits = UserParam.Comportement.TailleDecimal;
			if( Reader[0] != null && Reader[0] != DBNull.Value && Convert.ToDecimal(Reader[0]) != 0 )
				return string.Format(_Num,"{0:c}",Reader[0]);
			return "";
		}

		public static string PPrixVide(IParamsValues UserParam, params object[] Reader)
		{
			// PPrixVide checks the amount first; a DBNull currency gives an empty symbol.
			if( Reader[0] != null && Reader[0] != DBNull.Value && Convert.ToDecimal(Reader[0]) != 0 )
			{
				if( _Num == null )
					_Num = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
				_Num.CurrencySymbol = Reader[1] is DBNull ? "" : FormatString.Style((string)Reader[1]).Trim();
				_Num.CurrencyDecimalDigits = UserParam.Comportement.TailleDecimal;
				return string.Format(_Num,"{0:c}",Reader[0]);
			}
			return "";
		}

		public static string PReglement(IParamsValues UserParam, params object[] Reader)
		{
			for(int i = 0; i < 2; i++)
				if( Reader[i] is DBNull )
					Reader[i] = "";
			// Like PPays, but the "{0}" placeholder is replaced only in the second part.
			string p		 = ((string)Reader[0]).ToLower().Trim();
			string libetat = ((string)Reader[1]).ToLower().Trim();
			if (libetat.Length != 0)
				return FormatString.Style(p)+", "+FormatString.Style(libetat.Replace("{0}","monnaie secondaire"));
			return	FormatString.Style(p);
		}

		public static string PSexe(IParamsValues UserParam, params object[] Reader)
		{
			try 
			{
				Sexe lib;
				// Accepts either the enum value itself or its integer code.
				if(Reader[0] is Sexe)
					lib = (Sexe)Reader[0];
				else
					lib = (Sexe)Convert.ToInt32(Reader[0]);
				string[] tmpStr = TemplateObjet.EnumDescription.ReturnDescription (lib).Split('=');
				return tmpStr[0].Trim();
			}
			catch 
			{
			}
			return "";
		}

		/// <summary>
		/// Matches the two columns of ChampSqlSousFamille.
		/// </summary>
		public static int NbSqlField_RFS = 2;

		public static string ChampSqlSousFamille(string alias_rfs)
		{
			return alias_rfs.Trim()+".code_rfs, "+alias_rfs.Trim()+".libelle";
		}

		public static string PSousFamille(IParamsValues UserParam, params object[] Reader)
		{
			// The code prefix is added even to the translated default label; code "A1" with no
			// label gives "A1 " followed by the default text.
			string  st = LoadPack.Translate("Sous-famille par défaut");
			if( Reader[1] != null && !(Reader[1] is DBNull ) && (string)Reader[1] != "")
				st = FormatString.Style((string)Reader[1]);			
			if( Reader[0] != null && !(Reader[0] is DBNull ))
				st = ((string)Reader[0]).ToUpper().Trim()+" "+st.Trim();			
			return st.Trim();
		}

		public static string PRayon(IParamsValues UserParam, params object[] Reader)
		{
			// Unlike PSousFamille, the code is shown only when a label exists; otherwise the
			// default label is returned alone.
			string  st = LoadPack.Translate("Rayon par défaut");
			if( Reader[1] != null && !(Reader[1] is DBNull ) && (string)Reader[1] != "")
				st = ((string)Reader[0]).ToUpper()+" "+FormatString.Style((string)Reader[1]);			
			return st.Trim();
		}

		public static string PFamille(IParamsValues UserParam, params object[] Reader)
		{
			string  st = LoadPack.Translate("Famille par défaut");
			if( Reader[1] != null && !(Reader[1] is DBNull ) && (string)Reader[1] != "")
				st = ((string)Reader[0]).ToUpper()+" "+FormatString.Style((string)Reader[1]);			
			return st.Trim();
		}

		public static string PTelephone(IParamsValues UserParam, params object[] Reader)
		{
			string Ret = "";
			// DBNull becomes "" so DisplayNumber gets a string.
			if( Reader[0] is DBNull ) Reader[0] = "";
			Ret = DisplayNumber(UserParam, (string)Reader[0]);
			return Ret;
		}

		/// <summary>
		/// With a leading '+', the four characters after it are written inside the bracket; for
		/// example "+33612345678" starts as "(+3361) ". Without '+', only the first character is
		/// kept before grouping.
		/// </summary>
		public static string DisplayNumber(IParamsValues UserParam, string number)
		{
			string Ret = "";
			int i = 0;
			if( number.StartsWith("+"))
			{
				i++;
				Ret += "(+";
				if( number.Length > i ) Ret += number[i];
				i++;
				if( number.Length > i ) Ret += number[i];
				i++;
				if( number.Length > i ) Ret += number[i];
				i++;
				if( number.Length > i ) Ret += number[i];
				Ret += ") ";
			}
			else
			{
				if( number.Length > i ) Ret += number[i];
			}
			// Skips the character already written, leaving i at 5 after the '+' prefix or at 1
			// otherwise; any other TypePhone value returns just this prefix.
			i++;
			switch((Formats.TypePhone) UserParam.Comportement.TypePhone)
			{
				// A space follows every third digit: "+33612345678" continues from "2345678" as
				// "234 567 8", and a length that is a multiple of three leaves a trailing space.
				case Formats.TypePhone.International:
					for(int j = i; j < number.Length; j++)
					{
						Ret += number[j];
						if((j - i) % 3 == 2) Ret += ' ';
					}
					break;
				// A space follows the 1st, 3rd, 5th digit of the rest: "0612345678" gives "06 12
				// 34 56 78 " with a trailing space.
				case Formats.TypePhone.Francais:
					for(int j = i; j < number.Length; j++)
					{
						Ret += number[j];
						if((j - i + 1) % 2 == 1) Ret += ' ';
					}
					break;
			}
			return Ret;
		}

		public static string PTypeCde(IParamsValues UserParam, params object[] Reader)
		{
			try 
			{
				TypeCde lib;
				if(Reader[0] is TypeCde)
					lib = (TypeCde)Reader[0];
				else
					lib = (TypeCde)Convert.ToInt32(Reader[0]);
				string[] tmpStr = TemplateObjet.EnumDescription.ReturnDescription (lib).Split('=');
				return tmpStr[0].Trim();
			}
			catch 
			{
			}
			return "";
		}

		public static string PTypeRec(IParamsValues UserParam, params object[] Reader)
		{
			try 
			{
				TypeMvt lib;
				if(Reader[0] is TypeMvt)
					lib = (TypeMvt)Reader[0];
				else
					lib = (TypeMvt)Convert.ToInt32(Reader[0]);
				string[] tmpStr = TemplateObjet.EnumDescription.ReturnDescription (lib).Split('=');
				return tmpStr[0].Trim();
			}
			catch 
			{
			}
			return "";
		}

		public static string PTypeTra(IParamsValues UserParam, params object[] Reader)
		{
			try 
			{
				TypeTra lib = (TypeTra) ((Convert.ToInt32(Reader[0]) >> 8) & 255);
				string[] tmpStr = TemplateObjet.EnumDescription.ReturnDescription (lib).Split('=');
				return tmpStr[0].Trim();
			}
			catch 
			{
			}
			return "";
		}

		public static string PVendeur(IParamsValues UserParam, params object[] Reader)
		{
			for(int i = 1; i < 3; i++)
				if( Reader[i] is DBNull )
					Reader[i] = "";
			return ProcedureFormatage.NomVendeur(UserParam, Reader[0].ToString(), ((string)Reader[1]).Trim(), ((string)Reader[2]).Trim() );
		}

		/// <summary>
		/// Column order code, name, first name matches Reader[0] to Reader[2] in PVendeur and Champ
		/// in NomVendeur.
		/// </summary>
		public static  string ChampSqlVendeur(string alias)
		{
			return alias.Trim()+".code_vendeur,"+alias.Trim()+".nom,"+alias.Trim()+".prenom";
		}

		/// <summary>
		/// The final Trim removes edge spaces left by empty parts; an unlisted setting returns "".
		/// </summary>
		public static string NomVendeur(IParamsValues UserParam, params string[] Champ)
		{
			string Ret = "";
			switch((Formats.TypeVendeur) UserParam.Comportement.TypeVendeur)
			{
				case Formats.TypeVendeur.Code : 
					Ret = Champ[0];
					break;
				case Formats.TypeVendeur.Code_Nom : 
					Ret = Champ[0] + " " + FormatString.Style( Champ[1]);
					break;
				case Formats.TypeVendeur.Code_Nom_Prenom : 
					Ret = Champ[0] + " " + FormatString.Style(Champ[1]) + " " + FormatString.StylePrenom(Champ[2]);
					break;
				case Formats.TypeVendeur.Code_Prenom : 
					Ret = Champ[0] + " " + FormatString.StylePrenom(Champ[2]);  
					break;
				case Formats.TypeVendeur.Code_Prenom_Nom : 
					Ret = Champ[0] + " " + FormatString.StylePrenom(Champ[2]) + " " + FormatString.Style(Champ[1]); 
					break;
				case Formats.TypeVendeur.Nom : 
					Ret = FormatString.Style( Champ[1]);
					break;
				case Formats.TypeVendeur.Nom_Prenom : 
					Ret = FormatString.Style(Champ[1]) + " " + FormatString.StylePrenom(Champ[2]);
					break;
				case Formats.TypeVendeur.Prenom : 
					Ret = FormatString.StylePrenom(Champ[2]);  
					break;
				case Formats.TypeVendeur.Prenom_Nom : 
					Ret = FormatString.StylePrenom(Champ[2]) + " " + FormatString.Style(Champ[1]); 
					break;
			}
			return Ret.Trim();
		}

		/// <summary>
		/// Only the second value is used.
		/// </summary>
		public static string PTaille(IParamsValues UserParam, params object[] Reader)
		{
			return ((string)Reader[1]).ToUpper();
		}

		public static string PJourSemaine(IParamsValues UserParam, params object[] Reader)
		{
			switch ((Formats.TypeJourSemaine) UserParam.Comportement.AffJourSemaine)
			{
				case Formats.TypeJourSemaine.UltraCourt :
					// Keeps only the first letter of the abbreviated day name in the current
					// culture; an unlisted setting gives "?".
					return ((DateTime)Reader[0]).ToString("ddd",LoadPack.CurrentCulture).Substring(0,1).ToUpper();
				case Formats.TypeJourSemaine.Court :
					return FormatString.Style(((DateTime)Reader[0]).ToString("ddd",LoadPack.CurrentCulture));
				case Formats.TypeJourSemaine.Long :
					return FormatString.Style(((DateTime)Reader[0]).ToString("dddd",LoadPack.CurrentCulture));
				default :
					return "?";
			}
		}

		public static string PNomTarification(IParamsValues UserParam, params object[] Reader)
		{
			// Maps the six tariff letters to the user's labels; any other value returns "".
			switch((Tarification)Reader[0])
			{
				case Tarification.A : return UserParam.Comportement.TarificationA;
				case Tarification.B : return UserParam.Comportement.TarificationB;
				case Tarification.C : return UserParam.Comportement.TarificationC;
				case Tarification.D : return UserParam.Comportement.TarificationD;
				case Tarification.E : return UserParam.Comportement.TarificationE;
				case Tarification.F : return UserParam.Comportement.TarificationF;
			}
			return "";
		}

		public static string PEnum(IParamsValues UserParam, params object[] Reader)
		{
			return EnumDescription.ReturnDescription(Reader[0]);
		}

		public class CEnum<T>
		{
			/// <summary>
			/// Casts to T before looking up the description, unlike the untyped PEnum above.
			/// </summary>
			public static string PEnum(IParamsValues UserParam, params object[] Reader)
			{
				return EnumDescription.ReturnDescription((T)Reader[0]);
			}
		}

		#endregion
	}
}
