/*
 * Writes one article row, identified by store, model and size, and queues the barcode rows and
 * price fields that go with it. `_WriteSql` first resolves placeholder fields or renumbers keys.
 * In request mode it then loads per-model caches and queues code and critcode inserts for any size
 * without a code. Next it loads the existing articles of the store and model. It either inserts a
 * new article, with a fresh internal number and guessed prices, or reuses the existing number.
 * Last, it writes its child instructions and reports the number through `NoReturns`. The
 * dictionaries on `Operation._EspaceOperation` are shared caches, so each lookup runs once per key
 * for the whole operation. `GuessPrice` tries a fixed series of queries until one returns a
 * nonzero `pa_hc`.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Linq;
using DalvaFen;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl.TypeParametre;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Instruction for the "article" table. Every constructor passes that table name to
    /// `InstInsToUpdate`, except the parameterless one.
    /// </summary>
    public class InstArticle : InstInsToUpdate
    {
        /// <summary>
        /// When false, the first article of a model seen in request mode does not queue a
        /// `DupliqueArticle`, even if the user settings ask for all articles or all prices.
        /// </summary>
        public bool GenerationArticle
        {
            get { return _GenerationArticle; }
            set { _GenerationArticle = value; }
        }
        private bool _GenerationArticle = true;

        public InstArticle() : base() { }
        public InstArticle(params Field[] fields) : base("article", fields) { }
        public InstArticle(Fields fields) : base("article", fields) { }
        public InstArticle(string[] Keys, params Field[] fields) : base("article", Keys, fields) { }
        public InstArticle(string[] Keys, Fields fields) : base("article", Keys, fields) { }
        /// <summary>
        /// Builds the three key fields in the order `no_critmod`, `no_magasin`, `no_libtaille`.
        /// These are the same field names `_WriteSql` reads back with `ValeurChamp`.
        /// </summary>
        public InstArticle(string No_CritMod, string No_Magasin, string No_LibTaille) : this(new Field[] { new Field("no_critmod", No_CritMod), new Field("no_magasin", No_Magasin), new Field("no_libtaille", No_LibTaille) }) { }

        /// <summary>
        /// Doubles every single quote so the value can be placed inside a '...' SQL literal, for
        /// example l'été becomes l''été. A null value stays null, and the concatenation then adds
        /// nothing between the quotes.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        protected override internal void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            // The environment must be set up before anything below reads `_Operation`, `_Fields`
            // or the user settings.
            _InitEnvironement(Operation);

            // Set only when the internal-number field is an unresolved placeholder. The number
            // created or found later is then stored under its magic ID, so other instructions can
            // read it.
            MagicField no_article_magic = null;

            // Replicated rows arrive with real numbers and only need their keys renumbered. Every
            // other type goes through placeholder resolution instead.
            if (TypeInstruction == TypeInstruction.Replicateur)
            {
                _ChangeNumeroKey();
            }
            else
            {
                // Resolved copies are collected here and appended after the loop, so `_Fields` is
                // not changed while it is being enumerated.
                List<Field> fils = new List<Field>();

                foreach (Field fl in _Fields)
                {
                    // Only magic fields whose value is empty or "%nil%" are treated as
                    // placeholders. Fields with a real value pass through untouched.
                    if ((fl.Value == "" || fl.Value == "%nil%") && fl as MagicField != null)
                    {
                        uint magicid = (fl as MagicField).MagicID;
                        // A magic ID already registered by an earlier instruction in this
                        // operation gives its stored value to a new field with the same name.
                        if (Operation._EspaceOperation._DicMagic.ContainsKey(magicid))
                        {
                            Field fl2 = new Field(fl.Champ, Operation._EspaceOperation._DicMagic[magicid].Valeur);
                            fils.Add(fl2);
                        }
                        else
                        {
                            // An unresolved internal-number placeholder is not an error: this
                            // instruction creates or finds that number itself below.
                            if (ChampInterne() == fl.Champ)
                                no_article_magic = fl as MagicField;
                            else
                            {
                                // Any other unresolved placeholder stops the write with an
                                // exception, unless its value is "%nil%", which is tolerated and
                                // left as is.
                                if (fl.Value != "%nil%")
                                    throw new logger.UEG_Exception(16777373);
                            }
                        }
                    }
                }

                foreach (Field fl in fils)
                    _Fields.Add(fl);
            }

            // The keys are read after placeholder resolution, so values supplied through magic IDs
            // are the ones used for every lookup below.
            string no_magasin = _Fields.ValeurChamp("no_magasin");
            string no_critmod = _Fields.ValeurChamp("no_critmod");
            string no_libtaille = _Fields.ValeurChamp("no_libtaille");

            // Code generation, per-model caches and article duplication happen only for
            // request-type instructions.
            if (TypeInstruction == TypeInstruction.Requete)
            {
                // `_DicCritmod` doubles as the marker that this model was already prepared in this
                // operation. The whole block below therefore runs once per model.
                if (_Operation._EspaceOperation._DicCritmod.ContainsKey(no_critmod) == false)
                {
                    // Caches the model's pm flag. `AddArticle` later uses it to decide whether
                    // prices are guessed per size or per model.
                    _Execute("SELECT pm FROM critmod WHERE no_critmod = '" + SqlText(no_critmod) + "'", delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        SqlDataResult.DataReader.Read();

                        _Operation._EspaceOperation._DicCritmod.Add(no_critmod, SqlDataResult.DataReader.GetBoolean(0));
                    });

                    // Records every size of the model that already has a type 0 code, under keys
                    // like "M1-38" for model M1 and size 38. `DISTINCT` keeps the `Add` calls from
                    // meeting the same key twice.
                    _Execute("SELECT DISTINCT cc.no_libtaille FROM critcode AS cc LEFT JOIN code AS c ON(cc.no_code = c.no_code) WHERE cc.no_critmod = '" + SqlText(no_critmod) + "' AND c.type = 0", delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            string id = no_critmod + "-" + SqlDataResult.DataReader.GetString(0);
                            _Operation._EspaceOperation._DicCountTaille.Add(id, true);
                        }
                    });

                    // Type 1 codes are loaded only when Gencod generation is on, because only that
                    // branch below consults `_DicCountTailleGencod`.
                    if (Operation._Environment.UserParams.Comportement.GenerationGencod)
                    {
                        _Execute("SELECT DISTINCT cc.no_libtaille FROM critcode AS cc LEFT JOIN code AS c ON(cc.no_code = c.no_code) WHERE cc.no_critmod = '" + SqlText(no_critmod) + "' AND c.type = 1", delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                        {
                            while (SqlDataResult.DataReader.Read())
                            {
                                string id = no_critmod + "-" + SqlDataResult.DataReader.GetString(0);
                                _Operation._EspaceOperation._DicCountTailleGencod.Add(id, true);
                            }
                        });
                    }

                    // `DupliqueArticle` goes into the operation's instruction list, not this
                    // instruction's children, and only on the first sight of the model.
                    if ((Operation._Environment.UserParams.Comportement.GenerationAllArticle || Operation._Environment.UserParams.Comportement.GenerationAllPrix) && _GenerationArticle)
                    {
                        Operation.Instructions.Add(new DupliqueArticle(no_critmod));
                    }
                }

                // Key for one model and size, in the same "model-size" form as the cache entries
                // loaded above.
                string tailleid = no_critmod + "-" + no_libtaille;

                // The key is marked before the insert is queued, so a later article with the same
                // model and size in this operation does not queue a second type 0 code.
                if (_Operation._EspaceOperation._DicCountTaille.ContainsKey(tailleid) == false)
                {
                    _Operation._EspaceOperation._DicCountTaille.Add(tailleid, true);
                    //--------------------------------------------
                    //-- création de l'instruction
                    Fields flse = new Fields();
                    // `code` and `no_code` are sent empty; the `AutoCodeBarres` attached below
                    // builds the code from its mask and code types.
                    flse.Add(new Field("code", ""));
                    flse.Add(new Field("no_code", ""));
                    flse.Add(new Field("type", 0));

                    InstructionInsert ins = new InstructionInsert("code", flse);
                    ins.AutoCalCuls.AddRange(new AutoCalCul[] { new AutoCodeBarres("00<id>______<key>", new TTypeDeCode[] { TTypeDeCode.Reference, TTypeDeCode.EAN13 }) });

                    //-- liaison
                    Fields fls = new Fields();
                    fls.Add(new Field("no_critmod", no_critmod));
                    fls.Add(new Field("no_libtaille", no_libtaille));
                    fls.Add(new Field("no_code", ""));

                    // The critcode link is nested inside the code insert rather than added to this
                    // instruction, so it is written as that insert's child.
                    InstInsLien insl = new InstInsLien("critcode", fls);
                    ins.Instructions.Add(insl);
                    this.Instructions.Add(ins);
                }

                if (Operation._Environment.UserParams.Comportement.GenerationGencod)
                {
                    // Same once-per-size rule as above, kept in a separate dictionary for type 1
                    // codes.
                    if (_Operation._EspaceOperation._DicCountTailleGencod.ContainsKey(tailleid) == false)
                    {
                        _Operation._EspaceOperation._DicCountTailleGencod.Add(tailleid, true);
                        //--------------------------------------------
                        //-- création de l'instruction
                        Fields flse = new Fields();
                        flse.Add(new Field("code", ""));
                        flse.Add(new Field("no_code", ""));
                        flse.Add(new Field("type", 1));

                        InstructionInsert ins = new InstructionInsert("code", flse);
                        // An empty mask is replaced in the shared user settings themselves, so
                        // later articles in this environment reuse the default without reaching
                        // this test.
                        if (Operation._Environment.UserParams.Comportement.MaskGencod == "")
                            Operation._Environment.UserParams.Comportement.MaskGencod = "20<id>______<key>";
                        ins.AutoCalCuls.AddRange(new AutoCalCul[] { new AutoCodeBarres(Operation._Environment.UserParams.Comportement.MaskGencod, new TTypeDeCode[] { TTypeDeCode.EAN13, TTypeDeCode.Reference }) });

                        //-- liaison
                        Fields fls = new Fields();
                        fls.Add(new Field("no_critmod", no_critmod));
                        fls.Add(new Field("no_libtaille", no_libtaille));
                        fls.Add(new Field("no_code", ""));

                        InstInsLien insl = new InstInsLien("critcode", fls);
                        ins.Instructions.Add(insl);
                        this.Instructions.Add(ins);
                    }
                }

                if (Operation._Environment.UserParams.Comportement.GenerationScriptGencod)
                {
                    // Each configured Gencod script is considered only once per model and size in
                    // this operation.
                    if (_Operation._EspaceOperation._DicCountTailleScriptGencod.ContainsKey(tailleid) == false)
                    {
                        _Operation._EspaceOperation._DicCountTailleScriptGencod.Add(tailleid, true);

                        foreach (TemplateObjet.ParamsControl.TypeParametre.ScriptGencod element in Operation._Environment.UserParams.Comportement.GenerationScriptGencodParams.ScriptGencods)
                        {
                            bool codeExiste = false;
                            string mask = "";
                            // A script with an empty mask produces nothing.
                            if (element.MaskGencod == "")
                                continue;

                            if (element.Filtre != "")
                            {
                                // A filter marked per size runs for every size. Otherwise it runs
                                // only when its text has no cached result yet. The cache key is
                                // the filter text alone, so scripts sharing a filter share its
                                // result.
                                if (element.FiltreALaTaille == true || _Operation._EspaceOperation._DicCountTailleScriptGencodTaille.ContainsKey(element.Filtre) == false)
                                {
                                    bool filtreVerifie = false;

                                    // The filter is a format string: {0} receives the model and
                                    // {1} the size, both quote-escaped. Its scalar result must be
                                    // a boolean, because it is cast to bool.
                                    SQLDirectReader sqldr2 = new SQLDirectReader(_Operation._SqlConnection, TypeQuery.Scalar, string.Format(element.Filtre, SqlText(no_critmod), SqlText(no_libtaille)));
                                    sqldr2.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                    {
                                        filtreVerifie = (bool)SqlDataResult.ScalarResult;
                                    };
                                    sqldr2.Execute(_Operation._OperationProgressTraitment);


                                    // Only the first result for a filter text is stored. A
                                    // per-size filter therefore fills the cache once and never
                                    // updates it.
                                    if (_Operation._EspaceOperation._DicCountTailleScriptGencodTaille.ContainsKey(element.Filtre) == false)
                                        _Operation._EspaceOperation._DicCountTailleScriptGencodTaille.Add(element.Filtre, filtreVerifie);

                                    if (filtreVerifie == false)
                                        continue;
                                }

                                // A per-model filter reads its verdict from the cache. On the
                                // first size this repeats the check just made; on later sizes it
                                // replaces the query.
                                if (element.FiltreALaTaille == false)
                                {
                                    if (_Operation._EspaceOperation._DicCountTailleScriptGencodTaille[element.Filtre] == false)
                                        continue;
                                }
                            }
                            // Reset for each script, because the flag is filled by the callback of
                            // the query below.
                            codeExiste = false;

                            // Turns the mask into a LIKE pattern where "_" matches one character.
                            // For example, "20<id>______<key>" becomes "20" followed by 4+6+1 = 11
                            // underscores, matching any 13-character code starting with 20.
                            mask = element.MaskGencod.ToLower().Replace("<key>", "_").Replace("<id>", "____");

                            // The LIKE is compared against the trimmed code, so padded codes still
                            // match. "count(*) >= 1" treats one or more matching codes as
                            // found.
                            string querysearch = string.Format("SELECT count(*) >= 1 FROM code AS c LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) WHERE cc.no_critmod = '{0}' AND cc.no_libtaille = '{1}' AND c.type = 1 AND trim(both ' ' from code) like '{2}'", SqlText(no_critmod), SqlText(no_libtaille), SqlText(mask));

                            SQLDirectReader sqldr = new SQLDirectReader(_Operation._SqlConnection, TypeQuery.Scalar, querysearch);
                            sqldr.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                            {
                                codeExiste = (bool)SqlDataResult.ScalarResult;
                            };
                            sqldr.Execute(_Operation._OperationProgressTraitment);

                            // A type 1 code already matching this script's pattern for this model
                            // and size means the script has nothing to add.
                            if (codeExiste == true)
                                continue;

                            Fields flse = new Fields();
                            flse.Add(new Field("code", ""));
                            flse.Add(new Field("no_code", ""));
                            flse.Add(new Field("type", 1));

                            InstructionInsert ins = new InstructionInsert("code", flse);
                            // Unlike the type 0 code, the code types are given with `EAN13` first,
                            // and the script's own mask is used as is.
                            ins.AutoCalCuls.AddRange(new AutoCalCul[] { new AutoCodeBarres(element.MaskGencod, new TTypeDeCode[] { TTypeDeCode.EAN13, TTypeDeCode.Reference }) });

                            Fields fls = new Fields();
                            fls.Add(new Field("no_critmod", no_critmod));
                            fls.Add(new Field("no_libtaille", no_libtaille));
                            fls.Add(new Field("no_code", ""));

                            InstInsLien insl = new InstInsLien("critcode", fls);
                            ins.Instructions.Add(insl);
                            this.Instructions.Add(ins);
                        }
                    }
                }
            }

            // Carries the article's internal number back to the caller through `NoReturns` at the
            // end of the method.
            NoReturn arts = new NoReturn(this, _Table);

            string k = no_magasin + "-" + no_critmod;

            // All articles of one store and model are read in one query the first time the pair is
            // seen. `_DicExistArt` then answers for every size of that pair.
            if (Operation._EspaceOperation._DicLectureArt.ContainsKey(k) == false)
            {
                Operation._EspaceOperation._DicLectureArt.Add(k, true);

                _Execute("SELECT DISTINCT a.no_libtaille, a.no_article FROM article AS a WHERE a.no_magasin = '" + SqlText(no_magasin) + "' AND a.no_critmod = '" + SqlText(no_critmod) + "'", delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        // The key is built as store-model-size, for example "S1-M1-38", mapping to
                        // the article's `no_article`.
                        string id = no_magasin + "-" + no_critmod + "-" + SqlDataResult.DataReader.GetString(0);
                        _Operation._EspaceOperation._DicExistArt.Add(id, SqlDataResult.DataReader.GetString(1));
                    }
                });
            }

            string ki = no_magasin + "-" + no_critmod + "-" + no_libtaille;
            // No article exists yet for this store, model and size, either in the database or
            // earlier in this operation, so a row is inserted.
            if (_Operation._EspaceOperation._DicExistArt.ContainsKey(ki) == false)
            {
                //-- INSERT ARTICLE
                if (TypeInstruction == TypeInstruction.Replicateur)
                {
                    // A replicated row keeps the internal number it arrived with.
                    arts.No_Interne = Convert.ToInt64(_Fields.ValeurChamp(_ChampInterne));
                }
                else
                {
                    // A request gets a new number. The number is published under the pending magic
                    // ID, added as the internal field and forced on the instruction before the
                    // insert runs.
                    arts.No_Interne = CalNoInterne();
                    if (no_article_magic != null)
                    {
                        Operation._EspaceOperation._DicMagic.Add(no_article_magic.MagicID, new NoReturns.IDRetour(no_article_magic.MagicID, arts.No_Interne.ToString(), true));
                    }
                    _Fields.Add(new Field(ChampInterne(), arts.No_Interne));
                    _ForceNoInterne(arts.No_Interne.ToString());
                    // Price fields are added before _Execute, so they are part of the inserted
                    // row; those the instruction was given (an imported model's prices) stay.
                    Field[] Donnes = new Field[_Fields.Count];
                    ((System.Collections.ICollection)_Fields).CopyTo(Donnes, 0);
                    // Virtual, so a derived instruction can decide differently which price fields
                    // are added.
                    AddArticle(no_critmod, no_magasin, no_libtaille);
                    _Fields.Add(Donnes);
                }

                // The insert runs here. Recording the key right after sends any later instruction
                // for the same store, model and size to the reuse branch.
                _Execute();
                _Operation._EspaceOperation._DicExistArt.Add(ki, arts.No_Interne.ToString());

                // A balance update for the model is deferred under the Solde tag rather than run
                // now.
                if (TypeInstruction == TypeInstruction.Requete)
                    AddDifferer(TagOperation.Solde, new InsAddSolde(no_critmod), no_critmod, true, 30);
            }
            else
            {
                if (TypeInstruction == TypeInstruction.Replicateur)
                {
                    // An existing local article whose number differs from the incoming one gets a
                    // mapping between the two. The local number then replaces the incoming one.
                    // When both numbers are equal, nothing is changed.
                    string interne = _Fields.ValeurChamp(_ChampInterne);
                    if (_Operation._EspaceOperation._DicExistArt[ki] != interne)
                    {
                        //-- GEstion des mappages.
                        _GestionMappage(interne, _Operation._EspaceOperation._DicExistArt[ki]);
                        _Fields.Add(new Field(ChampInterne(), _Operation._EspaceOperation._DicExistArt[ki]));

                        arts.No_Interne = Convert.ToInt64(_Operation._EspaceOperation._DicExistArt[ki]);
                        _ForceNoInterne(_Operation._EspaceOperation._DicExistArt[ki]);
                    }
                }
                else
                {
                    // An existing article is reused without an insert. Its number is published
                    // under the pending magic ID and forced as this instruction's internal number.
                    if (no_article_magic != null)
                    {
                        Operation._EspaceOperation._DicMagic.Add(no_article_magic.MagicID, new NoReturns.IDRetour(no_article_magic.MagicID, _Operation._EspaceOperation._DicExistArt[ki], true));
                    }
                    _Fields.Add(new Field(ChampInterne(), _Operation._EspaceOperation._DicExistArt[ki]));

                    arts.No_Interne = Convert.ToInt64(_Operation._EspaceOperation._DicExistArt[ki]);
                    _ForceNoInterne(_Operation._EspaceOperation._DicExistArt[ki]);
                }
            }

            // Child instructions, such as the queued code inserts, are written after the article
            // row has been handled.
            if (Instructions.Count != 0)
            {
                foreach (Instruction ins in Instructions)
                    ins._WriteSql(Operation, Version, NoReturns);
            }

            // Switching to `Replicateur` after the write makes a later `_WriteSql` call on this
            // instance take the replication path, reading the internal field now present.
            TypeInstruction = TypeInstruction.Replicateur;

            NoReturns.Add(arts);
        }

        /// <summary>
        /// Ajoute les champs de prix de l'article, déterminés à partir des prix existants en base.
        /// </summary>
        protected virtual void AddArticle(string No_CritMod, string No_Magasin, string No_LibTaille)
        {
            // The same per-model cache as in `_WriteSql`, so the pm query runs at most once per
            // model per operation, whichever path reaches it first.
            if (_Operation._EspaceOperation._DicCritmod.ContainsKey(No_CritMod) == false)
            {
                _Execute("SELECT pm FROM critmod WHERE no_critmod = '" + SqlText(No_CritMod) + "'", delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    SqlDataResult.DataReader.Read();

                    _Operation._EspaceOperation._DicCritmod.Add(No_CritMod, SqlDataResult.DataReader.GetBoolean(0));
                });
            }

            bool pm = _Operation._EspaceOperation._DicCritmod[No_CritMod];

            // The store's currency is cached per store. It is the target currency for every price
            // guessed below.
            if (!_Operation._EspaceOperation._DicMonnaiesMagasin.ContainsKey(No_Magasin))
            {
                _Execute("SELECT no_monnaies FROM magasin WHERE no_magasin = '" + SqlText(No_Magasin) + "'", delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    SqlDataResult.DataReader.Read();

                    _Operation._EspaceOperation._DicMonnaiesMagasin.Add(No_Magasin, SqlDataResult.DataReader.GetString(0));
                });
            }

            string nomonmag = _Operation._EspaceOperation._DicMonnaiesMagasin[No_Magasin];
            string keytaille = "";

            // Without per-size prices, all sizes of a model in one store share a single guess
            // under a key like "M1-S1". With pm set, each size gets its own key, like "M1-S1-38".
            if (pm == false)
                keytaille = No_CritMod + "-" + No_Magasin;
            else
                keytaille = No_CritMod + "-" + No_Magasin + "-" + No_LibTaille;

            GuessPrice gp = null;
            if (_Operation._EspaceOperation._DicGuessPrices.ContainsKey(keytaille) == false)
            {
                gp = new GuessPrice();
                // The `FindPrice` result is not checked. When no query finds a price, every price
                // of `gp` stays 0, and `Prix` adds those zeros.
                gp.FindPrice(_Operation._OperationProgressTraitment, new SqlDirectConnection(_Operation._Environment.Daemon.SqlPool, _Operation._SqlConnection), pm, No_CritMod, No_Magasin, No_LibTaille, nomonmag, _Operation._Environment.UserParams.Comportement.MonnaieDefaut, _Operation._Environment.UserParams.Comportement.TailleDecimal);
                _Operation._EspaceOperation._DicGuessPrices.Add(keytaille, gp);
            }
            else
                gp = _Operation._EspaceOperation._DicGuessPrices[keytaille];

            //-- Defaut :
            Prix("pa_hc", gp.PCF);
            //-- Prix :
            if (_Operation._Environment.UserParams.Comportement.CreationPrixCatalogue)
            {
                // With catalogue pricing on, both purchase prices take the found `pa_hc` value
                // instead of the found `pa` and `pamp`.
                Prix("pa", gp.PCF);
                Prix("pamp", gp.PCF);
            }
            else
            {
                Prix("pa", gp.PA);
                Prix("pamp", gp.Pamp);
            }

            // Sale prices always come from the guess. `Prix` still keeps any nonzero value the
            // instruction already holds.
            Prix("pva", gp.PVA);
            Prix("pvb", gp.PVB);
            Prix("pvc", gp.PVC);
            Prix("pvd", gp.PVD);
            Prix("pve", gp.PVE);
            Prix("pvf", gp.PVF);
        }

        /// <summary>
        /// Le prix trouvé d'un champ que l'instruction laisse à 0 ou ne donne pas : un article écrit avec son prix (l'article d'un lot) le garde.
        /// </summary>
        private void Prix(string Champ, decimal Valeur)
        {
            // A given value is kept only if it parses as a nonzero decimal in invariant culture.
            // "12.50" is kept, while "0", an empty value, or "12,50" (a comma is not allowed by
            // `NumberStyles.Float`) gets the found price added.
            Field Donne = Fields.ReturnObject(Champ);
            decimal Lu;
            if (Donne == null || !decimal.TryParse(Donne.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out Lu) || Lu == 0)
                Fields.Add(new Field(Champ, Valeur));
        }

        /// <summary>
        /// Classe permettant de trouvés les prix pour un article.
        /// </summary>
        public class GuessPrice
        {
            /// <summary>
            /// Scratch values filled by `ReadPrix_DatasTraitment` from whichever query ran last.
            /// `_temp_PCF` nonzero is the signal that a query found a price.
            /// </summary>
            private decimal _temp_PA = 0, _temp_PCF = 0, _temp_Pamp = 0, _temp_PVA = 0, _temp_PVB = 0, _temp_PVC = 0, _temp_PVD = 0, _temp_PVE = 0, _temp_PVF = 0;
            /// <summary>
            /// Currency of the row read, filled only by the query that selects a tenth column;
            /// every other query resets it to "".
            /// </summary>
            private string _temp_monnaie = "";

            /// <summary>
            /// Final prices, set only by `AffectBonPrix`. They stay 0 when `FindPrice` returns
            /// false.
            /// </summary>
            public decimal PA = 0, PCF = 0, PVA = 0, PVB = 0, PVC = 0, PVD = 0, PVE = 0, PVF = 0, Pamp = 0;

            /// <summary>
            /// récupère la parité mère vers cible depuis la base de donnée.
            /// </summary>
            private Parite RecuperationParite(ProgressTraitment saveTraitment, ISqlConnectionsPool sqlPool, string no_monnaieE, string no_monnaieR)
            {
                //- Parité :
                decimal pariteE = new decimal(1);
                // Both parities default to 1 with flag 0 when no parity row covers the current
                // date for that currency.
                int flagE = 0;
                decimal pariteR = new decimal(1);
                int flagR = 0;
                // Selects the parity rows of the source currency valid today. If several rows
                // match, the loop keeps the last one read.
                string query = string.Format("SELECT p.parite, p.flag FROM parites AS p WHERE p.no_monnaies = '{0}' AND date_debut <= '{1}' AND date_fin >= '{1}'", SqlText(no_monnaieE), DalvaFen.StringSQL.FormatSQLDate(DateTime.Now));
                SQLDirectReader Reader = new SQLDirectReader(sqlPool, query);
                Reader.DatasTraitment += delegate(SQLDirectReader r, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        r.CancelCheck();
                        pariteE = SqlDataResult.DataReader.GetDecimal(0);
                        flagE = SqlDataResult.DataReader.GetInt32(1);
                    }
                };
                Reader.Execute(saveTraitment);
                //-

                //- Parité :
                query = string.Format("SELECT p.parite, p.flag FROM parites AS p WHERE p.no_monnaies = '{0}' AND date_debut <= '{1}' AND date_fin >= '{1}'", SqlText(no_monnaieR), DalvaFen.StringSQL.FormatSQLDate(DateTime.Now));
                Reader = new SQLDirectReader(sqlPool, query);
                Reader.DatasTraitment += delegate(SQLDirectReader r, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        r.CancelCheck();
                        pariteR = SqlDataResult.DataReader.GetDecimal(0);
                        flagR = SqlDataResult.DataReader.GetInt32(1);
                    }
                };
                Reader.Execute(saveTraitment);
                //-
                return new Parite(pariteE, flagE, pariteR, flagR);
            }

            /// <summary>
            /// Méthode permettant de trouver les prix en fonctions de ce qui est en base.
            /// </summary>
            public bool FindPrice(ProgressTraitment traitment, ISqlConnectionsPool sqlPool, bool prixMultiple, string noCritmod, string noMagasin, string noLibTaille, string noMonnaieR, string noMonnaieDefaut, int Round)
            {
                // Sans monnaie par défaut réglée, celle du magasin en tient lieu (une monnaie vide n'est pas un numéro).
                if (string.IsNullOrEmpty(noMonnaieDefaut))
                    noMonnaieDefaut = noMonnaieR;
                // Every query below fills the same scratch fields through
                // `ReadPrix_DatasTraitment`. Each filters on a nonzero `pa_hc` or `pa_hc2`, so any
                // row read sets `_temp_PCF` and ends the search with true.
                StringBuilder query = null;

                // Per-size search order: this size in a store using the target currency, then the
                // latest movement for this size, then this size in the default currency
                // (converted), then any size in the target currency, then the latest movement for
                // any size, then any size in the default currency (converted).
                if (prixMultiple == true)
                {
                    query = new StringBuilder();
                    query.Append("SELECT a.pa AS a_pa, a.pa_hc AS a_pa_hc, a.pamp AS a_pamp, a.pva AS p_pva, a.pvb AS p_pvb, a.pvc AS p_pvc, a.pvd AS p_pvd, a.pve AS p_pve, a.pvf AS p_pvf ");
                    query.Append("FROM article AS a ");
                    query.Append("LEFT JOIN magasin AS m ON (a.no_magasin = m.no_magasin) ");
                    query.AppendFormat("WHERE a.no_libtaille = '{0}' AND a.no_critmod = '{1}' AND m.no_monnaies = '{2}' AND a.pa_hc <> 0 LIMIT 1", SqlText(noLibTaille), SqlText(noCritmod), SqlText(noMonnaieR));
                    SQLDirectReader Reader = new SQLDirectReader(sqlPool, query.ToString());
                    Reader.DatasTraitment += ReadPrix_DatasTraitment;
                    Reader.Execute(traitment);
                    if (_temp_PCF != new decimal(0))
                    {
                        AffectBonPrix(null, Round);
                        return true;
                    }
                    else
                    {
                        query = new StringBuilder();
                        // Movement rows supply only purchase prices and one sale price. `pa2`
                        // fills both `pa` and `pamp`, a missing `pv2` becomes 0, and the other
                        // sale prices are 0. The newest `date_ent` comes first.
                        query.Append("SELECT d.pa2 AS a_pa, d.pa_hc2 AS a_pa_hc, d.pa2 AS a_pamp, COALESCE(d.pv2, 0) AS p_pva, 0 AS p_pvb, 0 AS p_pvc, 0 AS p_pvd, 0 AS p_pve, 0 AS p_pvf ");
                        query.Append("FROM detmvt AS d ");
                        query.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
                        query.Append("LEFT JOIN ligmvt AS l ON(l.no_ligmvt = d.no_ligmvt) ");
                        query.Append("LEFT JOIN entmvt AS e ON(l.no_entmvt = e.no_entmvt) ");
                        query.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
                        // A movement counts when its header or its store has the target currency
                        // as double currency.
                        query.AppendFormat("WHERE l.no_critmod = '{0}' AND (e.no_double_monnaie = '{1}' OR m.no_double_monnaie = '{1}') AND a.no_libtaille = '{2}' AND d.pa_hc2 <> 0 ORDER BY date_ent desc LIMIT 1", SqlText(noCritmod), SqlText(noMonnaieR), SqlText(noLibTaille));
                        Reader = new SQLDirectReader(sqlPool, query.ToString());
                        Reader.DatasTraitment += ReadPrix_DatasTraitment;
                        Reader.Execute(traitment);
                        if (_temp_PCF != new decimal(0))
                        {
                            AffectBonPrix(null, Round);
                            return true;
                        }
                        else
                        {
                            query = new StringBuilder();
                            query.Append("SELECT a.pa AS a_pa, a.pa_hc AS a_pa_hc, a.pamp AS a_pamp, a.pva AS p_pva, a.pvb AS p_pvb, a.pvc AS p_pvc, a.pvd AS p_pvd, a.pve AS p_pve, a.pvf AS p_pvf ");
                            query.Append("FROM article AS a ");
                            query.Append("LEFT JOIN magasin AS m ON (a.no_magasin = m.no_magasin) ");
                            query.AppendFormat("WHERE a.no_libtaille = '{0}' AND a.no_critmod = '{1}' AND m.no_monnaies = '{2}' AND a.pa_hc <> 0 LIMIT 1", SqlText(noLibTaille), SqlText(noCritmod), SqlText(noMonnaieDefaut));
                            Reader = new SQLDirectReader(sqlPool, query.ToString());
                            Reader.DatasTraitment += ReadPrix_DatasTraitment;
                            Reader.Execute(traitment);
                            if (_temp_PCF != new decimal(0))
                            {
                                // Prices found in the default currency are converted to the
                                // store's currency using today's parities.
                                Parite p = RecuperationParite(traitment, sqlPool, noMonnaieDefaut, noMonnaieR);
                                AffectBonPrix(p, Round);
                                return true;
                            }
                            else
                            {
                                query = new StringBuilder();
                                query.Append("SELECT a.pa AS a_pa, a.pa_hc AS a_pa_hc, a.pamp AS a_pamp, a.pva AS p_pva, a.pvb AS p_pvb, a.pvc AS p_pvc, a.pvd AS p_pvd, a.pve AS p_pve, a.pvf AS p_pvf ");
                                query.Append("FROM article AS a ");
                                query.Append("LEFT JOIN magasin AS m ON (a.no_magasin = m.no_magasin) ");
                                // The `ORDER BY` compares each store's double currency with the
                                // current store's. The false result sorts before true, so stores
                                // sharing this store's double currency come first.
                                query.AppendFormat("WHERE a.no_critmod = '{0}' AND m.no_monnaies = '{1}' AND a.pa_hc <> 0 ORDER BY (SELECT no_double_monnaie FROM magasin WHERE no_magasin = '{2}') <> m.no_double_monnaie LIMIT 1", SqlText(noCritmod), SqlText(noMonnaieR), SqlText(noMagasin));
                                Reader = new SQLDirectReader(sqlPool, query.ToString());
                                Reader.DatasTraitment += ReadPrix_DatasTraitment;
                                Reader.Execute(traitment);
                                if (_temp_PCF != new decimal(0))
                                {
                                    AffectBonPrix(null, Round);
                                    return true;
                                }
                                else
                                {
                                    query = new StringBuilder();
                                    query.Append("SELECT d.pa2 AS a_pa, d.pa_hc2 AS a_pa_hc, d.pa2 AS a_pamp, COALESCE(d.pv2, 0) AS p_pva, 0 AS p_pvb, 0 AS p_pvc, 0 AS p_pvd, 0 AS p_pve, 0 AS p_pvf ");
                                    query.Append("FROM detmvt AS d ");
                                    query.Append("LEFT JOIN ligmvt AS l ON(l.no_ligmvt = d.no_ligmvt) ");
                                    query.Append("LEFT JOIN entmvt AS e ON(l.no_entmvt = e.no_entmvt) ");
                                    query.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
                                    query.AppendFormat("WHERE l.no_critmod = '{0}' AND (e.no_double_monnaie = '{1}' OR m.no_double_monnaie = '{1}') AND d.pa_hc2 <> 0 ORDER BY date_ent desc LIMIT 1", SqlText(noCritmod), SqlText(noMonnaieR));
                                    Reader = new SQLDirectReader(sqlPool, query.ToString());
                                    Reader.DatasTraitment += ReadPrix_DatasTraitment;
                                    Reader.Execute(traitment);
                                    if (_temp_PCF != new decimal(0))
                                    {
                                        AffectBonPrix(null, Round);
                                        return true;
                                    }
                                    else
                                    {
                                        query = new StringBuilder();
                                        query.Append("SELECT a.pa AS a_pa, a.pa_hc AS a_pa_hc, a.pamp AS a_pamp, a.pva AS p_pva, a.pvb AS p_pvb, a.pvc AS p_pvc, a.pvd AS p_pvd, a.pve AS p_pve, a.pvf AS p_pvf ");
                                        query.Append("FROM article AS a ");
                                        query.Append("LEFT JOIN magasin AS m ON (a.no_magasin = m.no_magasin) ");
                                        query.AppendFormat("WHERE a.no_critmod = '{0}' AND m.no_monnaies = '{1}' AND a.pa_hc <> 0 LIMIT 1", SqlText(noCritmod), SqlText(noMonnaieDefaut));
                                        Reader = new SQLDirectReader(sqlPool, query.ToString());
                                        Reader.DatasTraitment += ReadPrix_DatasTraitment;
                                        Reader.Execute(traitment);
                                        if (_temp_PCF != new decimal(0))
                                        {
                                            Parite p = RecuperationParite(traitment, sqlPool, noMonnaieDefaut, noMonnaieR);
                                            AffectBonPrix(p, Round);
                                            return true;
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Single-price search order: this store and model, then any store in the
                    // target currency (same double currency first), then the latest movement, then
                    // the default currency (converted), then any store in any currency (converted
                    // from that row's currency).
                    query = new StringBuilder();
                    query.Append("SELECT a.pa AS a_pa, a.pa_hc AS a_pa_hc, a.pamp AS a_pamp, a.pva AS p_pva, a.pvb AS p_pvb, a.pvc AS p_pvc, a.pvd AS p_pvd, a.pve AS p_pve, a.pvf AS p_pvf ");
                    query.Append("FROM article AS a ");
                    query.AppendFormat("WHERE a.no_magasin = '{0}' AND a.no_critmod = '{1}' AND a.pa_hc <> 0 LIMIT 1", SqlText(noMagasin), SqlText(noCritmod));
                    SQLDirectReader Reader = new SQLDirectReader(sqlPool, query.ToString());
                    Reader.DatasTraitment += ReadPrix_DatasTraitment;
                    Reader.Execute(traitment);
                    if (_temp_PCF != new decimal(0))
                    {
                        AffectBonPrix(null, Round);
                        return true;
                    }
                    else
                    {
                        query = new StringBuilder();
                        query.Append("SELECT a.pa AS a_pa, a.pa_hc AS a_pa_hc, a.pamp AS a_pamp, a.pva AS p_pva, a.pvb AS p_pvb, a.pvc AS p_pvc, a.pvd AS p_pvd, a.pve AS p_pve, a.pvf AS p_pvf ");
                        query.Append("FROM article AS a ");
                        query.Append("LEFT JOIN magasin AS m ON (a.no_magasin = m.no_magasin) ");
                        query.AppendFormat("WHERE a.no_critmod = '{0}' AND m.no_monnaies = '{1}' AND a.pa_hc <> 0 ORDER BY (SELECT no_double_monnaie FROM magasin WHERE no_magasin = '{2}') <> m.no_double_monnaie LIMIT 1", SqlText(noCritmod), SqlText(noMonnaieR), SqlText(noMagasin));
                        Reader = new SQLDirectReader(sqlPool, query.ToString());
                        Reader.DatasTraitment += ReadPrix_DatasTraitment;
                        Reader.Execute(traitment);
                        if (_temp_PCF != new decimal(0))
                        {
                            AffectBonPrix(null, Round);
                            return true;
                        }
                        else
                        {
                            query = new StringBuilder();
                            query.Append("SELECT d.pa2 AS a_pa, d.pa_hc2 AS a_pa_hc, d.pa2 AS a_pamp, COALESCE(d.pv2, 0) AS p_pva, 0 AS p_pvb, 0 AS p_pvc, 0 AS p_pvd, 0 AS p_pve, 0 AS p_pvf ");
                            query.Append("FROM detmvt AS d ");
                            query.Append("LEFT JOIN ligmvt AS l ON(l.no_ligmvt = d.no_ligmvt) ");
                            query.Append("LEFT JOIN entmvt AS e ON(l.no_entmvt = e.no_entmvt) ");
                            query.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
                            query.AppendFormat("WHERE l.no_critmod = '{0}' AND (e.no_double_monnaie = '{1}' OR m.no_double_monnaie = '{1}') AND d.pa_hc2 <> 0 ORDER BY date_ent desc LIMIT 1", SqlText(noCritmod), SqlText(noMonnaieR));
                            Reader = new SQLDirectReader(sqlPool, query.ToString());
                            Reader.DatasTraitment += ReadPrix_DatasTraitment;
                            Reader.Execute(traitment);
                            if (_temp_PCF != new decimal(0))
                            {
                                AffectBonPrix(null, Round);
                                return true;
                            }
                            else
                            {
                                // When the default currency is the store's own, this step would
                                // repeat the target-currency search, so it is skipped.
                                if (noMonnaieDefaut != noMonnaieR)
                                {
                                    query = new StringBuilder();
                                    query.Append("SELECT a.pa AS a_pa, a.pa_hc AS a_pa_hc, a.pamp AS a_pamp, a.pva AS p_pva, a.pvb AS p_pvb, a.pvc AS p_pvc, a.pvd AS p_pvd, a.pve AS p_pve, a.pvf AS p_pvf ");
                                    query.Append("FROM article AS a ");
                                    query.Append("LEFT JOIN magasin AS m ON (a.no_magasin = m.no_magasin) ");
                                    query.AppendFormat("WHERE a.no_critmod = '{0}' AND m.no_monnaies = '{1}' AND a.pa_hc <> 0 LIMIT 1 ", SqlText(noCritmod), SqlText(noMonnaieDefaut));
                                    Reader = new SQLDirectReader(sqlPool, query.ToString());
                                    Reader.DatasTraitment += ReadPrix_DatasTraitment;
                                    Reader.Execute(traitment);
                                    if (_temp_PCF != new decimal(0))
                                    {
                                        Parite p = RecuperationParite(traitment, sqlPool, noMonnaieDefaut, noMonnaieR);
                                        AffectBonPrix(p, Round);
                                        return true;
                                    }
                                }
                                query = new StringBuilder();
                                // The tenth column, the row's store currency, is what
                                // `ReadPrix_DatasTraitment` stores in `_temp_monnaie` for the
                                // conversion below.
                                query.Append("SELECT a.pa AS a_pa, a.pa_hc AS a_pa_hc, a.pamp AS a_pamp, a.pva AS p_pva, a.pvb AS p_pvb, a.pvc AS p_pvc, a.pvd AS p_pvd, a.pve AS p_pve, a.pvf AS p_pvf,  m.no_monnaies ");
                                query.Append("FROM article AS a ");
                                query.Append("LEFT JOIN magasin AS m ON (a.no_magasin = m.no_magasin) ");
                                query.AppendFormat("WHERE a.no_critmod = '{0}' AND a.pa_hc <> 0 LIMIT 1", SqlText(noCritmod));
                                Reader = new SQLDirectReader(sqlPool, query.ToString());
                                Reader.DatasTraitment += ReadPrix_DatasTraitment;
                                Reader.Execute(traitment);
                                if (_temp_PCF != new decimal(0))
                                {
                                    // The source currency is the one read from the row found,
                                    // since this last query is not limited to any currency.
                                    Parite p = RecuperationParite(traitment, sqlPool, _temp_monnaie, noMonnaieR);
                                    AffectBonPrix(p, Round);
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Without a parity, the scratch values are copied unchanged. With one, each price is
            /// converted from the source to the target currency using the given number of decimals.
            /// </summary>
            private void AffectBonPrix(Parite Parite, int Round)
            {
                if (Parite == null)
                {
                    PA = _temp_PA;
                    PCF = _temp_PCF;
                    PVA = _temp_PVA;
                    PVB = _temp_PVB;
                    PVC = _temp_PVC;
                    PVD = _temp_PVD;
                    PVE = _temp_PVE;
                    PVF = _temp_PVF;
                    Pamp = _temp_Pamp;
                }
                else
                {
                    PA = Parite.Monnaie1ToMonnaie2(_temp_PA, Round);
                    PCF = Parite.Monnaie1ToMonnaie2(_temp_PCF, Round);
                    PVA = Parite.Monnaie1ToMonnaie2(_temp_PVA, Round);
                    PVB = Parite.Monnaie1ToMonnaie2(_temp_PVB, Round);
                    PVC = Parite.Monnaie1ToMonnaie2(_temp_PVC, Round);
                    PVD = Parite.Monnaie1ToMonnaie2(_temp_PVD, Round);
                    PVE = Parite.Monnaie1ToMonnaie2(_temp_PVE, Round);
                    PVF = Parite.Monnaie1ToMonnaie2(_temp_PVF, Round);
                    Pamp = Parite.Monnaie1ToMonnaie2(_temp_Pamp, Round);
                }
            }

            /// <summary>
            /// Reads the rows in order and stops at the first one with a nonzero `pa_hc`. The
            /// queries use `LIMIT 1`, so at most one row arrives.
            /// </summary>
            private void ReadPrix_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    _temp_PA = SqlDataResult.DataReader.GetDecimal(0);
                    _temp_PCF = SqlDataResult.DataReader.GetDecimal(1);
                    _temp_Pamp = SqlDataResult.DataReader.GetDecimal(2);
                    _temp_PVA = SqlDataResult.DataReader.GetDecimal(3);
                    _temp_PVB = SqlDataResult.DataReader.GetDecimal(4);
                    _temp_PVC = SqlDataResult.DataReader.GetDecimal(5);
                    _temp_PVD = SqlDataResult.DataReader.GetDecimal(6);
                    _temp_PVE = SqlDataResult.DataReader.GetDecimal(7);
                    _temp_PVF = SqlDataResult.DataReader.GetDecimal(8);

                    // Only the last query of the single-price path returns ten or more columns.
                    // Other queries clear the currency, so a stale value is never reused.
                    if(SqlDataResult.DataReader.FieldCount >= 10)
                       _temp_monnaie = SqlDataResult.DataReader.GetString(9);
                    else
                        _temp_monnaie = "";

                    if (_temp_PCF != new decimal(0))
                        return;
                }
            }
        }
    }
}
