/*
 * Stamps a newly known article number onto the instructions that depend on an article. Linked
 * instructions are looked up by id and child instructions are taken directly. For each one, the
 * target table's schema decides the column: no_articlec if the table has it, otherwise no_article,
 * otherwise nothing is added.
 */
using RepGestionSQL;
using DalvaFen;
using RepGestionBase.Utilitaire;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Gère le cas d'un article dans le cadre de la génération de l'intégrale
    /// </summary>
    public class InstInsertArticleTra : InstArticle
    {
        #region Constructeur
        public InstInsertArticleTra()
            : base()
        { }
        public InstInsertArticleTra(Field[] fields)
        :base(fields)
        { }
        public InstInsertArticleTra(Fields fields)
        : base(fields) { }
        #endregion

        #region Méthodes générales
        /// <summary>
        /// Linked ids in Liens are resolved through _RechIdInst, and ids that resolve to null are
        /// skipped. The number is appended as a new Field on the resolved instruction.
        /// </summary>
        protected override void _ForceNoInterneLien(string NoInterne)
        {
            if (this.Liens.Count != 0)
            {
                Instruction tmpInst;
                InfoTable TableSchema;
                foreach (uint Idl in this.Liens)
                {
                    tmpInst = _RechIdInst(Idl);
                    if (tmpInst != null)
                    {
                        TableSchema = _Operation._Environment.Daemon.SqlPool.BaseSchema.ReturnObject(tmpInst.Table);
                        // no_articlec takes precedence, so a table holding both columns only
                        // receives no_articlec.
                        if (TableSchema.Champs.ReturnObject("no_articlec") != null)
                            ((InstructionIU)tmpInst).Fields.Add(new Field("no_articlec", NoInterne));

                        else if (TableSchema.Champs.ReturnObject("no_article") != null)
                            ((InstructionIU)tmpInst).Fields.Add(new Field("no_article", NoInterne));
                    }
                }
            }
        }
        /// <summary>
        /// Same column rule as for links, applied to every entry of Instructions without any id
        /// lookup.
        /// </summary>
        protected override void _ForceNoInterneEnfant(string NoInterne)
        {
            if (this.Instructions.Count != 0)
            {
                InfoTable TableSchema;
                foreach (Instruction tmpInst in this.Instructions)
                {
                    TableSchema = _Operation._Environment.Daemon.SqlPool.BaseSchema.ReturnObject(tmpInst.Table);
                    if (TableSchema.Champs.ReturnObject("no_articlec") != null)
                        ((InstructionIU)tmpInst).Fields.Add(new Field("no_articlec", NoInterne));
                    else if (TableSchema.Champs.ReturnObject("no_article") != null)
                        ((InstructionIU)tmpInst).Fields.Add(new Field("no_article", NoInterne));
                }
            }
        }
        #endregion
    }
}
