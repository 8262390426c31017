/*
 * Deletion form for BSuppFiltre: it removes the given InfoFiltreSupp items from the browse's
 * in-memory list and then runs the callback with the browse as sender.
 */
using System;
using System.Collections.Generic;
using Listes;

namespace Referencier.Objects
{
    public class SuppFiltre : BrowseDeleteFormTemplate
    {
        private BSuppFiltre _BSuppFiltre = null;

        /// <summary>
        /// This must run before DeleteRecord; Data is the BSuppFiltre that
        /// BSuppFiltre_EventSuppression put in BrowseContext.
        /// </summary>
        public override void SetBrowseContext(object Data) {
            this._BSuppFiltre = (BSuppFiltre)Data;
        }

        public override void DeleteRecord(object[] reference, object[] Quarantaine, EventHandler WhenFinishCall)
        {
            foreach (mellaNia.Common.InfoFiltreSupp info in reference)
            {
                if (_BSuppFiltre.Liste.IndexOf(info) >= 0)
                {
                    _BSuppFiltre.Liste.Remove(info);
                }
            }

            // When the list becomes empty, one blank InfoFiltreSupp is added back.
            if (_BSuppFiltre.Liste.Count == 0) _BSuppFiltre.Liste.Add(new mellaNia.Common.InfoFiltreSupp());

            if (WhenFinishCall != null) WhenFinishCall.Invoke(this._BSuppFiltre, EventArgs.Empty);
        }
    }
}
