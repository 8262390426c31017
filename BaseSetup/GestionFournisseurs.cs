/*
 * Specialises the link tab for suppliers: the browse reads the fournisseur table keyed by
 * no_fournisseur, and the list, additions and removals all go to the _MetierMarque of a
 * ParamMarquesModif parent.
 */
using System;
using System.Collections.Generic;
using LoadResources;

namespace BaseSetup
{
    /// <summary>
    /// Supplier list shown for a brand; every change goes through the brand business object of a
    /// ParamMarquesModif parent, any other parent gives no list and ignores Add and Remove.
    /// </summary>
    public class GestionFournisseurs : GestionFourMarques
    {
        protected override string GetWindowsName()
        {
            return LoadPack.Translate("Gestion des fournisseurs");
        }

        protected override string RefNo()
        {
            return "no_fournisseur";
        }

        protected override string Table()
        {
            return "fournisseur";
        }

        protected override string NameColonne()
        {
            return LoadPack.Translate("Fournisseur");
        }

        protected override AvTextBox.AvRechFile.table TypeRecherche()
        {
            return AvTextBox.AvRechFile.table.Fournisseur;
        }

        /// <summary>
        /// The parent is cast on each call because _Parent is only set in OnPluginInserted; before
        /// that, or with another kind of parent, null leaves the browse empty.
        /// </summary>
        protected override List<string> ListeNo()
        {
            ParamMarquesModif Parent = _Parent as ParamMarquesModif;
            return Parent == null ? null : Parent._MetierMarque.GetFournisseur();
        }

        /// <summary>
        /// The number arrives as a string from the search box or the browse and is converted to
        /// long for the brand object.
        /// </summary>
        public override void Add(string No_Interne)
        {
            ParamMarquesModif Parent = _Parent as ParamMarquesModif;
            if (Parent != null)
                Parent._MetierMarque.AddFournisseur(Convert.ToInt64(No_Interne));
        }

        public override void Remove(string No_Interne)
        {
            ParamMarquesModif Parent = _Parent as ParamMarquesModif;
            if (Parent != null)
                Parent._MetierMarque.DeleteFournisseur(Convert.ToInt64(No_Interne));
        }
    }
}
