/*
 * Shows the detail lines of a customer order in a list and preselects one of them. Load stores the
 * order and the detail line to preselect. It then fetches category, brand, sub-family and
 * collection labels for product models not yet cached, running the query as a progress task. When
 * that task succeeds, or at once if nothing new is needed, _GenerationListDonnee builds one
 * DonneeReservation per detail line and regenerates the list. The row callback fills the columns
 * and records where the preselected line lies, and the row filter hides lines whose quantity is
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DesignProgress;
using Listes;
using System.Data;
using System.Windows.Forms;

namespace GestionVteBis.Reservation
{
    class BrowseReservation : BrowseMem<DonneeReservation>
    {
        public BrowseReservation()
        {
            // Liste is replaced as a whole by _GenerationListDonnee; this empty list stands until
            // Load has run.
            Liste = new List<DonneeReservation>();
            ControleLigneParLigne += new TControleLigneParLigne(AppelControlLigneParLigne);
            // Fills one row. Columns 0 to 15 hold display values. The slot just past the last
            // column (index Columns.Count) holds the DonneeReservation itself, so the item can be
            // read back from the row.
            AppelLigneParLigne += new TAppelLigneParLigne(delegate(List<DonneeReservation> Liste, DonneeReservation DonneeDansListe, BListViewItem Ligne)
            {
                Ligne.data[0].donnee = DonneeDansListe.Code_Modele;
                Ligne.data[1].donnee = DonneeDansListe.Niveau1;
                Ligne.data[2].donnee = DonneeDansListe.Niveau2;
                Ligne.data[3].donnee = DonneeDansListe.Niveau3;
                Ligne.data[4].donnee = DonneeDansListe.Niveau4;
                Ligne.data[5].donnee = DonneeDansListe.Taille;
                Ligne.data[6].donnee = DonneeDansListe.Qte;
                Ligne.data[7].donnee = DonneeDansListe.Pvu;
                // Column 7 shows the normal unit price Pvu, while column 8 is the actual unit
                // price Pv times the quantity, e.g. Pv 12.50 with Qte 3 gives 37.50.
                Ligne.data[8].donnee = DonneeDansListe.Pv * DonneeDansListe.Qte;
                // DateTime.MinValue is the default of DatePre and means no date, so the cell is
                // left empty.
                if (DonneeDansListe.DatePre != DateTime.MinValue)
                    Ligne.data[9].donnee = DonneeDansListe.DatePre;
                else
                    Ligne.data[9].donnee = null;
                // The sub-family code and label go into a single cell as a two-element array.
                Ligne.data[10].donnee = new object[] { DonneeDansListe.RFS, DonneeDansListe.LibRFS };
                Ligne.data[11].donnee = DonneeDansListe.Marque;
                Ligne.data[12].donnee = DonneeDansListe.Cat1;
                Ligne.data[13].donnee = DonneeDansListe.Cat2;
                Ligne.data[14].donnee = DonneeDansListe.Cat3;
                Ligne.data[15].donnee = DonneeDansListe.Cat4;

                Ligne.data[(Columns.Count)].donnee = DonneeDansListe;

                // When this row holds the detail line passed to Load (compared with ==), its
                // position in Liste is stored in _Selected.
                if (_DetailLigneCommandeClient == DonneeDansListe.DetailLigneCommandeClient)
                    _Selected = Liste.IndexOf(DonneeDansListe);
            });
            ControlSaisies.Add(new AvTextBox.AvRControlNumerique(2));
            ControlSaisies.Add(new AvTextBox.AvRControlNumerique(0));
            ControlSaisies.Add(new AvTextBox.AvRControlDate());
        }
        /// <summary>Chargement des données</summary>
        public void Load(sydaZo.GestionCdes.CommandeClient CommandeClient, sydaZo.GestionCdes.DetailLigneCommandeClient dCommandClient)
        {
            // Both are stored before any work starts, because the completion handler and the row
            // callback read them later.
            _DetailLigneCommandeClient = dCommandClient;
            _CommandeClient = CommandeClient;
            // Gathers only the critmod numbers missing from the cache. Each one is added once with
            // an empty _Modele placeholder, so duplicates across lines, or critmods seen in
            // earlier loads, cause no new query.
            List<string> listcritmod = new List<string>();
            foreach (sydaZo.GestionCdes.LigneCommandeClient ligne in CommandeClient)
            {
                if (!_DicModele.ContainsKey(ligne.Produit.NoCritmod))
                {
                    _DicModele.Add(ligne.Produit.NoCritmod, new _Modele());
                    listcritmod.Add(ligne.Produit.NoCritmod);
                }
            }
            // With nothing new to fetch, the list is built straight away from cached labels.
            if (listcritmod.Count > 0)
            {
                DesignProgress.Traitment oTraitRecept = new Traitment();
                oTraitRecept.TraitmentProc += delegate(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
                {
                    StringBuilder _sb = new StringBuilder();
                    #region Requete
                    _sb.Append("SELECT DISTINCT c.no_critmod, m.no_modele, c1.libelle, c2.libelle, c3.libelle, c4.libelle, ma.nom, sf.code_rfs, sf.libelle, co.libelle ");
                    _sb.Append("FROM critmod AS c ");
                    _sb.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele)");
                    _sb.Append("LEFT JOIN categorie1 AS c1 ON(c1.no_categorie1 = m.no_categorie1) ");
                    _sb.Append("LEFT JOIN categorie2 AS c2 ON(c2.no_categorie2 = m.no_categorie2) ");
                    _sb.Append("LEFT JOIN categorie3 AS c3 ON(c3.no_categorie3 = m.no_categorie3) ");
                    _sb.Append("LEFT JOIN categorie4 AS c4 ON(c4.no_categorie4 = m.no_categorie4) ");
                    _sb.Append("LEFT JOIN marque AS ma ON(ma.no_marque = m.no_marque) ");
                    _sb.Append("LEFT JOIN sous_famille AS sf ON(sf.no_sous_famille = m.no_sous_famille) ");
                    _sb.Append("LEFT JOIN collection AS co ON(co.no_collection = c.no_collection) ");

                    // The query is limited to the new critmod numbers. The joins are LEFT joins,
                    // so a model without a category, brand or collection still returns its row.
                    _sb.AppendFormat("WHERE c.no_critmod IN({0})", DalvaFen.StringSQL.GenerationIN(listcritmod));
                    #endregion

                    RepGestionSQL.SQLDirectReader sqlRecept = new RepGestionSQL.SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, _sb.ToString());
                    sqlRecept.DatasTraitment += new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(delegate(RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
                        {
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();
                                // The IN filter means every returned critmod already has a
                                // placeholder in _DicModele, which is filled in place.
                                _Modele m = _DicModele[SqlDataResult.DataReader.GetString(0)];
                                m.No_CritMod = SqlDataResult.DataReader.GetString(0);
                                m.No_Modele = SqlDataResult.DataReader.GetString(1);
                                m.Cat1 = SqlDataResult.DataReader.GetString(2);
                                m.Cat2 = SqlDataResult.DataReader.GetString(3);
                                m.Cat3 = SqlDataResult.DataReader.GetString(4);
                                m.Cat4 = SqlDataResult.DataReader.GetString(5);
                                m.Marque = SqlDataResult.DataReader.GetString(6);
                                m.RFS = SqlDataResult.DataReader.GetString(7);
                                m.LibRFS = SqlDataResult.DataReader.GetString(8);
                                m.Collection = SqlDataResult.DataReader.GetString(9);
                            }
                        });
                    sqlRecept.Execute(Source, new object[] { });
                };
                oTraitRecept.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(delegate(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    // On failure, the placeholders added by this load are removed, so a later Load
                    // queries them again instead of keeping empty labels.
                    if (Error == null)
                    {
                        _GenerationListDonnee();
                    }
                    else
                        foreach (string critmod in listcritmod)
                            _DicModele.Remove(critmod);
                });
                // The task is started with the form that hosts this list.
                oTraitRecept.BeginExecute(FindForm(), new object[]{});
            }
            else
                _GenerationListDonnee();
        }
        /// <summary>
        /// Rebuilds the whole list from _CommandeClient, one DonneeReservation per detail line.
        /// Each combines product fields from the order line with the cached model labels. Every
        /// product's critmod must already be in _DicModele, which Load ensures before calling this.
        /// </summary>
        void _GenerationListDonnee()
        {
            List<DonneeReservation> _LDRes = new List<DonneeReservation>();
            foreach (sydaZo.GestionCdes.LigneCommandeClient _Ligne in _CommandeClient)
            {
                foreach (sydaZo.GestionCdes.DetailLigneCommandeClient _DetLigne in _Ligne)
                {
                    DonneeReservation _Donnee = new DonneeReservation();
                    _Donnee.DetailLigneCommandeClient = _DetLigne;
                    _Donnee.LigneCommandeClient = _Ligne;
                    _Donnee.Cat1 = _DicModele[_Ligne.Produit.NoCritmod].Cat1;
                    _Donnee.Cat2 = _DicModele[_Ligne.Produit.NoCritmod].Cat2;
                    _Donnee.Cat3 = _DicModele[_Ligne.Produit.NoCritmod].Cat3;
                    _Donnee.Cat4 = _DicModele[_Ligne.Produit.NoCritmod].Cat4;
                    _Donnee.Code_Modele = _Ligne.Produit.CodeModele;
                    _Donnee.Collection = _DicModele[_Ligne.Produit.NoCritmod].Collection;
                    _Donnee.DatePre = _DetLigne.Date_Pre;
                    _Donnee.LibRFS = _DicModele[_Ligne.Produit.NoCritmod].LibRFS;
                    _Donnee.Marque = _DicModele[_Ligne.Produit.NoCritmod].Marque;
                    _Donnee.Niveau1 = _Ligne.Produit.Niv1Libelle;
                    _Donnee.Niveau2 = _Ligne.Produit.Niv2Libelle;
                    _Donnee.Niveau3 = _Ligne.Produit.Niv3Libelle;
                    _Donnee.Niveau4 = _Ligne.Produit.Niv4Libelle;
                    _Donnee.No_CritMod = _Ligne.Produit.NoCritmod;
                    _Donnee.No_DetRes = _DetLigne.NoDetail;
                    _Donnee.No_LibTaille = _DetLigne.Taille.NoLibTaille;
                    _Donnee.No_Modele = _DicModele[_Ligne.Produit.NoCritmod].No_Modele;
                    // Firm orders (Commande) show the ordered quantity. Other order types show
                    // Qte_restante, so a line with nothing remaining gets 0 and the row filter
                    // hides it.
                    if (_CommandeClient.CdeClient == DalvaFen.TypeCdeClient.Commande)
                    {
                        _Donnee.Qte = _DetLigne.Qte_cde;
                    }
                    else
                        _Donnee.Qte = _DetLigne.Qte_restante;
                    _Donnee.Pvu = _DetLigne.PvuttcNormal;
                    _Donnee.Pv = _DetLigne.Pvuttc;
                    _Donnee.RFS = _DicModele[_Ligne.Produit.NoCritmod].RFS;
                    _Donnee.Taille = _DetLigne.Taille.Libelle;
                    _LDRes.Add(_Donnee);
                }
            }
            // The new list replaces the old one before the view is regenerated on the current
            // thread.
            Liste = _LDRes;
            GeneListeNonThread();
        }
        /// <summary>
        /// Cache entry for one critmod; its fields stay empty strings until the query fills them.
        /// </summary>
        class _Modele
        {
            public string Cat1 = "";
            public string Cat2 = "";
            public string Cat3 = "";
            public string Cat4 = "";
            public string Marque = "";
            public string RFS = "";
            public string LibRFS = "";
            public string Collection = "";
            public string No_CritMod = "";
            public string No_Modele = "";
        }
        /// <summary>
        /// Row filter: only a quantity of exactly zero hides the line, so negative quantities are
        /// still shown.
        /// </summary>
        private static void AppelControlLigneParLigne(List<DonneeReservation> Liste, DonneeReservation DonneeDansListe, ref bool AfficherLigne)
        {
            if (DonneeDansListe.Qte == 0)
                AfficherLigne = false;
        }
        /// <summary>
        /// Model labels keyed by critmod, kept across Load calls on the same list.
        /// </summary>
        private Dictionary<string, _Modele> _DicModele = new Dictionary<string, _Modele>();
        private sydaZo.GestionCdes.DetailLigneCommandeClient _DetailLigneCommandeClient = null;
        private sydaZo.GestionCdes.CommandeClient _CommandeClient = null;
    }
}
