/*
 * Fills a lot-plan entry screen from two background tasks. One loads the selected size grid; the
 * other queries the chosen model criteria across the selected stores and turns each row into
 * models holding per-size, per-store article data. Both completion handlers feed the shared list
 * vListModeleLot. AutoAffectationGT then maps the grid's size columns onto each model's sizes by
 * their order, and CreateListeSaisie rebuilds the quantity list vListeQuantiteLot from every size
 * column and store. The loaded grid is kept in _GrilleGT, and column mapping does nothing until it
 * is set.
 */
using System;
using System.Collections.Generic;
using AvControl;
using ObnoTor;
using ObnoTor.VirtualForms;
using TelleLio;
using AvTextBox;
using Browse;
using DesignProgress;
using GestionBase;
using GestionBase.ClassWrite;
using GestionVte.Lot.GestionPromo;
using Listes;
using LienSGBDM;
using LienSGBDM.UIs;
using Parametrage;
using DalvaFen;
using RepGestionSQL;
using SelectionUniversel;
using TemplateObjet;
using TemplateRecord;
using MelnoBex;
using MelnoBex.Templates;
using System.Windows.Forms;


namespace GestionVte.Lot
{
    
    
    internal sealed partial class SaisiePlanLot : BrowseForm
    {
        

        /// <summary>
        /// Lance la recherche des girlle taille
        /// </summary>
        private void traiGt_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // Only a successful read is applied; on error the previous grid and lists stay as they
            // were and ExceptionHandled is left untouched.
            if (Error == null)
            {
                // readGt_RawTraitement wraps the grid in a one-item array, which
                // traiGt_TraitmentProc copies back to the task, so index 0 is the grid.
                _GrilleGT = (TGrille_Taille)Source.ContextReturnDatas[0];
                vListModeleLot.AfficheLaGrille(_GrilleGT);
                // The grid must be stored and shown first, because AutoAffectationGT reads
                // _GrilleGT and the list's size columns, and CreateListeSaisie then uses the
                // column mapping it produces.
                AutoAffectationGT(true);
                CreateListeSaisie();
            }
        }
        
        /// <summary>
        /// Lecture des grille de taille
        /// </summary>
        /// <param name="Source">Traitement origine</param>
        /// <param name="Stats">Vitesse du progress</param>
        private void traiGt_TraitmentProc(Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            // Runs on the task's worker; the raw handler does the actual reading and builds the
            // grid.
            SQLDirectReader reader = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions);
            reader.RawTraitement += readGt_RawTraitement;
            // The first context item is handed to Execute; readGt_RawTraitement reads it back as a
            // string to create the grid.
            reader.Execute(Source, Source.ContextDatas[0]);
            // Copies the reader's result to the task so traiGt_TraitmentComplete can read it.
            Source.ContextReturnData = reader.ContextReturnData;
        }

        /// <summary>
        /// Renvoi grille de taille
        /// </summary>
        /// <param name="Reader">le read sql direct</param>
        private void readGt_RawTraitement(SQLDirectReader Reader)
        {
            //grille de taille
            var GrilleGt = TGrille_Taille.CreateGrille_Taille((String)Reader.ContextDatas[0], Reader);

            //renvoi des valeurs            
            Reader.ContextReturnData = new Object[] { GrilleGt };
        }

        /// <summary>
        /// Association au trait : ajout modele
        /// </summary>
        private void traitementAddModele_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // Any hint left from an earlier empty result is closed before either outcome, so at
            // most one hint exists at a time.
            if (_VCtrlHotSpot2 != null)
                _VCtrlHotSpot2.Close();
            _VCtrlHotSpot2 = null;

            // On error nothing is added and no hint is shown.
            if (Error == null)
            {
                // One model per distinct criterion, in the order the query returned them.
                var ObjReturn = (List<ModeleAddLot>)Source.ContextReturnDatas[0];
                if (ObjReturn.Count > 0)
                {
                    // New models are appended; models already in the list are kept.
                    vListModeleLot.Liste.AddRange(ObjReturn);
                    // The first new model is passed to the list regeneration.
                    vListModeleLot.GeneListeNonThread(ObjReturn[0]);
                    avCritModSelect1.Focus();
                    // Mapping runs before GenerationModele and CreateListeSaisie so the new models
                    // already have their size columns assigned when the entry list is rebuilt; the
                    // call also regenerates the model list.
                    AutoAffectationGT(true);
                    GenerationModele();
                    CreateListeSaisie();
                    //RAZ choix critere modele
                    avCritModSelect1.ResetObject();
                }
                else
                {
                    // No article row matched the criteria in the selected stores, so a hint is
                    // attached to the criterion selector with the value passed as is.
                    _VCtrlHotSpot2 = new VCtrlHotSpot(avCritModSelect1, 16777346);
                }
            }
        }

        /// <summary>
        /// Génère la liste des modèles
        /// </summary>
        /// <param name="No_Critmods">Liste des C à ajouter</param>
        private void _AddModeleLot(String No_Critmods)
        {
            //valide 
            if (No_Critmods == "" || avMultiMag1.GetListMags().Count == 0)
                return;
            // Verifie si le critere modele existe deja
            bool exist = false;
            // Exact string comparison of the whole argument with each model's criterion number;
            // the first match ends the call without any query.
            foreach (ModeleAddLot modelAl in vListModeleLot.Liste)
            {
                if (modelAl.No_CritMod == No_Critmods)
                {
                    exist = true;
                    break;
                }
            }
            if (exist)
                return;

            // The task gets three context items: the query, an empty string and an empty quantity
            // map. With the map empty, every model created from this query starts with quantity 1.
            var traitment = new Traitment();
            traitment.TraitmentProc += traitementAddModele_TraitmentProc;
            traitment.TraitmentComplete += traitementAddModele_TraitmentComplete;
            traitment.BeginExecute(this, new Object[] { GeneratQueryLot(No_Critmods, avMultiMag1.GetListMags()), "", new Dictionary<string, int>() });
        }

        /// <summary>
        /// Génère la requête pr les modeles
        /// </summary>
        /// <param name="No_Critmods">Liste de modele</param>
        /// <param name="Magasins">liste des magasins</param>
        /// <returns></returns>
        private string GeneratQueryLot(String No_Critmods, List<String> Magasins)
        {
            var strbuilder = new System.Text.StringBuilder();
            // 52 columns read by position in readAddModele_DatasTraitment: 0 to 34 fill the model
            // and 35 to 51 one size in one store. Adding, removing or reordering a column here
            // shifts every index there.
            strbuilder.Append("SELECT m.code_modele, sf.code_rfs, c1.libelle, c2.libelle, c3.libelle, c4.libelle, co.libelle, c.libelle, ma.nom, m.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle, sf.libelle, s.libelle, m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, c.no_collection, c.no_critmod, m.no_marque, m.no_modele, c.no_niveau1, c.no_niveau2, c.no_niveau3, c.no_niveau4, c.no_saison, m.no_sous_famille, c.pm, m.no_grille_taille, gt.no_groupe_taille, m.no_etiquette, m.no_groupe_taxe, mag.code_magasin, a.no_libtaille, a.no_magasin, mag.nom, mag.t_nomsociete, a.pa, a.pa_hc, a.pamp, a.pva, a.stock, mag.ville, lt.ordre, a.cde, lt.libelle, mo.symbole, mo.no_monnaies, a.no_article ");
            strbuilder.Append("FROM article AS a ");
            // LEFT JOINs keep each article row even when a lookup row is missing.
            strbuilder.Append("LEFT JOIN critmod As c ON (c.no_critmod = a.no_critmod) ");
            strbuilder.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
            strbuilder.Append("LEFT JOIN categorie1 AS c1 ON(m.no_categorie1 = c1.no_categorie1) ");
            strbuilder.Append("LEFT JOIN categorie2 AS c2 ON(m.no_categorie2 = c2.no_categorie2) ");
            strbuilder.Append("LEFT JOIN categorie3 AS c3 ON(m.no_categorie3 = c3.no_categorie3) ");
            strbuilder.Append("LEFT JOIN categorie4 AS c4 ON(m.no_categorie4 = c4.no_categorie4) ");
            strbuilder.Append("LEFT JOIN marque AS ma ON(ma.no_marque = m.no_marque) ");
            strbuilder.Append("LEFT JOIN niveau1 AS n1 ON(c.no_niveau1 = n1.no_niveau1) ");
            strbuilder.Append("LEFT JOIN niveau2 AS n2 ON(c.no_niveau2 = n2.no_niveau2) ");
            strbuilder.Append("LEFT JOIN niveau3 AS n3 ON(c.no_niveau3 = n3.no_niveau3) ");
            strbuilder.Append("LEFT JOIN niveau4 AS n4 ON(c.no_niveau4 = n4.no_niveau4) ");
            strbuilder.Append("LEFT JOIN saison AS s ON(s.no_saison = c.no_saison) ");
            strbuilder.Append("LEFT JOIN collection AS co ON(co.no_collection = c.no_collection) ");
            strbuilder.Append("LEFT JOIN sous_famille AS sf ON(sf.no_sous_famille = m.no_sous_famille) ");
            strbuilder.Append("LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) ");
            strbuilder.Append("LEFT JOIN grille_taille AS gt ON(lt.no_grille_taille = gt.no_grille_taille) ");
            strbuilder.Append("LEFT JOIN magasin AS mag ON(mag.no_magasin= a.no_magasin) ");
            strbuilder.Append("LEFT JOIN monnaies AS mo ON(mo.no_monnaies = mag.no_monnaies) ");
            // No_Critmods is inserted into IN exactly as given, so it must already be formatted as
            // SQL list items; store numbers are turned into a list by StringSQL.GenerationIN.
            // Sorting by criterion, then size order, puts the returned models in criterion order.
            // It also decides which store row for each size order is kept first in PosTaille.
            strbuilder.AppendFormat("WHERE a.no_critmod IN({0}) AND a.no_magasin IN({1}) ORDER BY c.no_critmod, lt.ordre", No_Critmods, StringSQL.GenerationIN(Magasins));
            return strbuilder.ToString();
        }

        /// <summary>
        /// Récupère une le modele saisie et ses tailles dispo dans le magasin et monte les infos
        /// </summary>
        /// <param name="Source">Traitement origine</param>
        /// <param name="Stats">Vitesse du progress</param>
        private void traitementAddModele_TraitmentProc(Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            // The query is the first context item; copying the task context lets the row handler
            // find the quantity map as the third item.
            SQLDirectReader Reader = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, (String)Source.ContextDatas[0]);
            Reader.DatasTraitment += readAddModele_DatasTraitment;
            Reader.ContextData = Source.ContextData;
            Reader.Execute(Source);
            Source.ContextReturnData = Reader.ContextReturnData;
        }

        /// <summary>
        /// Ajoute un nv modèle à la liste des modèles
        /// </summary>
        /// <param name="Reader">le direct Read</param>
        /// <param name="SqlDataResult">la requette SQL</param>
        private void readAddModele_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            //Quantité à saisir
            var DicQteSaisie = (Dictionary<string, int>)Reader.ContextDatas[2];
            
            //Retour
            var ListeRetour = new List<ModeleAddLot>();
            
            //Classe les Modèle par les critmod
            Dictionary<String, ModeleAddLot> DicMis2PointUn = new Dictionary<string, ModeleAddLot>();
            while (SqlDataResult.DataReader.Read())
            {
                // Checked on every row, so a cancelled task stops between rows.
                Reader.CancelCheck();

                ModeleAddLot Model = null;
                // Column 21 is the criterion number. The first row for a criterion creates its
                // model from columns 0 to 34, and later rows only add size data to it.
                String No_Critmod = SqlDataResult.DataReader.GetString(21);
                if (!DicMis2PointUn.ContainsKey(No_Critmod))
                {
                    Model = new ModeleAddLot();
                    Model.Code_Modele = SqlDataResult.DataReader.GetString(0);
                    Model.Code_RFS = SqlDataResult.DataReader.GetString(1);
                    Model.LibCat1 = SqlDataResult.DataReader.GetString(2);
                    Model.LibCat2 = SqlDataResult.DataReader.GetString(3);
                    Model.LibCat3 = SqlDataResult.DataReader.GetString(4);
                    Model.LibCat4 = SqlDataResult.DataReader.GetString(5);
                    Model.LibCollection = SqlDataResult.DataReader.GetString(6);
                    Model.LibCritmod = SqlDataResult.DataReader.GetString(7);
                    Model.LibMarque = SqlDataResult.DataReader.GetString(8);
                    Model.LibModele = SqlDataResult.DataReader.GetString(9);
                    Model.LibN1 = SqlDataResult.DataReader.GetString(10);
                    Model.LibN2 = SqlDataResult.DataReader.GetString(11);
                    Model.LibN3 = SqlDataResult.DataReader.GetString(12);
                    Model.LibN4 = SqlDataResult.DataReader.GetString(13);
                    Model.LibRFS = SqlDataResult.DataReader.GetString(14);
                    Model.LibSaison = SqlDataResult.DataReader.GetString(15);
                    Model.No_Categorie1 = SqlDataResult.DataReader.GetString(16);
                    Model.No_Categorie2 = SqlDataResult.DataReader.GetString(17);
                    Model.No_Categorie3 = SqlDataResult.DataReader.GetString(18);
                    Model.No_Categorie4 = SqlDataResult.DataReader.GetString(19);
                    Model.No_Collection = SqlDataResult.DataReader.GetString(20);
                    Model.No_CritMod = No_Critmod;
                    Model.No_Marque = SqlDataResult.DataReader.GetString(22);
                    Model.No_Modele = SqlDataResult.DataReader.GetString(23);
                    Model.No_Niveau1 = SqlDataResult.DataReader.GetString(24);
                    Model.No_Niveau2 = SqlDataResult.DataReader.GetString(25);
                    Model.No_Niveau3 = SqlDataResult.DataReader.GetString(26);
                    Model.No_Niveau4 = SqlDataResult.DataReader.GetString(27);
                    Model.No_Saison = SqlDataResult.DataReader.GetString(28);
                    Model.No_Sous_Famille = SqlDataResult.DataReader.GetString(29);
                    Model.Pm = SqlDataResult.DataReader.GetBoolean(30);
                    Model.No_Grille_Taille = SqlDataResult.DataReader.GetString(31);
                    Model.No_Groupe_Taille = SqlDataResult.DataReader.GetString(32);
                    Model.No_Etiquette = SqlDataResult.DataReader.GetString(33);
                    Model.No_Groupe_Taxe = SqlDataResult.DataReader.GetString(34);
                    // Quantity comes from the map passed in, else 1.
                    if (DicQteSaisie.ContainsKey(No_Critmod))
                        Model.Qte = DicQteSaisie[No_Critmod];
                    else
                        Model.Qte = 1;
                    // The dictionary finds a model by criterion, and the list keeps first-seen
                    // order for the result.
                    DicMis2PointUn.Add(Model.No_CritMod, Model);
                    ListeRetour.Add(Model);
                }
                else
                {
                    Model = DicMis2PointUn[No_Critmod];
                }
                //Ajout des données article sur les modele
                DonneTaille DonTailleTmp = new DonneTaille();
                // Each row describes one article, meaning one size in one store.
                DonTailleTmp.Code_Magasin = SqlDataResult.DataReader.GetInt32(35);
                DonTailleTmp.No_LibTaille = SqlDataResult.DataReader.GetString(36);
                DonTailleTmp.No_Magasin = SqlDataResult.DataReader.GetString(37);
                DonTailleTmp.NomMag = SqlDataResult.DataReader.GetString(38);
                DonTailleTmp.NomSociete = SqlDataResult.DataReader.GetString(39);
                DonTailleTmp.Pa = SqlDataResult.DataReader.GetDecimal(40);
                DonTailleTmp.Pa_HC = SqlDataResult.DataReader.GetDecimal(41);
                DonTailleTmp.Pamp = SqlDataResult.DataReader.GetDecimal(42);
                DonTailleTmp.Pv = SqlDataResult.DataReader.GetDecimal(43);
                DonTailleTmp.Stock = SqlDataResult.DataReader.GetInt32(44);
                DonTailleTmp.Ville = SqlDataResult.DataReader.GetString(45);
                DonTailleTmp.Ordre = SqlDataResult.DataReader.GetInt32(46);
                DonTailleTmp.Cde = SqlDataResult.DataReader.GetInt32(47);
                DonTailleTmp.LibTaille = SqlDataResult.DataReader.GetString(48);
                DonTailleTmp.Symbole = SqlDataResult.DataReader.GetString(49);
                DonTailleTmp.No_Monnaies = SqlDataResult.DataReader.GetString(50);
                DonTailleTmp.No_Article = SqlDataResult.DataReader.GetString(51);
                // The key is size number and store number, e.g. size 12 in store 3 gives "12-3".
                // CreateListeSaisie builds the same key to find the article. Dictionary.Add throws
                // if a model gets the same pair twice.
                String ItemName = String.Format("{0}-{1}", DonTailleTmp.No_LibTaille, DonTailleTmp.No_Magasin);
                Model.DonneTailles.Add(ItemName, DonTailleTmp);
                // Only the first row per size order is kept, so PosTaille holds one store's data
                // per position. AutoAffectationGT uses it to match grid columns by order.
                if (!Model.PosTaille.ContainsKey(DonTailleTmp.Ordre))
                {
                    Model.PosTaille.Add(DonTailleTmp.Ordre, DonTailleTmp);
                }
            }
            // Wrapped in a one-item array; traitementAddModele_TraitmentComplete reads index 0.
            Reader.ContextReturnData = new Object[] { ListeRetour };
        }

        /// <summary>
        /// permet de générer la liste des des articles saisie
        /// </summary>
        private void CreateListeSaisie()
        {
            // With no models, the quantity list is left as it was.
            if (vListModeleLot.Liste.Count == 0)
                return;
            //Liste de retour par magasins
            var Liste = new List<DonneeSaisieQte>();
            //dictionnaire des donnée brute à arrondir
            Dictionary<string, DonneeSaisieLot> DicDonneBase = new Dictionary<string, DonneeSaisieLot>();
            //Fabrique l'article du plan de lot pour chaque ligne et chaque magasins du plan de lot par modeles
            foreach (BColumnHeader Bc in vListModeleLot.BColumnHeaders)
            {
                // Only columns tagged with a size are size columns; others are skipped.
                if (Bc.Tag == null)
                    continue;
                TLibTaille TaillTmp = (TLibTaille)Bc.Tag;
                //Parcours des magasins
                foreach (string No_Magasin in avMultiMag1.GetListMags())
                {
                    //Controle saisie magasin
                    bool ControlsurMagasin = true;
                    // info modele
                    DonneeSaisieQte DonTemp = new DonneeSaisieQte();
                    // Header fields come from the model entry controls and the grid chooser and
                    // are the same for every size and store; texts are lowercased and trimmed.
                    DonTemp.Code_Modele = champModele1.avModele.Text.ToLower().Trim();
                    DonTemp.LibelleCrit = champModele1.vLibelleCritere.Text.ToLower().Trim();
                    DonTemp.LibelleModele = champModele1.vLibelleModele.Text.ToLower().Trim();
                    DonTemp.No_Categorie1 = champModele1.avCat1.Choix;
                    DonTemp.No_Categorie2 = champModele1.avCat2.Choix;
                    DonTemp.No_Categorie3 = champModele1.avCat3.Choix;
                    DonTemp.No_Categorie4 = champModele1.avCat4.Choix;
                    DonTemp.No_Collection = champModele1.avCollection.Choix;
                    DonTemp.No_Etiquette = champModele1.avEtiquette.Choix;
                    DonTemp.No_Grille_Taille = avGrille.Choix;
                    DonTemp.No_Groupe_Taxe = champModele1.avTaxes.Choix;
                    DonTemp.No_LibTaille = TaillTmp.No_LibTaille;
                    DonTemp.No_Marque = champModele1.avMarque.Choix;
                    DonTemp.No_Niveau1 = champModele1.avNiveau1.Choix;
                    DonTemp.No_Niveau2 = champModele1.avNiveau2.Choix;
                    DonTemp.No_Niveau3 = champModele1.avNiveau3.Choix;
                    DonTemp.No_Niveau4 = champModele1.avNiveau4.Choix;
                    DonTemp.No_Saison = champModele1.avSaison.Choix;
                    DonTemp.No_Sous_famille = champModele1.avSousFamille.Choix;
                    // Infos sur les articles
                    foreach (BListViewItem Item in vListModeleLot.Items)
                    {
                        // The model object sits in the data slot just past the visible columns.
                        ModeleAddLot modelLot = (ModeleAddLot)Item.data[vListModeleLot.Columns.Count].donnee;
                        // The cell's second item for this size column is read as the size number,
                        // to build the same key as readAddModele_DatasTraitment.
                        String No_Lib = (string)Item.data[Bc.Index].Donnees[1];
                        String ItemIndex = String.Format("{0}-{1}", No_Lib, No_Magasin);
                        if (modelLot.DonneTailles.ContainsKey(ItemIndex))
                        {
                            var DonArt = new DonneeArticle();
                            DonTemp.DonneeArticle.Add(DonArt);
                            var ItemArt = modelLot.DonneTailles[ItemIndex];
                            // Store fields are rewritten by each model's article for the same
                            // store.
                            DonTemp.Code_Magasin = ItemArt.Code_Magasin;
                            DonTemp.No_Magasin = ItemArt.No_Magasin;
                            DonTemp.NomMagasin = ItemArt.NomMag;
                            DonTemp.Societe = ItemArt.NomSociete;
                            DonArt.Pa = ItemArt.Pa;
                            DonArt.Pa_HC = ItemArt.Pa_HC;
                            DonArt.Pamp = ItemArt.Pamp;
                            DonArt.Pv = ItemArt.Pv;
                            DonArt.Stock = ItemArt.Stock;
                            // Each article takes its own model's quantity.
                            DonArt.Qte = modelLot.Qte;
                            DonTemp.Ville = ItemArt.Ville;
                            DonTemp.Taille = TaillTmp.Libelle;
                            DonTemp.Postaille = TaillTmp.Ordre;
                            DonArt.No_LibTaille = No_Lib;
                            DonTemp.No_Monnaies = ItemArt.No_Monnaies;
                            DonTemp.Symbole = ItemArt.Symbole;
                            DonArt.No_CritMod = modelLot.No_CritMod;
                            DonArt.No_Article = ItemArt.No_Article;
                            DonArt.No_Magasin = DonTemp.No_Magasin;

                            //Dictionnaire des données brute pour arrondi entete plan de lot

                            //Quantité commandé
                            String Id_QteCom = String.Format("{0}-{1}-{2}", DonTemp.No_Magasin, 1, TaillTmp.No_Interne);
                            // Key is store, 1, internal size number, e.g. store 5 and size 7 give
                            // "5-1-7". An entry already in the old map is carried into the new
                            // one, so values entered for a pair still listed are kept, while other
                            // pairs are dropped at the end.
                            if (vListeQuantiteLot.DicSaisieLot.ContainsKey(Id_QteCom))
                            {
                                if (!DicDonneBase.ContainsKey(Id_QteCom))
                                    DicDonneBase.Add(Id_QteCom, vListeQuantiteLot.DicSaisieLot[Id_QteCom]);
                            }

                        }
                        else
                        {
                            // One model lacking this size in this store drops the whole size-store
                            // entry, so an entry is kept only when every model has the article.
                            // With no rows, the entry is kept with no articles.
                            ControlsurMagasin = false;
                            break;
                        }
                    }
                    // Entries are added in column order, then store order.
                    if (ControlsurMagasin)
                        Liste.Add(DonTemp);
                }
            }
            // The old quantity map was read during the loops, so it is replaced only now.
            vListeQuantiteLot.Liste = Liste;
            // The lot quantity is reset to 1 on every rebuild.
            vListeQuantiteLot.QteLot = 1;
            vListeQuantiteLot.DicSaisieLot = DicDonneBase;
            // Rounding is taken from the rounding control at each rebuild.
            vListeQuantiteLot.Arrondi = controlArrondi1.Arrondi;
            vListeQuantiteLot.GeneListeNonThread();

        }

        /// <summary>
        /// Affecte la grille de taille aux modèle s'il es disponible dans les modelesG
        /// </summary>
        /// <param name="refrech"></param>
        private void AutoAffectationGT(bool refrech)
        {
            // With no grid loaded nothing is mapped, and the list is not refreshed even when
            // asked.
            if (_GrilleGT != null)
            {
                // Models of another size group are skipped and keep no mapping from this grid.
                foreach (ModeleAddLot mod in vListModeleLot.Liste)
                {
                    //Vaérifie avec la grille selectionner
                    if (mod.No_Groupe_Taille == _GrilleGT.No_Groupe_Taille)
                    {
                        //Affetation des configuration de taille
                        foreach (BColumnHeader Bc in vListModeleLot.BColumnHeaders)
                        {
                            if (Bc.Tag == null)
                                continue;
                            TLibTaille TaillTmp = (TLibTaille)Bc.Tag;
                            // Existing column assignments are kept, so only unmapped columns are
                            // filled, by matching the column's size order with the model's
                            // PosTaille. For example, a column with order 3 takes the model's size
                            // at order 3, if it has one.
                            if (!mod.GroupeTaillesSaisie.ContainsKey(Bc.Index))
                            {
                                if (mod.PosTaille.ContainsKey(TaillTmp.Ordre))
                                {
                                    // Stores the size label and size number for that column.
                                    mod.GroupeTaillesSaisie.Add(Bc.Index, new String[] { mod.PosTaille[TaillTmp.Ordre].LibTaille, mod.PosTaille[TaillTmp.Ordre].No_LibTaille });
                                }
                            }
                        }
                    }
                }
                // Callers pass false to map without regenerating the list.
                if (refrech)
                    vListModeleLot.GeneListeNonThread();
            }
        }
    }
}
