/*
 * Collects movement headers (TEntMvt) and reads them by multi-entry group or by key, with an
 * optional SModele that is written alongside them. `InstructionWrite` puts the modele's
 * instructions first, then the headers' own. It then ties together the auto-calculation entries of
 * new header inserts, and separately those of new line inserts across all headers, each under the
 * first insert found.
 */
using System;
using System.Runtime;

using RepGestionBase.Replication;
using RepGestionSQL;
using DalvaFen;
using TemplateObjet;


namespace GestionBase.ClassWrite
{
    public class TEntMvts : TClassWrites<TEntMvt>
    {
        /// <summary>
        /// Retourne les entet de mouvement pour un magasin
        /// </summary>
        /// <param name="No_Magasin">Magasin pour lequel doit etre retourner l'entet</param>
        /// <returns>TEntMvt de l'entete</returns>
        public TEntMvt GetEntByMag(string No_Magasin)
        {
            foreach (TEntMvt Entmvt in this)
            {
                if (Entmvt.No_Magasin == No_Magasin)
                    return Entmvt;
            }
            // Returns null when no header matches the store.
            return null;
        }

        [NonReaded]
        [NonWrited]
        internal SModele _Modele = null;

        public SModele Modele
        {
            get
            {
                return _Modele;
            }

            set
            {
                _Modele = value;
            }
        }

        /// <summary>
        /// The filter value is embedded as a quoted SQL literal with single quotes doubled; null
        /// becomes an empty string.
        /// </summary>
        public static TEntMvts CreateOnEntMulti(string EntMulti, SQLDirectReader Source)
        {
            TEntMvts W_Entmvts = new TEntMvts();

            W_Entmvts.Traitment = Source;
            W_Entmvts.Read(string.Format("entmvt.entmulti = '{0}'", (EntMulti ?? "").Replace("'", "''")));
            return W_Entmvts;
        }

        public static TEntMvts CreateOnNo_EntMvt(string No_Entmvt, SQLDirectReader Source)
        {
            TEntMvts W_Entmvts = new TEntMvts();

            W_Entmvts.Traitment = Source;
            W_Entmvts.Read(string.Format("entmvt.no_entmvt = '{0}'", (No_Entmvt ?? "").Replace("'", "''")));
            return W_Entmvts;
        }

        public static TEntMvts CreateEntMvtsNoEntMvt(string no_entmvt, SQLDirectReader Source)
        {
            TEntMvts W_Entmvts = new TEntMvts();

            W_Entmvts.Traitment = Source;
            // Reads every header sharing the `entmulti` group of the given header key.
            W_Entmvts.Read(string.Format("entmvt.entmulti IN (SELECT entmulti FROM entmvt WHERE no_entmvt = '{0}')", (no_entmvt ?? "").Replace("'", "''")));
            return W_Entmvts;
        }

        public void SetModele(SModele modele)
        {
            _Modele = modele;
        }

        public override Instructions InstructionWrite()
        {
            Instructions W_Instructions = new Instructions();

            // The modele's instructions are added ahead of the headers' instructions.
            if (_Modele != null)
                W_Instructions.Add(_Modele.InstructionWrite());

            Instructions W_Instructions2 = base.InstructionWrite();
            InstructionInsert W_InstructionInsert = null;
            InstructionInsert W_InstructionInsert2 = null;

            foreach(TEntMvt Entmvt in this)
            {
                if (Entmvt.Instruction != null)
                {
                    // Only new headers with an empty or null `Entmulti` are chained. The first
                    // becomes the anchor, and each later one adds the `IdAuto` of its
                    // `AutoCalCuls[1]` to the anchor's links.
                    if (Entmvt.Instruction is InstructionInsert && (Entmvt.Entmulti == null || Entmvt.Entmulti == ""))
                    {
                        if (W_InstructionInsert == null)
                        {
                            W_InstructionInsert = Entmvt.Instruction as InstructionInsert;
                        }
                        else
                        {
                            W_InstructionInsert.AutoCalCuls[1].Liens.Add((Entmvt.Instruction as InstructionInsert).AutoCalCuls[1].IdAuto);
                        }
                    }
                }
                // The line anchor is passed by reference, so one anchor is shared by the lines of
                // every header in the loop.
                _CalCulAutoLigne(Entmvt, ref W_InstructionInsert2);
            }
            W_Instructions.Add(W_Instructions2);

            return W_Instructions;
        }

        /// <summary>
        /// For each new line insert, the first becomes the anchor through `ref`, and every later
        /// one links its `AutoCalCuls[1]` id to that anchor's `AutoCalCuls[1]`.
        /// </summary>
        private void _CalCulAutoLigne(TEntMvt entmvt, ref InstructionInsert Instruction2)
        {
            foreach (TLigMvt W_LigMvt in entmvt.LigMvts)
            {
                if (W_LigMvt.Instruction != null)
                {
                    if (W_LigMvt.Instruction is InstructionInsert)
                    {
                        if (Instruction2 == null)
                        {
                            Instruction2 = W_LigMvt.Instruction as InstructionInsert;
                        }
                        else
                        {
                            Instruction2.AutoCalCuls[1].Liens.Add((W_LigMvt.Instruction as InstructionInsert).AutoCalCuls[1].IdAuto);
                        }
                    }
                }
            }
        }
    }
}
