/*
 * REntMvt is a stock-movement header that owns its lines and, on write, adds stock-cost, price and
 * plan instructions to each line's instruction. REntMvts is the collection of headers, with two
 * loaders and a write step that chains automatic calculators. REntMvts.InstructionWrite lets the
 * base build every instruction, then makes the first inserted header and the first inserted line
 * the anchors that link, through their second calculator, to every later insert of the same table.
 * REntMvt.InstructionWrite only appends children to instructions that are already built, so each
 * line it visits must have a non-null Instruction.
 */
using System.Collections.Generic;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Conteneur des mouvements de stock
    /// </summary>
    public class REntMvts : TClassWrites<REntMvt>
    {
        /// <summary>
        /// Builds a collection, binds it to Source before reading, and reads the headers whose
        /// entmulti matches; the value is appended to the condition text exactly as passed, with no
        /// quoting added.
        /// </summary>
        public static REntMvts CreateOnEntMulti(string EntMulti, SQLDirectReader Source)
        {
            REntMvts entmvts = new REntMvts();
            entmvts.Traitment = Source;
            entmvts.Read("entmvt.entmulti = " + EntMulti);
            return entmvts;
        }

        /// <summary>
        /// Same steps as CreateOnEntMulti, filtered on entmvt.no_entmvt instead.
        /// </summary>
        public static REntMvts CreateOnNo_EntMvt(string No_EntMvt, SQLDirectReader Source)
        {
            REntMvts entmvts = new REntMvts();
            entmvts.Traitment = Source;
            entmvts.Read("entmvt.no_entmvt = " + No_EntMvt);
            return entmvts;
        }

        public override Instructions InstructionWrite()
        {
            Instructions _ListInstruction = new Instructions();
            Instructions ins = base.InstructionWrite();
            // Anchors shared by the whole loop. premiereLigne is passed by ref so that line
            // inserts under every header chain onto one first line.
            InstructionInsert premierEnt = null;
            InstructionInsert premiereLigne = null;
            foreach (Instruction inst in ins)
            {
                // Only instructions for this collection's own table are treated as headers;
                // top-level line inserts are handled after the loop.
                if (inst.Table == GetAliasTable())
                {
                    if (inst is InstructionInsert)
                    {
                        if (premierEnt == null)
                        {
                            premierEnt = inst as InstructionInsert;
                        }
                        else
                        {
                            // Example: inserts A, B and C for new headers make A the anchor, and
                            // the second-calculator ids of B and then C are added to A's Liens.
                            // Every header insert needs an entry at index 1.
                            premierEnt.AutoCalCuls[1].Liens.Add((inst as InstructionInsert).AutoCalCuls[1].IdAuto);
                        }
                    }
                    // Runs for every header instruction, insert or not, and scans its children for
                    // line inserts.
                    _CalCulAutoLigne(inst.Instructions, ref premiereLigne);
                }
            }
            // Line inserts at the top level, outside any header, are chained onto the same anchor.
            _CalCulAutoLigne(ins, ref premiereLigne);
            _ListInstruction.Add(ins);
            return _ListInstruction;
        }

        /// <summary>
        /// Chains the line inserts found directly in Instructions, without going deeper. The first
        /// becomes the anchor held in Instruction2, and the AutoCalCuls[1].IdAuto of each later one
        /// is added to the anchor's AutoCalCuls[1].Liens; other tables and non-insert line
        /// instructions are ignored.
        /// </summary>
        private void _CalCulAutoLigne(Instructions Instructions, ref InstructionInsert Instruction2)
        {
            foreach (Instruction inst in Instructions)
            {
                if (inst.Table == DonneeDeRef.LigMvts.GetAliasTable())
                {
                    if (inst is InstructionInsert)
                    {
                        if (Instruction2 == null)
                        {
                            Instruction2 = inst as InstructionInsert;
                        }
                        else
                        {
                            Instruction2.AutoCalCuls[1].Liens.Add((inst as InstructionInsert).AutoCalCuls[1].IdAuto);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Classe symbolisant un mouvement de stock avec les lignes de mouvements associées
    /// </summary>
    /// <remarks>
    /// <review>27/05/2007</review>
    /// </remarks>

    public class REntMvt : AEntMvt
    {
        #region Champ accessible
        #region Champ concernant le détail du document source
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public TSaisieRecCde TSaisieRecCde
        {
            // TSaisieRecCde lives in the lowest three bits of _C_Flag. Example: a flag of 13
            // (binary 1101) reads as 5.
            get { return (TSaisieRecCde)(_C_Flag & 7); }
            // Clears the low three bits and adds the value: setting 2 on 13 gives (13 & -8) + 2 =
            // 10, keeping bit 3. Values above 7 would spill into the upper bits, and this setter
            // does not set _Modifier.
            set { _C_Flag = (_C_Flag & -8) + (int)value; }
        }
        #endregion
        /// <summary>
        /// La collection des ligne de mouvement accesible en lecture seul
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public RLigMvts LigMvts
        {
            // Returns the owned collection itself, so callers cannot replace it but can add or
            // change lines through it.
            get { return _LigMvts; }
        }
        #endregion
        #region Champ Non accessible
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        [NonReaded]
        internal RLigMvts _LigMvts = new RLigMvts();
        #endregion
        /// <summary>
        /// SpecialTag pour une commande virtuelle
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public string TagCde = "";
        /// <summary>
        /// La seul constructeur permmettant de construire
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public REntMvt()
        {
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="No_Interne"></param>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public void SetNoInterne(string No_Interne)
        {
            // Sets the internal header number directly, without change tracking.
            _I_No_EntMvt = No_Interne;
        }

        /// <summary>
        /// Méthode qui cop des classe en intructions et automatise certaines tâches annexes comme le calcul du chiffre d'affaire
        /// </summary>
        /// <returns>Les instructions résultantes</returns>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public override Instructions InstructionWrite()
        {
            // Cleanup and the base write come first, because every step below adds to the
            // Instruction objects of lines that must already be built.
            AutoClean();
            Instructions ins = base.InstructionWrite();
            // Compatabilité avec l'espèce nationale
            if (Flag_Type != TypeMvt.VenteComptoir && Flag_Type != TypeMvt.InvInitial)
            {
                // Reached only for types other than VenteComptoir and InvInitial. Each line is
                // handled size by size when PM is true, and otherwise as one total.
                foreach (RLigMvt ligmvt in LigMvts)
                {
                    if (ligmvt.PM)
                    {
                        foreach (RDetMvt detmvt in ligmvt.DetMvts)
                        {
                            if (detmvt.No_Article != "")
                            {
                                // Copies the detail's PV into the article's pva column and sets
                                // Erreur to false on this update; a detail with an empty
                                // No_Article skips it.
                                InstructionUpdate intructarticle = new InstructionUpdate("article", new Field[] { new Field("pva", detmvt.PV) }, detmvt.No_Article);
                                intructarticle.Erreur = false;
                                ligmvt.Instruction.Instructions.Add(intructarticle);
                            }
                            if (detmvt.QteModif != 0)
                            {
                                // A nonzero QteModif adds an InstMajPAMP at PaModif with quantity
                                // -QteModif, ahead of the one for Qt_Liv at PA. Example: QteModif
                                // 3 at PaModif 9 gives (9, -3).
                                ligmvt.Instruction.Instructions.Add(new InstMajPAMP(ligmvt.No_Critmod, No_Magasin, detmvt.No_LibTaille, detmvt.PaModif, -detmvt.QteModif));
                                if (detmvt.PaMonnaies != null && detmvt.PaMonnaies.No_Interne != "")
                                {
                                    ligmvt.Instruction.Instructions.Add(new InstMajPAMP_M(ligmvt.No_Critmod, No_Magasin, detmvt.PaMonnaies.No_Monnaies, detmvt.No_LibTaille, detmvt.PaMonnaies.PaModif, -detmvt.QteModif));
                                }
                            }
                            // Added for every detail in this branch, even when Qt_Liv is 0.
                            ligmvt.Instruction.Instructions.Add(new InstMajPAMP(ligmvt.No_Critmod, No_Magasin, detmvt.No_LibTaille, detmvt.PA, detmvt.Qt_Liv));
                            if (detmvt.PaMonnaies != null && detmvt.PaMonnaies.No_Interne != "")
                            {
                                ligmvt.Instruction.Instructions.Add(new InstMajPAMP_M(ligmvt.No_Critmod, No_Magasin, detmvt.PaMonnaies.No_Monnaies, detmvt.No_LibTaille, detmvt.PaMonnaies.Pa_HC, detmvt.QteModif));
                            }
                        }
                    }
                    else
                    {
                        // Without PM the line is summarised: quantities are summed over the
                        // details, while PA, PV, PA_HC, PaModif and the currency price keep the
                        // last detail's value.
                        decimal Pa = 0;
                        int Qt = 0;
                        decimal PaNonMod = 0;
                        decimal PvNonMod = 0;
                        decimal PaHcNonMod = 0;
                        int QtNonMod = 0;
                        TPaMonnaies Pam = null;
                        foreach (RDetMvt detmvt in ligmvt.DetMvts)
                        {
                            PaNonMod = detmvt.PA;
                            PvNonMod = detmvt.PV;
                            PaHcNonMod = detmvt.PA_HC;
                            // Example: details with Qt_Liv 3 at PA 10 and Qt_Liv 2 at PA 12 give
                            // QtNonMod 5 and PaNonMod 12.
                            QtNonMod += detmvt.Qt_Liv;
                            Qt += detmvt.QteModif;
                            Pa = detmvt.PaModif;
                            if (detmvt.PaMonnaies != null && detmvt.PaMonnaies.No_Interne != "")
                            {
                                // The last detail whose PaMonnaies has a non-empty No_Interne
                                // wins; if none has one, no currency instructions are added.
                                Pam = detmvt.PaMonnaies;
                            }
                        }
                        // The summed correction is posted only when it is nonzero, at the last
                        // PaModif.
                        if (Qt != 0)
                        {
                            ligmvt.Instruction.Instructions.Add(new InstMajPAMP(ligmvt.No_Critmod, No_Magasin, Pa, -Qt));
                            if (Pam != null)
                            {
                                ligmvt.Instruction.Instructions.Add(new InstMajPAMP_M(ligmvt.No_Critmod, No_Magasin, Pam.No_Monnaies, Pam.PaModif, Qt));
                            }
                        }
                        // Prices are set once per line from the last detail, with
                        // Tarification.Aucune.
                        ligmvt.Instruction.Instructions.Add(new InstMajPrix(ligmvt.No_Critmod, No_Magasin, PaHcNonMod, PaNonMod, PvNonMod, Tarification.Aucune));
                        ligmvt.Instruction.Instructions.Add(new InstMajPAMP(ligmvt.No_Critmod, No_Magasin, PaNonMod, QtNonMod));
                        if (Pam != null)
                        {
                            ligmvt.Instruction.Instructions.Add(new InstMajPAMP_M(ligmvt.No_Critmod, No_Magasin, Pam.No_Monnaies, Pam.Pa_HC, QtNonMod));
                            ligmvt.Instruction.Instructions.Add(new InstMajPrix_M(ligmvt.No_Critmod, No_Magasin, Pam.Pa_HC, Pam.Pa_HC, Pam.No_Monnaies));
                        }
                    }
                }
            }
            // Compatabilité avec les plan
            if ((int)Flag_Type <= 255)
            {
                // Reached when the Flag_Type int is at most 255, whether or not the cost branch
                // above ran.
                foreach (RLigMvt ligmvt in LigMvts)
                {
                    List<InstPlantAchat.NiveauTaille> Niveaux = new List<InstPlantAchat.NiveauTaille>();
                    List<InstPlantAchat.NiveauTaille> Niveaux2 = new List<InstPlantAchat.NiveauTaille>();
                    foreach (RDetMvt detmvt in ligmvt.DetMvts)
                    {
                        InstPlantAchat.NiveauTaille niveau = new InstPlantAchat.NiveauTaille();
                        niveau.No_LibTaille = detmvt.No_LibTaille;
                        // Net figures per size. Example: Qt_Liv 5 at PA 10 with QteModif 3 at
                        // PaModif 9 gives Qte 2 and PA 50 - 27 = 23, so PA here is an amount, not
                        // a unit price.
                        niveau.Qte = detmvt.Qt_Liv - detmvt.QteModif;
                        niveau.PA = detmvt.Qt_Liv * detmvt.PA - detmvt.QteModif * detmvt.PaModif;
                        // A size whose net quantity and amount are both zero is left out, and each
                        // size kept gets a mirror entry with both signs flipped.
                        if (niveau.Qte != 0 || niveau.PA != 0)
                        {
                            Niveaux.Add(niveau);
                            InstPlantAchat.NiveauTaille niveau2 = new InstPlantAchat.NiveauTaille();
                            niveau2.No_LibTaille = niveau.No_LibTaille;
                            niveau2.Qte = -niveau.Qte;
                            niveau2.PA = -niveau.PA;
                            Niveaux2.Add(niveau2);
                        }
                    }
                    // Nothing is added for a line with no nonzero size.
                    if (Niveaux.Count != 0)
                    {
                        // Adds two GenPlan instructions with the same magasin, critmod, collection
                        // and date keys: the first carries the net levels and the second their
                        // negation, and both use TypeMouvement.Mvt.
                        ligmvt.Instruction.Instructions.Add(new GenPlan
                            (
                                new Field[] {
                                    new Field("no_magasin", No_Magasin),
                                    new Field("no_critmod", ligmvt.No_Critmod),
                                    new Field("no_collection", No_Collection),
                                    new Field("date", Date_Ent) },
                                Niveaux,
                                InstPlantAchat.TypeMouvement.Mvt
                                ));
                        ligmvt.Instruction.Instructions.Add(new GenPlan
                            (
                                new Field[] {
                                    new Field("no_magasin", No_Magasin),
                                    new Field("no_critmod", ligmvt.No_Critmod),
                                    new Field("no_collection", No_Collection),
                                    new Field("date", Date_Ent) },
                                Niveaux2,
                                InstPlantAchat.TypeMouvement.Mvt
                                ));
                    }
                }
            }
            // Returns the base instructions themselves, now holding the children added above,
            // rather than a new wrapping list as REntMvts does.
            return ins;
        }
    }
}
