/*
 * Specializes the shared supplier and brand management for brands by naming the window, the table
 * marque, the key column no_marque, the column title and the brand search type. Listing, adding
 * and removing go through the supplier business object of a ParamFournisseursModif parent. With
 * any other parent, ListeNo returns null and Add and Remove do nothing.
 */
using System;
using System.Collections.Generic;
using LoadResources;
using ObnoTor;
using RepGestionSQL;
using Listes;
using LienSGBDM;
using AvTextBox;

namespace BaseSetup
{
    public class GestionMarques : GestionFourMarques
    {
        protected override string GetWindowsName()
        {
            return LoadPack.Translate("Gestion des marques");
        }

        protected override string RefNo()
        {
            return "no_marque";
        }

        protected override string Table()
        {
            return "marque";
        }

        protected override string NameColonne()
        {
            return LoadPack.Translate("Marque");
        }

        protected override AvTextBox.AvRechFile.table TypeRecherche()
        {
            return AvTextBox.AvRechFile.table.Marque;
        }

        protected override List<string> ListeNo()
        {
            if (_Parent is ParamFournisseursModif)
            {
                ParamFournisseursModif Parent = _Parent as ParamFournisseursModif;
                return Parent._MetierFournisseur.GetMarques();
            }
                return null;
        }

        public override void Add(string No_Interne)
        {
            if (_Parent is ParamFournisseursModif)
            {
                ParamFournisseursModif Parent = _Parent as ParamFournisseursModif;
                // No_Interne must be a number that fits in a long, since Convert.ToInt64 throws
                // otherwise.
                Parent._MetierFournisseur.AddMarque(Convert.ToInt64(No_Interne));
            }
        }

        public override void Remove(string No_Interne)
        {
            if (_Parent is ParamFournisseursModif)
            {
                ParamFournisseursModif Parent = _Parent as ParamFournisseursModif;
                Parent._MetierFournisseur.DeleteMarque(Convert.ToInt64(No_Interne));
            }
        }
    }
}
