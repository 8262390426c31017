/*
 * Loads an existing lot of a lot plan into the form's model and quantity lists, merges the
 * attributes of the listed models into the model fields, and locks, unlocks or clears the lot
 * entry controls. _LectureModeleLot starts a background Traitment, whose worker runs the lot query
 * and groups its rows in readlot_lot_DatasTraitment. The worker then runs a second query built
 * from the criteria it found, and lecturelot_lot_TraitmentComplete fills the lists and fields on
 * the form before calling _DisableLot. _LectureModeleQte runs a separate background read for the
 * quantity list, with a counter guarded by _MutexCpt. Results pass between these methods as object
 * arrays read by position, so the indices written by a producer and read by its consumer must
 * change together.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DesignProgress;
using GestionBase;
using GestionBase.ClassWrite;
using LienSGBDM;
using Listes;
using DalvaFen;
using RepGestionSQL;
using Templates;
using TemplateRecord;
using TemplateObjet;

namespace GestionVte.Lot
{
		internal sealed partial class SaisiePlanLot : BrowseForm
		{
                /// <summary>
                /// Folds every model in vListModeleLot into one ModeleAddLot, field by field, then
                /// pushes the shared values to the model fields. For each field the first non-empty
                /// value is kept, and any later value that differs, including an empty one, turns
                /// the field into the marker "%nil%". The marker sticks, because it differs from
                /// every real value. Example for No_Marque over "A", "A", "B": "A", then "A", then
                /// "%nil%", so avMarque is reset. An empty list leaves every field at whatever the
                /// ModeleAddLot constructor gives it.
                /// </summary>
                private void GenerationModele()
                {
                    // Accumulator: each test below reads an empty field as meaning that no model
                    // has set it yet, so an empty value seen before any real one is simply carried
                    // over.
                    ModeleAddLot _modeleAdd = new ModeleAddLot();
                    foreach (ModeleAddLot _modele in vListModeleLot.Liste)
                    {
                        if (_modeleAdd.Code_Modele == "")
                            _modeleAdd.Code_Modele = _modele.Code_Modele;
                        else if (_modeleAdd.Code_Modele != _modele.Code_Modele)
                            _modeleAdd.Code_Modele = "%nil%";

                        if (_modeleAdd.No_Categorie1 == "")
                            _modeleAdd.No_Categorie1 = _modele.No_Categorie1;
                        else if (_modeleAdd.No_Categorie1 != _modele.No_Categorie1)
                            _modeleAdd.No_Categorie1 = "%nil%";

                        if (_modeleAdd.No_Categorie2 == "")
                            _modeleAdd.No_Categorie2 = _modele.No_Categorie2;
                        else if (_modeleAdd.No_Categorie2 != _modele.No_Categorie2)
                            _modeleAdd.No_Categorie2 = "%nil%";

                        if (_modeleAdd.No_Categorie3 == "")
                            _modeleAdd.No_Categorie3 = _modele.No_Categorie3;
                        else if (_modeleAdd.No_Categorie3 != _modele.No_Categorie3)
                            _modeleAdd.No_Categorie3 = "%nil%";

                        if (_modeleAdd.No_Categorie4 == "")
                            _modeleAdd.No_Categorie4 = _modele.No_Categorie4;
                        else if (_modeleAdd.No_Categorie4 != _modele.No_Categorie4)
                            _modeleAdd.No_Categorie4 = "%nil%";

                        if (_modeleAdd.No_Niveau1 == "")
                            _modeleAdd.No_Niveau1 = _modele.No_Niveau1;
                        else if (_modeleAdd.No_Niveau1 != _modele.No_Niveau1)
                            _modeleAdd.No_Niveau1 = "%nil%";

                        if (_modeleAdd.No_Niveau2 == "")
                            _modeleAdd.No_Niveau2 = _modele.No_Niveau2;
                        else if (_modeleAdd.No_Niveau2 != _modele.No_Niveau2)
                            _modeleAdd.No_Niveau2 = "%nil%";

                        if (_modeleAdd.No_Niveau3 == "")
                            _modeleAdd.No_Niveau3 = _modele.No_Niveau3;
                        else if (_modeleAdd.No_Niveau3 != _modele.No_Niveau3)
                            _modeleAdd.No_Niveau3 = "%nil%";

                        if (_modeleAdd.No_Niveau4 == "")
                            _modeleAdd.No_Niveau4 = _modele.No_Niveau4;
                        else if (_modeleAdd.No_Niveau4 != _modele.No_Niveau4)
                            _modeleAdd.No_Niveau4 = "%nil%";

                        if (_modeleAdd.No_Saison == "")
                            _modeleAdd.No_Saison = _modele.No_Saison;
                        else if (_modeleAdd.No_Saison != _modele.No_Saison)
                            _modeleAdd.No_Saison = "%nil%";

                        if (_modeleAdd.No_Collection == "")
                            _modeleAdd.No_Collection = _modele.No_Collection;
                        else if (_modeleAdd.No_Collection != _modele.No_Collection)
                            _modeleAdd.No_Collection = "%nil%";

                        if (_modeleAdd.No_Sous_Famille == "")
                            _modeleAdd.No_Sous_Famille = _modele.No_Sous_Famille;
                        else if (_modeleAdd.No_Sous_Famille != _modele.No_Sous_Famille)
                            _modeleAdd.No_Sous_Famille = "%nil%";

                        if (_modeleAdd.No_Etiquette == "")
                            _modeleAdd.No_Etiquette = _modele.No_Etiquette;
                        else if (_modeleAdd.No_Etiquette != _modele.No_Etiquette)
                            _modeleAdd.No_Etiquette = "%nil%";

                        if (_modeleAdd.No_Groupe_Taxe == "")
                            _modeleAdd.No_Groupe_Taxe = _modele.No_Groupe_Taxe;
                        else if (_modeleAdd.No_Groupe_Taxe != _modele.No_Groupe_Taxe)
                            _modeleAdd.No_Groupe_Taxe = "%nil%";

                        if (_modeleAdd.No_Marque == "")
                            _modeleAdd.No_Marque = _modele.No_Marque;
                        else if (_modeleAdd.No_Marque != _modele.No_Marque)
                            _modeleAdd.No_Marque = "%nil%";

                        // The two labels follow the same rule; below they go to text boxes rather
                        // than to choice controls.
                        if (_modeleAdd.LibModele == "")
                            _modeleAdd.LibModele = _modele.LibModele;
                        else if (_modeleAdd.LibModele != _modele.LibModele)
                            _modeleAdd.LibModele = "%nil%";

                        if (_modeleAdd.LibCritmod == "")
                            _modeleAdd.LibCritmod = _modele.LibCritmod;
                        else if (_modeleAdd.LibCritmod != _modele.LibCritmod)
                            _modeleAdd.LibCritmod = "%nil%";
                    }

                    // Second pass: a value shared by all models becomes the control's choice,
                    // while a conflicting field ("%nil%") clears the control with ResetObject
                    // instead of showing one model's value.
                    if (_modeleAdd.No_Marque != "%nil%")
                        champModele1.avMarque.Choix = _modeleAdd.No_Marque;
                    else
                        champModele1.avMarque.ResetObject();

                    if (_modeleAdd.No_Categorie1 != "%nil%")
                        champModele1.avCat1.Choix = _modeleAdd.No_Categorie1;
                    else
                        champModele1.avCat1.ResetObject();

                    if (_modeleAdd.No_Categorie2 != "%nil%")
                        champModele1.avCat2.Choix = _modeleAdd.No_Categorie2;
                    else
                        champModele1.avCat2.ResetObject();

                    if (_modeleAdd.No_Categorie3 != "%nil%")
                        champModele1.avCat3.Choix = _modeleAdd.No_Categorie3;
                    else
                        champModele1.avCat3.ResetObject();

                    if (_modeleAdd.No_Categorie4 != "%nil%")
                        champModele1.avCat4.Choix = _modeleAdd.No_Categorie4;
                    else
                        champModele1.avCat4.ResetObject();

                    if (_modeleAdd.No_Niveau1 != "%nil%")
                        champModele1.avNiveau1.Choix = _modeleAdd.No_Niveau1;
                    else
                        champModele1.avNiveau1.ResetObject();

                    if (_modeleAdd.No_Niveau2 != "%nil%")
                        champModele1.avNiveau2.Choix = _modeleAdd.No_Niveau2;
                    else
                        champModele1.avNiveau2.ResetObject();

                    if (_modeleAdd.No_Niveau3 != "%nil%")
                        champModele1.avNiveau3.Choix = _modeleAdd.No_Niveau3;
                    else
                        champModele1.avNiveau3.ResetObject();

                    if (_modeleAdd.No_Niveau4 != "%nil%")
                        champModele1.avNiveau4.Choix = _modeleAdd.No_Niveau4;
                    else
                        champModele1.avNiveau4.ResetObject();

                    if (_modeleAdd.No_Saison != "%nil%")
                        champModele1.avSaison.Choix = _modeleAdd.No_Saison;
                    else
                        champModele1.avSaison.ResetObject();

                    if (_modeleAdd.No_Sous_Famille != "%nil%")
                        champModele1.avSousFamille.Choix = _modeleAdd.No_Sous_Famille;
                    else
                        champModele1.avSousFamille.ResetObject();

                    if (_modeleAdd.No_Groupe_Taxe != "%nil%")
                        champModele1.avTaxes.Choix = _modeleAdd.No_Groupe_Taxe;
                    else
                        champModele1.avTaxes.ResetObject();

                    if (_modeleAdd.No_Etiquette != "%nil%")
                        champModele1.avEtiquette.Choix = _modeleAdd.No_Etiquette;
                    else
                        champModele1.avEtiquette.ResetObject();

                    if (_modeleAdd.No_Collection != "%nil%")
                        champModele1.avCollection.Choix = _modeleAdd.No_Collection;
                    else
                        champModele1.avCollection.ResetObject();

                    // The text boxes have no reset, so a conflict blanks the text.
                    if (_modeleAdd.LibCritmod != "%nil%")
                        champModele1.vLibelleCritere.Text = _modeleAdd.LibCritmod;
                    else
                        champModele1.vLibelleCritere.Text = "";

                    if (_modeleAdd.LibModele != "%nil%")
                        champModele1.vLibelleModele.Text = _modeleAdd.LibModele;
                    else
                        champModele1.vLibelleModele.Text = "";
                }

                /// <summary>
                /// Starts the background read of the plan's lot for the given criteria. The context
                /// array is positional: [0] is a counter (0 here), [1] is the plan number matched
                /// against lotplan.no_lotplan, [2] is the comma-separated criteria list and [3] is
                /// the selected stores. lecturelot_lot_TraitmentProc reads these by index, and
                /// lecturelot_lot_TraitmentComplete receives its result.
                /// </summary>
                private void _LectureModeleLot(string No_CritMod)
                {
                    Traitment Treat = new Traitment();
                    Treat.TraitmentProc += new Traitment.TraitmentEventHandler(lecturelot_lot_TraitmentProc);
                    Treat.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(lecturelot_lot_TraitmentComplete);
                    Treat.BeginExecute(this, new object[] { 0, _No_Interne, No_CritMod, this.avMultiMag1.GetListMags() });
                }

                /// <summary>
                /// Worker body, run by the Traitment started in _LectureModeleLot. It reads the lot
                /// rows, then runs a second query for the model list. It returns a five-item array:
                /// lot entries, size labels, model data, size grid and model list. The completion
                /// handler casts these by position.
                /// </summary>
                private void lecturelot_lot_TraitmentProc(Traitment Source, ProgressStats Stats)
                {
                    int Compt = (int)Source.ContextDatas[0];
                    string No_Interne = (string)Source.ContextDatas[1];
                    string No_CritMod = (string)Source.ContextDatas[2];
                    List<string> ListeMagasin = (List<string>)Source.ContextDatas[3];
                    StringBuilder sb = new StringBuilder();
                    // Column order matters, because readlot_lot_DatasTraitment reads every field
                    // by ordinal (6 is a.no_magasin, 13 is lc.no_critmod, 34 is lc.qte), so
                    // inserting or moving a column shifts all later readings.
                    sb.Append("SELECT lp.no_article, l.no_critmod, a.no_libtaille, l.no_lot, lc.no_lotcomposant, lp.no_lotprix,");
                    sb.Append(" a.no_magasin, l.qte, a.stock, lp.pv, m.no_modele, a.pa_hc, a.pamp, lc.no_critmod, lc.no_libtaille,");
                    sb.Append(" m.code_modele, m.libelle, m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, m.no_sous_famille, m.no_etiquette,");
                    sb.Append(" m.no_groupe_taxe, m.no_grille_taille, m.no_marque, c.no_niveau1,");
                    sb.Append(" c.no_niveau2, c.no_niveau3, c.no_niveau4, c.no_saison, c.no_collection, c.pm, lt.libelle, lc.qte, c.libelle ");
                    // The chain starts from each lot component and climbs to its price line, lot
                    // and plan. The joins are LEFT, but the WHERE on lpl and l keeps only rows
                    // whose plan and lot criterion match.
                    sb.Append("FROM lotcomposant AS lc ");
                    sb.Append("LEFT JOIN lotprix AS lp ON(lp.no_lotprix = lc.no_lotprix) ");
                    sb.Append("LEFT JOIN lot AS l ON(l.no_lot = lp.no_lot) ");
                    sb.Append("LEFT JOIN lotplan AS lpl ON(lpl.no_lotplan = l.no_lotplan) ");
                    sb.Append("LEFT JOIN article AS a ON(a.no_article = lp.no_article) ");
                    sb.Append("LEFT JOIN critmod AS c ON(c.no_critmod = l.no_critmod) ");
                    sb.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
                    sb.Append("LEFT JOIN libtaille AS lt ON(lt.no_libtaille = lc.no_libtaille) ");
                    // Both the plan number and each criterion become quoted SQL literals with
                    // single quotes doubled; a null plan number becomes ''.
                    sb.AppendFormat("WHERE lpl.no_lotplan = '{0}' AND l.no_critmod IN({1})", (No_Interne ?? "").Replace("'", "''"), _ListeValeursSql(No_CritMod));
                    SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions, sb.ToString());
                    Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readlot_lot_DatasTraitment);

                    // Without a plan number nothing is queried and the returned context is null,
                    // which makes lecturelot_lot_TraitmentComplete skip the refill.
                    if (No_Interne != null && No_Interne != "")
                    {
                        // When Execute returns, Reader's returned context holds the six items set
                        // at the end of readlot_lot_DatasTraitment.
                        Reader.Execute(Source, new object[] { "" });
                        // Item [4] is the comma-joined list of component criteria found in the
                        // lot. With the store list it feeds GeneratQueryLot for the second query,
                        // whose handler gets the per-criterion component quantities (item [5]) as
                        // its third context value.
                        SQLDirectReader ResultAdd = new SQLDirectReader(SGBDM.ListeConnexions, GeneratQueryLot((string)Reader.ContextReturnDatas[4], ListeMagasin));
                        ResultAdd.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readAddModele_DatasTraitment);
                        ResultAdd.Execute(Source, new object[] { "", "", Reader.ContextReturnDatas[5] });
                        object[] ReaderDatas = Reader.ContextReturnDatas;
                        // Reorders the result: the first four reader items are kept, the criteria
                        // string and dicCarton are left out, and the second query's first item
                        // goes to index 4, where the completion handler expects a
                        // List<ModeleAddLot>.
                        Source.ContextReturnData = new object[] { ReaderDatas[0], ReaderDatas[1], ReaderDatas[2], ReaderDatas[3], ResultAdd.ContextReturnDatas[0] };
                    }
                    else
                        Source.ContextReturnData = null;
                }

                /// <summary>
                /// Turns "12, O'B ,,7" into "'12', 'O''B', '7'": it splits on commas, trims, skips
                /// blanks, doubles single quotes and wraps each value in quotes. Null or blank
                /// input gives an empty string.
                /// </summary>
                private static string _ListeValeursSql(string Valeurs)
                {
                    List<string> Liste = new List<string>();
                    foreach (string Valeur in (Valeurs ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string _Valeur = Valeur.Trim();
                        if (_Valeur.Length > 0)
                            Liste.Add(string.Format("'{0}'", _Valeur.Replace("'", "''")));
                    }
                    return string.Join(", ", Liste.ToArray());
                }

                /// <summary>
                /// Groups the joined rows into three dictionaries plus one model record. Rows share
                /// a DonneeSaisieLot when store, lot quantity and article size match, with a key
                /// such as "M1-2-S3". Only the first such row fills the article, price and cost
                /// fields. The model record is overwritten by every row, so the last row's values
                /// are returned.
                /// </summary>
                private void readlot_lot_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    Dictionary<string, DonneeSaisieLot> dicSaisieLot = new Dictionary<string, DonneeSaisieLot>();
                    Dictionary<string, string> dicNo_CritMod = new Dictionary<string, string>();
                    Dictionary<string, object[]> dicModeleLot = new Dictionary<string,object[]>();
                    Dictionary<string, int> dicCarton = new Dictionary<string, int>();
                    DonneeSaisieQte DonneeModele = new DonneeSaisieQte();
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        DonneeSaisieLot DonneeLot = new DonneeSaisieLot();
                        DonneeLot.No_Magasin = SqlDataResult.DataReader.GetString(6);
                        DonneeLot.QteLot = SqlDataResult.DataReader.GetInt32(7);
                        DonneeLot.No_LibTaille = SqlDataResult.DataReader.GetString(2);
                        string _Key = string.Format("{0}-{1}-{2}", DonneeLot.No_Magasin, DonneeLot.QteLot, DonneeLot.No_LibTaille);
                        // For a repeated key the new DonneeLot is dropped and the stored one is
                        // used, so its component dictionary collects entries from every matching
                        // row.
                        if (!dicSaisieLot.ContainsKey(_Key))
                        {
                            dicSaisieLot.Add(_Key, DonneeLot);
                            DonneeLot.No_Article = SqlDataResult.DataReader.GetString(0);
                            DonneeLot.No_Critmod = SqlDataResult.DataReader.GetString(1);
                            DonneeLot.No_Lot = SqlDataResult.DataReader.GetString(3);
                            DonneeLot.No_LotPrix = SqlDataResult.DataReader.GetString(5);
                            // Qte is read from column 8, which is a.stock; NewPv and NewQte start
                            // as copies of Pv and Qte.
                            DonneeLot.Qte = SqlDataResult.DataReader.GetInt32(8);
                            DonneeLot.Pv = SqlDataResult.DataReader.GetDecimal(9);
                            DonneeLot.No_Modele = SqlDataResult.DataReader.GetString(10);
                            DonneeLot.Pa_HC = SqlDataResult.DataReader.GetDecimal(11);
                            DonneeLot.Pamp = SqlDataResult.DataReader.GetDecimal(12);
                            DonneeLot.NewPv = DonneeLot.Pv;
                            DonneeLot.NewQte = DonneeLot.Qte;
                        }
                        else
                            DonneeLot = dicSaisieLot[_Key];

                        // Column 13 is the component's own criterion, which can differ from the
                        // lot's criterion in column 1; the distinct set becomes the criteria
                        // string returned at [4].
                        string _No_CritMod = SqlDataResult.DataReader.GetString(13);
                        if (!dicNo_CritMod.ContainsKey(_No_CritMod))
                        {
                            dicNo_CritMod.Add(_No_CritMod, _No_CritMod);
                        }
                        // Keeps the component quantity (column 34) from the first row seen for
                        // each component criterion; later rows with the same criterion leave it as
                        // is.
                        if (!dicCarton.ContainsKey(_No_CritMod))
                            dicCarton.Add(_No_CritMod, SqlDataResult.DataReader.GetInt32(34));

                        // A key of the form "criterion-size" maps to the lot component id; for
                        // each lot entry the first id seen under a key wins.
                        string _KeyGroup = string.Format("{0}-{1}", _No_CritMod, DonneeLot.No_LibTaille);
                        if (!DonneeLot.DicNo_LotComposant.ContainsKey(_KeyGroup))
                            DonneeLot.DicNo_LotComposant.Add(_KeyGroup, SqlDataResult.DataReader.GetString(4));


                        string _No_LibTaille = SqlDataResult.DataReader.GetString(14);
                        // Keyed "articleSize-componentCriterion", the same shape as the
                        // "Tag.No_Interne-No_CritMod" key that lecturelot_lot_TraitmentComplete
                        // builds from the size columns. The value holds the size label (column 33)
                        // and the component's size (column 14).
                        string __Key = string.Format("{0}-{1}", DonneeLot.No_LibTaille, _No_CritMod);
                        if (!dicModeleLot.ContainsKey(__Key))
                        {
                            string libelle = SqlDataResult.DataReader.GetString(33);
                            dicModeleLot.Add(__Key, new object[] { libelle, _No_LibTaille });
                        }

                        DonneeModele.Code_Modele = SqlDataResult.DataReader.GetString(15);
                        DonneeModele.LibelleModele = SqlDataResult.DataReader.GetString(16);
                        DonneeModele.No_Categorie1 = SqlDataResult.DataReader.GetString(17);
                        DonneeModele.No_Categorie2 = SqlDataResult.DataReader.GetString(18);
                        DonneeModele.No_Categorie3 = SqlDataResult.DataReader.GetString(19);
                        DonneeModele.No_Categorie4 = SqlDataResult.DataReader.GetString(20);
                        DonneeModele.No_Sous_famille = SqlDataResult.DataReader.GetString(21);
                        DonneeModele.No_Etiquette = SqlDataResult.DataReader.GetString(22);
                        DonneeModele.No_Groupe_Taxe = SqlDataResult.DataReader.GetString(23);
                        DonneeModele.No_Grille_Taille = SqlDataResult.DataReader.GetString(24);
                        DonneeModele.No_Marque = SqlDataResult.DataReader.GetString(25);
                        DonneeModele.No_Niveau1 = SqlDataResult.DataReader.GetString(26);
                        DonneeModele.No_Niveau2 = SqlDataResult.DataReader.GetString(27);
                        DonneeModele.No_Niveau3 = SqlDataResult.DataReader.GetString(28);
                        DonneeModele.No_Niveau4 = SqlDataResult.DataReader.GetString(29);
                        DonneeModele.No_Saison = SqlDataResult.DataReader.GetString(30);
                        DonneeModele.No_Collection = SqlDataResult.DataReader.GetString(31);
                        DonneeModele.Pm = SqlDataResult.DataReader.GetBoolean(32);
                        DonneeModele.LibelleCrit = SqlDataResult.DataReader.GetString(35);
                    }

                    // Builds "A, B" from {A, B} by prefixing each criterion with ", " and then
                    // cutting the first two characters. No quotes are added, and with no rows the
                    // string stays empty.
                    string No_Modele = "";
                    foreach (string _No_Critmod in dicNo_CritMod.Values)
                    {
                        No_Modele += string.Format(", {0}", _No_Critmod);
                    }

                    if(No_Modele.Length > 0)
                        No_Modele = No_Modele.Substring(2);

                    // The lot's reader is closed before the grid is read on the same connection
                    SqlDataResult.DataReader.Close();
                    TGrille_Taille Grille = TGrille_Taille.CreateGrille_Taille(DonneeModele.No_Grille_Taille, Reader);
                    // lecturelot_lot_TraitmentProc relies on these positions: [4] and [5] feed the
                    // second query, and [0] to [3] go on to the completion handler.
                    Reader.ContextReturnData = new object[] { dicSaisieLot, dicModeleLot, DonneeModele, Grille, No_Modele, dicCarton };
                }

                /// <summary>
                /// Runs after the worker. Only a read with no error and a non-null result refills
                /// the form, so a missing plan number or a failure leaves the lists untouched.
                /// _Modif is held true for the whole refill and set back to false at the end.
                /// </summary>
                private void lecturelot_lot_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    if (Error == null && Source.ContextReturnData != null)
                    {
                        vListModeleLot.AnnuleSaisie();
                        vListeQuantiteLot.AnnuleSaisie();
                        _Modif = true;

                        Dictionary<string, DonneeSaisieLot> dicSaisieLot = (Dictionary<string, DonneeSaisieLot>)Source.ContextReturnDatas[0];
                        Dictionary<string, object[]> ModeleLot = (Dictionary<string, object[]>)Source.ContextReturnDatas[1];
                        DonneeSaisieQte DonneeSaisie = (DonneeSaisieQte)Source.ContextReturnDatas[2];
                        TGrille_Taille Grille = (TGrille_Taille)Source.ContextReturnDatas[3];
                        List<ModeleAddLot> ListeModele = (List<ModeleAddLot>)Source.ContextReturnDatas[4];

                        _GrilleGT = Grille;
                        // The grid is applied before the loop below, which reads the size columns
                        // from BColumnHeaders.
                        vListModeleLot.AfficheLaGrille(Grille);
                        vListModeleLot.Liste = ListeModele;

                        // For each model and each size column, looks up the size label pair read
                        // from the lot and stores it in GroupeTaillesSaisie under the column
                        // index. Columns with no tag are skipped, and sizes absent from the lot
                        // add nothing.
                        foreach (ModeleAddLot _Modele in ListeModele)
                        {
                            foreach (BColumnHeader _Col in this.vListModeleLot.BColumnHeaders)
                            {
                                if (_Col.Tag == null)
                                    continue;

                                TLibTaille Tag = (TLibTaille)_Col.Tag;
                                string No_Interne = string.Format("{0}-{1}", Tag.No_Interne, _Modele.No_CritMod);
                                if (ModeleLot.ContainsKey(No_Interne))
                                {
                                    object[] Obj = ModeleLot[No_Interne];
                                    _Modele.GroupeTaillesSaisie.Add(_Col.Index, new string[2] { (string)Obj[0], (string)Obj[1] });
                                }
                            }
                        }
                        vListModeleLot.GeneListeNonThread();

                        //Mise à jour des infos modeles.
                        champModele1.avCat1.Choix = DonneeSaisie.No_Categorie1;
                        // These fields take the model record filled from the last row of the lot
                        // query, so a lot with several models shows that row's model.
                        champModele1.avCat2.Choix = DonneeSaisie.No_Categorie2;
                        champModele1.avCat3.Choix = DonneeSaisie.No_Categorie3;
                        champModele1.avCat4.Choix = DonneeSaisie.No_Categorie4;
                        champModele1.avNiveau1.Choix = DonneeSaisie.No_Niveau1;
                        champModele1.avNiveau2.Choix = DonneeSaisie.No_Niveau2;
                        champModele1.avNiveau3.Choix = DonneeSaisie.No_Niveau3;
                        champModele1.avNiveau4.Choix = DonneeSaisie.No_Niveau4;
                        champModele1.avModele.Text = DonneeSaisie.Code_Modele;
                        champModele1.vLibelleCritere.Text = DonneeSaisie.LibelleCrit;
                        champModele1.vLibelleModele.Text = DonneeSaisie.LibelleModele;
                        champModele1.avEtiquette.Choix = DonneeSaisie.No_Etiquette;
                        avGrille.Choix = DonneeSaisie.No_Grille_Taille;
                        champModele1.avMarque.Choix = DonneeSaisie.No_Marque;
                        champModele1.avSaison.Choix = DonneeSaisie.No_Saison;
                        champModele1.avSousFamille.Choix = DonneeSaisie.No_Sous_famille;
                        champModele1.avTaxes.Choix = DonneeSaisie.No_Groupe_Taxe;
                        champModele1.avCollection.Choix = DonneeSaisie.No_Collection;
                        champModele1.avSaison.Choix = DonneeSaisie.No_Saison;

                        // The quantity list gets a lot quantity of 1, then CreateListeSaisie runs
                        // before its lot dictionary and rounding are set. Modification is cleared
                        // only after the rows are generated.
                        vListeQuantiteLot.QteLot = 1;
                        CreateListeSaisie();
                        vListeQuantiteLot.DicSaisieLot = dicSaisieLot;
                        vListeQuantiteLot.Arrondi = this.controlArrondi1.Arrondi;
                        vListeQuantiteLot.GeneListeNonThread();
                        avCritModSelect1.Focus();
                        vListeQuantiteLot.Modification = false;
                        _Modif = false;
                        
                        // A loaded lot ends with its structure locked; _EnabledLot restores the
                        // controls, and _ClearLot restores column editing.
                        _DisableLot();
                    }
                }

                /// <summary>
                /// Disables the grid, model fields, criterion selector and add/remove buttons, and
                /// stops edits in the quantity column. It then decides, for each model column,
                /// whether that column stays editable. A column is locked only when every row holds
                /// an object[] of two or more items whose second item is non-empty; a null second
                /// item also counts as filled. Example: rows {"L","S1"} and {"L","S2"} lock the
                /// column, and adding {"L",""} unlocks it. With no rows the columns keep their
                /// current flags.
                /// </summary>
                private void _DisableLot()
                {
                    avGrille.Enabled = false;
                    champModele1.Enabled = false;
                    avCritModSelect1.Enabled = false;
                    vAddModele.Enabled = false;
                    vSupModele.Enabled = false;
                    bQte.ColonneEdit = false;

                    if (vListModeleLot.Items.Count != 0)
                    {
                        foreach (BColumnHeader _Col in this.vListModeleLot.BColumnHeaders)
                        {
                            bool y = false;
                            for (int i = 0; i < vListModeleLot.Items.Count; i++)
                            {
                                object ObjAdd = vListModeleLot.Items[i].data[_Col.Index].donnee;
                                if (ObjAdd is object[])
                                {
                                    object[] _donnee = (object[])ObjAdd;
                                    if (_donnee.Length > 1)
                                    {
                                        if ((string)_donnee[1] != "")
                                            y = y;
                                        else
                                            y = true;
                                    }
                                    else
                                        y = true;
                                }
                                else
                                    y = true;
                            }
                            _Col.ColonneEdit = y;
                        }
                    }
                }

                /// <summary>
                /// Reverses _DisableLot: each control it disables is enabled again, and every model
                /// column becomes editable whatever it holds.
                /// </summary>
                private void _EnabledLot()
                {
                    avGrille.Enabled = true;
                    champModele1.Enabled = true;
                    avCritModSelect1.Enabled = true;
                    vAddModele.Enabled = true;
                    vSupModele.Enabled = true;
                    bQte.ColonneEdit = true;

                    foreach (BColumnHeader _Col in this.vListModeleLot.BColumnHeaders)
                        _Col.ColonneEdit = true;
                }

                /// <summary>
                /// Empties both lists (pending input, backing lists, items and the lot dictionary),
                /// repaints them, and resets the model fields, grid and criterion selector. Column
                /// editing is restored, but the Enabled flags set by _DisableLot are not changed
                /// here.
                /// </summary>
                private void _ClearLot()
                {
                    vListModeleLot.AnnuleSaisie();
                    vListeQuantiteLot.AnnuleSaisie();
                    champModele1.ResetObject();
                    avGrille.ResetObject();
                    vListeQuantiteLot.Modification = false;
                    vListeQuantiteLot.DicSaisieLot.Clear();
                    vListeQuantiteLot.Liste.Clear();
                    vListeQuantiteLot.Items.Clear();
                    vListeQuantiteLot.Invalidate();
                    vListModeleLot.Liste.Clear();
                    vListModeleLot.Items.Clear();
                    vListModeleLot.Invalidate();
                    avCritModSelect1.ResetObject();
                    bQte.ColonneEdit = true;

                    foreach (BColumnHeader _Col in this.vListModeleLot.BColumnHeaders)
                        _Col.ColonneEdit = true;
                }

                /// <summary>
                /// Starts a background read for the quantity entry list, but only when at least one
                /// store is selected. _Compte is incremented under _MutexCpt and passed as the
                /// first context item, which lecturelot_TraitmentComplete reads back. The value
                /// passed is read after the lock is released.
                /// </summary>
                private void _LectureModeleQte(string No_CritMod)
                {
                    if (avMultiMag1.GetListMags().Count == 0)
                        return;

                    lock (_MutexCpt)
                    {
                        _Compte++;
                    }

                    Traitment Treat = new Traitment();
                    Treat.TraitmentProc += new Traitment.TraitmentEventHandler(lecturelot_TraitmentProc);
                    Treat.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(lecturelot_TraitmentComplete);
                    Treat.BeginExecute(this, new Object[] { _Compte, _No_Interne, No_CritMod, this.avMultiMag1.GetListMags() });
                }

                /// <summary>
                /// On success, fills vSaisieLotQuantite from the worker's result, with [0] as the
                /// quantity rows and [1] as the lot entries. The lot quantity comes from
                /// vNumericQte, not the fixed 1 used in lecturelot_lot_TraitmentComplete. An error
                /// leaves the list as it was.
                /// </summary>
                private void lecturelot_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    if (Error == null)
                    {
                        int Compt = (int)Source.ContextDatas[0];
                        vSaisieLotQuantite.Liste = (List<DonneeSaisieQte>)Source.ContextReturnDatas[0];
                        vSaisieLotQuantite.QteLot = vNumericQte.ValueInt;
                        vSaisieLotQuantite.DicSaisieLot = (Dictionary<string, DonneeSaisieLot>)Source.ContextReturnDatas[1];
                        vSaisieLotQuantite.Arrondi = this.controlArrondi1.Arrondi;
                        vSaisieLotQuantite.GeneListeNonThread();
                        vSaisieLotQuantite.Modification = false;
                    }
                }
		}
}
