/*
 * Turns a trigger value, given as a TypeDeclencheur or anything Convert.ToInt32 accepts, into the
 * trimmed description text before any '='; any failure, such as an empty Reader, yields an empty
 * string.
 */
using System;
using System.Data.SqlClient;
using RepGestionSQL;
using VReport.ReportDatas;
using TemplateObjet.ParamsControl;

namespace piu_Gueltes
{
	public static class ProcedureFormatageGueltes
	{
		public static string PTypeDeclencheurGuelte(IParamsValues UserParam, params object[] Reader)
		{
			try
			{
				TypeDeclencheur td;

				if (Reader[0] is TypeDeclencheur)
					td = (TypeDeclencheur)Reader[0];
				else
					td = (TypeDeclencheur)Convert.ToInt32(Reader[0]);

				string[] ds = TemplateObjet.EnumDescription.ReturnDescription(td).Split(new char[]{'='});
				return ds[0].Trim();
			}
			catch
			{
				return "";
			}
		}
	}
}
