/*
 * Gathers update builders for several unrelated tables: replicator connection settings, purchase
 * history lines, alerts, site user ratings, account payments and size groups. Each returns one
 * update instruction keyed by the row number passed last. Value formatting differs between them.
 * Some pass ints or a DateTime straight to Field, while others format dates and decimals through
 * StringSQL first. Compte rejects a deferred date that is neither null nor a DateTime.
 */
using System;
using DalvaFen;
using logger;
using IOLicence;

using RepGestionSQL;

using RepGestionBase;
using RepGestionBase.Replication;
using LoadResources;
using Parametre;
using Filters;

using System.Drawing.Imaging;
using TemplateObjet;

namespace GestionBase
{
    public partial class Update
    {
        /// <summary>
        /// Writes the host, the port as text and the extra XML configuration to one replicator row.
        /// </summary>
        public static InstructionUpdate TokenExtraConfig(string Xml, string Host, int Port, string no_replicateur)
        {
            InstructionUpdate IUpdate = new InstructionUpdate("rep_replicateur", new Field[] {
                new Field("url",Host)
                ,new Field("port",Convert.ToString(Port))
                ,new Field("extraconf",Xml)},
                no_replicateur);
            // DNRAM is set here only; the other builders in these files never set it.
            IUpdate.DNRAM = true;
            return IUpdate;
        }

        /// <summary>
        /// date_vte is formatted with its time part, unlike EntVte and Compte, which use
        /// FormatSQLDate.
        /// </summary>
        public static InstructionUpdate Achats(string no_membre, string no_sous_famille, string no_marque, string no_magasin,
                                               string no_detvte, string no_modcrit, DateTime date_vte, string caisse, string n_debit,
                                               int qt_vte, decimal pv, decimal pvt, string libtaille, string no_libtaille, string no_achats)
        {
            return new InstructionUpdate("achats", new Field[] { new Field("no_membre", no_membre), new Field("no_sous_famille", no_sous_famille),
                                                                 new Field("no_magasin", no_magasin),  new Field("no_marque", no_marque),
                                                                 new Field("no_detvte", no_detvte),    new Field("no_modcrit", no_modcrit), 
                                                                 new Field("date_vte", StringSQL.FormatSQLDateTime(date_vte)), new Field("caisse", caisse),
                                                                 new Field("n_debit", n_debit),   new Field("qt_vte", qt_vte.ToString()),
                                                                 new Field("pv", StringSQL.FormatSQLDecimal(pv)),  new Field("pvt", StringSQL.FormatSQLDecimal(pvt)),
                                                                 new Field("libtaille", libtaille), new Field("no_libtaille", no_libtaille) },
                                                                 no_achats);
        }

        /// <summary>
        /// nbjours and type_alerte reach Field as ints, the date keeps its time, and the label is
        /// not lower-cased.
        /// </summary>
        public static InstructionUpdate Alerte(string libelle, DateTime date, string filtre, int nbjours, int type_alerte, string valeur, string no_alerte)
        {
            return new InstructionUpdate("alerte", new Field[] { new Field("libelle", libelle), new Field("date", StringSQL.FormatSQLDateTime(date)),
                                                                 new Field("filtre", filtre), new Field("nb_jours", nbjours), 
                                                                 new Field("type_alerte", type_alerte), new Field("valeur", valeur)}, 
                                                                 no_alerte);
        }

        /// <summary>
        /// The date goes to Field as a DateTime without StringSQL formatting, the rate as text, and
        /// published as 1 or 0.
        /// </summary>
        public static InstructionUpdate CommentUser(string no_si_site, string no_modele, string no_membre, DateTime date, int note, string libelle, string avis, bool published, string no_si_userrating)
        {
            return new InstructionUpdate("si_userrating", new Field[] { new Field("no_si_site", no_si_site), new Field("no_modele", no_modele),
                                                                      new Field("no_membre", no_membre), new Field("date_rating", date), 
                                                                      new Field("rate", Convert.ToString(note)), new Field("libelle",libelle), 
                                                                      new Field("avis", avis), new Field("published", Convert.ToInt32(published))},
                                                                      no_si_userrating);
        }

        /// <summary>
        /// date_dif is typed object so that it can hold either null or a DateTime.
        /// </summary>
        public static InstructionUpdate Compte(string no_membre, string no_magasin, string no_reglement, string no_modreg, DateTime date_vte, string caisse,
                                               string n_debit, string type_reg, decimal rg, object date_dif, string no_compte)
        {
            // null becomes %nil% and a DateTime goes through FormatSQLDate. Anything else, such as
            // a date already turned into a string, throws UEG_Exception with code 50331649.
            string s = "";
            if (date_dif == null)
                s = "%nil%";
            else if (date_dif is DateTime)
                s = StringSQL.FormatSQLDate((DateTime)date_dif);
            else
                throw new UEG_Exception(50331649);

            // no_compte is written both as a column value and as the row key, type_reg is
            // lower-cased, and caisse is already a string.
            return new InstructionUpdate("compte", new Field[] { new Field("no_membre", no_membre), new Field("no_magasin", no_magasin),
                                                                 new Field("no_reglement",no_reglement), new Field("no_modreg", no_modreg), 
                                                                 new Field("date_vte", StringSQL.FormatSQLDate(date_vte)), new Field("caisse", caisse.ToString()),
                                                                 new Field("n_debit", n_debit),  new Field("type_reg", type_reg.ToLower()),
                                                                 new Field("rg", StringSQL.FormatSQLDecimal(rg)), new Field("date_dif", s),
                                                                 new Field("no_compte", no_compte)}, 
                                                                 no_compte);
        }

        /// <summary>
        /// Only the lower-cased label of the size group is written.
        /// </summary>
        public static InstructionUpdate Groupe_Taille(string Libelle, string No_Groupe_Taille)
        {
            return new InstructionUpdate("groupe_taille", new Field[] { new Field("libelle", Libelle.ToLower()) }, No_Groupe_Taille);
        }
    }
}
