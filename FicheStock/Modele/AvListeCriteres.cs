/*
 * Shows a model's criteria (label, four levels, collection, season and a per-size price flag) in
 * an editable browse, and writes every edit straight into the MetierModele kept in _MetierModele.
 * SetCriteres must run before any edit, create, delete or photo action, because those handlers
 * read _MetierModele and _ParamModeleModif, which it sets. After each change the control raises
 * the modification event on _ParamModeleModif. That object's check event is answered by
 * CheckDatas, which paints faulty rows and flags empty lists or repeated level sets. The last
 * selected non-quarantined row is held for photo binding, and _SavedPhotos keeps a snapshot of
 * every row's photo sequence so a shared diaporama can be undone.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using ObnoTor.VirtualForms;
using TelleLio;
using AvTextBox;
using Browse;
using GestionVte;
using Listes;
using LoadResources;
using logger;
using Parametre;
using Port;
using DalvaFen;
using static DalvaFen.ProcedureFormatage;
using MelnoBex;
using MelnoBex.Templates;
using VReport;
using norteRo.Metier.Mouvement;
using System.Collections.Generic;
using RepGestionBase.Replication;
using TemplateObjet;
using TemplateObjet.API;
using ParamsControl = TemplateObjet.ParamsControl;

namespace FicheStock.Modele
    {
    internal class AvListeCriteres : VUserControl 
      {
      MetierModele    _MetierModele = null;
      ParamModeleModif _ParamModeleModif=null;

      /// <summary>
      /// Holds the last row selected whose Quarantaine is DeQuarantaine; selecting a quarantined
      /// row leaves the previous value in place, so BindWithDiaporama still targets that earlier
      /// row.
      /// </summary>
      [Browsable(false)]
      public MetierModele.CritMod CritmodSelected {
        get {
          return _CritmodSelected; }}
      MetierModele.CritMod _CritmodSelected;


      /// <summary>
      /// Hot spot shown when a new criterion's label is left empty; it is kept so the next
      /// validation can close it before a new one may open.
      /// </summary>
      VCtrlHotSpot    _ErrorLibCrit;

        // dictionnaire stockant le no de diaporama des critères modifiés avant application a tous les critères
      Dictionary<uint, string> _SavedPhotos = new Dictionary<uint, string>();

      [Category("Comportement")]
      [Description("Retourne l'événement se produisant après le changement d'état de la coche «Mêmes critères».")]
      [Browsable(true)]
      public event EventHandler EvMemesCriteresChanged;

      [Browsable(true)]
      [Description("Changement de sélection dans le browse.")]
      [Category("Comportement")]
      public event EventHandler SelectedIndexChanged;

      private MelnoBex.Templates.VButtonTemplate vButtonSupprimer;
      private BrowseCritMod browseCriteres;
      private Listes.BColumnHeader bColLibelleCrit;
      private Listes.BColumnHeader bColNiveau1;
      private Listes.BColumnHeader bColNiveau2;
      private Listes.BColumnHeader bColNiveau3;
      private Listes.BColumnHeader bColNiveau4;
      private Listes.BColumnHeader bColCollection;
      private Listes.BColumnHeader bColSaison;
      private Listes.BColumnHeader bColPrixMultiples;
      private MelnoBex.Templates.VButtonTemplate vButtonCreer;
      private Listes.BStyle bStyleErrorOnCollSaison;
      private System.ComponentModel.IContainer components = null;


      public AvListeCriteres()
        {
        // The six input controls are added in the same order as the TypeSaisie values 1 to 6 set
        // on the columns, because ValideChampSaisie fetches the input control with
        // ControlSaisies[TypeSaisie]; reordering these Add calls would attach the wrong search
        // table to a column.
        InitializeComponent();
        AvTextBox.AvRechFile      Rech    = new AvTextBox.AvRechFile();
        Rech.TableToUse = AvTextBox.AvRechFile.table.Niveau1;
        Rech.ModeCreation = true;
        Rech.PreActiveRechereche = false;
        browseCriteres.ControlSaisies.Add(new AvRControlSaisie(Rech));
        AvTextBox.AvRechFile      Rech1    = new AvTextBox.AvRechFile();
        Rech1.TableToUse = AvTextBox.AvRechFile.table.Niveau2;
        Rech1.ModeCreation = true;
        Rech1.PreActiveRechereche = false;
        browseCriteres.ControlSaisies.Add(new AvRControlSaisie(Rech1));
        AvTextBox.AvRechFile      Rech2    = new AvTextBox.AvRechFile();
        Rech2.TableToUse = AvTextBox.AvRechFile.table.Niveau3;
        Rech2.ModeCreation = true;
        Rech2.PreActiveRechereche = false;
        browseCriteres.ControlSaisies.Add(new AvRControlSaisie(Rech2));
        AvTextBox.AvRechFile      Rech3    = new AvTextBox.AvRechFile();
        Rech3.TableToUse = AvTextBox.AvRechFile.table.Niveau4;
        Rech3.ModeCreation = true;
        Rech3.PreActiveRechereche = false;
        browseCriteres.ControlSaisies.Add(new AvRControlSaisie(Rech3));

        // Unlike the four level searches, the collection and season searches keep the default
        // ModeCreation and PreActiveRechereche values.
        AvTextBox.AvRechFile      RechCol  = new AvTextBox.AvRechFile();
        RechCol.TableToUse = AvTextBox.AvRechFile.table.Collection;
        browseCriteres.ControlSaisies.Add(new AvRControlSaisie(RechCol));

        AvTextBox.AvRechFile      RechPh  = new AvTextBox.AvRechFile();
        RechPh.TableToUse = AvTextBox.AvRechFile.table.Saison;
        browseCriteres.ControlSaisies.Add(new AvRControlSaisie(RechPh));

        Browse.AutoFormat.ForceFormat(bColLibelleCrit, FormatHeaderType.Critere      ,"" );
        Browse.AutoFormat.ForceFormat(bColNiveau1    , FormatHeaderType.Niveau1 ,"" );
        Browse.AutoFormat.ForceFormat(bColNiveau2    , FormatHeaderType.Niveau2 ,"" );
        Browse.AutoFormat.ForceFormat(bColNiveau3    , FormatHeaderType.Niveau3 ,"" );
        Browse.AutoFormat.ForceFormat(bColNiveau4    , FormatHeaderType.Niveau4 ,"" );

        // Level, collection and season cells are styled through FormatColumns, while the label and
        // price columns keep their default rendering.
        bColNiveau1.procStyle=FormatColumns;
        bColNiveau2.procStyle=FormatColumns;
        bColNiveau3.procStyle=FormatColumns;
        bColNiveau4.procStyle=FormatColumns;
        bColCollection.procStyle=FormatColumns;
        bColSaison.procStyle=FormatColumns;

        // A level column whose user setting is Jamais is hidden, but its value is still stored and
        // still compared by CheckDoublon.
        if(Parametre.CurrentUser.Params.Comportement.UNiveau1 == (int)ParamsControl.PreParamsComportement.TypeUtilisation.Jamais )
          bColNiveau1.Cacher();
        if(Parametre.CurrentUser.Params.Comportement.UNiveau2 == (int)ParamsControl.PreParamsComportement.TypeUtilisation.Jamais )
          bColNiveau2.Cacher();
        if(Parametre.CurrentUser.Params.Comportement.UNiveau3 == (int)ParamsControl.PreParamsComportement.TypeUtilisation.Jamais )
          bColNiveau3.Cacher();
        if(Parametre.CurrentUser.Params.Comportement.UNiveau4 == (int)ParamsControl.PreParamsComportement.TypeUtilisation.Jamais )
          bColNiveau4.Cacher();
        }

      /// <summary>
      /// Styles the cell from the first value of the row reader, which is cast to string, so a
      /// non-string value there would throw an InvalidCastException.
      /// </summary>
      private string FormatColumns(ParamsControl.IParamsValues UserParams, object[] Reader)
        {
        return FormatString.Style((string)Reader[0]);
        }


      //==================================================
      // Initialisation des critères depuis le métier
      //==================================================
      public void SetCriteres(MetierModele MetierModele, ParamModeleModif _ParamModeleModif)
        {
        this._MetierModele = MetierModele;
        // The check handler is attached only on the first call, so calling SetCriteres again never
        // stacks handlers, and the ParamModeleModif passed on later calls is ignored.
        if(this._ParamModeleModif == null)
          {
          this._ParamModeleModif=_ParamModeleModif;
          this._ParamModeleModif.EvCritModCheckDatas+=(sender,e)=>
            {
            // When validation fails, the handler sets e.CheckDatas to true; on success it leaves
            // the flag as it was.
            if(!CheckDatas())
              e.CheckDatas=true;
            };
          }
        // Rebuilds the browse from the criteria now held by the model, which replaces every row
        // shown before.
        browseCriteres.Liste=MetierModele.GetCritMods();
        browseCriteres.GeneListeNonThread();
        }

      //===========================
      // Code saisie dans les critères
      //===========================
      private void browseCriteres_ValideChampSaisie(object sender, EventArgsEdit e)
        {
        BColumnHeader   bCHead      = browseCriteres.Columns[e.Colonne];
        ControlSaisie   bCtrlSaisie = browseCriteres.ControlSaisies[bCHead.TypeSaisie];

        // If the input control refuses its own value, nothing is written and no modification event
        // is raised.
        if(!bCtrlSaisie.OnValidating())
          return;

        MetierModele.CritMod CritMod=browseCriteres.GetChampDeReference(e.Ligne);


        // Columns with a TypeSaisie above zero are levels, collection or season; e.Colonne follows
        // the column order set in InitializeComponent, so column 1 is level 1 and column 6 is
        // season.
        if(bCHead.TypeSaisie > 0)
          {
          AvRControlSaisie ControlSaisie = (AvRControlSaisie)bCtrlSaisie;
          switch(e.Colonne)
            {
            case 1:
              _MetierModele.SetCritModNiveau(CritMod.MagicCritMod,1,ControlSaisie.ChoixNo,ControlSaisie.Text);
              break;
            case 2:
              _MetierModele.SetCritModNiveau(CritMod.MagicCritMod,2,ControlSaisie.ChoixNo,ControlSaisie.Text);
              break;
            case 3:
              _MetierModele.SetCritModNiveau(CritMod.MagicCritMod,3,ControlSaisie.ChoixNo,ControlSaisie.Text);
              break;
            case 4:
              _MetierModele.SetCritModNiveau(CritMod.MagicCritMod,4,ControlSaisie.ChoixNo,ControlSaisie.Text);
              break;
            case 5:
              _MetierModele.SetCritModCollection(CritMod.MagicCritMod,ControlSaisie.ChoixNo,ControlSaisie.Text);
              break;
            case 6:
              _MetierModele.SetCritModSaison(CritMod.MagicCritMod,ControlSaisie.ChoixNo,ControlSaisie.Text);
              break;
            }

          }
        else
          {
          // The else branch handles the label column, whose TypeSaisie is left at zero and whose
          // text is read from input control 0.
          if(_ErrorLibCrit!=null)
            _ErrorLibCrit.Close();
          string Lib=browseCriteres.ControlSaisies[0].Text.Trim();
          // An empty label is refused only for a criterion still in creation and only when the
          // user setting makes the label Toujours required. For example, a new row with label "  "
          // trims to "", so e.Valide becomes false and the label is not stored.
          if(_MetierModele.GetCritModIsCreation(CritMod.MagicCritMod) && Lib =="" && Parametre.CurrentUser.Params.Comportement.ULibCritere==(int)ParamsControl.PreParamsComportement.TypeUtilisation.Toujours)
            {
            _ErrorLibCrit=new ObnoTor.VCtrlHotSpot(browseCriteres.ControlSaisies[browseCriteres.Columns[e.Colonne].TypeSaisie],0x9000001);
            e.Valide=false;
            }
          else
            _MetierModele.SetCritModLibelle(CritMod.MagicCritMod,Lib);
          }
        // This event is raised on every path past the OnValidating test, including when the label
        // was refused.
        _ParamModeleModif.OnEvCritModModification(new ParamModeleModif.EventArgsCritModModification(CritMod.MagicCritMod));

        }

      private void vButtonCreer_Click(object sender, EventArgs e)
        {
        try
          {
          CreateEmptyLine();
          // The new line is always appended at the end, so selecting Count - 1 selects it before
          // editing starts in its first cell.
          browseCriteres.Selected=browseCriteres.Items.Count - 1;
          browseCriteres.Focus();
          // positionnement dans la première case
          browseCriteres.EditPremiereCase();

          _ParamModeleModif.OnEvCritModModification(new ParamModeleModif.EventArgsCritModModification());
          }
        catch(Exception ex)
          {
          // Any exception while creating the line is logged instead of being thrown, so a click
          // can leave a criterion added to the model but not shown.
          RensarenLogs.logs.AddError(new UEG_Exception(ex,0x900004F));
          }
        }

      BListViewItem CreateEmptyLine()
        {
        // A new criterion starts with the collection and season held by _ParamModeleModif, is not
        // quarantined, has no per-size prices and has an empty label. Each of its four levels gets
        // the number 16384 with empty text.
        MagicNumber NewMagic=_MetierModele.AddCritMod();
        _MetierModele.SetCritModCollection(NewMagic,_ParamModeleModif._No_Collection,_ParamModeleModif._CollectionLib);
        _MetierModele.SetCritModSaison(NewMagic,_ParamModeleModif._No_Saison,_ParamModeleModif._SaisonLib);
        _MetierModele.SetCritModQuarantaine(NewMagic,TypeQuarantaine.DeQuarantaine);
        _MetierModele.SetCritModPrixDif(NewMagic,false);
        _MetierModele.SetCritModLibelle(NewMagic,"");
        _MetierModele.SetCritModNiveau(NewMagic,1,16384L,"");
        _MetierModele.SetCritModNiveau(NewMagic,2,16384L,"");
        _MetierModele.SetCritModNiveau(NewMagic,3,16384L,"");
        _MetierModele.SetCritModNiveau(NewMagic,4,16384L,"");

        return browseCriteres.AddLigne(_MetierModele.GetCritMod(NewMagic));
        }

      //===========================
      // Suppression de critere
      //===========================
      private void vButtonSupprimer_Click(object sender, EventArgs e)
        {
        // Deleting needs a valid selection; the criterion is removed from the model first, then
        // its row from the browse.
        if(!browseCriteres.SelectValide())
          return;
        MetierModele.CritMod CritMod=(MetierModele.CritMod)browseCriteres.ChampDeReference;

        _MetierModele.DeleteCritMod(CritMod.MagicCritMod);
        browseCriteres.Items.Remove(browseCriteres.Items[browseCriteres.Selected]);
        browseCriteres.EditPremiereCase();
        browseCriteres.Invalidate();
        // The photo snapshot entry is dropped so _SavedPhotos holds only criteria that still
        // exist.
        if(_SavedPhotos.ContainsKey(CritMod.MagicCritMod.Magic))
          _SavedPhotos.Remove(CritMod.MagicCritMod.Magic);
        _ParamModeleModif.OnEvCritModModification(new ParamModeleModif.EventArgsCritModModification());

        }


      //===========================
      // Un événement de sélection de ligne pour gérer le bouton de suppression
      //===========================
      private void browseCriteres_SelectedIndexChanged(object sender, EventArgs e)
        {
        // The delete button turns into a restore button when the selected row is quarantined.
        if(browseCriteres.SelectValide())
          {
          MetierModele.CritMod CritMod=(MetierModele.CritMod)browseCriteres.ChampDeReference;
          if(CritMod.Quarantaine == TypeQuarantaine.DeQuarantaine)
            {
            vButtonSupprimer.ButtonTemplate= MelnoBex.Templates.VButtonTemplateType.Delete;
            _CritmodSelected=CritMod;
            }
          else
            {
            vButtonSupprimer.ButtonTemplate= MelnoBex.Templates.VButtonTemplateType.Restauration;
            }

          }

        // Listeners are told of every selection change, even when no valid row is selected.
        if(SelectedIndexChanged!=null)
          SelectedIndexChanged(sender,e);
        }

      //=================
      private void browseCriteres_EvCheckBoxChange(object sender, EventArgsCheckBox e)
        {
        if(!browseCriteres.SelectValide())
          return;
        // Every item reported by the event is updated, not just the selected row; cell 7 is the
        // per-size price check column, the eighth column in the browse.
        foreach(BListViewItem bitem in e.Items)
          {
          MetierModele.CritMod CritMod=browseCriteres.GetChampDeReference(bitem);
          _MetierModele.SetCritModPrixDif(CritMod.MagicCritMod,bitem.data[7].Check==CheckState.Checked);
          }
        }

      private void browseCriteres_ApresConstructionListe(object sender, Listes.EventBrowseArgs e)
        {
        // After each rebuild the first row is selected when there is one, which runs
        // browseCriteres_SelectedIndexChanged and so updates the delete button and
        // _CritmodSelected.
        if(browseCriteres.Items.Count > 0)
          browseCriteres.Selected=0;
        }

      private void browseCriteres_CanEditLine(object sender, EventArgsEdit e)
        {
        MetierModele.CritMod CritMod=browseCriteres.GetChampDeReference(e.Ligne);
        // Quarantined rows cannot be edited; the restore button is the route back for them.
        if(CritMod.Quarantaine == TypeQuarantaine.Quarantaine)
          {
          e.Valide=false;
          }
        }

      private void vCheckBoxSameCriteres_CheckedChanged(object sender, EventArgs e)
        {
        // Relays the change with this control as sender and empty arguments.
        if(EvMemesCriteresChanged!=null)
          EvMemesCriteresChanged(this,EventArgs.Empty);
        }

      public bool CheckDatas()
        {

        bool Ok=true;

        // All three checks always run, even after one fails, so every problem gets its own hot
        // spot and every faulty row is painted in one pass.
        if(!(browseCriteres.Liste.Count > 0))
          {
          new ObnoTor.VCtrlHotSpot(browseCriteres,0x9000001);
          Ok=false;
          }

        if(CheckCollectionSaisonAndObligatoire())
          {
          new ObnoTor.VCtrlHotSpot(browseCriteres,0x9000001);
          Ok=false;
          }

        if(CheckDoublon())
          {
          new ObnoTor.VCtrlHotSpot(browseCriteres,0x9000001);
          Ok=false;
          }

        return Ok;
        }
      /// <summary>
      /// Retourne les erreur de saisie des collections et saison
      /// </summary>
      private bool CheckCollectionSaisonAndObligatoire()
        {
        bool  Erreur=false;
        for(int i=0; i < browseCriteres.Items.Count; i++)
          {
          // The criterion behind a row is stored in the data slot just past the last column, index
          // 8 with the eight columns built in InitializeComponent.
          MetierModele.CritMod CritMod=(MetierModele.CritMod)browseCriteres.Items[i].data[browseCriteres.Columns.Count].donnee;
          // Collection and season are read back from the model by the criterion's MagicCritMod,
          // while the label and level tests below read the CritMod fields directly.
          if(_MetierModele.GetCritModNoSaison(CritMod.MagicCritMod)=="" ||
             _MetierModele.GetCritModNoCollection(CritMod.MagicCritMod)=="")
            {
            Erreur=true;
            // A failing row has all of its column cells set to Apparence 2, so the whole line is
            // painted, not only the field at fault.
            for(int l=0; l < browseCriteres.Columns.Count; l++)
              {
              browseCriteres.Items[i].data[l].Apparence=2;
              }
            }
          // libellé obligatoire
          if(Parametre.CurrentUser.Params.Comportement.ULibCritere==(int)ParamsControl.PreParamsComportement.TypeUtilisation.Toujours && CritMod.Libelle=="")
            {
            Erreur=true;
            for(int l=0; l < browseCriteres.Columns.Count; l++)
              {
              browseCriteres.Items[i].data[l].Apparence=2;
              }
            }

          // niveau 1 obligatoire
          if(Parametre.CurrentUser.Params.Comportement.UNiveau1==(int)ParamsControl.PreParamsComportement.TypeUtilisation.Toujours && CritMod.Niveau1=="")
            {
            Erreur=true;
            for(int l=0; l < browseCriteres.Columns.Count; l++)
              {
              browseCriteres.Items[i].data[l].Apparence=2;
              }
            }

          // niveau 2 obligatoire
          if(Parametre.CurrentUser.Params.Comportement.UNiveau2==(int)ParamsControl.PreParamsComportement.TypeUtilisation.Toujours && CritMod.Niveau2=="")
            {
            Erreur=true;
            for(int l=0; l < browseCriteres.Columns.Count; l++)
              {
              browseCriteres.Items[i].data[l].Apparence=2;
              }
            }

          // niveau 3 obligatoire
          if(Parametre.CurrentUser.Params.Comportement.UNiveau3==(int)ParamsControl.PreParamsComportement.TypeUtilisation.Toujours && CritMod.Niveau3=="")
            {
            Erreur=true;
            for(int l=0; l < browseCriteres.Columns.Count; l++)
              {
              browseCriteres.Items[i].data[l].Apparence=2;
              }
            }

          // niveau 4 obligatoire
          if(Parametre.CurrentUser.Params.Comportement.UNiveau4==(int)ParamsControl.PreParamsComportement.TypeUtilisation.Toujours && CritMod.Niveau4=="")
            {
            Erreur=true;
            for(int l=0; l < browseCriteres.Columns.Count; l++)
              {
              browseCriteres.Items[i].data[l].Apparence=2;
              }
            }

          }
        return Erreur;

        }

      private bool CheckDoublon()
        {
        bool ret=false;
        // Every entry is compared with every other one, so n criteria cost n times n comparisons,
        // and the != test keeps an entry from matching itself.
        foreach(MetierModele.CritMod CritMod1 in browseCriteres.Liste)
          {
          foreach(MetierModele.CritMod CritMod2 in browseCriteres.Liste)
            {
            if(CritMod2 != CritMod1)
              {
              // Only the four levels are compared, ignoring case, so "Rouge/M" and "rouge/m" with
              // the other two levels equal count as duplicates, even when their labels,
              // collections or seasons differ.
              if(CritMod1.Niveau1.ToLower() == CritMod2.Niveau1.ToLower() &&
                 CritMod1.Niveau2.ToLower() == CritMod2.Niveau2.ToLower() &&
                 CritMod1.Niveau3.ToLower() == CritMod2.Niveau3.ToLower() &&
                  CritMod1.Niveau4.ToLower() == CritMod2.Niveau4.ToLower())
                {
                ret=true;
                }
              }

            }
          }
        return ret;
        }




      /************************************   DIAPORAMA *********************************/
      public void BindWithDiaporama(string diaporama)
        {
        // Binds the diaporama to _CritmodSelected, then rebuilds the list while keeping the
        // current selection.
        _MetierModele.SetCritModNoSequencePhoto(_CritmodSelected.MagicCritMod,diaporama);
        browseCriteres.GeneListeNonThread(browseCriteres.Selected);
        _ParamModeleModif.OnEvCritModModification(new ParamModeleModif.EventArgsCritModModification(_CritmodSelected.MagicCritMod));
        
        }

      public void AffectSameDiaporamaToAllCritere(string diaporama)
        {
       // The snapshot is cleared first so it always reflects the photos in place just before this
       // call; Dictionary.Add throws if two criteria share the same Magic.
       _SavedPhotos.Clear();
       foreach(MetierModele.CritMod cm in browseCriteres.Liste)
          {
          MetierModele.CritMod CritMod=cm;
          _SavedPhotos.Add(CritMod.MagicCritMod.Magic,CritMod.No_SequencePhoto);
          }

        // All photos are saved before any is overwritten, so the snapshot never records the shared
        // diaporama.
        foreach(MetierModele.CritMod cm in browseCriteres.Liste)
          {
          _MetierModele.SetCritModNoSequencePhoto(cm.MagicCritMod,diaporama);
          }

        browseCriteres.GeneListeNonThread();
        _ParamModeleModif.OnEvCritModModification(new ParamModeleModif.EventArgsCritModModification());
        }

      public void RestoreDiaporamaToAllCritere()
        {
        // Only criteria present in the last snapshot are restored; criteria created since then
        // keep the shared diaporama. The snapshot is kept afterwards, so calling this again
        // restores the same values.
        foreach(MetierModele.CritMod CritMod in browseCriteres.Liste)
          if(_SavedPhotos.ContainsKey(CritMod.MagicCritMod.Magic))
            _MetierModele.SetCritModNoSequencePhoto(CritMod.MagicCritMod,_SavedPhotos[CritMod.MagicCritMod.Magic]);

       browseCriteres.GeneListeNonThread();
       _ParamModeleModif.OnEvCritModModification(new ParamModeleModif.EventArgsCritModModification());
        }

      /// <summary>
      /// Releases the designer components container, then lets the base control finish its
      /// disposal.
      /// </summary>
      protected override void Dispose(bool disposing)
        {
        if(disposing && components != null)
          {
          components.Dispose();
          }
        base.Dispose(disposing);
        }

      /// <summary>
      /// Column order here sets the e.Colonne indexes used by ValideChampSaisie (label 0, levels 1
      /// to 4, collection 5, season 6, price 7), and TypeSaisie on each column picks its input
      /// control.
      /// </summary>
      private void InitializeComponent()
        {
        this.vButtonSupprimer = new MelnoBex.Templates.VButtonTemplate();
        this.browseCriteres = new BrowseCritMod();
        this.bColLibelleCrit = new Listes.BColumnHeader();
        this.bColNiveau1 = new Listes.BColumnHeader();
        this.bColNiveau2 = new Listes.BColumnHeader();
        this.bColNiveau3 = new Listes.BColumnHeader();
        this.bColNiveau4 = new Listes.BColumnHeader();
        this.bColCollection = new Listes.BColumnHeader();
        this.bColSaison = new Listes.BColumnHeader();
        this.bColPrixMultiples = new Listes.BColumnHeader();
        this.bStyleErrorOnCollSaison = new Listes.BStyle();
        this.vButtonCreer = new MelnoBex.Templates.VButtonTemplate();
        this.SuspendLayout();
        // 
        // vButtonSupprimer
        // 
        this.vButtonSupprimer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.vButtonSupprimer.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
        this.vButtonSupprimer.IconSize = 32;
        this.vButtonSupprimer.Image = null;
        this.vButtonSupprimer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.vButtonSupprimer.ImageFromIconPack = "Supprimer";
        this.vButtonSupprimer.Location = new System.Drawing.Point(81, 193);
        this.vButtonSupprimer.MultiLineLabel = true;
        this.vButtonSupprimer.Name = "vButtonSupprimer";
        this.vButtonSupprimer.Size = new System.Drawing.Size(95, 23);
        this.vButtonSupprimer.TabIndex = 6;
        this.vButtonSupprimer.Text = "&Supprimer";
        this.vButtonSupprimer.UseVisualStyleBackColor = true;
        this.vButtonSupprimer.Click += new System.EventHandler(this.vButtonSupprimer_Click);
        // 
        // browseCriteres
        // 
        this.browseCriteres.ActiveLecture = false;
        this.browseCriteres.AllowDrop = true;
        this.browseCriteres.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.browseCriteres.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
        this.browseCriteres.BackColor_ligne2 = System.Drawing.SystemColors.Window;
        this.browseCriteres.BCreer = null;
        this.browseCriteres.BModifier = null;
        this.browseCriteres.BSelect = null;
        this.browseCriteres.BSupprimer = null;
        this.browseCriteres.ColorDisable = System.Drawing.SystemColors.GrayText;
        this.browseCriteres.ColorFondTotal = System.Drawing.SystemColors.Window;
        this.browseCriteres.ColorGrille = System.Drawing.Color.LightGray;
        this.browseCriteres.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
        this.browseCriteres.ColorSelectContour = System.Drawing.SystemColors.Highlight;
        this.browseCriteres.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
        this.browseCriteres.ColorTotal = System.Drawing.SystemColors.WindowText;
        this.browseCriteres.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColLibelleCrit,
            this.bColNiveau1,
            this.bColNiveau2,
            this.bColNiveau3,
            this.bColNiveau4,
            this.bColCollection,
            this.bColSaison,
            this.bColPrixMultiples});
        this.browseCriteres.FenetrePop = false;
        this.browseCriteres.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
        this.browseCriteres.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
        this.browseCriteres.Location = new System.Drawing.Point(0, 0);
        this.browseCriteres.Name = "browseCriteres";
        this.browseCriteres.NBColonne = 13;
        this.browseCriteres.SaisieBox = true;
        this.browseCriteres.SelectNiveauTree = 0;
        this.browseCriteres.Size = new System.Drawing.Size(439, 187);
        this.browseCriteres.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyleErrorOnCollSaison});
        this.browseCriteres.TabIndex = 7;
        this.browseCriteres.TailleHeader = 20;
        this.browseCriteres.Tailleligne = 18;
        this.browseCriteres.TailleSupHeader = 20;
        this.browseCriteres.Text = "browse1";
        this.browseCriteres.TreeColumn = null;
        this.browseCriteres.TypeFormSaisie = "";
        this.browseCriteres.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.browseCriteres_EvCheckBoxChange);
        this.browseCriteres.CanEditLine += new Listes.BListView.PEdit(this.browseCriteres_CanEditLine);
        this.browseCriteres.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseCriteres_SelectedIndexChanged);
        this.browseCriteres.ValideChampSaisie += new Listes.BListView.PEdit(this.browseCriteres_ValideChampSaisie);
        this.browseCriteres.ApresConstructionListe += new Listes.EventBrowse(this.browseCriteres_ApresConstructionListe);
        // 
        // bColLibelleCrit
        // 
        this.bColLibelleCrit.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColLibelleCrit.ColForeColor = System.Drawing.Color.Black;
        this.bColLibelleCrit.ColonneEdit = true;
        this.bColLibelleCrit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColLibelleCrit.ForeColor = System.Drawing.SystemColors.ControlText;
        this.bColLibelleCrit.IconPackImg = null;
        this.bColLibelleCrit.InfoToolTip = "Libellé du critère";
        this.bColLibelleCrit.ListView = this.browseCriteres;
        this.bColLibelleCrit.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.bColLibelleCrit.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColLibelleCrit.Text = "Libellé critère";
        this.bColLibelleCrit.Width = 90;
        // 
        // bColNiveau1
        // 
        this.bColNiveau1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColNiveau1.ColForeColor = System.Drawing.Color.Black;
        this.bColNiveau1.ColonneEdit = true;
        this.bColNiveau1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColNiveau1.ForeColor = System.Drawing.SystemColors.ControlText;
        this.bColNiveau1.FormatChamp = Listes.ColumnCasing.ProcString;
        this.bColNiveau1.IconPackImg = null;
        this.bColNiveau1.ImageIndex = 0;
        this.bColNiveau1.ListView = this.browseCriteres;
        this.bColNiveau1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.bColNiveau1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColNiveau1.Text = "Niveau 1";
        this.bColNiveau1.TypeSaisie = 1;
        this.bColNiveau1.Width = 75;
        // 
        // bColNiveau2
        // 
        this.bColNiveau2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColNiveau2.ColForeColor = System.Drawing.Color.Black;
        this.bColNiveau2.ColonneEdit = true;
        this.bColNiveau2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColNiveau2.ForeColor = System.Drawing.SystemColors.ControlText;
        this.bColNiveau2.FormatChamp = Listes.ColumnCasing.ProcString;
        this.bColNiveau2.IconPackImg = null;
        this.bColNiveau2.ImageIndex = 0;
        this.bColNiveau2.ListView = this.browseCriteres;
        this.bColNiveau2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.bColNiveau2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColNiveau2.Text = "Niveau 2";
        this.bColNiveau2.TypeSaisie = 2;
        this.bColNiveau2.Width = 75;
        // 
        // bColNiveau3
        // 
        this.bColNiveau3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColNiveau3.ColForeColor = System.Drawing.Color.Black;
        this.bColNiveau3.ColonneEdit = true;
        this.bColNiveau3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColNiveau3.ForeColor = System.Drawing.SystemColors.ControlText;
        this.bColNiveau3.FormatChamp = Listes.ColumnCasing.ProcString;
        this.bColNiveau3.IconPackImg = null;
        this.bColNiveau3.ImageIndex = 0;
        this.bColNiveau3.ListView = this.browseCriteres;
        this.bColNiveau3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.bColNiveau3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColNiveau3.Text = "Niveau 3";
        this.bColNiveau3.TypeSaisie = 3;
        this.bColNiveau3.Width = 75;
        // 
        // bColNiveau4
        // 
        this.bColNiveau4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColNiveau4.ColForeColor = System.Drawing.Color.Black;
        this.bColNiveau4.ColonneEdit = true;
        this.bColNiveau4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColNiveau4.ForeColor = System.Drawing.SystemColors.ControlText;
        this.bColNiveau4.FormatChamp = Listes.ColumnCasing.ProcString;
        this.bColNiveau4.IconPackImg = null;
        this.bColNiveau4.ImageIndex = 0;
        this.bColNiveau4.ListView = this.browseCriteres;
        this.bColNiveau4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.bColNiveau4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColNiveau4.Text = "Niveau 4";
        this.bColNiveau4.TypeSaisie = 4;
        this.bColNiveau4.Width = 75;
        // 
        // bColCollection
        // 
        this.bColCollection.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColCollection.ColForeColor = System.Drawing.Color.Black;
        this.bColCollection.ColonneEdit = true;
        this.bColCollection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColCollection.ForeColor = System.Drawing.SystemColors.ControlText;
        this.bColCollection.FormatChamp = Listes.ColumnCasing.ProcString;
        this.bColCollection.IconPackImg = null;
        this.bColCollection.ListView = this.browseCriteres;
        this.bColCollection.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.bColCollection.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColCollection.Text = "Collection";
        this.bColCollection.TypeSaisie = 5;
        this.bColCollection.Width = 75;
        // 
        // bColSaison
        // 
        this.bColSaison.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColSaison.ColForeColor = System.Drawing.Color.Black;
        this.bColSaison.ColonneEdit = true;
        this.bColSaison.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColSaison.ForeColor = System.Drawing.SystemColors.ControlText;
        this.bColSaison.FormatChamp = Listes.ColumnCasing.ProcString;
        this.bColSaison.IconPackImg = null;
        this.bColSaison.ListView = this.browseCriteres;
        this.bColSaison.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.bColSaison.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColSaison.Text = "Saison";
        this.bColSaison.TypeSaisie = 6;
        this.bColSaison.Width = 75;
        // 
        // bColPrixMultiples
        // 
        this.bColPrixMultiples.AutoTrie = false;
        this.bColPrixMultiples.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.bColPrixMultiples.CheckBox = true;
        this.bColPrixMultiples.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColPrixMultiples.ColForeColor = System.Drawing.Color.Black;
        this.bColPrixMultiples.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColPrixMultiples.ForeColor = System.Drawing.SystemColors.ControlText;
        this.bColPrixMultiples.FormatChamp = Listes.ColumnCasing.Boolean;
        this.bColPrixMultiples.IconPackImg = null;
        this.bColPrixMultiples.ListView = this.browseCriteres;
        this.bColPrixMultiples.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.bColPrixMultiples.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bColPrixMultiples.Text = "Prix différents par taille";
        this.bColPrixMultiples.Width = 40;
        // 
        // bStyleErrorOnCollSaison
        // 
        this.bStyleErrorOnCollSaison.BackColor = System.Drawing.Color.LightSalmon;
        this.bStyleErrorOnCollSaison.CadreColor = System.Drawing.Color.Black;
        this.bStyleErrorOnCollSaison.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bStyleErrorOnCollSaison.ForeColor = System.Drawing.Color.Crimson;
        this.bStyleErrorOnCollSaison.IconPackImg = null;
        this.bStyleErrorOnCollSaison.IconSize = 32;
        this.bStyleErrorOnCollSaison.SelectBackColor = System.Drawing.SystemColors.Highlight;
        this.bStyleErrorOnCollSaison.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bStyleErrorOnCollSaison.SelectForeColor = System.Drawing.SystemColors.ControlText;
        // 
        // vButtonCreer
        // 
        this.vButtonCreer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.vButtonCreer.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Create;
        this.vButtonCreer.IconSize = 32;
        this.vButtonCreer.Image = null;
        this.vButtonCreer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.vButtonCreer.ImageFromIconPack = "Creer";
        this.vButtonCreer.Location = new System.Drawing.Point(0, 193);
        this.vButtonCreer.MultiLineLabel = true;
        this.vButtonCreer.Name = "vButtonCreer";
        this.vButtonCreer.Size = new System.Drawing.Size(75, 23);
        this.vButtonCreer.TabIndex = 5;
        this.vButtonCreer.Text = "&Créer";
        this.vButtonCreer.UseVisualStyleBackColor = true;
        this.vButtonCreer.Click += new System.EventHandler(this.vButtonCreer_Click);
        // 
        // AvListeCriteres
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.Controls.Add(this.vButtonSupprimer);
        this.Controls.Add(this.browseCriteres);
        this.Controls.Add(this.vButtonCreer);
        this.Name = "AvListeCriteres";
        this.Size = new System.Drawing.Size(439, 216);
        this.ResumeLayout(false);

        }

      }
    }
