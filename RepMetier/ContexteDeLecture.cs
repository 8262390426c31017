/*
 * Builds a read context that indexes table objects by their internal number, both per table name
 * and per alias. ReBuildContexteDeLecture creates a fresh context and walks each given object tree
 * recursively. It registers every node whose internal-number field exists and holds a value. The
 * per-alias InfoLecture entries keep both a lookup by number and the order in which numbers were
 * first seen.
 */
using System;
using System.Collections.Generic;


namespace RepMetier
{
    public class ContexteDeLecture
    {
        public event EventHandler EvContexteDeLecture;
        public class ContexteDeLectureEventArgs : EventArgs
        {
            public ContexteDeLecture ContexteDeLecture = null;
            public ContexteDeLectureEventArgs(ContexteDeLecture ContexteDeLecture)
            {
                this.ContexteDeLecture = ContexteDeLecture;
            }
        }
        public void OnEvContexteDeLecture()
        {
            if (this.EvContexteDeLecture != null)
                EvContexteDeLecture(this, EventArgs.Empty);
        }

        //--------------------------------------------------------------
        // Gestion des Tables
        //--------------------------------------------------------------
        internal readonly Dictionary<string, Dictionary<Int64, TClassTable>> DicClassTable;
        /// <summary>
        /// Keyed by alias rather than by table name, so two aliases of one table get separate
        /// number lists.
        /// </summary>
        internal readonly Lecteur.DicInfoLecture InfoLectures;
        internal readonly Dictionary<string, int> DicOrdinal;
        public Object Tag = null;

        public ContexteDeLecture()
        {
            DicClassTable = new Dictionary<string, Dictionary<Int64, TClassTable>>();
            InfoLectures = new Lecteur.DicInfoLecture();
            DicOrdinal = new Dictionary<string, int>();
        }

        /// <summary>
        /// Only the per-alias read info is cleared; DicClassTable and DicOrdinal keep their entries
        /// across reads.
        /// </summary>
        internal void InitRead()
        {
            InfoLectures.Clear();
        }

        //--------------------------------------------------------------
        // Reconstruction des Classes Table.
        //--------------------------------------------------------------
        public static ContexteDeLecture ReBuildContexteDeLecture(List<TClassTable> ClassTables)
        {
            return ReBuildContexteDeLecture(ClassTables.ToArray());
        }

        /// <summary>
        /// Every tree is added into the same context, so an object whose number is already
        /// registered under its table or alias is ignored and the first one seen is kept.
        /// </summary>
        public static ContexteDeLecture ReBuildContexteDeLecture(params TClassTable[] ClassTables)
        {
            var ContexteDeLecture = new ContexteDeLecture();

            foreach (TClassTable ClassTable in ClassTables)
            {
                ContexteDeLecture._RebuildContexteDeLecture(ClassTable);
            }

            return ContexteDeLecture;
        }

        private void _RebuildContexteDeLecture(TClassTable ClassTable)
        {
            object No;

            // A node without the internal-number field, or with a null value in it, is not
            // registered, but its children are still visited below.
            if (ClassTable._Comportement.IsChampExist(ClassTable._Comportement._NomNo_Interne))
            {
                No = ClassTable[ClassTable._Comportement._NomNo_Interne];
                if (No != null)
                {

                    if (!DicClassTable.ContainsKey(ClassTable._Comportement._Table))
                        DicClassTable.Add(ClassTable._Comportement._Table, new Dictionary<Int64, TClassTable>());
                    if (ClassTable._Comportement.IsChampExist(ClassTable._Comportement._NomNo_Interne))
                    {
                        // The unboxing cast needs the field value boxed as Int64; a boxed int or
                        // any other type throws InvalidCastException.
                        if (!DicClassTable[ClassTable._Comportement._Table].ContainsKey((Int64)No))
                        {
                            DicClassTable[ClassTable._Comportement._Table].Add((Int64)No, ClassTable);
                        }
                    }
                    if (!InfoLectures.ContainsKey(ClassTable._Comportement.Alias))
                        InfoLectures.Add(ClassTable._Comportement.Alias, new Lecteur.InfoLecture());

                    // ListeNo gets a number only when the dictionary does, so it holds each number
                    // once in first-seen order: nodes numbered 5, 3, 5 give [5, 3].
                    if (!InfoLectures[ClassTable._Comportement.Alias].DicClassTable.ContainsKey((Int64)No))
                    {
                        InfoLectures[ClassTable._Comportement.Alias].DicClassTable.Add((Int64)No, ClassTable);
                        InfoLectures[ClassTable._Comportement.Alias].ListeNo.Add((Int64)No);
                    }
                }

            }
            // Recursion is depth first and covers the single child objects from GetTable and each
            // member of every collection from GetTables.
            foreach (TClassTable _ClassTable in ClassTable.GetTable())
                _RebuildContexteDeLecture(_ClassTable);

            foreach (TClassTables ClassTables in ClassTable.GetTables())
                foreach (TClassTable _ClassTable in ClassTables)
                    _RebuildContexteDeLecture(_ClassTable);

        }
    }
}

namespace RepMetier.Lecteur
{
    class InfoLecture
    {
        /// <summary>
        /// Same numbers as DicClassTable's keys, in the order they were added.
        /// </summary>
        public readonly List<Int64> ListeNo;
        public readonly Dictionary<Int64, TClassTable> DicClassTable;
        
        public InfoLecture()
        {
            ListeNo = new List<Int64>();
            DicClassTable = new Dictionary<Int64, TClassTable>();
        }
    }
}
