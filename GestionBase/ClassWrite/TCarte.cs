/*
 * Represents a customer card with its running counters, its linked codes and the currency symbol
 * of the stores that accept its type. Loading by number reads the card, then runs a second query
 * whose handler fills the symbol. Writing queues any link removal, then each code's instructions,
 * then the card's own.
 */
using System;
using System.Text;
using System.Data;
using RepGestionBase.Replication;
using RepGestionBase;
using TemplateObjet;
using GestionBase.Carte;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    public class TCartes : TClassWrites<TCarte>
    {

    }

    public class TCarte : TClassWrite
    {
        /// <summary>
        /// Stays empty until the card is loaded; InstructionWrite removes code links only when this
        /// is set.
        /// </summary>
        internal string _I_No_Carte = "";
        internal string _C_No_Membre = "%nil%";
        internal string _C_No_TypeCarte;
        internal DateTime _C_Date_Validite;
        internal int _C_N_Article = 0;
        internal decimal _C_Vente = 0;
        internal int _C_N_Passage = 0;
        internal decimal _C_Montant_Cadeaux = 0;
        internal decimal _C_Total_Vente = 0;
        internal int _C_Total_Article = 0;
        internal int _C_Total_Passage = 0;
        internal int _C_N_Point = 0;
        internal DateTime _C_Date_Passage;
        internal DateTime _C_Date_Emit;
        internal decimal _C_P_Rem = 0;
        internal int _C_Flag = 0;

        internal TCodeCartes _CodeCartes = new TCodeCartes();
        /// <summary>
        /// Filled only by read_DatasTraitment while loading by number; it has no setter.
        /// </summary>
        private string _Symbole = "";

        public string Symbole { get { return _Symbole; } }
        public TCodeCartes CodeCartes { get { return _CodeCartes; } }

        public string No_Membre { get { return _C_No_Membre; } set { if (_C_No_Membre != value) { _C_No_Membre = value; _Modifier = true; } } }
        public string No_TypeCarte { get { return _C_No_TypeCarte; } set { if (_C_No_TypeCarte != value) { _C_No_TypeCarte = value; _Modifier = true; } } }
        public DateTime Date_Validite { get { return _C_Date_Validite; } set { if (_C_Date_Validite != value) { _C_Date_Validite = value; _Modifier = true; } } }
        public int N_Article { get { return _C_N_Article; } set { if (_C_N_Article != value) { _C_N_Article = value; _Modifier = true; } } }
        public decimal Vente { get { return _C_Vente; } set { if (_C_Vente != value) { _C_Vente = value; _Modifier = true; } } }
        public int N_Passage { get { return _C_N_Passage; } set { if (_C_N_Passage != value) { _C_N_Passage = value; _Modifier = true; } } }
        public decimal Montant_Cadeaux { get { return _C_Montant_Cadeaux; } set { if (_C_Montant_Cadeaux != value) { _C_Montant_Cadeaux = value; _Modifier = true; } } }
        public decimal Total_Vente { get { return _C_Total_Vente; } set { if (_C_Total_Vente != value) { _C_Total_Vente = value; _Modifier = true; } } }
        public int Total_Article { get { return _C_Total_Article; } set { if (_C_Total_Article != value) { _C_Total_Article = value; _Modifier = true; } } }
        public int Total_Passage { get { return _C_Total_Passage; } set { if (_C_Total_Passage != value) { _C_Total_Passage = value; _Modifier = true; } } }
        public int N_Point { get { return _C_N_Point; } set { if (_C_N_Point != value) { _C_N_Point = value; _Modifier = true; } } }
        public DateTime Date_Passage { get { return _C_Date_Passage; } set { if (_C_Date_Passage != value) { _C_Date_Passage = value; _Modifier = true; } } }
        public DateTime Date_Emit { get { return _C_Date_Emit; } set { if (_C_Date_Emit != value) { _C_Date_Emit = value; _Modifier = true; } } }
        public decimal P_Rem { get { return _C_P_Rem; } set { if (_C_P_Rem != value) { _C_P_Rem = value; _Modifier = true; } } }
        public int Flag { get { return _C_Flag; } set { if (_C_Flag != value) { _C_Flag = value; _Modifier = true; } } }
        /// <summary>
        /// Bit 0 of Flag. Setting it goes through Flag, so the modified mark follows and other bits
        /// are kept. For example, Flag 6 set true gives 7, and 7 cleared gives 6.
        /// </summary>
        public bool Default { get { return ((_C_Flag & 1) == 1); } set { if (value) Flag = (_C_Flag & ~1) + 1; else Flag = _C_Flag & ~1; } }

        public TCarte()
            : base()
        {
            Jointure = "RIGHT";
        }

        /// <summary>
        /// New card with one empty code link, ready for a code to be filled in.
        /// </summary>
        public static TCarte CreateCarte()
        {
            TCarte Cart = new TCarte();
            Cart.CodeCartes.Add(new TCodeCarte());
            return Cart;
        }

        /// <summary>
        /// No_Carte is quoted and escaped in the filter; the currency symbol is then read from the
        /// stores linked to the card type.
        /// </summary>
        public static TCarte CreateCarte(string No_Carte, SQLDirectReader Source)
        {
            TCarte Cart = new TCarte();
            Cart.Traitment = Source;
            Cart.Read("carte.no_carte = '" + (No_Carte ?? "").Replace("'", "''") + "'");

            // Uses Source's connection. With DISTINCT, stores using different currencies still
            // yield several rows, and the handler keeps only the first.
            SQLDirectReader R = new SQLDirectReader(Source.SQLConnection,
                String.Format("SELECT DISTINCT mon.symbole FROM monnaies AS mon " +
                "LEFT JOIN magasin AS m ON(m.no_monnaies = mon.no_monnaies) " +
                "LEFT JOIN cartemagasin AS ca ON(ca.no_magasin = m.no_magasin) " +
                "WHERE ca.no_typecarte = '{0}'",
                (Cart.No_TypeCarte ?? "").Replace("'", "''")));

            // The card travels as context data because the handler is static. If the query returns
            // no row, Symbole stays empty.
            R.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(read_DatasTraitment);
            R.Execute(Source, new object[] { Cart });
            return Cart;
        }

        static void read_DatasTraitment(SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
        {
            // ContextDatas[0] is the card passed to Execute just above.
            TCarte x = (TCarte)Reader.ContextDatas[0];
            if (SqlDataResult.DataReader.Read())
                x._Symbole = SqlDataResult.DataReader.GetString(0);
        }

        /// <summary>
        /// AutoClean runs first. Then the existing code links are removed for a stored card whose
        /// code collection reports it needs creating, each linked code record's own instructions
        /// are queued, and the base instructions come last.
        /// </summary>
        public override Instructions InstructionWrite()
        {
            AutoClean();
            Instructions x = new Instructions();
            if (_I_No_Carte.Length != 0 && _CodeCartes.IsCreateInstruction())
                x.Add(new InstDeleteLien("codecarte", _I_No_Carte, "No_Carte"));
            foreach (TCodeCarte cc in _CodeCartes)
            {
                x.Add(cc._Code.InstructionWrite());
            }
            x.Add(base.InstructionWrite());
            return x;
        }
    }
}
