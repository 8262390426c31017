/*
 * Builds the totals for a daily cash sheet. FeuilleJourneeJourneeData adds up revenue per sale
 * nature, counts of sold, returned and defective items, RFS, markdown, free and discount amounts,
 * and payment totals per payment key. Payments are kept both for the whole day and per debit in
 * FeuilleJourneeDebitData. AddDebitLine reads one SQL row through the data indices set by
 * FeuilleJourneeColumnsDescriber, so the row layout must follow the order in which that describer
 * added its columns. The debit number is read from row position 2 directly.
 */
using System;
using System.Collections.Generic;


using VReport;
using VReport.Configuration;
using VReport.ReportDatas;
using VReport.Formaters;
using VReport.Formaters.PrintableUtils;
using VReport.Constantes;

using PdfSharp.Drawing;

using DalvaFen;
using RepGestionBase;
using RepGestionSQL;

using InfosReaders;

using EditionsSpec.EditionsPhotos;
using EditionsSpec.Historiques;

namespace EditionsSpec.FeuilleJournee
{
	internal class FeuilleJourneeDebitData
	{
		public string NoDebit = "";
		public string ClientNomPrenom = "";
		public string HeureDebit = "";
		public string Libelle = "";
		/// <summary>
		/// Per-payment-key counts and amounts for this debit, filled by AddReglement.
		/// </summary>
		public Dictionary<object, FeuilleJourneeJourneeData.Reglement> Reglements = new Dictionary<object, FeuilleJourneeJourneeData.Reglement>();
	}

	internal class FeuilleJourneeJourneeData
	{
		public class Reglement
		{
			public int Qty = 0;
			public decimal Amount = 0m;
		}

		/// <summary>
		/// A zero amount is ignored, so it neither counts nor creates the debit. Two calls of 10
		/// and 5 for the same payment key give Qty 2 and Amount 15, both for the day and for the
		/// debit. A null key throws from the dictionary.
		/// </summary>
		public void AddReglement(object NoDebit, object NoReglement, decimal Amount)
		{
			if(Amount == 0m)
				return;
			if(!Reglements.ContainsKey(NoReglement))
				Reglements.Add(NoReglement, new Reglement());
			Reglement Reg = Reglements[NoReglement];
			++Reg.Qty;
			Reg.Amount += Amount;
			
			// The debit entry is created on demand with empty text fields.
			if(!Debits.ContainsKey(NoDebit))
				Debits.Add(NoDebit, new FeuilleJourneeDebitData());
			if(!Debits[NoDebit].Reglements.ContainsKey(NoReglement))
				Debits[NoDebit].Reglements.Add(NoReglement, new Reglement());
			Reg = Debits[NoDebit].Reglements[NoReglement];
			++Reg.Qty;
			Reg.Amount += Amount;
		}
		
		public void AddDebitLine(FeuilleJourneeColumnsDescriber ColumnsDescriber, object[] SqlRow)
		{
			decimal PrixVente = 0m;
			decimal Ecart = 0m;
			decimal Remise = 0m;
			int Qte = 0;
			FeuilleJourneeTypeLigne NatureVente = FeuilleJourneeTypeLigne.Normale;
			
			// A DBNull field keeps its default: nature Normale, quantity 0, amounts 0. Each of
			// these describer columns must be non-null, since its DataIndex is read.
			if(!(SqlRow[ColumnsDescriber.NatureVente.DataIndex] is DBNull))
				NatureVente = (FeuilleJourneeTypeLigne)Convert.ToInt32(SqlRow[ColumnsDescriber.NatureVente.DataIndex]);
			if(!(SqlRow[ColumnsDescriber.Qte.DataIndex] is DBNull))
				Qte = Convert.ToInt32(SqlRow[ColumnsDescriber.Qte.DataIndex]);
			if(!(SqlRow[ColumnsDescriber.Ecart.DataIndex] is DBNull))
				Ecart = Convert.ToDecimal(SqlRow[ColumnsDescriber.Ecart.DataIndex]);
			if(!(SqlRow[ColumnsDescriber.RemiseCaisse.DataIndex] is DBNull))
				Remise = Convert.ToDecimal(SqlRow[ColumnsDescriber.RemiseCaisse.DataIndex]);
			if(!(SqlRow[ColumnsDescriber.PrixVente.DataIndex] is DBNull))
				PrixVente = Convert.ToDecimal(SqlRow[ColumnsDescriber.PrixVente.DataIndex]);
			
			// A line with no criterion adds its full sale price to Amount_RFS, whatever its nature
			// and before any discount.
			if(SqlRow[ColumnsDescriber.Critere.DataIndex] == null || SqlRow[ColumnsDescriber.Critere.DataIndex] is DBNull)
			{
				Amount_RFS += PrixVente;
			}
			
			// Discounts are summed for every nature.
			if(Remise != 0m)
			{
				Amount_Remises += Remise;
			}
			
			object NoDebit = null;
			if(!(SqlRow[2] is DBNull))
				NoDebit = SqlRow[2];
			int ArticlesVendus = 0;
			
			// Revenue per nature is price minus discount. A Promotion line with price 50, discount
			// 5, gap 10 and quantity 1 adds 45 to CA_Promotion and 10 to Amount_Promo, and counts
			// 1 sold item. Defectueux subtracts the quantity from both NbDefectueux and NbRetours.
			// Any nature not listed adds nothing here.
			switch(NatureVente)
			{
				case FeuilleJourneeTypeLigne.Normale:
					CA_Normal += PrixVente - Remise;
					ArticlesVendus += Qte;
				break;
				
				case FeuilleJourneeTypeLigne.Defectueux:
					CA_Defectueux += PrixVente - Remise;
					NbDefectueux -= Qte;
					NbRetours -= Qte;
				break;
				
				case FeuilleJourneeTypeLigne.Gratuit:
					Amount_Gratuit += Ecart;
					ArticlesVendus += Qte;
				break;
				
				case FeuilleJourneeTypeLigne.Promotion:
					CA_Promotion += PrixVente - Remise;
					Amount_Promo += Ecart;
					ArticlesVendus += Qte;
				break;
				
				case FeuilleJourneeTypeLigne.Retour:
					CA_Retour += PrixVente - Remise;
					NbRetours -= Qte;
				break;
				
				case FeuilleJourneeTypeLigne.Solde:
					CA_Solde += PrixVente - Remise;
					Amount_Solde += Ecart;
					ArticlesVendus += Qte;
				break;
			}
			
			// Only lines with a nonzero sold count mark their debit, so a debit with only returns
			// or defectives never enters DebitsAvecAchat.
			if(ArticlesVendus != 0)
			{
				NbVendus += ArticlesVendus;
				if(NoDebit != null && !DebitsAvecAchat.ContainsKey(NoDebit))
					DebitsAvecAchat.Add(NoDebit, true);
			}
		}
		
		
		public InfosMagasin Magasin = null;
		public DateTime Date = DateTime.Now;
		public int NoCaisse = 0;
		public string Libelle = "";
		
		public decimal CA_Normal = 0m;
		public decimal CA_Solde = 0m;
		public decimal CA_Retour = 0m;
		public decimal CA_Defectueux = 0m;
		public decimal CA_Promotion = 0m;
		
		public int NbRetours = 0;
		public int NbDefectueux = 0;
		public int NbVendus = 0;
			
		public decimal FondCaisseInitial = 0m;
		public decimal RemiseEnBanqueEspece = 0m;
		
		public decimal Amount_RFS = 0m;
		public decimal Amount_Solde = 0m;
		public decimal Amount_Promo = 0m;
		public decimal Amount_Remises = 0m;
		public decimal Amount_Gratuit = 0m;
		public Dictionary<object, FeuilleJourneeDebitData> Debits = new Dictionary<object, FeuilleJourneeDebitData>();
		public Dictionary<object, Reglement> Reglements = new Dictionary<object, Reglement>();
		/// <summary>
		/// Used as a set of debit numbers; the stored value is always true.
		/// </summary>
		public Dictionary<object, bool> DebitsAvecAchat = new Dictionary<object, bool>();
		public Dictionary<object, bool> ClientsAvecAchat = new Dictionary<object, bool>();
 	}
}
