/*
 * Event data carrying a list item collection and a dictionary of DonneesPlan keyed by integer;
 * both stay null when the parameterless constructor is used.
 */
using System;
using System.Collections.Generic;
using Listes;

namespace PlanAchat
{
    public class ItemsEventArgs : EventArgs
    {
        public BListViewItemCollection Items = null;
        public Dictionary<int, DonneesPlan> DicTaille = null;

        public ItemsEventArgs()
        {
        }
        public ItemsEventArgs(BListViewItemCollection Items, Dictionary<int, DonneesPlan> DicTaille)
            : this()
        {
            this.Items = Items;
            this.DicTaille = DicTaille;
        }
    }
}
