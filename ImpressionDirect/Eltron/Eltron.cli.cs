/*
 * Prints customer loyalty cards for a set of card numbers. _Print builds one SQL query and runs it
 * through SQLDirectReader, whose callback readart_DatasTraitment turns the rows into InfoClient
 * records and hands them back through ContextReturnData. The records then go to one of two places.
 * When the user parameter selects CarteFidelite, they go there. Otherwise they are sent as EPL
 * label commands over the inherited port, laid out by _Type1 or _Type2 according to
 * OptionIDirect.EltronTypeCli.
 */
using EditionsSpec.RawPrinting;
using static ImpressionDirect.ParamIDirect;
using LienSGBDM;
using LoadResources;
using logger;
using Port;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using TemplateObjet;
using TemplateObjet.API;

namespace ImpressionDirect.Eltron
{
	public class EltronCli : CodePos, IEditPort
	{
		public EltronCli()
		{
			this.AttentAfficheur = false;
		}

		public void Print(ProgressTraitment Traitment, params object[] donnees)
		{
			this._Print(Traitment, (OptionClients)donnees[0]);
		}

		/// <summary>
		/// One card to print. The empty-string defaults keep the Trim and ToUpper calls in the
		/// layouts working when no member row was joined.
		/// </summary>
		private class InfoClient
		{
			public string Ident = "";

			public string Nom = "";

			public string Prenom = "";

			public string CodeBarres = "";

			public DateTime DateValidite = DateTime.MinValue;

			public int Qte = 1;

			public string NomMagasin = "";
		}

		private void _Print(ProgressTraitment Traitment, OptionClients OptionClients)
		{
			StringBuilder ss = new StringBuilder();
			// COALESCE replaces a missing code with the fallback value, so MIN returns that value
			// only when the card has no code at all. When a card has several codes, the smallest
			// one is printed.
			ss.Append("SELECT MIN(COALESCE(co.code, '9999999999999')), m.ident, m.nom, m.prenom, ma.nom, c.date_validite ");
			ss.Append("FROM carte AS c ");
			ss.Append("LEFT JOIN codecarte AS cc ON(c.no_carte = cc.no_carte) ");
			ss.Append("LEFT JOIN code AS co ON(co.no_code = cc.no_code) ");
			ss.Append("LEFT JOIN membre AS m ON(c.no_membre = m.no_membre) ");
			ss.Append("LEFT JOIN familleclient AS f ON(f.no_familleclient = m.no_familleclient) ");
			ss.Append("LEFT JOIN magasin AS ma ON(f.no_magasin = ma.no_magasin) ");
			ss.Append("LEFT JOIN adresses AS ad ON(ad.no_adresses = f.no_adresses) ");
			// IN_No_Carte is inserted as text, so it must already be a comma-separated list of
			// card numbers.
			ss.AppendFormat("WHERE c.no_carte IN({0}) ", OptionClients.IN_No_Carte);
			ss.Append("GROUP BY m.ident, m.nom, m.prenom, ma.nom, c.date_validite ");
			if (OptionClients.TrieCodePostal)
			{
				// The postal code is wrapped in MIN because the address columns are not in the
				// GROUP BY.
				ss.Append("order BY MIN(ad.code_postal), m.nom, m.prenom ");
			}
			else
			{
				ss.Append("order BY m.nom, m.prenom ");
			}
			SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, ss.ToString());
			// The handler must be attached before Execute, because it fills ContextReturnData,
			// which is cast back to the list just below.
			reader.DatasTraitment += readart_DatasTraitment;
			reader.Execute(Traitment);
			List<EltronCli.InfoClient> infos = (List<EltronCli.InfoClient>)reader.ContextReturnData;
			// With this parameter set, cards go to CarteFidelite and the port is never checked or
			// opened. Each customer is repeated Qte times, so a Qte of 3 with two customers gives
			// six entries, and a Qte of 0 gives none.
			if (Parametre.CurrentUser.Params.GetBool("cf-peeble-use-printer"))
			{
				CarteFidelite carteFidelite = new CarteFidelite(Parametre.CurrentUser.Params);
				List<CarteFidelite.Data> arrays = new List<CarteFidelite.Data>();
				foreach (EltronCli.InfoClient info in infos)
				{
					EltronCli.InfoClient infoClient = info;
					for (int i = 0; i < OptionClients.Qte; i++)
					{
						arrays.Add(new CarteFidelite.Data(infoClient.Ident, infoClient.Nom, infoClient.Prenom, infoClient.CodeBarres, infoClient.DateValidite));
					}
				}
				carteFidelite.SetData(arrays.ToArray());
				carteFidelite.Print();
				return;
			}
			if (!this.IsPort())
			{
				object[] translate = new object[] { LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible") };
				throw new UEG_Exception(0x900002D, translate);
			}
			this.Open();
			try
			{
				// Each customer is sent once with P set to Qte. The loop then checks for
				// cancellation and pauses EltronDelayCli once per copy, so a Qte of 2 gives two
				// checks and two pauses after that label.
				foreach (EltronCli.InfoClient info in infos)
				{
					EltronCli.InfoClient infoClient = info;
					infoClient.Qte = OptionClients.Qte;
					this._PrintInfoClient(infoClient);
					for (int i = 0; i < OptionClients.Qte; i++)
					{
						Traitment.CancelCheck();
						Thread.Sleep(OptionIDirect.EltronDelayCli);
					}
				}
			}
			finally
			{
				this.Close();
			}
		}

		private void readart_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			List<EltronCli.InfoClient> infos = new List<EltronCli.InfoClient>();
			while (SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				EltronCli.InfoClient ic = new EltronCli.InfoClient()
				{
					CodeBarres = SqlDataResult.DataReader.GetString(0)
				};
				// Skips cards whose MIN came from the COALESCE fallback, meaning no code row was
				// joined.
				if (ic.CodeBarres == "9999999999999")
				{
					continue;
				}
				// A NULL in column 1 means no member was joined, so the three name fields keep
				// their empty defaults.
				if (!SqlDataResult.DataReader.IsDBNull(1))
				{
					ic.Ident = SqlDataResult.DataReader.GetString(1);
					ic.Nom = SqlDataResult.DataReader.GetString(2);
					ic.Prenom = SqlDataResult.DataReader.GetString(3);
				}
				if (!SqlDataResult.DataReader.IsDBNull(4))
				{
					ic.NomMagasin = SqlDataResult.DataReader.GetString(4);
				}
				if (!SqlDataResult.DataReader.IsDBNull(5))
				{
					ic.DateValidite = SqlDataResult.DataReader.GetDateTime(5);
				}
				infos.Add(ic);
			}
			Reader.ContextReturnData = infos;
		}

		private void _PrintInfoClient(EltronCli.InfoClient InfoClient)
		{
			// Any value other than 1 or 2 writes nothing for this customer, although _Print still
			// pauses for each copy.
			switch (OptionIDirect.EltronTypeCli)
			{
				case 1:
				{
					this._Type1(InfoClient);
					break;
				}
				case 2:
				{
					this._Type2(InfoClient);
					break;
				}
			}
		}

		/// <summary>
		/// Writes the store name, the ident followed by the upper-cased surname, and the first
		/// name, each cut to 20 characters, then a barcode. Every position is an offset from
		/// EltronXCli and EltronYCli.
		/// </summary>
		private void _Type1(EltronCli.InfoClient InfoClient)
		{
			this.Write("N\nD15\n");
			this.Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", OptionIDirect.EltronXCli + 337, OptionIDirect.EltronYCli + 160, FormatString.Max(FormatString.StylePrenom(InfoClient.NomMagasin), 20)));
			this.Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", OptionIDirect.EltronXCli + 337, OptionIDirect.EltronYCli + 135, FormatString.Max(string.Concat(FormatString.Style(InfoClient.Ident.Trim()), " ", InfoClient.Nom.Trim().ToUpper()), 20)));
			this.Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", OptionIDirect.EltronXCli + 337, OptionIDirect.EltronYCli + 110, FormatString.Max(FormatString.StylePrenom(InfoClient.Prenom), 20)));
			// The code is left-padded with zeros to 13 characters, so "42" becomes
			// "0000000000042". A longer code is sent unchanged.
			this.Write(string.Format("B{0},{1},2,E30,2,1,70,B,\"{2}\"\n", OptionIDirect.EltronXCli + 290, OptionIDirect.EltronYCli + 80, InfoClient.CodeBarres.PadLeft(13, '0')));
			this.Write(string.Format("P{0}\n", InfoClient.Qte));
		}

		/// <summary>
		/// Same layout as _Type1 but without the store name line. The two text lines and the
		/// barcode sit at other offsets, and the barcode is taller.
		/// </summary>
		private void _Type2(EltronCli.InfoClient InfoClient)
		{
			this.Write("N\nD15\n");
			this.Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", OptionIDirect.EltronXCli + 337, OptionIDirect.EltronYCli + 155, FormatString.Max(string.Concat(FormatString.Style(InfoClient.Ident.Trim()), " ", InfoClient.Nom.Trim().ToUpper()), 20)));
			this.Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", OptionIDirect.EltronXCli + 337, OptionIDirect.EltronYCli + 130, FormatString.Max(FormatString.StylePrenom(InfoClient.Prenom), 20)));
			this.Write(string.Format("B{0},{1},2,E30,2,1,80,B,\"{2}\"\n", OptionIDirect.EltronXCli + 290, OptionIDirect.EltronYCli + 100, InfoClient.CodeBarres.PadLeft(13, '0')));
			this.Write(string.Format("P{0}\n", InfoClient.Qte));
		}
	}
}
