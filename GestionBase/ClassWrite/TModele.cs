/*
 * Represents a model with four category lookups, a sub-family, a list of criteria and a list of
 * theme links, and turns them into one ordered instruction list. InstructionWrite emits the model
 * insert or update whenever the model or any category lookup changed. That instruction comes after
 * the lookups' instructions, which are linked to it. Renderer output, theme links and criteria
 * then go into the nested list of the model's instruction, or into the top-level list when the
 * model is not written. ListCrit does the same for each criterion and its four level lookups.
 * ListTheme replaces all theme links with a delete followed by one insert per theme. Three factory
 * methods read a model by its number, by a criterion number or by a barcode.
 */
using System;
using System.Collections.Generic;
using RepGestionBase.Replication;
using DalvaFen;
using RepGestionSQL;
using GestionBase.ClassWrite.StuctureTable;
using RepGestionBase;
using TemplateObjet;

namespace GestionBase.ClassWrite
{
    public class TModele : AModele
    {
        #region Accesseurs

        /// <summary>
        /// Same pattern as the level numbers of TCritMod: the value is lowercased, copied into the
        /// matching category lookup, and _Modifier is set only on a real change.
        /// </summary>
        public override string No_Categorie1
        {
            get
            {
                return _C_No_Categorie1;
            }
            set
            {
                if (_C_No_Categorie1 != value.ToLower())
                {
                    _C_No_Categorie1 = value.ToLower();
                    _Categorie1._I_No_Categorie1 = _C_No_Categorie1;
                    _Modifier = true;
                }
            }
        }

        public override string No_Categorie2
        {
            get
            {
                return _C_No_Categorie2;
            }
            set
            {
                if (_C_No_Categorie2 != value.ToLower())
                {
                    _C_No_Categorie2 = value.ToLower();
                    _Categorie2._I_No_Categorie2 = _C_No_Categorie2;
                    _Modifier = true;
                }
            }
        }

        public override string No_Categorie3
        {
            get
            {
                return _C_No_Categorie3;
            }
            set
            {
                if (_C_No_Categorie3 != value.ToLower())
                {
                    _C_No_Categorie3 = value.ToLower();
                    _Categorie3._I_No_Categorie3 = _C_No_Categorie3;
                    _Modifier = true;
                }
            }
        }

        public override string No_Categorie4
        {
            get
            {
                return _C_No_Categorie4;
            }
            set
            {
                if (_C_No_Categorie4 != value.ToLower())
                {
                    _C_No_Categorie4 = value.ToLower();
                    _Categorie4._I_No_Categorie4 = _C_No_Categorie4;
                    _Modifier = true;
                }
            }
        }

        public TSous_Famille Sous_Famille
        {
            get
            {
                return _Sous_Famille;
            }
        }

        public LCategorie1 Categorie1
        {
            get
            {
                return _Categorie1;
            }
        }

        public LCategorie2 Categorie2
        {
            get
            {
                return _Categorie2;
            }
        }

        public LCategorie3 Categorie3
        {
            get
            {
                return _Categorie3;
            }
        }

        public LCategorie4 Categorie4
        {
            get
            {
                return _Categorie4;
            }
        }

        public TCritMods CritMods
        {
            get
            {
                return _CritMods;
            }
        }

        public TThemeModeles ThemeModeles
        {
            get
            {
                return _ThemeModeles;
            }
        }

        public string No_Modele
        {
            get
            {
                // Read-only here; the internal number comes from reading and decides between
                // insert and update in InstructionWrite.
                return _I_No_Modele;
            }
        }

        #endregion

        #region Composants

        /// <summary>
        /// These children are NonWrited. They are written explicitly, through ListCrit, ListTheme
        /// and the category InstructionWrite calls.
        /// </summary>
        [NonWrited]
        private TCritMods _CritMods = new TCritMods();
        [NonWrited]
        private TThemeModeles _ThemeModeles = new TThemeModeles();
        [NonWrited]
        internal LCategorie1 _Categorie1 = new LCategorie1();
        [NonWrited]
        internal LCategorie2 _Categorie2 = new LCategorie2();
        [NonWrited]
        internal LCategorie3 _Categorie3 = new LCategorie3();
        [NonWrited]
        internal LCategorie4 _Categorie4 = new LCategorie4();
        [NonWrited]
        internal TSous_Famille _Sous_Famille = new TSous_Famille();

        #endregion

        #region Constructeurs

        public TModele()
            : base()
        {
        }
        #endregion

        #region Fonctions pratiques

        public static TModele CreateModele(string No_Modele, SQLDirectReader Source)
        {
            TModele result = new TModele();
            result.Traitment = Source;
            // Quotes are doubled and a null number becomes "" before it is placed into the filter.
            result.Read("modele.no_modele = '" + (No_Modele ?? "").Replace("'", "''") + "'");
            return result;
        }

        public static TModele CreateModeleOnCritmod(string No_Critmod, SQLDirectReader Source)
        {
            TModele result = new TModele();
            result.Traitment = Source;
            // Selects the model owning the given criterion. If no criterion has that number, the
            // filter matches no model.
            result.Read("modele.no_modele IN (SELECT cm.no_modele FROM critmod AS cm WHERE cm.no_critmod = '" + (No_Critmod ?? "").Replace("'", "''") + "')");
            return result;
        }

        public static TModele CreateModeleOnCodeBarre(string CodeBarre, SQLDirectReader Source)
        {
            TModele result = new TModele();
            result.Traitment = Source;
            // Joins model to critmod, critcode and code and matches on the code value. The WHERE
            // test on cod.code drops rows where the left joins found nothing, so only models with
            // a criterion carrying that barcode are read.
            result.Read("modele.no_modele IN (SELECT m.no_modele FROM modele AS m LEFT JOIN critmod AS cm ON (cm.no_modele = m.no_modele) LEFT JOIN critcode AS cc ON (cm.no_critmod = cc.no_critmod) LEFT JOIN code AS cod ON (cod.no_code = cc.no_code) WHERE cod.code = '" + (CodeBarre ?? "").Replace("'", "''") + "')");
            return result;
        }
        #endregion

        #region Instructions Générales

        public override Instructions InstructionWrite()
        {
            //Nettoyage des liens
            AutoClean();
            //------------------------------------
            Instructions result = new Instructions();

            // A changed category lookup forces the model row to be written even if the model
            // itself is unchanged, so the lookup has an instruction to link to.
            if (IsCreateInstruction() || _Categorie1._Modifier || _Categorie2._Modifier || _Categorie3._Modifier || _Categorie4._Modifier)
            {
                //Initialisation des champs
                Fields fields = new Fields();
                // The model code is lowercased before AutoFields collects the fields, so it is
                // written in lower case. A null code throws here.
                _C_Code_Modele = _C_Code_Modele.ToLower();
                AutoFields(fields);

                Instruction inst = null;

                //Test si création ou mise à jour
                if (_I_No_Modele.Length == 0)
                {
                    //Cration
                    inst = new InstructionInsert("Modele", fields);

                }
                else
                {
                    //Mise à jour
                    fields.Add(new Field("No_Modele", _I_No_Modele));
                    inst = new InstructionUpdate("Modele", fields, _I_No_Modele);

                }
                // Stored before the lookups and criteria are processed.
                _Instruction = inst;

                //Liens des catégories
                Instructions inst1 = _Categorie1.InstructionWrite();
                Instructions inst2 = _Categorie2.InstructionWrite();
                Instructions inst3 = _Categorie3.InstructionWrite();
                Instructions inst4 = _Categorie4.InstructionWrite();

                // Only the first instruction of each lookup's result gets the link. A lookup that
                // returns nothing is skipped.
                if (inst1.Count > 0)
                    inst1[0].Liens.Add(inst.IdInsttruction);
                if (inst2.Count > 0)
                    inst2[0].Liens.Add(inst.IdInsttruction);
                if (inst3.Count > 0)
                    inst3[0].Liens.Add(inst.IdInsttruction);
                if (inst4.Count > 0)
                    inst4[0].Liens.Add(inst.IdInsttruction);

                // Category lookups come before the model instruction that they are linked to.
                result.Add(inst1);
                result.Add(inst2);
                result.Add(inst3);
                result.Add(inst4);

                result.Add(inst);

                // Renderer output, theme links and criteria are nested under the model's own
                // instruction.
                OnInstructionsRenderer(inst.Instructions);

                ListTheme(inst.Instructions);
                ListCrit(inst.Instructions);
            }
            else
            {
                // With no model instruction, the same three steps write into the top-level result,
                // which is still empty at this point.
                OnInstructionsRenderer(result);
                ListTheme(result);
                ListCrit(result);
            }

            return result;
        }

        private void ListCrit(Instructions List)
        {
            foreach (TCritMod CritMod in CritMods)
            {
                // A criterion is written when it or one of its level lookups changed, and it
                // either already has a key or is not in quarantine. A new criterion flagged
                // Quarantaine is skipped.
                if ((CritMod.IsCreateInstruction() || CritMod._Niveau1._Modifier || CritMod._Niveau2._Modifier || CritMod._Niveau3._Modifier || CritMod._Niveau4._Modifier)
                    && (CritMod._I_No_CritMod.Length != 0 || CritMod._C_Quarantaine != TypeQuarantaine.Quarantaine))
                {
                    Instruction inst = null;
                    Fields fields = new Fields();

                    CritMod.AutoFields(fields);
                    // The owning model number is added after AutoFields. For a model being
                    // inserted in this same pass, _I_No_Modele is still empty here.
                    fields.Add(new Field("No_Modele", _I_No_Modele));

                    if (CritMod._I_No_CritMod.Length == 0)
                    {
                        inst = new InstructionInsert("Critmod", fields);

                    }
                    else
                    {
                        fields.Add(new Field("No_Critmod", CritMod._I_No_CritMod));
                        inst = new InstructionUpdate("Critmod", fields, CritMod._I_No_CritMod);

                    }
                    // Recorded on the criterion so that its own instruction is reachable from it.
                    CritMod._Instruction = inst;

                    //Liens des niveaux
                    Instructions inst1 = CritMod._Niveau1.InstructionWrite();
                    Instructions inst2 = CritMod._Niveau2.InstructionWrite();
                    Instructions inst3 = CritMod._Niveau3.InstructionWrite();
                    Instructions inst4 = CritMod._Niveau4.InstructionWrite();

                    // As for the categories, only the first instruction of each non-empty level
                    // result is linked to the criterion.
                    if (inst1.Count > 0)
                        inst1[0].Liens.Add(inst.IdInsttruction);
                    if (inst2.Count > 0)
                        inst2[0].Liens.Add(inst.IdInsttruction);
                    if (inst3.Count > 0)
                        inst3[0].Liens.Add(inst.IdInsttruction);
                    if (inst4.Count > 0)
                        inst4[0].Liens.Add(inst.IdInsttruction);

                    List.Add(inst1);
                    List.Add(inst2);
                    List.Add(inst3);
                    List.Add(inst4);

                    List.Add(inst);

                    // Renderer output for a written criterion goes under its own instruction.
                    CritMod.OnInstructionsRenderer(inst.Instructions);
                }
                else
                {
                    // For a criterion that is not written, the renderer receives the shared list
                    // instead.
                    CritMod.OnInstructionsRenderer(List);
                }
            }
        }

        private void ListTheme(Instructions List)
        {
            //Les thèmes sont des liens ManyToMany
            //Il n'y a pas de suppression donc il faut supprimer les liens affectés par le Modèle
            //Puis réinsérer tous les thèmes
            if (_ThemeModeles.IsCreateInstruction())
            {
                // A model without a key has no stored links to delete, so only the inserts are
                // emitted.
                if (_I_No_Modele.Length != 0)
                    List.Add(new InstDeleteLien("ThemeModele", _I_No_Modele, "No_Modele"));

                Fields list = new Fields();
                list.Add(new Field("No_Modele", _I_No_Modele));

                // Each theme in the collection adds its No_Theme to the field list and then queues
                // a link insert.
                foreach (TThemeModele ThemeModele in ThemeModeles)
                {
                    list.Add(new Field("No_Theme", ThemeModele._I_No_Theme));
                    List.Add(new InstInsLien("ThemeModele", list));
                }
            }
        }
        #endregion
    }
}
