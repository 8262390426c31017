/*
 * Models a modele row, and SModele, which reads one modele together with its critmods, themes and
 * categories. The three Create methods assign `Traitment`, read by a WHERE clause built from an
 * id, a critmod id or a barcode, and then call `_LectureDate`. That call runs a grouped query on
 * `article` to give each loaded critmod its first and last sale dates. `InstructionWrite` turns
 * pending changes into replication instructions: category instructions linked to the modele insert
 * or update, then theme link rewrites, then critmod instructions with their level, article and
 * gencod instructions.
 */
using System;
using System.Runtime;
using System.Collections.Generic;
using System.Data;

using DalvaFen;
using GestionBase;
using RepGestionBase;
using RepGestionBase.Replication;

namespace GestionBase.ClassWrite.StuctureTable
{
    public abstract class AModele : TClassWrite
    {
        /// <summary>
        /// Internal modele key. An empty string makes `InstructionWrite` emit an insert; otherwise
        /// it emits an update keyed on it.
        /// </summary>
        internal string _I_No_Modele = "";

        internal string _C_No_Sous_Famille = "null";
        internal string _C_No_Marque = "null";
        internal string _C_No_Grille_Taille = "null";
        internal string _C_No_Groupe_Taxe = "null";
        internal string _C_No_Etiquette = "null";
        internal string _C_Code_Modele = "";
        internal string _C_Libelle = "";
        internal string _C_No_Categorie1 = "null";
        internal string _C_No_Categorie2 = "null";
        internal string _C_No_Categorie3 = "null";
        internal string _C_No_Categorie4 = "null";

        /// <summary>
        /// Bit field whose four low bits hold `TypeModeles`; the remaining bits are kept intact by
        /// the setter.
        /// </summary>
        internal int _C_Flag = 0;

        internal int _C_Encombrement = 0;

        protected AModele()
        {
        }

        /// <summary>
        /// Reads the low four bits. For example, `_C_Flag` 53 (binary 110101) gives 53 &amp; 15 =
        /// 5.
        /// </summary>
        public TypeModeles TypeModeles
        {
            get
            {
                return (TypeModeles)(_C_Flag & 15);
            }

            set
            {
                // Change detection goes through the getter, so only the low four bits are
                // compared, and the upper bits are never a reason to flag a change.
                if (this.TypeModeles != value)
                {
                    this._Modifier = true;
                    // Clears the low four bits and adds the new value. For example, with 53 and
                    // value 2: 53 & ~15 = 48, and 48 + 2 = 50. The setter assumes the value fits
                    // in four bits.
                    this._C_Flag = (this._C_Flag & (~15)) + (int)value;
                }
            }
        }

        public string No_Sous_Famille
        {
            get
            {
                return this._C_No_Sous_Famille;
            }

            set
            {
                // Compared after lowercasing, so a case-only difference is not a change. A null
                // value throws in `ToLower`.
                if (this._C_No_Sous_Famille != value.ToLower())
                {
                    this._C_No_Sous_Famille = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        public string No_Marque
        {
            get
            {
                return this._C_No_Marque;
            }

            set
            {
                if (this._C_No_Marque != value.ToLower())
                {
                    this._C_No_Marque = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        public string No_Grille_Taille
        {
            get
            {
                return this._C_No_Grille_Taille;
            }

            set
            {
                if (this._C_No_Grille_Taille != value.ToLower())
                {
                    this._C_No_Grille_Taille = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        public string No_Groupe_Taxe
        {
            get
            {
                return this._C_No_Groupe_Taxe;
            }

            set
            {
                if (this._C_No_Groupe_Taxe != value.ToLower())
                {
                    this._C_No_Groupe_Taxe = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        public string No_Etiquette
        {
            get
            {
                return this._C_No_Etiquette;
            }

            set
            {
                if (this._C_No_Etiquette != value.ToLower())
                {
                    this._C_No_Etiquette = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        public string Code_Modele
        {
            get
            {
                return this._C_Code_Modele;
            }

            set
            {
                // Trims as well as lowercases, so " AB12 " and "ab12" count as equal and store
                // "ab12".
                if (this._C_Code_Modele != value.ToLower().Trim())
                {
                    this._C_Code_Modele = value.ToLower().Trim();
                    this._Modifier = true;
                }
            }
        }

        public string Libelle
        {
            get
            {
                return this._C_Libelle;
            }

            set
            {
                if (this._C_Libelle != value.ToLower())
                {
                    this._C_Libelle = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        /// <summary>
        /// Numeric field; flags a change only when the integer differs.
        /// </summary>
        public int Encombrement
        {
            get
            {
                return _C_Encombrement;
            }

            set
            {
                if (this._C_Encombrement != value)
                {
                    this._C_Encombrement = value;
                    this._Modifier = true;
                }
            }
        }

        /// <summary>
        /// Virtual so SModele can also copy the id into its linked category object, whose
        /// `_Modifier` decides whether `InstructionWrite` runs.
        /// </summary>
        public virtual string No_Categorie1
        {
            get
            {
                return this._C_No_Categorie1;
            }

            set
            {
                if (this._C_No_Categorie1 != value.ToLower())
                {
                    this._C_No_Categorie1 = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        public virtual string No_Categorie2
        {
            get
            {
                return this._C_No_Categorie2;
            }

            set
            {
                if (this._C_No_Categorie2 != value.ToLower())
                {
                    this._C_No_Categorie2 = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        public virtual string No_Categorie3
        {
            get
            {
                return this._C_No_Categorie3;
            }

            set
            {
                if (this._C_No_Categorie3 != value.ToLower())
                {
                    this._C_No_Categorie3 = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        public virtual string No_Categorie4
        {
            get
            {
                return this._C_No_Categorie4;
            }

            set
            {
                if (this._C_No_Categorie4 != value.ToLower())
                {
                    this._C_No_Categorie4 = value.ToLower();
                    this._Modifier = true;
                }
            }
        }


        /// <summary>
        /// Sets the key read by `SModele.No_Modele`; `SModele.SetNo_Modele` writes the same field.
        /// </summary>
        public void SetNoInterne(string No_Interne)
        {
            _I_No_Modele = No_Interne;
        }
    }
}


namespace GestionBase.ClassWrite
{
    using RepGestionSQL;
    using GestionBase.ClassWrite.StuctureTable;
    using RepGestionBase.Replication;

    /// <summary>
    /// Sealed concrete modele. Its collections are loaded by the base read and written through
    /// `InstructionWrite`.
    /// </summary>
    public sealed class SModele : AModele
    {
        #region Membre prive

        [NonWrited]
        private SCritMods _CritMods = new SCritMods();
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


        public override string No_Categorie1
        {
            get
            {
                return this._C_No_Categorie1;
            }

            set
            {
                // Copies the new lowercased id into the linked category so the modele and its
                // category object stay in step.
                if (this._C_No_Categorie1 != value.ToLower())
                {
                    this._C_No_Categorie1 = value.ToLower();
                    this._Categorie1._I_No_Categorie1 = this._C_No_Categorie1;
                    this._Modifier = true;
                }
            }
        }

        public override string No_Categorie2
        {
            get
            {
                return this._C_No_Categorie2;
            }

            set
            {
                if (this._C_No_Categorie2 != value.ToLower())
                {
                    this._C_No_Categorie2 = value.ToLower();
                    this._Categorie2._I_No_Categorie2 = this._C_No_Categorie2;
                    this._Modifier = true;
                }
            }
        }

        public override string No_Categorie3
        {
            get
            {
                return this._C_No_Categorie3;
            }

            set
            {
                if (this._C_No_Categorie3 != value.ToLower())
                {
                    this._C_No_Categorie3 = value.ToLower();
                    this._Categorie3._I_No_Categorie3 = this._C_No_Categorie3;
                    this._Modifier = true;
                }
            }
        }

        public override string No_Categorie4
        {
            get
            {
                return this._C_No_Categorie4;
            }

            set
            {
                if (this._C_No_Categorie4 != value.ToLower())
                {
                    this._C_No_Categorie4 = value.ToLower();
                    this._Categorie4._I_No_Categorie4 = this._C_No_Categorie4;
                    this._Modifier = true;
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

        public SCritMods CritMods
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

        /// <summary>
        /// Hides nothing in the base; it exposes the internal key read-only.
        /// </summary>
        public String No_Modele
        {
            get { return _I_No_Modele; }
        }

        /// <summary>
        /// `Traitment` is assigned before `Read` and `_LectureDate`. The id is embedded as a SQL
        /// string literal with each single quote doubled, and a null id is turned into an empty
        /// string.
        /// </summary>
        public static SModele CreateModele(string No_Modele, SQLDirectReader Source)
        {
            SModele W_Modele = new SModele();

            W_Modele.Traitment = Source;
            W_Modele.Read("modele.no_modele = '" + (No_Modele ?? "").Replace("'", "''") + "'");
            W_Modele._LectureDate(Source);

            return W_Modele;
        }

        public static SModele CreateModeleOnCritmod(String No_Critmod, SQLDirectReader Source)
        {
            SModele W_Modele = new SModele();

            W_Modele.Traitment = Source;
            // Selects the modele that owns the given critmod through a subquery on `critmod`, with
            // the same quote doubling.
            W_Modele.Read("modele.no_modele IN (SELECT cm.no_modele FROM critmod AS cm WHERE cm.no_critmod = '" + (No_Critmod ?? "").Replace("'", "''") + "')");
            W_Modele._LectureDate(Source);

            return W_Modele;
        }

        public static SModele CreateModeleOnCodeBarre(string CodeBarre, SQLDirectReader Source)
        {
            SModele W_Modele = new SModele();

            W_Modele.Traitment = Source;
            // Walks modele to critmod to critcode to code and keeps the models whose `code.code`
            // equals the barcode. The LEFT JOINs only matter up to the WHERE, which needs a
            // matching code row.
            W_Modele.Read("modele.no_modele IN (" +
                "SELECT m.no_modele FROM modele AS m " +
                "LEFT JOIN critmod AS cm ON (cm.no_modele = m.no_modele) " +
                "LEFT JOIN critcode AS cc ON (cm.no_critmod = cc.no_critmod) " +
                "LEFT JOIN code AS cod ON (cod.no_code = cc.no_code) " +
                "WHERE cod.code = '" + (CodeBarre ?? "").Replace("'", "''") + "')");
            W_Modele._LectureDate(Source);
            return W_Modele;
        }

        public SModele()
        {

        }

        /// <summary>
        /// Builds the replication instruction list for this modele and its children. The modele's
        /// own instruction is created only when the row itself or any of its four categories
        /// changed. In that case, theme and critmod instructions are nested inside it; otherwise
        /// they go straight into the returned list.
        /// </summary>
        public override RepGestionBase.Replication.Instructions InstructionWrite()
        {
            AutoClean();
            RepGestionBase.Replication.Instructions Result = new RepGestionBase.Replication.Instructions();

            if (this.IsCreateInstruction() == true || _Categorie1._Modifier || _Categorie2._Modifier || _Categorie3._Modifier || _Categorie4._Modifier)
            {
                Fields W_Fields = new Fields();
                // Lowercases again in case the field was set without the trimming and lowercasing
                // setter.
                _C_Code_Modele = _C_Code_Modele.ToLower();
                AutoFields(W_Fields);

                Instruction W_Instruction = null;
                // No key yet, so this is an insert. For an update, the key is both added as a
                // field and passed as the target id.
                if (_I_No_Modele.Length == 0)
                {
                    W_Instruction = new RepGestionBase.Replication.InstructionInsert("Modele", W_Fields);
                }
                else
                {
                    W_Fields.Add(new RepGestionBase.Replication.Field("No_Modele", _I_No_Modele));
                    W_Instruction = new RepGestionBase.Replication.InstructionUpdate("Modele", W_Fields, _I_No_Modele);
                }
                // Stored on the object so the base class and callers can find the instruction made
                // for this modele.
                _Instruction = W_Instruction;

                RepGestionBase.Replication.Instructions Ins1;
                RepGestionBase.Replication.Instructions Ins2;
                RepGestionBase.Replication.Instructions Ins3;
                RepGestionBase.Replication.Instructions Ins4;

                Ins1 = _Categorie1.InstructionWrite();
                Ins2 = _Categorie2.InstructionWrite();
                Ins3 = _Categorie3.InstructionWrite();
                Ins4 = _Categorie4.InstructionWrite();

                // Each category's first instruction gets the modele instruction's id in its links,
                // tying the two together. Empty category lists get no link.
                if (Ins1.Count > 0) Ins1[0].Liens.Add(W_Instruction.IdInsttruction);
                if (Ins2.Count > 0) Ins2[0].Liens.Add(W_Instruction.IdInsttruction);
                if (Ins3.Count > 0) Ins3[0].Liens.Add(W_Instruction.IdInsttruction);
                if (Ins4.Count > 0) Ins4[0].Liens.Add(W_Instruction.IdInsttruction);

                // Categories are added before the modele instruction, so they come first in the
                // result.
                Result.Add(Ins1);
                Result.Add(Ins2);
                Result.Add(Ins3);
                Result.Add(Ins4);

                Result.Add(W_Instruction);

                // The themes are listed before the critmods, inside the modele instruction.
                ListTheme(W_Instruction.Instructions);
                ListCrit(W_Instruction.Instructions);
            }
            else
            {
                ListTheme(Result);
                ListCrit(Result);
            }

            return Result;
        }

        /// <summary>
        /// Adds one instruction per critmod that needs writing, linked to its level and gencod
        /// instructions, with article instructions nested beneath it. For critmods that are not
        /// written, their article and gencod instructions are still added straight to `List`.
        /// </summary>
        private void ListCrit(RepGestionBase.Replication.Instructions List)
        {
            RepGestionBase.Replication.Instruction W_Instruction;
            Fields W_Fields;

            RepGestionBase.Replication.Instructions Ins1;
            RepGestionBase.Replication.Instructions Ins2;
            RepGestionBase.Replication.Instructions Ins3;
            RepGestionBase.Replication.Instructions Ins4;

            foreach (SCritMod W_CritMod in CritMods)
            {
                // A critmod is written when it or any of its levels changed, and only if it
                // already has a key or is not in quarantine. A new critmod in quarantine is
                // therefore never inserted, while an existing one is still updated.
                if ((W_CritMod.IsCreateInstruction() || W_CritMod._Niveau1._Modifier || W_CritMod._Niveau2._Modifier
                    || W_CritMod._Niveau3._Modifier || W_CritMod._Niveau4._Modifier)
                    && (W_CritMod._I_No_CritMod.Length != 0 || W_CritMod._C_Quarantaine != TypeQuarantaine.Quarantaine))
                {
                    W_Instruction = null;
                    W_Fields = new Fields();

                    W_CritMod.AutoFields(W_Fields);
                    if (W_CritMod._I_No_CritMod.Length == 0)
                    {
                        // Both branches attach the parent modele key. The update also carries the
                        // critmod key, which is the target of the update.
                        W_Fields.Add(new RepGestionBase.Replication.Field("No_Modele", _I_No_Modele));
                        W_Instruction = new RepGestionBase.Replication.InstructionInsert("Critmod", W_Fields);
                    }
                    else
                    {
                        W_Fields.Add(new RepGestionBase.Replication.Field("No_Modele", _I_No_Modele));
                        W_Fields.Add(new RepGestionBase.Replication.Field("No_Critmod", W_CritMod._I_No_CritMod));
                        W_Instruction = new RepGestionBase.Replication.InstructionUpdate("Critmod", W_Fields, W_CritMod._I_No_CritMod);
                    }
                    W_CritMod._Instruction = W_Instruction;

                    Ins1 = W_CritMod._Niveau1.InstructionWrite();
                    Ins2 = W_CritMod._Niveau2.InstructionWrite();
                    Ins3 = W_CritMod._Niveau3.InstructionWrite();
                    Ins4 = W_CritMod._Niveau4.InstructionWrite();

                    // Links each level's first instruction to the critmod instruction, in the same
                    // way as categories are linked to the modele.
                    if (Ins1.Count > 0) Ins1[0].Liens.Add(W_Instruction.IdInsttruction);
                    if (Ins2.Count > 0) Ins2[0].Liens.Add(W_Instruction.IdInsttruction);
                    if (Ins3.Count > 0) Ins3[0].Liens.Add(W_Instruction.IdInsttruction);
                    if (Ins4.Count > 0) Ins4[0].Liens.Add(W_Instruction.IdInsttruction);


                    List.Add(Ins1);
                    List.Add(Ins2);
                    List.Add(Ins3);
                    List.Add(Ins4);
                    List.Add(W_Instruction);

                    // Article instructions are nested inside the critmod instruction rather than
                    // added to `List`.
                    W_Instruction.Instructions.Add(W_CritMod.Articles.InstructionWrite());

                    // Gencods are skipped when null or empty. Otherwise their instructions are
                    // added, and the critmod instruction links to the first instruction of each
                    // gencod that has one.
                    if (W_CritMod._Gencods != null && W_CritMod._Gencods.Count > 0)
                    {
                        List.Add(W_CritMod._Gencods.InstructionWrite());
                        foreach (TGencod W_Gencode in W_CritMod._Gencods)
                        {
                            if (W_Gencode.Instruction != null)
                            {
                                W_Instruction.Liens.Add(W_Gencode.Instruction.Instructions[0].IdInsttruction);
                            }
                        }
                    }
                }
                else
                {
                    List.Add(W_CritMod.Articles.InstructionWrite());

                    if (W_CritMod._Gencods != null && W_CritMod._Gencods.Count > 0)
                    {
                        List.Add(W_CritMod._Gencods.InstructionWrite());
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the theme links only when the theme collection needs an instruction. Existing
        /// links for a modele that has a key are deleted first, then one link insert is emitted per
        /// theme.
        /// </summary>
        private void ListTheme(RepGestionBase.Replication.Instructions List)
        {
            if (_ThemeModeles.IsCreateInstruction())
            {
                // A new modele has no stored links to remove, so the delete is emitted only when
                // the key is non-empty.
                if (_I_No_Modele.Length != 0)
                    List.Add(new RepGestionBase.Replication.InstDeleteLien("ThemeModele", _I_No_Modele, "No_Modele"));

                Fields W_Fields = new Fields();

                W_Fields.Add(new RepGestionBase.Replication.Field("No_Modele", _I_No_Modele));

                foreach (TThemeModele W_Them in ThemeModeles)
                {
                    W_Fields.Add(new RepGestionBase.Replication.Field("No_Theme", W_Them._I_No_Theme));
                    List.Add(new RepGestionBase.Replication.InstInsLien("ThemeModele", W_Fields));
                }
            }
        }

        public void SetNo_Modele(string No_Modele)
        {
            _I_No_Modele = No_Modele;
        }

        /// <summary>
        /// Maps each loaded critmod key to its object and runs one grouped query on `article` for
        /// all of those keys. `Dictionary.Add` throws if two critmods share a key.
        /// </summary>
        private void _LectureDate(SQLDirectReader Source)
        {
            List<String> W_ListCritmod = new List<string>();
            Dictionary<string, SCritMod> W_ListCritmod2 = new Dictionary<string, SCritMod>();
            foreach (SCritMod W_CritMod in CritMods)
            {
                W_ListCritmod.Add(W_CritMod.No_Critmod);
                W_ListCritmod2.Add(W_CritMod.No_Critmod, W_CritMod);
            }

            // COALESCE sends a missing first sale date to `MaxValue` and a missing last one to
            // `MinValue`, so they never win MIN or MAX. A critmod whose dates are all missing gets
            // exactly the fallback, which the handler recognises.
            SQLDirectReader readDate = new SQLDirectReader(
                Source.SQLConnection,
                String.Format(
                    "SELECT "
                    + "MIN(COALESCE(a.premiere_date_vte, '{0}')), "
                    + "MAX(COALESCE(a.derniere_date_vte, '{1}')), "
                    + "a.no_critmod "
                    + "FROM article AS a WHERE a.no_critmod IN({2}) "
                    + "GROUP BY a.no_critmod",
                    StringSQL.FormatSQLDate(DateTime.MaxValue),
                    StringSQL.FormatSQLDate(DateTime.MinValue),
                    StringSQL.GenerationIN(W_ListCritmod)));
            readDate.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readdate_DatasTraitment);
            // The dictionary travels in the context array and comes back to the handler as
            // `ContextDatas[0]`.
            readDate.Execute(Source, new object[] { W_ListCritmod2 });
        }

        /// <summary>
        /// Handler for the date query. Each row carries the minimum date, the maximum date and the
        /// critmod key, in that column order.
        /// </summary>
        private void readdate_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            String D;
            Dictionary<string, SCritMod> W_ListCritmod2 = (Dictionary<string, SCritMod>)Reader.ContextDatas[0];

            while (SqlDataResult.DataReader.Read())
            {
                // Column 2 is the critmod key. Rows for keys not in the dictionary are ignored.
                D = SqlDataResult.DataReader.GetString(2);
                if (W_ListCritmod2.ContainsKey(D))
                {
                    DateTime DM, CM;

                    DM = SqlDataResult.DataReader.GetDateTime(0);
                    CM = SqlDataResult.DataReader.GetDateTime(1);

                    // Dates are only stored when they are not the fallback value.
                    // The last sale date is checked against its own fallback value.
                    if (DM != DateTime.MaxValue.Date)
                        W_ListCritmod2[D]._PerDateVte = DM;

                    if (CM != DateTime.MinValue.Date)
                        W_ListCritmod2[D]._DerDateVte = CM;
                }
            }
        }
    }
}
