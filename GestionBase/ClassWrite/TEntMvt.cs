/*
 * Builds the replication instructions that write a stock movement header and its lines to the
 * database, and reads a header for one store through a SQL reader. InstructionWrite starts from
 * the base class instructions and then walks each line in LigMvts. For each line it appends
 * article and pamonnaies updates, PAMP adjustments, price updates and a GenPlan instruction,
 * usually to that line's own instruction set. Which of these are produced depends on Flag_Type,
 * read through the three private predicates, and on ForcePA. When the line's CritMod is being
 * inserted, the new instructions are added to that insert's Liens.
 */
using System.Collections.Generic;
using DalvaFen;
using RepGestionBase.Replication;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Entete d'un mouvement
    /// </summary>
    public class TEntMvt : AEntMvt
    {
        /// <summary>
        /// Force la modification des Pamp des articles à leur valeur X
        /// </summary>
        public bool ForcePA
        {
            get
            {
                return _ForcePA;
            }
            set
            {
                _ForcePA = value;
            }
        }
        /// <summary>
        /// Liste des lignes de mouvements
        /// </summary>
        public TLigMvts LigMvts
        {
            get
            {
                return _LigMvts;
            }
        }

        /// <summary>
        /// Liste des lignes de mouvements (champ)
        /// </summary>
        [NonReaded]
        internal TLigMvts _LigMvts = new TLigMvts();
        /// <summary>
        /// Force la modification des Pamp des articles à leur valeur X (champ)
        /// </summary>
        private bool _ForcePA = false;
        /// <summary>
        /// Valeur maximale des types de mouvements d'achat ou de vente
        /// </summary>
        private const int TypeMaxAchatVente = 255;
        /// <summary>
        /// Constructeur par defaut
        /// </summary>
        public TEntMvt()
        {

        }

        /// <summary>
        /// Crée un entremvt a partir d'un ETL du magasin et d'une SqlDataReader
        /// </summary>
        /// <param name="No_Magasin"></param>
        /// <param name="Source"></param>
        /// <returns></returns>
        public static TEntMvt CreateEntMvt(string No_Magasin, RepGestionSQL.SQLDirectReader Source)
        {
            // Traitment is assigned before Read so that the read uses the given reader; No_Magasin
            // goes unquoted into the condition, so "12" gives the filter "entmvt.no_magasin = 12".
            TEntMvt Result=new TEntMvt();
            Result.Traitment=Source;
            Result.Read("entmvt.no_magasin = "+No_Magasin);
            return Result;
        }

        /// <summary>
        /// Mettre a jour le numéro d'enregistrement interne de l'entete
        /// </summary>
        /// <param name="no_interne"></param>
        public void SetNoInterne(string no_interne)
        {
            // Writes the inherited backing field directly, so the new internal number replaces the
            // one held by the header.
            _I_No_EntMvt = no_interne;
        }

        /// <summary>
        /// Methode renvoyant une instruction de mise a jour permettant d'ecrire cet
        /// objet en base de donnee.
        /// </summary>
        /// <remarks> La mise a jour des lignes de mouvements séparées de l'entete est possible . Voir TLigMvts</remarks>
        /// <returns></returns>
        public override RepGestionBase.Replication.Instructions InstructionWrite()
        {            
            //Nettoyage des TDetMvt
            AutoClean();

            // The base instructions become the returned list, but most per-line instructions are
            // added to each line's own Instruction.Instructions rather than here; only a GenPlan
            // for a line with no instruction lands in this list.
            Instructions Instructions = base.InstructionWrite();
            InstMajPAMP InstMajPAMP=null;
            InstMajPAMP_M InstMajPAMP_M=null;
            InstMajPrix InstMajPrix=null;
            InstMajPrix_M InstMajPrix_M=null;

            InstructionUpdate Instruction;
            InstUpdateNoInterne InstructionNoInterne;
            foreach (TLigMvt _LigMvt in LigMvts)
            {                         
                // Reset for each line so that the Liens blocks further down only link instructions
                // created for the current line, not ones left over from the previous line.
                InstMajPAMP = null;
                InstMajPAMP_M = null;
                InstMajPrix = null;
                InstMajPrix_M = null;
                // When the CritMod has Pm set, PAMP and price updates are made per detail, and the
                // PAMP calls carry each detail's No_LibTaille; otherwise the details are folded
                // into one set of values for the whole line in the else branch.
                if (_LigMvt._CritMod.Pm == true)
                {
                    // Price changes in this branch write each detail's PV into the article's pva
                    // column, keyed by No_Article; details with an empty No_Article are skipped.
                    if (_IsModifcationPrix() == true)
                    {
                        foreach (TDetMvt det in _LigMvt.DetMvts)
                        {
                            if (det.No_Article != "")
                            {
                                Instruction = new InstructionUpdate("article", new Field[] { 
                                    new Field("pva", det.PV) }, det.No_Article);
                                Instruction.Erreur = false;
                                _LigMvt.Instruction.Instructions.Add(Instruction);
                            }
                        }

                    }//Mise a jour des pa et pv des articels correspondant au CPUMP
                    //Note: on ne met pas a jour le PMUMP, car les modif de prix sont a part
                    if (_IsForcePamp() == true)
                    {
                        // Forced mode (EntreePrix with ForcePA) overwrites the article pamp with
                        // det.PA and the pamonnaies pamp with Pa_HC, with no quantity weighting.
                        // Because of the else-if, no reversal or weighted update is added in that
                        // case.
                        foreach (TDetMvt det in _LigMvt.DetMvts)
                        {
                            if (det.No_Article != "")
                            {
                                InstructionNoInterne = new InstUpdateNoInterne("article", new Field[] {
                                    new Field("pamp", det.PA)}, det.No_Article);
                                _LigMvt.Instruction.Instructions.Add(InstructionNoInterne);

                                if (det.PaMonnaies != null && det.PaMonnaies.No_Interne != "")
                                {
                                    InstructionNoInterne = new InstUpdateNoInterne("pamonnaies", new Field[] {
                                        new Field("pamp", det.PaMonnaies.Pa_HC)}, det.PaMonnaies.No_Interne);
                                    _LigMvt.Instruction.Instructions.Add(InstructionNoInterne);
                                }
                            }
                        }
                    }
                    else if (_IsModifcationPamp() == true)
                    {
                        // Each detail first undoes its previous state, then applies the new one.
                        // Example: QteModif 3 at PaModif 10 and Qt_Liv 5 at PA 12 give
                        // InstMajPAMP(..., 10, -3) and then InstMajPAMP(..., 12, 5). A detail with
                        // QteModif 0 gets no reversal.
                        foreach (TDetMvt det in _LigMvt.DetMvts)
                        {
                            //Ancien
                            if (det.QteModif != 0 && _LigMvt.No_Critmod != "")
                            {
                                _LigMvt.Instruction.Instructions.Add(new InstMajPAMP(_LigMvt.No_Critmod, No_Magasin, det.No_LibTaille, det.PaModif, -det.QteModif));
                                if (det.PaMonnaies != null&& det.PaMonnaies.No_Interne != "")
                                {
                                    InstMajPAMP_M = new InstMajPAMP_M(_LigMvt.No_Critmod, No_Magasin, det.PaMonnaies.No_Monnaies, det.No_LibTaille, det.PaMonnaies.PaModif, -det.QteModif);
                                    _LigMvt.Instruction.Instructions.Add(InstMajPAMP_M);
                                }
                            }
                            // The new-state update needs a CritMod number just like the reversal;
                            // without one this detail adds no PAMP instruction and InstMajPAMP
                            // keeps its previous value.
                            if (_LigMvt.No_Critmod != "")
                            {
                                //nouveau
                                //det.QteModif= positif en achat, négatif en vente
                                InstMajPAMP = new InstMajPAMP(_LigMvt.No_Critmod, No_Magasin, det.No_LibTaille, det.PA, det.Qt_Liv);
                                _LigMvt.Instruction.Instructions.Add(InstMajPAMP);
                                if (det.PaMonnaies != null && det.PaMonnaies.No_Interne != "")
                                {
                                    InstMajPAMP_M = new InstMajPAMP_M(_LigMvt.No_Critmod, No_Magasin, det.PaMonnaies.No_Monnaies, det.No_LibTaille, det.PaMonnaies.Pa_HC, det.Qt_Liv);
                                    _LigMvt.Instruction.Instructions.Add(InstMajPAMP_M);
                                }
                            }
                            //lien
                            if (_LigMvt._CritMod.Instruction != null && _LigMvt._CritMod.Instruction is InstructionInsert)
                            {                              
                                // This linking sits inside the detail loop, so the instructions
                                // assigned for each detail are linked as they are built, and only
                                // when the CritMod instruction is an insert.
                                if (InstMajPAMP != null)
                                {
                                    _LigMvt._CritMod.Instruction.Liens.Add(InstMajPAMP.IdInsttruction);
                                }
                                if (InstMajPAMP_M != null)
                                {
                                    _LigMvt._CritMod.Instruction.Liens.Add(InstMajPAMP_M.IdInsttruction);
                                }
                            }
                        }
                    }
                }
                else
                {
                    //Recuperation de l'ancien PAMP
                    decimal oldPam = 0;
                    // Quantities are summed over the details, but New_Pa, New_Pv, New_PA_HC and
                    // oldPam keep only the last detail's values. NewMonnaies keeps the last detail
                    // that has a PaMonnaies with a non-empty No_Interne. Example: details with
                    // Qt_Liv 2 at PA 10 and Qt_Liv 3 at PA 11 give New_QtMvt 5 and New_Pa 11.
                    int Old_QtMvt = 0;
                    decimal New_Pa = 0;
                    decimal New_PA_HC = 0;
                    decimal New_Pv = 0;
                    int New_QtMvt = 0;
                    TPaMonnaies NewMonnaies = null;
                    //Recuperation des informations du mouvement
                    foreach (TDetMvt det in _LigMvt.DetMvts)      
                    {
                        New_Pa = det.PA;
                        New_Pv = det.PV;
                        New_PA_HC = det.PA_HC;
                        New_QtMvt += det.Qt_Liv;
                        Old_QtMvt += det.QteModif;
                        oldPam = det.PaModif;

                        // Even in the aggregated branch, the forced overwrite is written once per
                        // detail, because each detail names its own article and pamonnaies record.
                        if (_IsForcePamp() == true)
                        {
                            //Mettre a jour l'article                            
                            if (det.No_Article != "")
                            {
                                InstructionNoInterne = new InstUpdateNoInterne("article", new Field[] {
                                    new Field("pamp", det.PA)}, det.No_Article);
                                _LigMvt.Instruction.Instructions.Add(InstructionNoInterne);

                                if (det.PaMonnaies != null && det.PaMonnaies.No_Interne != "")
                                {
                                    InstructionNoInterne = new InstUpdateNoInterne("pamonnaies", new Field[] {
                                    new Field("pamp", det.PaMonnaies.Pa_HC)}, det.PaMonnaies.No_Interne);
                                    _LigMvt.Instruction.Instructions.Add(InstructionNoInterne);
                                }
                            }
                        }

                        // Only a detail with a usable pamonnaies record replaces NewMonnaies, so a
                        // later detail without one does not clear a record found earlier.
                        if (det.PaMonnaies != null && det.PaMonnaies.No_Interne != "")
                        {                            
                            NewMonnaies = det.PaMonnaies;
                        }
                    }

                    //Eviter de reencrementer les mouvemlents deja fait                        
                    if (_IsForcePamp() == false)
                    {
                        //Mettre a jour L'ancien Pmp
                        if (Old_QtMvt !=0 && _LigMvt.No_Critmod!="")
                        {
                            //Instruction de mise a jour des stocks et des paEntre
                            _LigMvt.Instruction.Instructions.Add(new InstMajPAMP(_LigMvt.No_Critmod, No_Magasin, oldPam, -Old_QtMvt));
                            // The reversal removes the summed previous quantity at the last
                            // detail's PaModif; an Old_QtMvt of 4 gives a quantity of -4. This
                            // step does not depend on _IsModifcationPamp and is skipped only in
                            // forced mode or when Old_QtMvt is 0.
                            if (NewMonnaies != null)
                            {
                                _LigMvt.Instruction.Instructions.Add(new InstMajPAMP_M(_LigMvt.No_Critmod, No_Magasin, NewMonnaies.No_Monnaies, NewMonnaies.PaModif, -Old_QtMvt));
                            }                        
                        }
                        //Mettre a jour le Pamp
                        if (_IsModifcationPamp() == true&& _LigMvt.No_Critmod!="")
                        {
                            //Instruction de mise a jour des stocks et des paEntre
                            InstMajPAMP = new InstMajPAMP(_LigMvt.No_Critmod, No_Magasin, New_Pa, New_QtMvt);
                            // These PAMP calls have no size argument and apply the whole line's
                            // quantity at the last detail's price, whereas the Pm branch updates
                            // per size.
                            _LigMvt.Instruction.Instructions.Add(InstMajPAMP);
                            //Ajout instruction en monnaies
                            if (NewMonnaies != null)
                            {
                                InstMajPAMP_M = new InstMajPAMP_M(_LigMvt.No_Critmod, No_Magasin, NewMonnaies.No_Monnaies, NewMonnaies.Pa_HC, New_QtMvt);
                                _LigMvt.Instruction.Instructions.Add(InstMajPAMP_M);
                            }
                        }
                    }

                    // In this branch, prices go through one InstMajPrix for the CritMod and store,
                    // with Tarification.Aucune, instead of per-article pva updates.
                    if (_IsModifcationPrix() == true)
                    {
                        //Mettre a jour le PA_Hc et le PV de l'article
                        InstMajPrix = new InstMajPrix(_LigMvt.No_Critmod, No_Magasin, New_PA_HC, New_Pa, New_Pv, Tarification.Aucune);
                        // The monnaies price instruction is added only if some detail supplied a
                        // pamonnaies record.
                        _LigMvt.Instruction.Instructions.Add(InstMajPrix);

                        //Ajout instruction en monnaies
                        if (NewMonnaies != null)
                        {
                            InstMajPrix_M = new InstMajPrix_M(_LigMvt.No_Critmod, No_Magasin, NewMonnaies.Pa_HC, NewMonnaies.Pa_HC, NewMonnaies.No_Monnaies);
                            _LigMvt.Instruction.Instructions.Add(InstMajPrix_M);
                        }
                    }

                    // When the CritMod is being inserted, all four instructions created for this
                    // line are added to its Liens; those left null because their conditions were
                    // not met are skipped.
                    if (_LigMvt._CritMod.Instruction != null && _LigMvt._CritMod.Instruction is InstructionInsert)
                    {                        
                        if (InstMajPrix != null)
                        {
                            _LigMvt._CritMod.Instruction.Liens.Add(InstMajPrix.IdInsttruction);
                        }
                        if (InstMajPrix_M != null)
                        {
                            _LigMvt._CritMod.Instruction.Liens.Add(InstMajPrix_M.IdInsttruction);
                        }
                        if (InstMajPAMP != null)
                        {
                            _LigMvt._CritMod.Instruction.Liens.Add(InstMajPAMP.IdInsttruction);
                        }
                        if (InstMajPAMP_M != null)
                        {
                            _LigMvt._CritMod.Instruction.Liens.Add(InstMajPAMP_M.IdInsttruction);
                        }
                    }
                }




                //Creation du trigger de mise a jour des quantité vendues ou achetées  et du chiffre d'affaire
                if ((int)Flag_Type <= TypeMaxAchatVente) //Achat ou vente
                {
                    
                    //Creation des informations de quantité par niveau de taille
                    List<InstPlantAchat.NiveauTaille> Lines = new List<InstPlantAchat.NiveauTaille> ();

                    // Each NiveauTaille holds the net change between the new state and the
                    // previous state of one size. Example: Qt_Liv 5 at PA 12 against QteModif 3 at
                    // PaModif 10 gives Qte 2 and PA 5*12 - 3*10 = 30.
                    foreach (TDetMvt det in _LigMvt.DetMvts)
                    {
                        InstPlantAchat.NiveauTaille Niv = new InstPlantAchat.NiveauTaille();
                        Niv.No_LibTaille = det.No_LibTaille;
                        Niv.Qte = det.Qt_Liv - det.QteModif;
                        Niv.PA = det.Qt_Liv * det.PA - det.QteModif * det.PaModif;
                        // A detail whose quantity and amount are both unchanged gives 0 and 0 and
                        // is left out; if every detail is left out, Lines is empty and no GenPlan
                        // is made for the line.
                        if (Niv.Qte == 0 && Niv.PA == 0)
                        {
                            continue;
                        }
                        Lines.Add(Niv);
                    }

                    //Exclure les mouvement contenant 0 informations:-)
                    if (Lines.Count != 0)
                    {

                        // The GenPlan is keyed by store, CritMod, collection and header date, and
                        // carries the per-size deltas with TypeMouvement.Mvt.
                        GenPlan GenPlan = new GenPlan(new Field[] { 
                        new Field("no_magasin", No_Magasin),
                        new Field("no_critmod",_LigMvt.No_Critmod),
                        new Field("no_collection",No_Collection),
                        new Field("date",Date_Ent)}, Lines, InstPlantAchat.TypeMouvement.Mvt);
                        // This check reads the _Instruction field instead of the Instruction
                        // member used above, and links the plan only when the CritMod is being
                        // inserted.
                        if (_LigMvt._CritMod._Instruction is InstructionInsert)
                        {
                            ((_LigMvt._CritMod._Instruction as InstructionInsert).Liens).Add(GenPlan.IdInsttruction);
                        }

                        //Lier avec la ligne
                        if (_LigMvt.Instruction != null)
                            _LigMvt.Instruction.Instructions.Add(GenPlan);
                        else
                            Instructions.Add(GenPlan);
                    }
                }
            }
           
            // The returned list holds the base instructions plus any GenPlan for lines that had no
            // instruction of their own; all other instructions are carried by the lines.
            return Instructions;
        }

        /// <summary>
        /// Fabrication, Defabrication, EntreePrix and Inventaire add no weighted PAMP update, so an
        /// EntreePrix changes the PAMP only through the forced overwrite when ForcePA is set.
        /// </summary>
        private bool _IsModifcationPamp()
        {
            switch (Flag_Type)
            {
                case TypeMvt.Fabrication:
                case TypeMvt.Defabrication:
                case TypeMvt.EntreePrix:
                case TypeMvt.Inventaire:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Price updates are blocked for Fabrication, Defabrication, SortiePrix and Inventaire, so
        /// EntreePrix updates prices without a weighted PAMP, while SortiePrix does the reverse.
        /// </summary>
        private bool _IsModifcationPrix()
        {
            switch (Flag_Type)
            {
                case TypeMvt.Fabrication:
                case TypeMvt.Defabrication:
                case TypeMvt.SortiePrix:
                case TypeMvt.Inventaire:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// True only for an EntreePrix header with ForcePA set; any other type ignores ForcePA.
        /// </summary>
        private bool _IsForcePamp()
        {
            if (Flag_Type == TypeMvt.EntreePrix && ForcePA == true)
                return true;
            else
                return false;
        }
    }
}
