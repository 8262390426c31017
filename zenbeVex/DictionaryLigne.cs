/*
 * Keeps transfer lines indexed both by their full key and by the key's NoLigTra string, so a line
 * can also be found by NoLigTra alone.
 */
using System.Collections.Generic;

namespace zenbeVex
{
    class DictionaryLigne : Dictionary<ManageTransfert.ManageTransfertLigneKey, ManageTransfertLigne>
    {
        public Dictionary<string, ManageTransfertLigne> DicLigTra = new Dictionary<string, ManageTransfertLigne>();
        public new void Add(ManageTransfert.ManageTransfertLigneKey Key, ManageTransfertLigne Value)
        {
            // An empty NoLigTra skips the second index. A duplicate NoLigTra makes DicLigTra.Add
            // throw before base.Add runs, so neither map changes.
            if (Key.NoLigTra != "")
                DicLigTra.Add(Key.NoLigTra, Value);
            base.Add(Key, Value);
        }
        public new void Remove(ManageTransfert.ManageTransfertLigneKey Key)
        {
            if (Key.NoLigTra != "")
                DicLigTra.Remove(Key.NoLigTra);
            base.Remove(Key);
        }
    }
}
