/*
 * Groups string references by revision number, keeps revisions in the order they were first added,
 * and tracks the total number of references. Callers fill it through the two Add overloads.
 * KeepOnlyIds prunes references that are not in a given id set, and SplitRevisions cuts the
 * revisions into batches whose reference counts stay within a limit. Data and Revisions must
 * change together: every key in Data appears exactly once in Revisions, and the batches follow the
 * order of Revisions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace sydaZo.IPSIO
{
    public class ipsRevisionsToDo
    {
        /// <summary>
        /// Maps each revision to its references; a list is created on the first Add for a revision
        /// and removed by KeepOnlyIds once it empties.
        /// </summary>
        Dictionary<long, List<string>> Data = new Dictionary<long, List<string>>();
        /// <summary>
        /// Holds each revision once, in first-added order, because SplitRevisions batches in this
        /// order and Dictionary enumeration order is not guaranteed.
        /// </summary>
        List<long> Revisions = new List<long>();
        /// <summary>
        /// Total references across all revisions, duplicates included; both Add overloads and
        /// KeepOnlyIds keep it in step.
        /// </summary>
        private int _Count = 0;

        public int Count
        {
            get { return _Count; }
        }

        public void Add(long Revision, String Reference)
        {
            if (!Data.ContainsKey(Revision))
            {
                Data.Add(Revision, new List<string>());
                Revisions.Add(Revision);
            }
            Data[Revision].Add(Reference);
            _Count++;
        }

        /// <summary>
        /// Adds every element of References. A revision created with an empty list stays in
        /// Revisions with zero references and adds nothing to Count. A null list throws after the
        /// revision has already been registered.
        /// </summary>
        public void Add(long Revision, List<string> References)
        {
            if (!Data.ContainsKey(Revision))
            {
                Data.Add(Revision, new List<string>());
                Revisions.Add(Revision);
            }
            Data[Revision].AddRange(References);
            _Count += References.Count;
        }

        /// <summary>
        /// Returns the stored list itself, so changes made by the caller alter Data without
        /// updating Count; an unknown revision gets a fresh empty list.
        /// </summary>
        public List<string> GetReferencesForRevision(long Revision)
        {
            if (Data.ContainsKey(Revision)) return Data[Revision];
            return new List<string>();
        }

        /// <summary>
        /// Concatenates references in Data's enumeration order, which need not match the order of
        /// Revisions.
        /// </summary>
        public List<string> GetReferences()
        {
            List<string> x = new List<string>();
            foreach (KeyValuePair<long, List<string>> P in Data)
                x.AddRange(P.Value);
            return x;
        }

        /// <summary>
        /// Greedily packs revisions, in Revisions order, into groups whose reference total stays at
        /// or under Limit. A revision is never split, so one larger than Limit forms its own group.
        /// Example with Limit 5 and counts A=3, B=2, C=4, D=7: A and B make 5; C would give 9, so
        /// it starts a new group; D would give 11, so it starts another. The result is
        /// [[A,B],[C],[D]].
        /// </summary>
        public List<List<long>> SplitRevisions(int Limit)
        {
            List<List<long>> Result = new List<List<long>>();
            List<long> Current = new List<long>();
            int AccumCount = 0;
            foreach (long Rev in Revisions)
            {
                // The AccumCount check lets the first revision of a group in even when it alone
                // exceeds Limit, so no group is ever empty.
                if (AccumCount > 0)
                    if (AccumCount + Data[Rev].Count > Limit)
                    {
                        if (Current.Count > 0) Result.Add(Current);
                        Current = new List<long>();
                        AccumCount = 0;
                    }
                AccumCount += Data[Rev].Count;
                Current.Add(Rev);
            }
            if (Current.Count > 0) Result.Add(Current);
            return Result;
        }

        /// <summary>
        /// Removes each reference not found in Ids, decrementing Count once per removed entry and
        /// dropping a revision once its list empties; an empty Ids removes everything.
        /// </summary>
        public void KeepOnlyIds(IEnumerable<string> Ids)
        {
            // Set of allowed ids; duplicates in Ids are ignored.
            Dictionary<string, bool> IdsCheck = new Dictionary<string, bool>();
            foreach (string i in Ids)
            {
                string TheId = i;
                if (!IdsCheck.ContainsKey(TheId)) IdsCheck.Add(TheId, true);
            }

            // Iterates over a snapshot because Revisions.Remove runs inside the loop.
            foreach (long Rev in Revisions.ToArray())
            {
                // Copies the references so the inner loop can remove from the live list without
                // invalidating its own enumerator.
                List<String> RevisionIds = new List<string>();
                foreach (string i in Data[Rev])
                {
                    RevisionIds.Add(i);
                }


                List<string> RevisionReferences = Data[Rev];
                foreach (string TheReference in RevisionIds)
                {
                    string TheId = TheReference;
                    if (!IdsCheck.ContainsKey(TheId))
                    {
                        // List.Remove drops only the first match, so a reference listed twice is
                        // removed once on each of its two passes.
                        RevisionReferences.Remove(TheId);
                        _Count--;
                        // The list empties only after its last reference is removed, so the
                        // revision is dropped at the end of its own pass.
                        if (RevisionReferences.Count == 0)
                        {
                            Data.Remove(Rev);
                            Revisions.Remove(Rev);
                        }
                    }
                }
            }
        }
    }
}
