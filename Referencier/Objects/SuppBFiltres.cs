/*
 * Deletion form for BFiltres: it removes the given InfoFiltre items from the browse's in-memory
 * list and then runs the callback with the browse as sender.
 */
using System;
using System.Collections.Generic;
using Listes;

namespace Referencier.Objects
{
    public class SuppBFiltres : BrowseDeleteFormTemplate
    {
        private BFiltres _BFiltres = null;

        /// <summary>
        /// This must run before DeleteRecord, since that method uses _BFiltres.
        /// </summary>
        public override void SetBrowseContext(object Data) {
            this._BFiltres = (BFiltres)Data;
        }

        public override void DeleteRecord(object[] reference, object[] Quarantaine, EventHandler WhenFinishCall)
        {
            foreach (mellaNia.Common.InfoFiltre info in reference)
            {
                if (_BFiltres.Liste.IndexOf(info) >= 0)
                {
                    _BFiltres.Liste.Remove(info);
                }
            }

            // When everything has been deleted, one blank InfoFiltre is added, so the list is
            // never left empty.
            if (_BFiltres.Liste.Count == 0) _BFiltres.Liste.Add(new mellaNia.Common.InfoFiltre());

            if (WhenFinishCall != null) WhenFinishCall.Invoke(this._BFiltres, EventArgs.Empty);
        }
    }
}
