/*
 * Builds printable quotes, orders and reservations from the si_entcdecli tables for the order
 * numbers given to the constructor, and adds them to the inherited Bills list. DBConstruct works
 * in three passes in a fixed order. First, a header query fills a dictionary keyed by order
 * number. Next, a detail query looks up each of its lines in that dictionary and attaches it.
 * Last, a contact lookup replaces each bill's placeholder client with full contact data. The
 * dictionary is the state the two reader handlers share, so the header pass must finish before the
 * detail query is built from its keys.
 */
using System.Collections.Generic;

namespace sydaZo.Bons
{

    public class SiFacturesLike : EditionsSpec.Facture.BillingLikeBuilder
    {

        /// <summary>
        /// Order numbers to print; when no numbers are passed, params supplies an empty array, not
        /// null.
        /// </summary>
        private string[] _NoSiEntCdeCli = null;


        /// <summary>
        /// UserParam goes to the base builder; the order numbers are only stored here and are first
        /// used by the header query.
        /// </summary>
        public SiFacturesLike(TemplateObjet.ParamsControl.IParamsValues UserParam, params string[] NoSiEntCdeCli)
            : base(UserParam)
        {
            _NoSiEntCdeCli = NoSiEntCdeCli;
        }

        protected override string GetReportName() { return LoadResources.LoadPack.StringFormat("Impression de bons de commande, réservation, ou facture"); }

        /// <summary>
        /// Only the connection and the progress object are used here; RenderCulture is not read,
        /// and each line's text culture comes from GetCulture of its bill.
        /// </summary>
        protected override void DBConstruct(TemplateObjet.ProgressTraitment BuildTraitment, System.Globalization.CultureInfo RenderCulture, System.Data.IDbConnection SqlConnection)
        {
            // Récupération des infos générales de entcdecli
            System.Text.StringBuilder sqlSelect = new System.Text.StringBuilder();

            // Keyed by no_si_entcdecli; Add throws on a repeated key, so the header query must
            // return one row per order.
            System.Collections.Generic.Dictionary<string, EditionsSpec.Facture.Facture> factures = new System.Collections.Generic.Dictionary<string, EditionsSpec.Facture.Facture>();

            // The handler reads these sixteen columns by position, so their order must match its
            // i++ sequence: no_adresses lands in Client.No, and no_magasin and no_societe are the
            // two issuer candidates.
            sqlSelect.Append("SELECT e.typecommande, e.no_si_entcdecli, e.no_external, e.no_adresses, e.no_magasin, m.no_societe, e.date_cde, e.code_ent, m1.nom, m2.nom, p1.parite, p1.flag, p2.parite, p2.flag, e.date_annulation, e.texte ");
            sqlSelect.Append("FROM si_entcdecli AS e ");
            sqlSelect.Append("LEFT JOIN magasin AS m ON (m.no_magasin = e.no_magasin) ");
            sqlSelect.Append("LEFT JOIN monnaies AS m1 ON (m1.no_monnaies = m.no_monnaies) ");
            sqlSelect.Append("LEFT JOIN monnaies AS m2 ON (m2.no_monnaies = m.no_double_monnaie) ");
            // Parities are chosen by period: date_debut is inclusive and date_fin exclusive, so an
            // order dated exactly on a period's date_fin does not match that period.
            sqlSelect.Append("LEFT JOIN parites AS p1 ON (p1.no_monnaies = m1.no_monnaies AND p1.date_debut <= e.date_cde AND p1.date_fin > e.date_cde) ");
            sqlSelect.Append("LEFT JOIN parites AS p2 ON (p2.no_monnaies = m2.no_monnaies AND p2.date_debut <= e.date_cde AND p2.date_fin > e.date_cde) ");
            sqlSelect.Append("WHERE no_si_entcdecli IN (");
            sqlSelect.Append(DalvaFen.StringSQL.GenerationIN(_NoSiEntCdeCli));
            sqlSelect.Append(")");

            // Rows reach the DatasTraitment handler only when Execute runs, so the handler must be
            // attached before the Execute call below.
            RepGestionSQL.SQLDirectReader sqlReader = new RepGestionSQL.SQLDirectReader(SqlConnection, sqlSelect.ToString());
            sqlReader.DatasTraitment += delegate(RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    EditionsSpec.Facture.Facture facture = new EditionsSpec.Facture.Facture();

                    // i walks the select columns in order; each branch below must advance it by
                    // the same count, or every later read shifts to the wrong column.
                    int i = 0;
                    DalvaFen.TypeCdeClient typeCde = (DalvaFen.TypeCdeClient)SqlDataResult.DataReader.GetInt32(i++);
                    string noSiEntCdeCli = SqlDataResult.DataReader.GetString(i++);
                    // Kept as a raw object because it may be DBNull; when absent it becomes the
                    // string "0" for FormatNoCde.
                    object noExternal = SqlDataResult.DataReader.GetValue(i++);

                    // Sets the texts for each order type; Commande and Facture share the order
                    // wording and never show a due date, and a type not listed here leaves these
                    // properties untouched.
                    switch (typeCde)
                    {
                        // A quote shows its validity date unless date_annulation turns out empty
                        // further down, which resets the visibility to Never.
                        case DalvaFen.TypeCdeClient.Devis:
                            facture.FactureTypeName = LoadResources.LoadPack.Translate("Devis n°{0}");
                            facture.ExiDateTypeName = LoadResources.LoadPack.Translate("Le présent devis est valide jusqu'au {0}");
                            facture.FactureMonnaieDescription = LoadResources.LoadPack.Translate("Ce devis est édité en {0}");
                            facture.ExiDateShow = EditionsSpec.Facture.Facture.ExiDateVisibility.Always;
                            break;

                        case DalvaFen.TypeCdeClient.Commande:
                        case DalvaFen.TypeCdeClient.Facture:
                            facture.FactureTypeName = LoadResources.LoadPack.Translate("Commande n°{0}");
                            facture.FactureMonnaieDescription = LoadResources.LoadPack.Translate("Cette commande est éditée en {0}");
                            facture.ExiDateShow = EditionsSpec.Facture.Facture.ExiDateVisibility.Never;
                            break;

                        case DalvaFen.TypeCdeClient.Reservation:
                            facture.FactureTypeName = LoadResources.LoadPack.Translate("Réservation n°{0}");
                            facture.FactureMonnaieDescription = LoadResources.LoadPack.Translate("Cette réservation est éditée en {0}");
                            facture.ExiDateTypeName = LoadResources.LoadPack.Translate("Vos articles sont réservés jusqu'au {0}. Après cette date, leur disponibilité n'est plus garantie.");
                            facture.ExiDateShow = EditionsSpec.Facture.Facture.ExiDateVisibility.Always;
                            break;
                    }

                    facture.Client.No = SqlDataResult.DataReader.GetString(i++);
                    // In every branch exactly two columns (no_magasin and no_societe) are
                    // consumed: one is read and the other skipped, or both are skipped and the
                    // supplier number is left empty.
                    switch (OptionsFactures.Emetteur)
                    {
                        case RepGestionBase.Utilitaire.TacheCron.CronArgsFactures.FacturesAdrMethods.Magasin:
                            facture.Fournisseur.No = SqlDataResult.DataReader.GetString(i++);
                            i++;
                            break;

                        case RepGestionBase.Utilitaire.TacheCron.CronArgsFactures.FacturesAdrMethods.Societe:
                            i++;
                            facture.Fournisseur.No = SqlDataResult.DataReader.GetString(i++);
                            break;

                        default:
                            facture.Fournisseur.No = "";
                            i++;
                            i++;
                            break;
                    }

                    // date_cde is read as a string and parsed with FromSQLDateTime.
                    facture.DateCreation = DalvaFen.StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(i++));
                    object facturationExternal = SqlDataResult.DataReader.GetValue(i++);
                    // Before formatting, an absent external number becomes "0" and an absent
                    // code_ent becomes 0; the creation date and the order type also feed the
                    // number. code_ent is unboxed directly to long, so the column must come back
                    // as a boxed long.
                    facture.NoFacture = GestionCdes.CommandeClient.FormatNoCde(noSiEntCdeCli, !(noExternal != null && noExternal != System.DBNull.Value) ? "0" : noExternal.ToString(), !(facturationExternal != null && facturationExternal != System.DBNull.Value) ? 0L : (long)facturationExternal, facture.DateCreation, typeCde);
                    facture.MonnaieLibelle = SqlDataResult.DataReader.GetString(i++);
                    facture.Monnaie2ndLibelle = SqlDataResult.DataReader.GetString(i++);
                    // Four reads in argument order: the main currency's parity and flag, then the
                    // second currency's; C# evaluates arguments left to right, which keeps i in
                    // step with the columns.
                    facture.PariteMonnaie = new TemplateObjet.API.Parite(SqlDataResult.DataReader.GetDecimal(i++), SqlDataResult.DataReader.GetInt32(i++), SqlDataResult.DataReader.GetDecimal(i++), SqlDataResult.DataReader.GetInt32(i++));
                    // date_annulation serves as the due date; if it is null or empty, the due-date
                    // line is switched off whatever the type switch chose above.
                    string exiDate = SqlDataResult.DataReader.GetString(i++);
                    if (exiDate != null && exiDate != "")
                        facture.DateExigible = DalvaFen.StringSQL.FromSQLDateTime(exiDate);
                    else
                        facture.ExiDateShow = EditionsSpec.Facture.Facture.ExiDateVisibility.Never;
                    facture.InformationsSupplementaires = SqlDataResult.DataReader.GetString(i++);
                    facture.MonnaieDeviseLibelle = facture.MonnaieLibelle;
                    factures.Add(noSiEntCdeCli, facture);
                }
            };
            sqlReader.Execute(BuildTraitment);

            // Second pass, over detail lines: the IN list holds only the orders the header pass
            // actually found, so numbers without a header row get no details.
            sqlSelect = new System.Text.StringBuilder();
            sqlSelect.Append("SELECT l.no_si_entcdecli, code.code, m.no_sous_famille, ");
            // ChampModele inserts the model columns; the handler later takes exactly
            // NbSqlField_Modele columns starting right after no_sous_famille, so both must
            // describe the same set.
            sqlSelect.Append(DalvaFen.ProcedureFormatage.ChampModele("m", "c", "n1", "n2", "n3", "n4"));
            // d.qte_cde - d.qte_annul comes back as a single column, the net quantity that is read
            // into _qte_cde.
            sqlSelect.Append(", lt.libelle, d.pvuttc, d.pvuttc_normal, d.qte_cde - d.qte_annul, d.taxe1, d.taxe2, c.no_sequencephoto ");
            sqlSelect.Append("FROM si_detcdecli AS d ");
            sqlSelect.Append("LEFT JOIN si_ligcdecli AS l ON (l.no_si_ligcdecli = d.no_si_ligcdecli) ");
            sqlSelect.Append("LEFT JOIN article AS a ON (a.no_article = d.no_article) ");
            sqlSelect.Append("LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) ");
            sqlSelect.Append("LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) ");
            sqlSelect.Append("LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) ");
            sqlSelect.Append("LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = c.no_niveau1) ");
            sqlSelect.Append("LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = c.no_niveau2) ");
            sqlSelect.Append("LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = c.no_niveau3) ");
            sqlSelect.Append("LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = c.no_niveau4) ");
            sqlSelect.Append("LEFT JOIN _view_artcode AS code ON (code.no_article = a.no_article) ");
            sqlSelect.Append("WHERE no_si_entcdecli IN (");
            sqlSelect.Append(DalvaFen.StringSQL.GenerationIN(factures.Keys));
            sqlSelect.Append(")");

            sqlReader = new RepGestionSQL.SQLDirectReader(SqlConnection, sqlSelect.ToString());
            sqlReader.DatasTraitment += delegate(RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    int i = 0;
                    string no_si_entcdecli = SqlDataResult.DataReader.GetString(i++);
                    EditionsSpec.Facture.Facture facture = null;

                    // Rows whose order is not in the dictionary are skipped without reading their
                    // other columns.
                    if (factures.ContainsKey(no_si_entcdecli))
                    {
                        facture = factures[no_si_entcdecli];
                        string _code = SqlDataResult.DataReader.GetString(i++);
                        string _no_sous_famille = SqlDataResult.DataReader.GetString(i++);

                        // ExtractObjects takes the model columns from position i onward; i is
                        // passed by value, so it is advanced by hand on the next line.
                        string description = DalvaFen.ProcedureFormatage.FormatModele(OptionsFactures.DesignationModele, true, DalvaFen.ProcedureFormatage.ExtractObjects(SqlDataResult.DataReader, i, DalvaFen.ProcedureFormatage.NbSqlField_Modele));
                        i += DalvaFen.ProcedureFormatage.NbSqlField_Modele;

                        // The size label is translated in the bill's own culture and appended on a
                        // new line after the model description.
                        description += System.Environment.NewLine + LoadResources.LoadPack.Translate(GetCulture(facture), "Taille") + " " + SqlDataResult.DataReader.GetString(i++);

                        decimal pvuttc = SqlDataResult.DataReader.GetDecimal(i++);
                        decimal pvuttc_normale = SqlDataResult.DataReader.GetDecimal(i++);
                        int _qte_cde = SqlDataResult.DataReader.GetInt32(i++);
                        // The fourth value read is d.taxe1 while the variable name says cancelled
                        // quantity: a multiplier (1 plus the rate), given as the rate.
                        decimal _qte_annul = SqlDataResult.DataReader.GetDecimal(i++) - 1;

                        // The discount note is added only when the sold price differs from a
                        // non-zero normal price, which avoids dividing by zero. Example: pvuttc 80
                        // and pvuttc_normal 100 give 1 - 0.8 = 0.2, which {0:p0} shows as 20 %.
                        if (pvuttc != pvuttc_normale && pvuttc_normale != 0)
                            description += ", " + LoadResources.LoadPack.StringLangFormat(GetCulture(facture), "promotion/solde de {0:p0} (déjà déduite)", 1 - (pvuttc / pvuttc_normale));

                        // CreateFromPUTTC receives the tax value in the slot after the price, and
                        // the net quantity last.
                        EditionsSpec.Facture.Facture.DetFacture detFacture = EditionsSpec.Facture.Facture.DetFacture.CreateFromPUTTC(_code, _no_sous_famille, description, pvuttc, _qte_annul, _qte_cde);
                        // Skips d.taxe2, leaving i on no_sequencephoto.
                        i++;
                        detFacture.NoSequencePhoto = SqlDataResult.DataReader.GetString(i++);

                        facture.Details.Add(detFacture);
                    }
                }
            };
            sqlReader.Execute(BuildTraitment);

            // Bills receives the header bills, each now carrying its detail lines.
            Bills.AddRange(factures.Values);

            // Récupération des champs de contacts client
            Dictionary<string, bool> keysNoAdr = new Dictionary<string, bool>();

            // The dictionary acts as a set, so each client address number is looked up once even
            // when several bills share it; this loop and the one below cover every entry in Bills,
            // not only the bills just added.
            foreach (EditionsSpec.Facture.Facture facture in Bills)
            {
                if (!keysNoAdr.ContainsKey(facture.Client.No))
                    keysNoAdr.Add(facture.Client.No, true);
            }

            // One call fetches the contacts for all the distinct address numbers.
            Dictionary<string, EditionsSpec.Facture.Facture.ContactFacture> contacts = GetContactClientsByNoAddr(BuildTraitment, SqlConnection, keysNoAdr.Keys);
            foreach (EditionsSpec.Facture.Facture facture in Bills)
            {
                // A bill whose number has no contact keeps its placeholder client, which holds
                // only No.
                if (contacts.ContainsKey(facture.Client.No))
                    facture.Client = contacts[facture.Client.No];
            }
        }
    }
}
