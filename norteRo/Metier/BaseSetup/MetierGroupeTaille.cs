/*
 * Loads and edits one size group, a groupe_taille row that only carries a label. The label is
 * stored trimmed and lowercased, and the quarantaine column is forced to read-only. ListCheckData
 * reports code 1 when the label is empty.
 */
using System;
using System.Collections.Generic;
using RepMetier;
using RepGestionBase;
using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase.Replication;

namespace norteRo.Metier.BaseSetup
{
   public class MetierGroupeTaille : CMetier
   {
       #region Déclaration des variables locales
       private TClassTable _GroupeTaille = null;
       #endregion

       /// <summary>
       /// Uses the same transaction and replication priority settings as MetierGrilleTaille.
       /// </summary>
       public MetierGroupeTaille()
      {
         this.TransactionClient = false;
         this.RepPriorities = RepPriorities.LowPriority;
      }

      protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
      {
         _GroupeTaille = new TClassTable(Parent, new Ref_GroupeTaille(), ContexteCMetier);
         return new TClassTable[] { _GroupeTaille };
      }

      #region Methodes
      public string GetGroupeTailleLibelle()
      {
         Object LValue = _GroupeTaille["libelle"];
         return (LValue == null) ? "" : (string)LValue;
      }

      public void SetGroupeTailleLibelle(string Libelle)
      {
         _GroupeTaille["libelle"] = Libelle.Trim().ToLower();
      }
      #endregion

      #region Objet de relation
      private class Ref_GroupeTaille : TRefTable
      {
         public Ref_GroupeTaille()
            : base("groupe_taille")
         {
            EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
            {
               e.Parent.Comportement.Force(TypeRW.Lecture, new string[] { "quarantaine" });
            };
         }
      }
      #endregion

      #region methode d'acces
      public static MetierGroupeTaille LoadFromGroupeTaille(ContexteMetier Contexte, string No_GroupeTaille)
      {
         MetierGroupeTaille LMetierGroupeTaille = new MetierGroupeTaille();
         long LNoGroupeTaille;
         // A number that cannot be parsed becomes 0, and the group is then loaded with
         // no_groupe_taille = 0.
         long.TryParse(No_GroupeTaille, out LNoGroupeTaille);
         LMetierGroupeTaille.Load(Contexte, new ChampWhere("groupe_taille", string.Format("groupe_taille.no_groupe_taille = {0}", LNoGroupeTaille), "", ""));

         return LMetierGroupeTaille;
      }
      #endregion

      #region Data methode virtual
      public override List<int> ListCheckData()
      {
         List<int> LRetour = new List<int>();

         // A missing label reads as "", so an unset label and an empty label both give code 1.
         if (GetGroupeTailleLibelle() == "") LRetour.Add(1);
         return LRetour;
      }
      #endregion
   }
}
