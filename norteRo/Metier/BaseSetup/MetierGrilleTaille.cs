/*
 * Loads and edits one size grid (a grille_taille row) together with its size labels (libtaille
 * rows), each of which sits at a position "ordre" from 1 to NombreMaxTaille. Callers read and
 * change the grid through getters, setters and LibTaille wrappers, then run ListCheckData, which
 * returns numeric error codes. The codes compare the grid against a reference list that the caller
 * supplies with SetListeGrilleCheckData. Before a save, a handler spreads any position change to
 * every label. In the mode picked by one of the two Force methods, it then either rewrites the
 * other grids of the same group to match this one, or reshapes this grid to match its group. Each
 * load resets both the mode and the reference list, so both must be set again after loading.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using TemplateObjet;
using RepMetier;
using RepGestionBase;
using RepGestionBase.Replication;
using LoadResources;
using DalvaFen;
using DalvaFen.Constantes;
using RepGestionSQL;

using logger;
using ParamsControl = TemplateObjet.ParamsControl;



namespace norteRo.Metier.BaseSetup
{
   public class MetierGrilleTaille : CMetier
   {
      #region Déclaration des variables locales
      /// <summary>
      /// Supplies Comportement.NombreMaxTaille, the number of size positions, which sizes every
      /// position array and bounds every ordre.
      /// </summary>
      private ParamsControl.IParamsValues _ParamsValues = null;
      /// <summary>
      /// Root grid row created by NewClass; its labels are always reached through
      /// GetTables("libtaille").
      /// </summary>
      private TClassTable _GrilleTaille = null;
      /// <summary>
      /// Reference labels indexed by ordre - 1; null until SetListeGrilleCheckData is called, and
      /// set back to null after each load.
      /// </summary>
      private List<string> _GrilleTeste = null;
      private enum TypeForceCompatibiliter
      {
         Non,
         ForceLeGroupeAEtreCompatibleAvecLaGrille,
         ForceLaGrilleAEtreCompatibleAvecSonGroupe
      }
      /// <summary>
      /// Non leaves the save unchanged and is the only mode in which ListCheckData compares label
      /// positions with the reference list.
      /// </summary>
      private TypeForceCompatibiliter _ForceCompatibiliter = TypeForceCompatibiliter.Non;
      #endregion

      public MetierGrilleTaille(ParamsControl.IParamsValues ParamsValues)
      {
         this.TransactionClient = false;
         this.RepPriorities = RepPriorities.LowPriority;
         this._ParamsValues = ParamsValues;
         EvAvantSauvegarde += delegate(object sender, CMetier.ContexteMetierEventArgs e)
         {
            bool LIsModifDonnee = false;

            #region MetierSocializeChangedValue

            #region on constate une modif du champ socialize
            // If any label's ordre changed, every label gets ordre flagged as changed, so that
            // TLibTaille.ConstructionWrite queues the ordre reset for each existing label and not
            // only for the moved ones.
            foreach (TClassTable LLibTaille in _GrilleTaille.GetTables("libtaille"))
            {
               LIsModifDonnee |= LLibTaille.GetIsModifDonnee("ordre");
            }
            #endregion

            #region on socialize les changements dans le reste des tables liées
            if (LIsModifDonnee)
            {
               foreach (TClassTable LLibTaille in _GrilleTaille.GetTables("libtaille"))
               {
                  LLibTaille.SetModifDonnee("ordre");
               }
            }
            #endregion

            #endregion

            switch (this._ForceCompatibiliter)
            {
               // Finds the other grids of the same group, loads each one and forces it to this
               // grid's used positions, then makes ClassTables hold this grid plus all of them so
               // that one save writes them together.
               case TypeForceCompatibiliter.ForceLeGroupeAEtreCompatibleAvecLaGrille:
                  #region Recherche des grilles de taille du groupe trouvée
                  List<string> LGrilleTaille = new List<string>();

                  StringBuilder LSql1 = new StringBuilder();
                  LSql1.Append("SELECT g.no_grille_taille ");
                  LSql1.Append("FROM grille_taille AS g ");
                  LSql1.AppendFormat("WHERE g.no_groupe_taille = {0} ", GetGrilleTailleNoGroupeTaille());
                  // Si on modifie la grille, on peut la retrouvée alors on l'exclus des critères de recherche
                  if (!this._GrilleTaille.IsCreation)
                     LSql1.AppendFormat("AND g.no_grille_taille <> {0} ", GetGrilleTailleNoGrilleTaille());

                  // The grid numbers are read as strings and later parsed back by
                  // LoadFromGrilleTaille.
                  SQLDirectReader LDirectReader1 = new SQLDirectReader(e.ContexteMetier.Pool, LSql1.ToString());
                  LDirectReader1.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                  {
                     while (SqlDataResult.DataReader.Read())
                     {
                        LGrilleTaille.Add(SqlDataResult.DataReader.GetString(0));
                     }
                  };
                  LDirectReader1.Execute(e.ContexteMetier.ProgressTraitment);
                  #endregion

                  #region Recherche des libelles de taille de la grille
                  // One slot per position at index ordre - 1; a position with no label stays null,
                  // which _ForceCompatibiliteDeGrille treats like "". With a maximum of 5 and
                  // labels "s" at 1 and "m" at 3, the array is ["s", null, "m", null, null].
                  string[] LCurrentLibTaille = new string[this._ParamsValues.Comportement.NombreMaxTaille];
                  foreach (TClassTable LLibTaille in _GrilleTaille.GetTables("libtaille"))
                     LCurrentLibTaille[(int)LLibTaille["ordre"] - 1] = (string)LLibTaille["libelle"];
                  #endregion

                  #region Liste des objets a compacté
                  List<TClassTable> LAllLibTaille = new List<TClassTable>();
                  LAllLibTaille.Add(_GrilleTaille);
                  foreach (string LNoGrille in LGrilleTaille)
                  {
                     MetierGrilleTaille LMetierGrilleTaille = MetierGrilleTaille.LoadFromGrilleTaille(e.ContexteMetier, LNoGrille);
                     LMetierGrilleTaille._ForceCompatibiliteDeGrille(LCurrentLibTaille);
                     LAllLibTaille.Add(LMetierGrilleTaille._GrilleTaille);
                  }

                  ClassTables = LAllLibTaille.ToArray();
                  #endregion
                  break;
               // Builds, for each position, a label taken from the other grids of the group, then
               // forces this grid to use the same positions.
               case TypeForceCompatibiliter.ForceLaGrilleAEtreCompatibleAvecSonGroupe:
                  #region Recherche des grilles de taille du groupe trouvée
                  string[] LLocGrilleTaille = new string[this._ParamsValues.Comportement.NombreMaxTaille];

                  StringBuilder LSql2 = new StringBuilder();
                  // MAX over COALESCE(libelle, '') gives a non-empty string for a position as soon
                  // as any other grid has a non-empty label there: labels '' and 'm' at ordre 2
                  // give 'm'.
                  LSql2.Append("SELECT lt.ordre, MAX(COALESCE(lt.libelle, '')) ");
                  LSql2.Append("FROM grille_taille AS g ");
                  LSql2.Append("LEFT JOIN libtaille AS lt ON(g.no_grille_taille = lt.no_grille_taille) ");
                  // The LEFT JOIN yields a null ordre for grids without labels; this condition
                  // drops those rows so they never index the array.
                  LSql2.AppendFormat("WHERE g.no_groupe_taille = {0} AND lt.ordre IS NOT NULL ", GetGrilleTailleNoGroupeTaille());
                  // Si on modifie la grille, on peut la retrouvée alors on l'exclus des critères de recherche
                  if (!this._GrilleTaille.IsCreation)
                     LSql2.AppendFormat("AND g.no_grille_taille <> {0} ", GetGrilleTailleNoGrilleTaille());
                  LSql2.Append("GROUP BY lt.ordre ");
                  LSql2.Append("ORDER BY lt.ordre");

                  SQLDirectReader LDirectReader2 = new SQLDirectReader(e.ContexteMetier.Pool, LSql2.ToString());
                  LDirectReader2.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                  {
                     while (SqlDataResult.DataReader.Read())
                     {
                        // A position that no other grid uses stays null and is later cleared in
                        // this grid.
                        LLocGrilleTaille[SqlDataResult.DataReader.GetInt32(0) - 1] = SqlDataResult.DataReader.GetString(1);
                     }
                  };
                  LDirectReader2.Execute(e.ContexteMetier.ProgressTraitment);
                  #endregion

                  #region On force les tailles de la grille
                  _ForceCompatibiliteDeGrille(LLocGrilleTaille);
                  #endregion
                  break;
            }
         };

         // Resets the per-save settings, so the Force methods and SetListeGrilleCheckData must be
         // called again after every load.
         EvApresLoad += delegate(object sender, ContexteMetierForLoadEventArgs e)
         {
            this._ForceCompatibiliter = TypeForceCompatibiliter.Non;
            this._GrilleTeste = null;
         };
      }

      /// <summary>
      /// The Ref_GrilleTaille construction handler attaches the label collection to this new root
      /// row.
      /// </summary>
      protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
      {
         this._GrilleTaille = new TClassTable(Parent, new Ref_GrilleTaille(), ContexteCMetier);
         return new TClassTable[] { this._GrilleTaille };
      }

      #region Methodes

      public long GetGrilleTailleNoGrilleTaille()
      {
         // Direct cast with no null handling, unlike the other getters.
         return (long)this._GrilleTaille["no_grille_taille"];
      }
      public string GetGrilleTailleLibelle()
      {
         Object LValue = this._GrilleTaille["libelle"];
         return (LValue == null) ? "" : (string)LValue;
      }
      public long GetGrilleTailleNoGroupeTaille()
      {
         Object LValue = this._GrilleTaille["no_groupe_taille"];
         // 0 stands for "no group" here, and ListCheckData reports it as code 2.
         return (LValue == null) ? 0 : (long)LValue;
      }

      public string GetLibTailleLibelle(MagicNumber MagicLibtaille)
      {
         Object LValue = ((TClassTable)this._GrilleTaille.GetTables("libtaille"))[MagicLibtaille]["libelle"];
         return (LValue == null) ? "" : (string)LValue;
      }
      public int GetLibTailleOrdre(MagicNumber MagicLibtaille)
      {
         Object LValue = ((TClassTable)this._GrilleTaille.GetTables("libtaille"))[MagicLibtaille]["ordre"];
         return (LValue == null) ? 0 : (int)LValue;
      }

      public void SetGrilleTailleLibelle(string Libelle)
      {
         // Grid labels are always stored trimmed and lowercased.
         this._GrilleTaille["libelle"] = Libelle.Trim().ToLower();
      }
      public void SetGrilleTailleNoGroupeTaille(long No_Groupe_Taille)
      {
         this._GrilleTaille["no_groupe_taille"] = No_Groupe_Taille;
      }

      public void SetLibTailleLibelle(MagicNumber MagicLibtaille, string Libelle)
      {
         ((TClassTable)this._GrilleTaille.GetTables("libtaille"))[MagicLibtaille]["libelle"] = Libelle.Trim().ToLower();
      }
      public void SetLibTailleOrdre(MagicNumber MagicLibtaille, int Ordre)
      {
         // Only positions 1 to NombreMaxTaille are accepted; any other value throws and leaves the
         // label unchanged.
         if (Ordre > 0 && Ordre <= this._ParamsValues.Comportement.NombreMaxTaille)
         {
            ((TClassTable)this._GrilleTaille.GetTables("libtaille"))[MagicLibtaille]["ordre"] = Ordre;
         }
         else
         {
            throw new UEG_Exception(0x10000A2, LoadPack.StringFormat("L'ordre doit être comprise entre 1 et {0}", this._ParamsValues.Comportement.NombreMaxTaille));
         }
      }
      #endregion

      #region Objet de relation
      /// <summary>
      /// On construction, attaches the TLibTailles child collection and forces the quarantaine
      /// column to read-only.
      /// </summary>
      private class Ref_GrilleTaille : TRefTable
      {
         public Ref_GrilleTaille()
            : base("grille_taille")
         {
            EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
            {
               new TLibTailles(e.Parent);
               e.Parent.Comportement.Force(TypeRW.Lecture, new string[] { "quarantaine" });
            };
         }
      }

      /// <summary>
      /// Forces the t_ipsrev column of each label to read-only.
      /// </summary>
      private class Ref_LibTaille : TRefTable
      {
         public Ref_LibTaille()
            : base("libtaille")
         {
            EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
            {
               e.Parent.Comportement.Force(TypeRW.Lecture, new string[] { "t_ipsrev" });
            };
         }
      }

      /// <summary>
      /// Label collection whose new rows are TLibTaille instances, so the custom write below
      /// applies to them.
      /// </summary>
      private class TLibTailles : TClassTables
      {
         public TLibTailles(TClassTable Parent)
            : base(Parent, new Ref_LibTaille())
         {
         }

         public override TClassTable NewClassTable()
         {
            return new TLibTaille(this, _Parent, _RefTable, _ContexteCMetier);
         }
      }

      private class TLibTaille : TClassTable
      {
         public TLibTaille(TClassTables ParentList, TClassTable Parent, TRefTable RefTable, ContexteCMetier ContexteCMetier)
            : base(ParentList, Parent, RefTable, ContexteCMetier)
         {
         }

         /// <summary>
         /// For an existing label whose ordre changed, queues at the very front of the pending
         /// instructions an update that sets its ordre to "%nil%", ahead of the normal write that
         /// stores the new position.
         /// </summary>
         protected override void ConstructionWrite(Fields Fields, List<Instruction> EnCours, int Pos)
         {
            if (!IsCreation && GetIsModifDonnee("ordre"))
            {
               InsUpdateMagic LUpdateOrdre = new InsUpdateMagic("libtaille", new Field[] { new Field("ordre", "%nil%") }, this["no_libtaille"].ToString());
               EnCours.Insert(0, LUpdateOrdre);
            }
            base.ConstructionWrite(Fields, EnCours, Pos);
         }
      }
      #endregion

      #region TLibellesTailles
      /// <summary>
      /// Wrapper around one label row returned by GetLibTailles; the setter stores Libelle trimmed
      /// and lowercased like the other label setters.
      /// </summary>
      public class LibTaille
      {
         private TClassTable _LibTaille = null;
         internal LibTaille(TClassTable LibTaille)
         {
            this._LibTaille = LibTaille;
         }
         public MagicNumber MagicRef
         {
            get { return this._LibTaille.MagicNumber; }
         }
         public string Libelle
         {
            get
            { return (string)this._LibTaille["libelle"]; }
            set
            { this._LibTaille["libelle"] = value.Trim().ToLower(); }
         }
         public int Ordre
         {
            get
            { return (int)this._LibTaille["ordre"]; }
            set
            { this._LibTaille["ordre"] = value; }
         }
         /// <summary>
         /// Read-only here because Ref_GrilleTaille forces quarantaine to read mode.
         /// </summary>
         public TypeQuarantaine Quarantaine
         { get { return (TypeQuarantaine)this._LibTaille["quarantaine"]; } }
      }

      /// <summary>
      /// Deletes every label after the first one at an already seen position, then adds blank
      /// labels for the missing positions. Returns exactly NombreMaxTaille wrappers in position
      /// order. With a maximum of 4 and labels at 1, 1 and 3, the second label at 1 is deleted,
      /// blanks are added at 2 and 4, and the list covers positions 1 to 4.
      /// </summary>
      public List<LibTaille> GetLibTailles()
      {
         List<LibTaille> LRetour = new List<LibTaille>();

         #region remove doublon si présent
         Dictionary<int, TClassTable> LExisteListeOrdre = new Dictionary<int, TClassTable>();
         TClassTable LLibTaille;

         foreach (TClassTable LLocLibTaille in _GrilleTaille.GetTables("libtaille"))
         {
            LLibTaille = LLocLibTaille;
            if (!LExisteListeOrdre.ContainsKey((int)LLibTaille["ordre"]))
            {
               LExisteListeOrdre.Add((int)LLibTaille["ordre"], LLibTaille);               
            }
            else
            {            
               LLibTaille.Delete();
            }
         }
         #endregion
         #region completer les libelles si ils manque
         TClassTables LClassLibtaille = _GrilleTaille.GetTables("libtaille");

         for (int LOrdre = 1; LOrdre <= this._ParamsValues.Comportement.NombreMaxTaille; LOrdre++)
         {
            if (!LExisteListeOrdre.ContainsKey(LOrdre))
            {
               LLibTaille = LClassLibtaille.AddNewClassTable();
               LLibTaille["ordre"] = LOrdre;
               LLibTaille["libelle"] = "";
               LRetour.Add(new LibTaille(LLibTaille));
            }
            else
            {
               LRetour.Add(new LibTaille(LExisteListeOrdre[LOrdre]));
            }
         }
         #endregion

         return LRetour;

      }

      /// <summary>
      /// The new label has no ordre yet; the caller sets it through SetLibTailleOrdre.
      /// </summary>
      public MagicNumber AddLibTaille()
      {
         TClassTables LClassLibtaille = _GrilleTaille.GetTables("libtaille");
         TClassTable LRetour = LClassLibtaille.AddNewClassTable();
         return LRetour.MagicNumber;
      }

      public void DeleteLibTaille(MagicNumber MagicLibTaille)
      {
         _GrilleTaille.GetTables("libtaille").Delete(MagicLibTaille);
      }
      #endregion

      /// <summary>
      /// Aligns this grid with Libelles, indexed by ordre - 1, in place. GetLibTailles first fills
      /// every position, and the count check then throws if the collection size differs from the
      /// array length. A position that is empty in Libelles is cleared; one that is filled there
      /// but empty here gets "?". Empty labels are then deleted and the others restored. With
      /// Libelles ["s", "", "m"] and own labels ["", "x", ""], position 1 becomes "?", position 2
      /// is cleared and deleted, and position 3 becomes "?".
      /// </summary>
      private void _ForceCompatibiliteDeGrille(string[] Libelles)
      {
         // force l'apparition des lignes que l'utilisateur a vu
         List<LibTaille> LTaille3 = GetLibTailles();
         TClassTables LClassLibtaille = _GrilleTaille.GetTables("libtaille");

         if (Libelles.Length != LClassLibtaille.Count)
         {
            throw new UEG_Exception(0x10000A2, LoadPack.StringFormat("les éléments ne sont pas compatibles entre eux"));
         }

         foreach (TClassTable LLibTaille in LClassLibtaille)
         {
            if ((Libelles[(int)LLibTaille["ordre"] - 1] == "") || (Libelles[(int)LLibTaille["ordre"] - 1] == null))
            {
               LLibTaille["libelle"] = "";
            }
            else if (((string)LLibTaille["libelle"] == "") || ((string)LLibTaille["libelle"] == null))
            {
               LLibTaille["libelle"] = "?";
            }

            if (((string)LLibTaille["libelle"] == "") || ((string)LLibTaille["libelle"] == null))
               LLibTaille.Delete();
            else
               LLibTaille.Restore();
         }
      }

      #region methode d'acces
      /// <summary>
      /// A number that cannot be parsed becomes 0, and the grid is then loaded with
      /// no_grille_taille = 0.
      /// </summary>
      public static MetierGrilleTaille LoadFromGrilleTaille(ContexteMetier Contexte, string No_Grille_Taille)
      {
         MetierGrilleTaille LMetierGrilleTaille = new MetierGrilleTaille(Contexte.UserParam);
         long LNoGrilleTaille;
         long.TryParse(No_Grille_Taille, out LNoGrilleTaille);
         LMetierGrilleTaille.Load(Contexte, new ChampWhere("grille_taille", string.Format("grille_taille.no_grille_taille = {0}", LNoGrilleTaille), "", ""));
         return LMetierGrilleTaille;
      }
      #endregion

      #region Data methode virtual

      /// <summary>
      /// Returns the codes: 1 for an empty grid label, 2 for no group, 4 for no reference list, 6
      /// for no displayed label, and 5 or 3 from the position comparison. It first deletes the
      /// labels with empty text and restores the others, so it changes the pending data.
      /// </summary>
      public override List<int> ListCheckData()
      {
         #region Remove des Tables composite vide
         foreach (TClassTable LLibTaille in _GrilleTaille.GetTables("libtaille"))
         {
            if (((string)LLibTaille["libelle"] == "") || ((string)LLibTaille["libelle"] == null))
               LLibTaille.Delete();
            else
               LLibTaille.Restore();
         }
         #endregion

         List<int> LRetour = new List<int>();

         if (GetGrilleTailleLibelle() == "") LRetour.Add(1);
         if (GetGrilleTailleNoGroupeTaille() == 0) LRetour.Add(2);

         if (this._GrilleTeste == null) LRetour.Add(4);

         int LOrdre = 0;
         // Counts only the labels that are still displayed, meaning those not deleted by the pass
         // above.
         foreach (TLibTaille LLibTaille in _GrilleTaille.GetTables("libtaille").A_Afficher)
            LOrdre++;
         if (LOrdre == 0) LRetour.Add(6);

         // The positions are compared only when a non-empty reference exists, no earlier code was
         // found, and no force mode is active.
         if (this._GrilleTeste != null && this._GrilleTeste.Count > 0 && LRetour.Count == 0 && this._ForceCompatibiliter == TypeForceCompatibiliter.Non)
         {
            foreach (TLibTaille LLibTaille in _GrilleTaille.GetTables("libtaille"))
            {
               int LOldOrdre = (int)LLibTaille["ordre"];

               // Code 5 is returned when a label's position lies beyond the reference list.
               if ((int)LLibTaille["ordre"] > this._GrilleTeste.Count)
               {
                  LRetour.Add(5);
                  break;
               }

               // Code 3 is returned when the set of used positions differs from the reference.
               // With a reference of ["s", "", "m"], a kept label at 2 or a deleted label at 1
               // gives code 3.
               if (LLibTaille.A_Supprimer)
               {
                  if (this._GrilleTeste[LOldOrdre - 1] != "")
                  {
                     LRetour.Add(3);
                     break;
                  }
               }
               else
               {
                  if (this._GrilleTeste[LOldOrdre - 1] == "")
                  {
                     LRetour.Add(3);
                     break;
                  }
               }
            }
         }

         return LRetour;
      }

      public void SetListeGrilleCheckData(List<string> GrilleTeste)
      {
         this._GrilleTeste = GrilleTeste;
      }

      /// <summary>
      /// Takes effect at the next save and is cleared by the next load.
      /// </summary>
      public void ForceLeGroupeAEtreCompatibleAvecLaGrille()
      {
         this._ForceCompatibiliter = TypeForceCompatibiliter.ForceLeGroupeAEtreCompatibleAvecLaGrille;
      }

      public void ForceLaGrilleAEtreCompatibleAvecSonGroupe()
      {
         this._ForceCompatibiliter = TypeForceCompatibiliter.ForceLaGrilleAEtreCompatibleAvecSonGroupe;
      }
      #endregion
   }
}
