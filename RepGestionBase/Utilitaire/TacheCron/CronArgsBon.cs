/*
 * Holds the XML-serializable settings for a scheduled movement-voucher report: shared report
 * options, the voucher type, edition options, a collection number, voucher-number ranges, the kind
 * of edition and two price flags. PlageBon turns one range into an SQL condition. It splits each
 * number into a masked part and a shifted part using ConstId.Masque and ConstId.DecalageDroit.
 */
using System;
using TemplateObjet;
using DalvaFen;
using LoadResources;
using System.ComponentModel;

/// <summary>
/// Classe de stockage des arguments pour le rapport de bon d'echange
/// </summary>
namespace RepGestionBase.Utilitaire.TacheCron 
{
	/// <summary>
    /// Arguments pour le rapport de bon d'echange
    /// </summary>
    [Serializable]
    public class CronArgsBon : SerializableXml<CronArgsBon>
    {
        [Serializable]
        public class PlageBon
        {
            public string Start;
            public string End;

            /// <summary>
            /// Start gives s2 (the bits kept by the mask) and s1 (the value shifted right). The
            /// condition requires the field's masked bits to equal s2 and its shifted value to
            /// match s1, or to fall between s1 and e1 for a range. Start and End must parse as
            /// Int64. With the empty strings of the parameterless constructor, Convert.ToInt64
            /// throws FormatException.
            /// </summary>
            public string GetSQL(string FieldNo)
            {
                long s1, s2, e1, e2;

                // Le début de la plage
                s1 = System.Convert.ToInt64(Start); s2 = s1 & (long)ConstId.Masque; s1 = s1 >> (int)ConstId.DecalageDroit;
                // The comparison is textual, so a single voucher gives one equality test on each
                // part.
                if (Start == End)
                    return "(" + FieldNo + "&" + System.Convert.ToInt32(ConstId.Masque) + " = " + s2 + " AND " + FieldNo + ">>" + System.Convert.ToInt32(ConstId.DecalageDroit) + " = " + s1 + ")";

                // La fin de la plage
                e1 = System.Convert.ToInt64(End); e2 = e1 & (long)ConstId.Masque; e1 = e1 >> (int)ConstId.DecalageDroit;
                // The bounds are inclusive, and both ends are checked against Start's masked bits.
                return "(" + FieldNo + "&" + System.Convert.ToInt32(ConstId.Masque) + " = " + s2 + " AND " + FieldNo + ">>" + System.Convert.ToInt32(ConstId.DecalageDroit) + " >= " + s1 + " AND " + FieldNo + ">>" + System.Convert.ToInt32(ConstId.DecalageDroit) + " <= " + e1 + ")";
            }
            public PlageBon(string Start, string End)
            {
                this.Start = Start;
                this.End = End;
            }
            /// <summary>
            /// Start and End are the same string, so GetSQL takes the equality branch.
            /// </summary>
            public PlageBon(string Bon)
            {
                this.Start = Bon;
                this.End = Bon;
            }

            public PlageBon()
            {
                Start = "";
                End = "";
            }
        }

        public enum TypeEditionBon
        {
            [Description("Bon")]
            Bon = 0,
            [Description("Relance")]
            Reliquats = 1,
            [Description("Annulation")]
            Annulation = 2,
            [Description("Déjà reçu")]
            Reception = 3,
        };

		#region Attributs Membres serialisables
		public CronArgsReport ReportOptions = new CronArgsReport();
        public TypeBon TBon = TypeBon.Commande;
        public DalvaFen.ParamMvtEdition Options = ParamMvtEdition.LibCrit;
        public string NoCollection = "";
        public PlageBon[] NoBons = new PlageBon[0];
        public TypeEditionBon TEditionBon = TypeEditionBon.Bon;
        public bool TraPrixHT = false;
        public bool TraPrixReception = false;
		#endregion
		#region Constructeurs
		public CronArgsBon()
        {
            ReportOptions.Name = LoadPack.ProductName + "-" + LoadPack.Translate("Bons de mouvement") + "-{y}-{m}-{d}-{h}-{i}";
        }

		#endregion
	}
}
