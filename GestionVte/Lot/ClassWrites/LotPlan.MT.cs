/*
 * TLotPlan holds a lot plan's dates, text, update mode and store links. GenerationInstruction
 * turns entered quantities and prices into everything the plan writes: one TLot per bundle
 * quantity with its model and criterion, and a TLotPrix with components and an article for each
 * accepted entry. It also builds stock movement entries, lines and details when a quantity
 * changes, plus direct article price updates. The caller's DicEnt and EntMvts receive the movement
 * entries, so they are kept per store outside the call. InstructionWrite clears the plan's saved
 * store links before its base write, and each TLotPlanMagasin always writes its link again, so the
 * links are rewritten in full.
 */
using System;
using System.Collections.Generic;
using GestionBase.ClassWrite;
using DalvaFen;
using RepGestionSQL;
using GestionBase;
using RepGestionBase;
using LoadResources;
using LienSGBDM;
using RepGestionBase.Replication;

namespace GestionVte.Lot.ClassWrites
{
    public class TLotPlan : TClassWrite
    {
        /// <summary>
        /// This stays empty until SetNoInterne is called. Empty means the plan has no saved row,
        /// which changes where GenerationInstruction places the lot writes and when it returns
        /// nothing.
        /// </summary>
        internal string _I_No_LotPlan = "";
        internal DateTime _C_DateDebut = DateTime.MinValue;
        internal DateTime _C_DateFin = DateTime.MinValue;
        internal string _C_Libelle = "";
        /// <summary>
        /// No_Collection and Entmulti are copied onto each movement entry that
        /// GenerationInstruction creates.
        /// </summary>
        public string No_Collection = "";
        internal int _C_Maj = 0;
        private TLotPlanMagasins _LotPlanMagasins = new TLotPlanMagasins();
        public string Entmulti = "";

        public TLotPlanMagasins LotPlanMagasins { get { return _LotPlanMagasins; } }

        /// <summary>
        /// The value is stored as an int and cast to OpMaj on read; the setter compares the int
        /// values.
        /// </summary>
        public OpMaj Maj 
        { 
            get {return (OpMaj)_C_Maj;} 
            set { 
                if (_C_Maj != (int)value)
                {
                    _C_Maj = (int)value;
                    _Modifier = true;
                }
            } 
        }

        public DateTime DateDebut
        {
            get { return _C_DateDebut; }
            set
            {
                if (_C_DateDebut != value)
                {
                    _C_DateDebut = value;
                    _Modifier = true;
                };
            }
        }
        public DateTime DateFin
        {
            get { return _C_DateFin; }
            set
            {
                if (_C_DateFin != value)
                {
                    _C_DateFin = value;
                    _Modifier = true;
                };
            }
        }
        public string Libelle
        {
            get { return _C_Libelle; }
            set
            {
                if (_C_Libelle != value)
                {
                    _C_Libelle = value;
                    _Modifier = true;
                };
            }
        }

        public override Instructions InstructionWrite()
        {
            AutoClean();
            Instructions Instructions = new Instructions();
            // A saved plan whose store links report writes first deletes all its lotplanmagasin
            // rows, so the inserts that each TLotPlanMagasin always makes do not meet old ones.
            // The delete sits ahead of the base write in the list.
            if (_I_No_LotPlan.Length!=0 && _LotPlanMagasins.IsCreateInstruction())
                Instructions.Add( new InstDeleteLien("LotPlanMagasin", _I_No_LotPlan, "No_LotPlan"));
            Instructions.Add(base.InstructionWrite());
            return Instructions;
        }

        public static TLotPlan CreateLotPlan(string No_LotPlan, SQLDirectReader Source)
        {
            TLotPlan Plan = new TLotPlan();
            Plan.Traitment = Source;
            // Null becomes empty and apostrophes are doubled before the number goes into the SQL
            // condition.
            Plan.Read("lotplan.no_lotplan = '" + (No_LotPlan ?? "").Replace("'", "''") + "'");
            return Plan;
        }

        /// <summary>
        /// This sets the number without marking a change. GenerationInstruction stamps it on each
        /// new lot as No_LotPlan.
        /// </summary>
        public void SetNoInterne(string No_Interne)
        {
            _I_No_LotPlan = No_Interne;
        }

        /// <summary>
        /// Rows of ListSaisieQte are matched with entries of DicSaisieQte by the key
        /// "store-quantity-size". Quantitatif decides which bundle quantities count and how model
        /// codes are formed. Entries that pass build lots, price rows, articles and movements, and
        /// the result nests them by whether the plan is saved.
        /// </summary>
        public Instructions GenerationInstruction(List<DonneeSaisieQte> ListSaisieQte, Dictionary<string, DonneeSaisieLot> DicSaisieQte, Dictionary<String, PEntMvt> DicEnt, PEntMvts EntMvts, bool Quantitatif)
        {
            Instructions lInstTot = new Instructions();
            List<Int32> LqteLot = new List<int>();
            Dictionary<Int32, TLot> Lots = new Dictionary<int,TLot>();
            Dictionary<Int32, DonneeSaisieLot> LsNo_Lot = new Dictionary<int, DonneeSaisieLot>();
            // Gathers each distinct bundle quantity once, keeping entry order, plus the first
            // saved entry for each quantity so every entry of that quantity lands in the same
            // bundle.
            foreach (DonneeSaisieLot lSaisieModele in DicSaisieQte.Values)
            {
                DonneeSaisieLot lSaisieModele2 = lSaisieModele;
                if (!Lots.ContainsKey(lSaisieModele2.QteLot))
                {
                    Lots.Add(lSaisieModele2.QteLot , null);
                    LqteLot.Add(lSaisieModele2.QteLot);
                };
                if (lSaisieModele2.No_Lot != "")
                {
                    if (!LsNo_Lot.ContainsKey(lSaisieModele2.QteLot))
                        LsNo_Lot.Add(lSaisieModele2.QteLot, lSaisieModele2);
                }
                
            }
            // The column size of modele.code_modele, read from the schema, bounds every model code
            // built below.
            InfoTable InfoTable = SGBDM.ListeConnexions.BaseSchema.ReturnObject("modele");
            DescriptionChamp code_modele = InfoTable.Champs.ReturnObject("code_modele");
            foreach (DonneeSaisieQte lSaisieQte in ListSaisieQte)
            {
                foreach (int iQteLot in LqteLot)
                {


                    // For example, store M1, bundle 3 and size T2 give "M1-3-T2", and a row with
                    // no such entry is skipped.
                    String IndexSaisieModele = String.Format("{0}-{1}-{2}", lSaisieQte.No_Magasin, iQteLot, lSaisieQte.No_LibTaille);

                    // Quantitatif keeps only bundles above 1; otherwise bundles of at least 1 are
                    // kept. So bundle 1 is skipped in quantity mode and bundle 0 in the other.
                    if (!(DicSaisieQte.ContainsKey(IndexSaisieModele) && (iQteLot > 1 || !Quantitatif) && (iQteLot >= 1 || Quantitatif)))
                        continue;

                    DonneeSaisieLot lSaisieModele = DicSaisieQte[IndexSaisieModele];
                    

                    // An entry is skipped when neither the price nor the quantity changed, or when
                    // the new price is 0. Since && binds before ||, NewPv of 0 skips even a
                    // changed quantity.
                    if (lSaisieModele.NewPv == lSaisieModele.Pv && (lSaisieModele.NewQte - lSaisieModele.Qte) == 0 || lSaisieModele.NewPv == 0)
                    {
                        continue;
                    };
                    // A size new to a saved bundle joins it, and its model (else a second model was made for it)
                    DonneeSaisieLot Enregistre;
                    if (LsNo_Lot.TryGetValue(iQteLot, out Enregistre))
                    {
                        lSaisieModele.No_Lot = Enregistre.No_Lot;
                        lSaisieModele.No_Modele = Enregistre.No_Modele;
                        lSaisieModele.No_Critmod = Enregistre.No_Critmod;
                    }

                    // The article starts with the old price Pv; its PVA, PA_HC and PA are set
                    // again after the movements.
                    RArticle lArticle = new RArticle();
                    lArticle.No_LibTaille = lSaisieQte.No_LibTaille;
                    lArticle.No_Magasin = lSaisieModele.No_Magasin;
                    lArticle.No_Critmod = lSaisieModele.No_Critmod;
                    lArticle.PA_HC = lSaisieModele.Pa_HC;
                    lArticle.PA = lSaisieModele.Pamp;
                    lArticle.PVA = lSaisieModele.Pv;
                    // SetNoArticle keeps the entry's article number, which is empty when the
                    // article is new.
                    lArticle.SetNoArticle(lSaisieModele.No_Article);
                    // The article is always written as new, even when it has a number (which keeps its row: its new
                    // price is updated below).
                    lArticle.ForceNew();

                    // There is one price row per accepted entry, holding one component per
                    // DonneeArticle of the row.
                    TLotPrix LotPrix = new TLotPrix();

                    foreach (DonneeArticle lDArticle in lSaisieQte.DonneeArticle)
                    {
                        TLotComposant lLotComposant = new TLotComposant();
                        lLotComposant.No_CritMod = lDArticle.No_CritMod;
                        lLotComposant.No_LibTaille = lDArticle.No_LibTaille;
                        // Every component takes the entry's price row number, as the price row
                        // itself does below.
                        lLotComposant.No_LotPrix = lSaisieModele.No_LotPrix;
                        lLotComposant.Qte = lDArticle.Qte;
                        // A saved component is known by its model and size in a lot of models (SaisiePlanLot's
                        // readlot_lot_DatasTraitment), by its store and size in a quantity lot (readlot_DatasTraitment)
                        String No_Composant = string.Format("{0}-{1}", lDArticle.No_CritMod, lDArticle.No_LibTaille);
                        if (!lSaisieModele.DicNo_LotComposant.ContainsKey(No_Composant))
                            No_Composant = string.Format("{0}-{1}", lDArticle.No_Magasin, lDArticle.No_LibTaille);
                        // When neither key matches, the number stays empty, so the component
                        // counts as new.
                        if (lSaisieModele.DicNo_LotComposant.ContainsKey(No_Composant))
                            lLotComposant.SetNoInterne(lSaisieModele.DicNo_LotComposant[No_Composant]);
                        else
                            lLotComposant.SetNoInterne("");

                        LotPrix.LotComposants.Add(lLotComposant);
                    }

                    



                    // Pv starts at the old price and is set to NewPv once the movements are built.
                    LotPrix.No_Article = lSaisieModele.No_Article;
                    LotPrix.No_Lot = lSaisieModele.No_Lot;
                    LotPrix.Pv = lSaisieModele.Pv;

                    LotPrix.SetNoInterne(lSaisieModele.No_LotPrix);
                    LotPrix.Article = lArticle;

                    // Only the first entry to reach a bundle quantity builds that lot and its
                    // model; later entries of the same quantity reuse them. The model therefore
                    // takes its numbers from that first entry, after any saved-bundle override
                    // above.
                    if (Lots[iQteLot] is null)
                    {

                        TLot Lot = new TLot();
                        Lot.Modele.CritMod.No_Collection = lSaisieQte.No_Collection;
                        Lot.Modele.CritMod.No_Modele = lSaisieModele.No_Modele;
                        Lot.Modele.CritMod.No_Niveau1 = lSaisieQte.No_Niveau1;
                        Lot.Modele.CritMod.No_Niveau2 = lSaisieQte.No_Niveau2;
                        Lot.Modele.CritMod.No_Niveau3 = lSaisieQte.No_Niveau3;
                        Lot.Modele.CritMod.No_Niveau4 = lSaisieQte.No_Niveau4;
                        Lot.Modele.CritMod.No_Saison = lSaisieQte.No_Saison;
                        Lot.Modele.CritMod.No_SequencePhoto = "%nil%";
                        Lot.Modele.CritMod.Pm = lSaisieQte.Pm;
                        Lot.Modele.CritMod.Libelle = lSaisieQte.LibelleCrit;
                        Lot.Modele.CritMod.SetNoInterne(lSaisieModele.No_Critmod);
                        if (Quantitatif)
                        {
                            
                            // The code is cut, not trimmed, so that "-x" and the bundle quantity
                            // still fit the column, then lowercased. With a column size of 20 and
                            // bundle 12, at most 16 characters are kept and "-x12" is appended.
                            Lot.Modele.Code_Modele = string.Format("{0}-x{1}", lSaisieQte.Code_Modele.Substring(0, Math.Min(lSaisieQte.Code_Modele.Length, Convert.ToInt32(code_modele.Taille) - (2 + iQteLot.ToString().Length))).ToLower(), iQteLot);
                        }
                        else
                        {
                            
                            // The code is trimmed, cut to the column size and lowercased, with no
                            // bundle suffix.
                            Lot.Modele.Code_Modele = lSaisieQte.Code_Modele.Trim().Substring(0, Math.Min(lSaisieQte.Code_Modele.Trim().Length, Convert.ToInt32(code_modele.Taille))).ToLower();
                        };
                        Lot.Modele.Libelle = lSaisieQte.LibelleModele;
                        Lot.Modele.No_Categorie1 = lSaisieQte.No_Categorie1;
                        Lot.Modele.No_Categorie2 = lSaisieQte.No_Categorie2;
                        Lot.Modele.No_Categorie3 = lSaisieQte.No_Categorie3;
                        Lot.Modele.No_Categorie4 = lSaisieQte.No_Categorie4;
                        Lot.Modele.No_Etiquette = lSaisieQte.No_Etiquette;
                        Lot.Modele.No_Grille_Taille = lSaisieQte.No_Grille_Taille;
                        Lot.Modele.No_Groupe_Taxe = lSaisieQte.No_Groupe_Taxe;
                        Lot.Modele.No_Marque = lSaisieQte.No_Marque;
                        Lot.Modele.No_Sous_Famille = lSaisieQte.No_Sous_famille;
                        // Both the model and the lot are forced new, whatever saved numbers they
                        // were given.
                        Lot.Modele.SetNoInterne(lSaisieModele.No_Modele);
                        Lot.Modele.TypeModeles = TypeModeles.Lot;
                        Lot.Modele.ForceNew();
                        Lot.No_CritMod = lSaisieModele.No_Critmod;
                        Lot.No_LotPlan = _I_No_LotPlan;
                        // The lot quantity is the bundle quantity this lot is keyed by in Lots.
                        Lot.Qte = iQteLot;
                        Lot.SetNoInterne(lSaisieModele.No_Lot);
                        Lot.ForceNew();
                        
                        Lots[iQteLot] = Lot;
                    };
                    // Movements are built only when the quantity changed; a price-only change
                    // still adds the price row and article below.
                    if (lSaisieModele.NewQte != lSaisieModele.Qte)
                    {


                        // There is one movement entry per store, kept in DicEnt and EntMvts. Only
                        // the lot that first needs a store's entry records it in its own EntMvts;
                        // later lots reuse the entry from DicEnt without adding it.
                        if (!DicEnt.ContainsKey(lSaisieQte.No_Magasin))
                        {
                            PEntMvt Ent = new PEntMvt();
                            Ent.No_Fournisseur = "%nil%";
                            Ent.No_Collection = No_Collection;
                            Ent.Coef_Pa = 1;
                            Ent.Date_Ent = DateTime.Today.Date;
                            Ent.Flag_Type = DalvaFen.TypeMvt.InvInitial;
                            Ent.Entmulti = Entmulti;
                            Ent.MAJ = -1;
                            Ent.No_Magasin = lSaisieQte.No_Magasin;
                            Ent.Libelle = LoadPack.Translate("Transfert du stock des modèles dans les lots");

                            EntMvts.Add(Ent);
                            DicEnt.Add(lSaisieQte.No_Magasin, Ent);
                            Lots[iQteLot].EntMvts.Add(lSaisieQte.No_Magasin, DicEnt[lSaisieQte.No_Magasin]);
                        };
                        // Each lot gets one credit line per store, on the lot's criterion.
                        if (!(Lots[iQteLot]._DicMvtCredits.ContainsKey(lSaisieQte.No_Magasin)))
                        {
                            PLigMvt Lig = new PLigMvt();
                            Lig.No_Magasin = lSaisieQte.No_Magasin;

                            Lig.No_Critmod = lSaisieModele.No_Critmod;




                            Lig.No_Entmvt = DicEnt[lSaisieQte.No_Magasin].No_Interne;
                            Lots[iQteLot]._DicMvtCredits.Add(lSaisieQte.No_Magasin, Lig);
                            Lots[iQteLot].LigMvtCredits.Add(Lig);
                        };






                        // Debit lines are keyed "store-criterion" within each lot, so components
                        // sharing a criterion share one line and each adds its own detail.
                        foreach (DonneeArticle LArticle in lSaisieQte.DonneeArticle)
                        {
                            string No_CritmodTaille = string.Format("{0}-{1}", lSaisieQte.No_Magasin, LArticle.No_CritMod);
                            if (!Lots[iQteLot]._DicMvtDebs.ContainsKey(No_CritmodTaille))
                            {
                                PLigMvt Lig = new PLigMvt();
                                Lig.No_Magasin = lSaisieQte.No_Magasin;
                                Lig.No_Critmod = LArticle.No_CritMod;
                                Lig.No_Entmvt = DicEnt[lSaisieQte.No_Magasin].No_Interne;
                                Lots[iQteLot]._DicMvtDebs.Add(No_CritmodTaille, Lig);
                                Lots[iQteLot].LigMvtDebs.Add(Lig);
                            };
                            TDetMvt Det = new TDetMvt();
                            Det.No_Article = LArticle.No_Article;
                            Det.No_LibTaille = LArticle.No_LibTaille;
                            Det.PA = LArticle.Pa;
                            Det.PA_HC = LArticle.Pa_HC;
                            // Components leave stock in proportion to the change: quantity change
                            // times component quantity times bundle. For example, Qte 3 to NewQte
                            // 5 with component Qte 1 and bundle 3 gives -(2)*1*3 = -6.
                            Det.Qt_Liv = -(lSaisieModele.NewQte - lSaisieModele.Qte) * LArticle.Qte * iQteLot;
                            Det.PV = LArticle.Pv;

                            Lots[iQteLot]._DicMvtDebs[No_CritmodTaille].DetMvts.Add(Det);
                        }


                        TDetMvt Det1 = new TDetMvt();
                        Det1.No_Article = lSaisieModele.No_Article;
                        Det1.No_LibTaille = lSaisieQte.No_LibTaille;
                        Det1.PA_HC = BrowseSaisieQte.CalculQtePa_HC(lSaisieQte, iQteLot, Quantitatif);
                        Det1.PA = BrowseSaisieQte.CalculQtePamp(lSaisieQte, iQteLot, Quantitatif);
                        // The credit detail counts bundles, so the same change gives +2 here
                        // against -6 on the component above.
                        Det1.Qt_Liv = lSaisieModele.NewQte - lSaisieModele.Qte;
                        Det1.PV = lSaisieModele.NewPv;
                        Det1.SetArticle(lArticle);
                        Lots[iQteLot]._DicMvtCredits[lSaisieQte.No_Magasin].DetMvts.Add(Det1);

                    };

                    // Every accepted entry adds its price row and its article to the lot, whether
                    // or not the quantity changed.
                    Lots[iQteLot].LotPrixs.Add(LotPrix);
                    Lots[iQteLot].Modele.CritMod.Articles.Add(lArticle);

                    // These are the final values: the new price on the price row and article, and
                    // costs from the same BrowseSaisieQte calculations as the credit detail.
                    LotPrix.Pv = lSaisieModele.NewPv;
                    lArticle.PVA = lSaisieModele.NewPv;
                    lArticle.PA_HC = BrowseSaisieQte.CalculQtePa_HC(lSaisieQte, iQteLot, Quantitatif);
                    lArticle.PA = BrowseSaisieQte.CalculQtePamp(lSaisieQte, iQteLot, Quantitatif);
                    // An article that has a number also gets a direct pva update in lInstTot,
                    // placed ahead of the lot writes added to it later.
                    if (lSaisieModele.No_Article != "")
                        lInstTot.Add(new InstructionUpdate("article", new Field[] { new Field("pva", lSaisieModele.NewPv) }, lSaisieModele.No_Article));
                };
            };
            // The result is ordered as movement entries, then this plan's own write (the link
            // delete and base write), then the lot part.
            Instructions Instructions = new Instructions();
            Instructions.Add(EntMvts.InstructionWrite());
            Instructions.Add(InstructionWrite());


            // lEstvide turns true as soon as any lot's write has at least one instruction.
            Boolean lEstvide = false;

            foreach (TLot lLot in Lots.Values)
            {
                // A null value is a bundle quantity that never built a lot, because all its
                // entries were skipped.
                if (lLot is null)
                    continue;
                Instructions lInst = lLot.InstructionWrite();

                lEstvide|=(lInst.Count !=0);
                lInstTot.Add(lInst);
            }

            // A saved plan gets the lot part at the top level; a new plan nests it inside its own
            // Instruction's list.
            if (_I_No_LotPlan != "")
                Instructions.Add(lInstTot);
            else
                Instruction.Instructions.Add(lInstTot);


            // A new plan whose lots wrote nothing returns an empty list, dropping even the
            // movement and plan writes. A list with no items at all is also returned as empty.
            if ((_I_No_LotPlan == "" && !lEstvide) || Instructions.Count == 0)
                return new Instructions();
            else
                return Instructions;

        }





    }

    public class TLotPlanMagasins : TClassWrites<TLotPlanMagasin>
    {
        /// <summary>
        /// Returns the store numbers in collection order, with duplicates kept.
        /// </summary>
        public List<string> GetListMagasin()
        {
            List<string> ListMagasin = new List<string>();

            foreach (TLotPlanMagasin lPM in this)
            {
                ListMagasin.Add(lPM._I_No_Magasin);
            };
            return ListMagasin;

        }
    };

    public class TLotPlanMagasin : TClassWrite
    {
        /// <summary>
        /// This hides a base member of the same name.
        /// </summary>
        internal new string _C_No_LotPlan = "";
        internal string _I_No_Magasin = "";

        public TLotPlanMagasin(){}
        /// <summary>
        /// Both fields are set directly, so _Modifier stays unset.
        /// </summary>
        public TLotPlanMagasin(string No_LotPlan, string No_Magasin)
        {
            _C_No_LotPlan = No_LotPlan;
            _I_No_Magasin = No_Magasin;
        }


        public string No_Magasin
        {
            get { return _I_No_Magasin; }
            set
            {
                if (_I_No_Magasin != value)
                {
                    _I_No_Magasin = value;
                    _Modifier = true;
                };
            }
        }

        /// <summary>
        /// A link is always written (its key is the store it links, so it never looks new).
        /// </summary>
        public override bool IsCreateInstruction()
        {
            return true;
        }

        /// <summary>
        /// The link is built from the two fields on every call, whatever _Modifier says, and kept
        /// as _Instruction. The plan's InstructionWrite deletes the saved links before these
        /// inserts.
        /// </summary>
        public override Instructions InstructionWrite()
        {
            AutoClean();
            Instructions Instructions = new Instructions();




            _Instruction = new InstInsLien("lotplanmagasin",
                                                            new Field("no_lotplan", _C_No_LotPlan),
                                                            new Field("no_magasin", _I_No_Magasin)
                                                          );
            Instructions.Add(_Instruction);
            return Instructions;
        }
    }
}
