using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Data;
using System.Data.Common;
using Npgsql;
using NpgsqlTypes;
using System.IO;
using System.Globalization;

namespace DalvaFen {
	/// <summary>
	/// Ensembles de fonctions permettant la gestion des chaînes de caractères stockées en SQL<br />
	/// Cet ensemble est spécifiquement fait pour les bases PostgreSQL.
	/// </summary>
	public class StringSQL {
		/// <summary>
		/// Un tableau de chaînes épuisant la liste des fonctions agrégées locales
		/// </summary>
		public static string[] SQLAggregatFunc = {
			"AVG",
			"COUNT",
			"MAX",
			"MIN",
			"STDDEV",
			"SUM",
			"VARIANCE"
		};

		/// <summary>
		/// Le schema de base de données
		/// </summary>
		/// <param name="Connector">Objet connecteur de base de données</param>
		/// <returns>Tableau des schemas de base de données</returns>
		public static DataTable GetSchema(IDbConnection Connector) {
			// Any provider that derives from DbConnection is accepted here, so the metadata table
			// comes from that provider's own implementation and is not limited to PostgreSQL.
			if (Connector is DbConnection)
				return ((DbConnection)Connector).GetSchema();
			throw new Exception(LoadResources.LoadPack.Translate("Base de données non supportée (GetSchema)"));
		}

		/// <summary>
		/// Retourne un tableau de schéma d'une requête donnée
		/// </summary>
		/// <param name="Connector">Connexion vers la base de données</param>
		/// <param name="Property">Nom d'une propriété à renvoyer</param>
		/// <returns>Résultat de la propriété demandée</returns>
		public static DataTable GetSchema(IDbConnection Connector, string Property) {
			if (Connector is DbConnection)
				return ((DbConnection)Connector).GetSchema(Property);
			throw new Exception(LoadResources.LoadPack.Translate("Base de données non supportée (GetSchema)"));
		}

		/// <summary>
		/// The Description text is the display label. Only PostgreSQL8 can be produced by
		/// CreateConnection; the other members come only from GetConnectionType.
		/// </summary>
		public enum BaseType {
			[Description("PostgreSQL")] PostgreSQL8,
			[Description("Oracle")] Oracle9,
			[Description("MySQL")] MySQL5,
			[Description("Microsoft SQL Server")] MSSqlServer,
			[Description("Inconnue")] Unknown
		}

		/// <summary>
		/// The protocol is trimmed and lower-cased before matching, so " PgSQL " maps to
		/// PostgreSQL8. Any unlisted protocol gives Unknown instead of throwing.
		/// </summary>
		public static BaseType GetConnectionType(NetworkLayer.Utilitaires.VNWURL Url) {
			switch (Url.Protocol.ToLower().Trim()) {
				case "postgresql":
				case "pgsql":
				case "pgsql-uni":
				case "npgsql":
				case "npgsql-uni":
					return BaseType.PostgreSQL8;
				case "oracle":
					return BaseType.Oracle9;
				case "mssql":
					return BaseType.MSSqlServer;
				case "mysql":
					return BaseType.MySQL5;
			}
			return BaseType.Unknown;
		}

		/// <summary>
		/// The URL path becomes the database name without change. The port is added only when it is
		/// positive, so a port of zero or less leaves the driver default.
		/// </summary>
		public static IDbConnection CreateConnection(NetworkLayer.Utilitaires.VNWURL Url) {
			string ConnectionString =
				String.Format("User Id={0};Password={1};Host={2};Database={3};",
					Url.User, Url.Password, Url.Host, Url.Path
				)
			;
			// With port 5433 the string ends in "Database=x;Port=5433;". Without a port it stops
			// after the Database entry.
			if (Url.Port > 0)
				ConnectionString +=
					String.Format("Port={0};", Url.Port)
				;
			IDbConnection Result = null;
			// This switch accepts only the PostgreSQL aliases, so a URL that GetConnectionType
			// reports as Oracle, MySQL or SQL Server still throws here.
			switch (Url.Protocol.ToLower().Trim()) {
				case "postgresql":
				case "pgsql":
				case "pgsql-uni":
				case "npgsql":
				case "npgsql-uni":
					Result = new NpgsqlConnection();
					// Pooling is off, so every open makes a new server session. Commands get a
					// 120-second timeout.
					ConnectionString +=
						"Pooling=false;;CommandTimeout=120;";
					break;
				default:
					throw new ArgumentException(
						LoadResources.LoadPack.StringFormat("Le protocole de base de données «{0}» est inconnu !", Url.Protocol)
					);
			}
			// The connection is returned unopened, and the caller owns and disposes it.
			Result.ConnectionString = ConnectionString;
			return Result;
		}

		public enum SqlSGBDM {
			PostgreSQL
		}

		/// <summary>
		/// This needs a Npgsql exception; every other DbException type throws
		/// NotImplementedException.
		/// </summary>
		public static SqlSGBDM GetSqlSGBDMFromDbException(DbException Exception) {
			if (Exception is NpgsqlException)
				return SqlSGBDM.PostgreSQL;
			throw new NotImplementedException(
				LoadResources.LoadPack.Translate("Le type de bases de données n'est pas géré par cette version de la fonction StringSQL.GetSqlSGBDMFromDbException(DbException) !")
			);
		}

		/// <summary>
		/// Members are matched from PostgreSQL SQLSTATE codes in GetSqlCommonError(SqlSGBDM,
		/// string). The Description holds the message shown to users, and members without one have
		/// no message.
		/// </summary>
		public enum SqlCommonError {
			// http://www.postgresql.org/docs/current/static/errcodes-appendix.html
			// PostgreSQL
			[Description("Erreur SQL non répertoriée !")]
			NotSpecified,
			InvalidTextRepresentation,
			RestrictViolation,
			[Description("Un champ n'a pas été renseigné !")]
			NotNullViolation,
			[Description("La clé étrangère n'a pas pu être trouvée !")]
			ForeignKeyViolation,
			[Description("Cet élément existe déjà dans la base de données. Si l'élément n'est pas dans votre liste, il doit certainement être filtré par vos paramètres de sélection ou en quarantaine.")]
			UniqueViolation,
			CheckViolation,
			[Description("La table spécifiée n'existe pas !")]
			UndefinedTable,
			[Description("La colonne spécifiée n'existe pas !")]
			UndefinedColumn,
			[Description("Annulation par l'utilisateur")]
			UserCancel,
			[Description("La relation existe déjà")]
			RelationAlreadyExist
		}

		/// <summary>
		/// Only the connection type is checked, so the code string is mapped as PostgreSQL whatever
		/// produced it.
		/// </summary>
		public static SqlCommonError GetSqlCommonError(IDbConnection SqlConnection, string Errcode) {
			if (SqlConnection is NpgsqlConnection)
				return GetSqlCommonError(SqlSGBDM.PostgreSQL, Errcode);
			throw new NotImplementedException(
				LoadResources.LoadPack.Translate("Le type de bases de données n'est pas géré par cette version de la fonction StringSQL.GetCommonError(DbException, string) !")
			);
		}

		public static SqlCommonError GetSqlCommonError(DbException SqlException) {
			string Errcode = "";
			return GetSqlCommonError(SqlException, out Errcode);
		}

		/// <summary>
		/// The raw SQLSTATE is returned in ErrCode so callers can log or inspect codes that map to
		/// NotSpecified.
		/// </summary>
		public static SqlCommonError GetSqlCommonError(DbException SqlException, out string ErrCode) {
			if (SqlException is NpgsqlException) {
				ErrCode = (SqlException as PostgresException)?.SqlState;
				return GetSqlCommonError(SqlSGBDM.PostgreSQL, ErrCode);
			} else {
				throw new NotImplementedException(
					LoadResources.LoadPack.Translate("Le type de bases de données n'est pas géré par cette version de la fonction StringSQL.GetCommonError(DbException, string) !")
				);
			}
		}

		/// <summary>
		/// A null code gives NotSpecified. Codes are upper-cased first, so "42p01" matches like
		/// "42P01". Any unlisted code also gives NotSpecified.
		/// </summary>
		public static SqlCommonError GetSqlCommonError(SqlSGBDM TypeSGBDM, string Errcode) {
			if (Errcode == null)
				return SqlCommonError.NotSpecified;
			switch (TypeSGBDM) {
				case SqlSGBDM.PostgreSQL:
					// SQLSTATE codes are five characters and contain letters, so they are compared
					// as strings, never as numbers.
					switch (Errcode.ToUpper()) {
						case "22P02": return SqlCommonError.InvalidTextRepresentation;
						case "23001": return SqlCommonError.RestrictViolation;
						case "23502": return SqlCommonError.NotNullViolation;
						case "23503": return SqlCommonError.ForeignKeyViolation;
						case "23505": return SqlCommonError.UniqueViolation;
						case "23514": return SqlCommonError.CheckViolation;
						case "42P01": return SqlCommonError.UndefinedTable;
						case "42P07": return SqlCommonError.RelationAlreadyExist;
						case "42703": return SqlCommonError.UndefinedColumn;
						case "57014": return SqlCommonError.UserCancel;
					}
					return SqlCommonError.NotSpecified;
			}
			throw new NotImplementedException(
				LoadResources.LoadPack.Translate("Le type de bases de données n'est pas géré par cette version de la fonction StringSQL.GetCommonError(SqlSGBDM, string) !")
			);
		}

		/// <summary>
		/// Permet de doubler les guillemets pour éviter les injections SQL
		/// </summary>
		/// <param name="donnee">Chaîne à deboubler</param>
		/// <returns>Chaîne après représentation SQL</returns>
		public static string AddSlash(string donnee) {
			// This doubles single quotes so the value can sit inside a quoted SQL literal; for
			// example O'Brien becomes O''Brien. Other characters are left as they are, and a null
			// input throws.
			return donnee.Replace("'", "''");
		}

		/// <summary>
		/// Permet d'encoder les guillemets pour éviter les injections SQL
		/// </summary>
		/// <param name="donnee">Chaîne à encoder</param>
		/// <returns>Chaîne après encodage des guillemets en &amp;~/:60</returns>
		public static string EncodeSlash(string donnee) {
			// This is reversed only by DecoSlash. Text that already contains the marker sequence
			// decodes to a quote as well.
			return donnee.Replace("'", "&~/:60");
		}

		/// <summary>
		/// Compte le nombre de virgule de 1er analytique
		/// </summary>
		public static int AnalytiqueVirgule(string AnalyseString) {
			// Commas are counted only outside parentheses. For "a, f(b, c), d" the result is 2,
			// and a stray ')' can make the depth negative, which stops later commas from counting.
			int Virgule = 0;
			int Analytique = 0;

			for (int i = 0; i < AnalyseString.Length; i++) {
				if (AnalyseString[i] == '(') Analytique++;
				if (AnalyseString[i] == ')') Analytique--;
				if (AnalyseString[i] == ',')
					if (Analytique == 0) Virgule++;
			}

			return Virgule;
		}

		/// <summary>
		/// Permet de décoder les CODES de guillemets dans une ChaineSQL
		/// </summary>
		/// <param name="donnee">Chaîne à décoder</param>
		/// <returns>Chaîne décoder de &amp;~/:60</returns>
		public static string DecoSlash(string donnee) {
			return donnee.Replace("&~/:60", "'");
		}

		/// <summary>
		/// Formate une date pour une utilisation correcte dans une requête SQL
		/// </summary>
		/// <param name="date">Date à formater</param>
		/// <returns>Chaîne représentative de la date</returns>
		public static string FormatSQLDate(DateTime date) {
			// The initial value is overwritten at once. The result is an ISO date without quotes,
			// for example 2009-03-07.
			string result = Null;

			result = string.Format("{0:0000}-{1:00}-{2:00}",
				date.Year,
				date.Month,
				date.Day
			);

			return result;
		}

		/// <summary>
		/// Formate une date pour une utilisation correcte dans une requête SQL
		/// </summary>
		/// <param name="date">Date à formater</param>
		/// <returns>Chaîne représentative de la date</returns>
		public static string FormatSQLTime(DateTime date) {
			// The result uses a 24-hour clock with seconds and no fraction, for example 14:05:09.
			string result = Null;

			result = string.Format("{0:00}:{1:00}:{2:00}",
				date.Hour,
				date.Minute,
				date.Second
			);

			return result;
		}

		/// <summary>
		/// Formate un temps (TimeSpan) pour une utilisation correcte dans une requête SQL
		/// </summary>
		/// <param name="Time">Temps à formater</param>
		/// <returns>Chaîne représentative de la date</returns>
		public static string FormatSQLTime(System.TimeSpan Time) {
			// DateTime is immutable, so the new value returned by Add is kept. Starting from
			// midnight, the output is the span passed in shown as a time of day.
			DateTime date = DateTime.Today;
			date = date.Add(Time);
			string result = Null;

			result = string.Format("{0:00}:{1:00}:{2:00}",
				date.Hour,
				date.Minute,
				date.Second
			);

			return result;
		}

		/// <summary>
		/// Formate une date et son temps pour une utilisation correcte dans une requête SQL
		/// </summary>
		/// <param name="date">Date à formater</param>
		/// <returns>Chaîne représentative de la date</returns>
		public static string FormatSQLDateTime(DateTime date) {
			string result = Null;

			// The result is "yyyy-MM-dd HH:mm:ss" with no zone, for example 2009-03-07 14:05:09.
			result = FormatSQLDate(date) + " " + FormatSQLTime(date);

			return result;
		}

		/// <summary>
		/// Formate une date et son temps UTC pour une utilisation correcte dans une requête SQL
		/// </summary>
		/// <param name="date">Date à formater</param>
		/// <returns>Chaîne représentative de la date</returns>
		public static string FormatSQLUDateTime(DateTime date) {
			// A Local or Unspecified date is converted to UTC before formatting; a date already
			// marked Utc is left unchanged.
			return FormatSQLDateTime(date.ToUniversalTime());
		}

		/// <summary>
		/// This builds a PostgreSQL array literal from each element's ToString. For example {1, 2,
		/// 3}, and an empty array gives {}.
		/// </summary>
		public static string FormatSQLNumericArray(Array Tableau) {
			System.Text.StringBuilder StrBld = new System.Text.StringBuilder();
			StrBld.Append("{");
			foreach (var Element in Tableau) {
				// A length above 1 means at least one element is already written, so the separator
				// goes only between elements.
				if (StrBld.Length > 1)
					StrBld.Append(", ");
				StrBld.Append(Element.ToString());
			}
			StrBld.Append("}");
			return StrBld.ToString();
		}

		/// <summary>
		/// Interprete une chaîne convertie avec FormatSQLDateTime en vraie date
		/// </summary>
		public static DateTime FromSQLDateTime(string SqlResult) {
			// An empty string gives DateTime.MinValue. A null string reaches Convert.ToDateTime,
			// and parsing follows the current culture.
			if (SqlResult != "")
				return Convert.ToDateTime(SqlResult);
			return new DateTime();
		}

		/// <summary>
		/// Interprete une chaîne convertie avec FormatSQLUDateTime en vraie date
		/// </summary>
		public static DateTime FromSQLUDateTime(string SqlResult) {
			return FromSQLDateTime(SqlResult).ToLocalTime();
		}

		/// <summary>
		/// Convertis une date au format UNIX Timestamp.
		/// Ce format represente le nombre de seconde depuis le 01/01/1970 à minuit en temps <b>universel</b>
		/// </summary>
		/// <param name="date_time_convert">La date a convertir en format Timestamp</param> 
		/// <returns>le resultat de la conversion</returns>
		public static long ToTimeStamp(DateTime date_time_convert) {
			// Despite its name, this is the Unix epoch. Its Kind is Unspecified, so the
			// subtraction treats it as UTC; for example 1970-01-02 00:00 UTC gives 86400.
			DateTime DemiJourLocalTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			return (long)(date_time_convert.ToUniversalTime() - DemiJourLocalTime).TotalSeconds;
		}

		/// <summary>
		/// Convertis un UNIX TimeStamp en Date
		/// </summary>
		/// <param name="timeStamp">le Timestamp de l'heure</param>
		/// <returns>La date au format DateTime</returns>
		public static DateTime FromTimeStamp(long timeStamp) {
			DateTime DemiJourLocalTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			DemiJourLocalTime = DemiJourLocalTime.AddSeconds(timeStamp);
			// The epoch plus the seconds has Kind Unspecified, and ToLocalTime treats it as UTC.
			return DemiJourLocalTime.ToLocalTime();
		}

		/// <summary>
		/// Formate une valeur double pour utilisation SQL
		/// </summary>
		public static string FormatSQLDouble(double nombre) {
			// The en-GB culture uses '.' as decimal mark, so 3.5 gives "3.5" whatever the user
			// culture is. The variable name does not match this culture.
			IFormatProvider FrFR = new System.Globalization.CultureInfo("en-GB", true);
			return nombre.ToString(FrFR);
		}

		public static double SQLToDouble(string NombreSQL) {
			IFormatProvider FrFR = new System.Globalization.CultureInfo("en-GB", true);
			// This must parse with the same culture that FormatSQLDouble writes with, or values
			// would round-trip wrongly.
			return Convert.ToDouble(NombreSQL, FrFR);
		}

		/// <summary>
		/// Formate une valeur décimale pour utilisation SQL
		/// </summary>
		public static string FormatSQLDecimal(decimal nombre) {
			IFormatProvider FrFR = new System.Globalization.CultureInfo("en-GB", true);
			return nombre.ToString(FrFR);
		}

		public static decimal SQLToDecimal(string NombreSQL) {
			IFormatProvider FrFR = new System.Globalization.CultureInfo("en-GB", true);
			return Convert.ToDecimal(NombreSQL, FrFR);
		}

		/// <summary>
		/// Convertis et redimensionne une image Encodé en SQL en une image lisible par C#
		/// </summary>
		/// <param name="SQLEncoding">l'image encodé</param>
		public static Image ImgFromSQL(string SQLEncoding) {
			// Null or empty input gives null. Any other string must be valid Base64 holding an
			// image, or this throws.
			if (SQLEncoding == "" || SQLEncoding == null) return null;
			using (MemoryStream MemImage = new MemoryStream(Convert.FromBase64String(SQLEncoding))) {
				using (Image ImgEntree = Image.FromStream(MemImage)) {
					// The image is copied into a new Bitmap because GDI+ needs the source stream
					// alive for an image loaded from a stream; the copy outlives the MemoryStream
					// being disposed. The copy keeps the source DPI, when it has one (Mono's GDI+
					// refuses a resolution of 0).
					Bitmap Nouvelle = new Bitmap(ImgEntree.Width, ImgEntree.Height);
					if (ImgEntree.HorizontalResolution > 0 && ImgEntree.VerticalResolution > 0)
						Nouvelle.SetResolution(ImgEntree.HorizontalResolution, ImgEntree.VerticalResolution);
					using (System.Drawing.Graphics Grph = System.Drawing.Graphics.FromImage(Nouvelle)) {
						Grph.DrawImageUnscaled(ImgEntree, new System.Drawing.Point(0, 0));
					}
					return Nouvelle;
				}
			}
		}

		public static string FormatNoInterne(string No_Interne) {
			string ST_NoInterne = No_Interne;
			if (ST_NoInterne == "") return "";
			long LO_NoInterne = Convert.ToInt64(ST_NoInterne);
			// The id packs the low 14 bits (mask 16383) and a counter shifted left by 14. For
			// example 49157 = 3 × 16384 + 5 gives "5-000003".
			return string.Format("{0}-{1:000000}", LO_NoInterne & (long)ConstId.Masque, LO_NoInterne >> (int)ConstId.DecalageDroit);
		}

		/// <summary>
		/// Convertis une image en chaine prête pour l'envoie SQL
		/// </summary>
		/// <param name="ImgToEncode">L'image à convertir</param>
		public static string ImgToSQL(Image ImgToEncode) {
			if (ImgToEncode == null) return "";
			System.Drawing.Imaging.ImageFormat format;
			// GIF, PNG and icon images keep their format so transparency survives. Every other
			// format, bitmaps included, is re-encoded as JPEG.
			if (
				ImgToEncode.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.Gif.Guid
				|| ImgToEncode.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.Png.Guid
				|| ImgToEncode.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.Icon.Guid
			) {
				format = ImgToEncode.RawFormat;
			} else {
				format = System.Drawing.Imaging.ImageFormat.Jpeg;
			}
			return ImgToSQL(ImgToEncode, format);
		}

		/// <summary>
		/// Calcul les dimensions de redimensionnement pour obtenir le ratio maximum dans un cadre donné
		/// </summary>
		/// <param name="ImgSize">Dimensions de l'image à redimensionner</param>
		/// <param name="MaxSize">Dimensions du cadre définissant le ratio minimum</param>
		/// <returns>Dimensions de l'image résultante</returns>
		public static SizeF ImgScale(SizeF ImgSize, SizeF MaxSize) {
			// Ratio is width over height, and a height of 0 makes it infinite or NaN. The fit
			// keeps the ratio and fills at least one side of the frame; for example 400x200 in
			// 100x100 gives 100x50.
			float Ratio = (float)ImgSize.Width / (float)ImgSize.Height;
			float NewWidth;
			float NewHeight;
			if (Ratio > 1) {
				NewWidth = MaxSize.Width;
				NewHeight = NewWidth / Ratio;
				if (NewHeight > MaxSize.Height) {
					NewHeight = MaxSize.Height;
					NewWidth = NewHeight * Ratio;
				}
			} else {
				NewHeight = MaxSize.Height;
				NewWidth = NewHeight * Ratio;
				if (NewWidth > MaxSize.Width) {
					NewWidth = MaxSize.Width;
					NewHeight = NewWidth / Ratio;
				}
			}
			return new SizeF(NewWidth, NewHeight);
		}

		/// <summary>
		/// Calcul les dimensions de redimensionnement pour obtenir le ratio maximum dans un cadre donné
		/// </summary>
		/// <param name="ImgSize">Dimensions de l'image à redimensionner</param>
		/// <param name="MaxSize">Dimensions du cadre définissant le ratio minimum</param>
		/// <returns>Dimensions de l'image résultante</returns>
		public static Size ImgScale(Size ImgSize, Size MaxSize) {
			// This works like the SizeF overload, but the result is rounded to whole pixels, so
			// the ratio can be off by under one pixel.
			float Ratio = ImgSize.Width / (float)ImgSize.Height;
			float NewWidth;
			float NewHeight;
			if (Ratio > 1) {
				NewWidth = MaxSize.Width;
				NewHeight = NewWidth / Ratio;
				if (NewHeight > MaxSize.Height) {
					NewHeight = MaxSize.Height;
					NewWidth = NewHeight * Ratio;
				}
			} else {
				NewHeight = MaxSize.Height;
				NewWidth = NewHeight * Ratio;
				if (NewWidth > MaxSize.Width) {
					NewWidth = MaxSize.Width;
					NewHeight = NewWidth / Ratio;
				}
			}
			return new Size((int)Math.Round(NewWidth), (int)Math.Round(NewHeight));
		}

		/// <summary>
		/// Convertis et redimensionne une image Encodé en SQL en une image lisible par C#
		/// </summary>
		/// <param name="SQLEncoding">l'image encodé</param>
		/// <param name="MaxSize">Dimension max de l'image de sortie,<br />lors du retour de la fonction
		/// la valeur représente les dimensions de l'image renvoyée</param>
		public static Image ImgFromSQL(string SQLEncoding, ref SizeF MaxSize) {
			// The empty try/catch covers a null image from empty input. In that case MaxSize is
			// left unchanged and null is returned.
			Image Tmp = ImgFromSQL(SQLEncoding);
			try {
				MaxSize = ImgScale(Tmp.Size, MaxSize);
			} catch {
			}
			return Tmp;
		}

		/// <summary>
		/// Convertis une image en chaine prête pour l'envoie SQL
		/// </summary>
		/// <param name="ImgToEncode">L'image à convertir</param>
		/// <param name="Format">Le type de sortie JPEG/BMP/PNG</param>
		public static string ImgToSQL(Image ImgToEncode, System.Drawing.Imaging.ImageFormat Format) {
			string SQLEncoding = "";
			MemoryStream MemImage = new MemoryStream();
			try {
				// The stream is closed in finally so it is released even when Save throws. The
				// exception still reaches the caller.
				ImgToEncode.Save(MemImage, Format);
				SQLEncoding = Convert.ToBase64String(MemImage.ToArray());
			} finally {
				MemImage.Close();
			}
			return SQLEncoding;
		}

		/// <summary>
		/// Letters map to digits by the phone keypad layout (ABC is 2, up to WXYZ is 9). Everything
		/// that is not a digit is then dropped, so "(01) 23-45" gives "+012345".
		/// </summary>
		public static string PhoneNumberToSQL(string PhoneNumber) {
			string Result = "";
			for (int i = 0; i < PhoneNumber.Length; i++) {
				char Caractere = PhoneNumber[i];
				switch (Caractere) {
					case 'A':
					case 'B':
					case 'C':
					case 'a':
					case 'b':
					case 'c':
						Caractere = '2';
						break;
					case 'D':
					case 'E':
					case 'F':
					case 'd':
					case 'e':
					case 'f':
						Caractere = '3';
						break;
					case 'G':
					case 'H':
					case 'I':
					case 'g':
					case 'h':
					case 'i':
						Caractere = '4';
						break;
					case 'J':
					case 'K':
					case 'L':
					case 'j':
					case 'k':
					case 'l':
						Caractere = '5';
						break;
					case 'M':
					case 'N':
					case 'O':
					case 'm':
					case 'n':
					case 'o':
						Caractere = '6';
						break;
					case 'P':
					case 'Q':
					case 'R':
					case 'S':
					case 'p':
					case 'q':
					case 'r':
					case 's':
						Caractere = '7';
						break;
					case 'T':
					case 'U':
					case 'V':
					case 't':
					case 'u':
					case 'v':
						Caractere = '8';
						break;
					case 'W':
					case 'X':
					case 'Y':
					case 'Z':
					case 'w':
					case 'x':
					case 'y':
					case 'z':
						Caractere = '9';
						break;
				}
				if (Caractere >= '0' && Caractere <= '9')
					Result += Caractere;
			}
			// One '+' is added if the original text had any of + ( { [ anywhere, not only at the
			// start.
			char[] DefPrefixe = { '+', '(', '{', '[' };
			foreach (char Prefixe in DefPrefixe)
				if (PhoneNumber.IndexOf(Prefixe) > -1) {
					Result = '+' + Result;
					break;
				}

			return Result;
		}

		public static string[] LangSqlFieldTriggers = { "libelle", "description" };

		public static string LangTransformField(CultureInfo Culture, string Field) {
			string Lang = Culture.TwoLetterISOLanguageName;
			// French is the base language, so its columns keep their plain name.
			if (Lang == "fr") return Field;
			// A matching field is returned lower-cased with a suffix, for example "Libelle" in
			// English gives "libelle_en". Fields that do not match keep their original case.
			string Class = Field.ToLower();
			foreach (string trigger in LangSqlFieldTriggers) {
				if (Class == trigger)
					return Class + "_" + Lang;
			}
			if (Class.StartsWith("loc_")) {
				return Class + '_' + Lang;
			}

			return Field;
		}

		/// <summary>
		/// Retourne la chaîne IN ('X', 'Y', 'Z') sans les valeurs NULL
		/// </summary>
		/// <param name="list">Tableau d'un élément</param>
		/// <param name="cote">Entourer les valeurs de guillemets</param>
		/// <param name="parenthesis">Entourer le résultat de parenthèses</param>
		public static string GenerationIN(IEnumerable<object> list, bool cote = false, bool parenthesis = false) {
			// Null values are skipped. With cote set, quotes are added but not escaped.
			StringBuilder sb = new StringBuilder();
			foreach (var value in list) {
				if (value != null) {
					sb.Append(", ");
					if (cote) sb.Append("'");
					sb.Append(value);
					if (cote) sb.Append("'");
				}
			}
			// This drops the leading ", ". An empty or all-null list gives "0", so "IN (0)" stays
			// valid SQL.
			if (sb.Length > 0)
				sb.Remove(0, 2);
			else sb.Append("0");
			if (parenthesis) {
				sb.Insert(0, "(");
				sb.Append(")");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Retourne la chaîne IN ('X', 'Y', 'Z') sans les valeurs NULL
		/// </summary>
		/// <param name="ListNo_Interne">Tableau d'un élément</param>
		public static string GenerationIN(IEnumerable<string> ListNo_Interne) {
			StringBuilder sb = new StringBuilder();
			foreach (string No_Interne in ListNo_Interne) {
				if (!string.IsNullOrEmpty(No_Interne)) {
					sb.Append(", ");
					sb.Append(No_Interne);
				}
			}
			if (sb.Length > 0) {
				sb.Remove(0, 2);
				return sb.ToString();
			}
			return "0";
		}

		/// <summary>
		/// Retourne la chaîne IN ('X', 'Y', 'Z') sans les valeurs NULL et ne contenant pas d'espaces
		/// </summary>
		/// <param name="ListNo_Interne">Tableau d'un élément</param>
		public static string GenerationINSansEspace(IEnumerable<string> ListNo_Interne) {
			StringBuilder sb = new StringBuilder();
			foreach (string No_Interne in ListNo_Interne) {
				if (!string.IsNullOrEmpty(No_Interne)) {
					sb.Append(",");
					sb.Append(No_Interne);
				}
			}
			if (sb.Length > 0) {
				sb.Remove(0, 1);
				return sb.ToString();
			}
			return "0";
		}
		/// <summary>
		/// Retourne la chaîne IN (1, 2, 3)
		/// </summary>
		/// <param name="ListNo_Interne">Tableau d'un élément</param>
		public static string GenerationIN(IEnumerable<int> ListNo_Interne) {
			// Every value is written, and an empty list gives "0" so the IN clause is never empty.
			StringBuilder sb = new StringBuilder();
			foreach (int No_Interne in ListNo_Interne) {
				sb.Append(", ");
				sb.Append(No_Interne.ToString());
			}
			if (sb.Length > 0) {
				sb.Remove(0, 2);
				return sb.ToString();
			}
			return "0";
		}

		/// <summary>
		/// Retourne la chaîne IN ('NoInterne1', 'NoInterne2', 'NoInterne3')
		/// </summary>
		/// <param name="ListNo_Interne">Tableau d'un élément</param>
		public static string GenerationINCote(IEnumerable<string> ListNo_Interne) {
			// Nulls are not skipped here and become ''. An empty list gives the quoted literal
			// '0'.
			StringBuilder sb = new StringBuilder();
			foreach (string No_Interne in ListNo_Interne) {
				sb.Append(", '");
				sb.Append(No_Interne);
				sb.Append("'");
			}
			if (sb.Length > 0) {
				sb.Remove(0, 2);
				return sb.ToString();
			}
			return "'0'";
		}

		/// <summary>
		/// Retourne la chaîne IN (1, 2, 3)
		/// </summary>
		/// <param name="ListNo_Interne">Tableau d'un élément</param>
		public static string GenerationIN(IEnumerable<long> ListNo_Interne) {
			StringBuilder sb = new StringBuilder();
			foreach (long No_Interne in ListNo_Interne) {
				sb.Append(", ");
				sb.Append(No_Interne.ToString());
			}
			if (sb.Length > 0) {
				sb.Remove(0, 2);
				return sb.ToString();
			}
			return "0";
		}

		/// <summary>
		/// Retourne la chaîne IN (1, 2, 3)
		/// </summary>
		/// <param name="ListNo_Interne">Tableau d'un élément</param>
		public static string GenerationIN(IEnumerable<ulong> ListNo_Interne) {
			StringBuilder sb = new StringBuilder();
			foreach (ulong No_Interne in ListNo_Interne) {
				sb.Append(", ");
				sb.Append(No_Interne.ToString());
			}
			if (sb.Length > 0) {
				sb.Remove(0, 2);
				return sb.ToString();
			}
			return "0";
		}

		public static string getHTMLColorCode(Color rgb) {
			// This gives lower-case "#rrggbb"; alpha is dropped.
			return ("#"
				+ String.Format("{0,2:X2}", rgb.R)
				+ String.Format("{0,2:X2}", rgb.G)
				+ String.Format("{0,2:X2}", rgb.B)
			).ToLower();
		}

		public static Color FromHTMLColorCode(string CodeRGB) {
			Color result = Color.Black;
			try {
				// The input needs a leading character such as '#' followed by six hex digits. Any
				// parse or length failure becomes an ArgumentException without a message.
				result = Color.FromArgb(
					Convert.ToInt32(CodeRGB.Substring(1, 2), 16),
					Convert.ToInt32(CodeRGB.Substring(3, 2), 16),
					Convert.ToInt32(CodeRGB.Substring(5, 2), 16)
				);
			} catch {
				throw new ArgumentException();
			}
			return result;
		}

		/// <summary>
		/// The low byte holds optra and the next byte holds typetra, so optra 3 with typetra 2
		/// gives 0x0203. Values of 256 or more spill into the neighbouring bits.
		/// </summary>
		public static int ComputeFlagTra(OpTra optra, DalvaFen.TypeTra typetra) {
			int flag = 0;

			// * Masquage du type d'opération Transaction
			flag = (flag & ~(Convert.ToInt32(0xff)))
				// Positionnement à 1 des bits contenant le type d'opération Transaction
				+ Convert.ToInt32(optra)
			;

			// * Masquage du type de Transaction
			flag = (flag & ~(Convert.ToInt32(0xff00)))
				// Positionnement à 1 des bits contenant le type de Transaction
				+ ((int)typetra << 8)
			;
			return flag;
		}

		/// <summary>
		/// Numbering starts at 0 for Sunday, which matches DayOfWeek. Values outside 0 to 6 give an
		/// empty string.
		/// </summary>
		public static string Jour(int j) {
			switch (j) {
				case 0:
					return LoadResources.LoadPack.Translate("Dimanche");
				case 1:
					return LoadResources.LoadPack.Translate("Lundi");
				case 2:
					return LoadResources.LoadPack.Translate("Mardi");
				case 3:
					return LoadResources.LoadPack.Translate("Mercredi");
				case 4:
					return LoadResources.LoadPack.Translate("Jeudi");
				case 5:
					return LoadResources.LoadPack.Translate("Vendredi");
				case 6:
					return LoadResources.LoadPack.Translate("Samedi");
				default:
					return "";
			}
		}

		/// <summary>
		/// These are marker strings, not SQL keywords; whatever receives them has to substitute
		/// them.
		/// </summary>
		public const string
			Null = "%nil%",
			Now = "%now%";

	}
}
