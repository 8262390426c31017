/*
 * Wraps a single-column checkbox list of sellers, filled by SQL from the vendeur table and keyed
 * by v.no_vendeur, and returns the checked rows either as reference strings or as integer codes.
 * Each public read or write method first starts the list build if it has never finished, then
 * pumps messages until the post-build handler sets _LecteurUneFois. Checkbox changes raise
 * EvChangeSelection, except during bulk operations guarded by _PasAutoClic, which raise it once at
 * the end. A list of at most one row is fully checked and disabled, and the getters then return
 * that row whatever its check state.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Browse;
using Listes;
using MelnoBex;
using ObnoTor;
using ObnoTor.VirtualForms;
using Parametre;
using System.Collections.Generic;

namespace AvControl
{
  /// Contrôle permettant de choisir plusieurs vendeurs
  public class AvMultiVendeurs : MelnoBex.VUserControl
  {
    private delegate void BrowseReady();

    private Browse.Browse browseVd;
    private Browse.BrowseColumnHeader browseColumnHeader1;
    private Browse.BrowseColumnHeader browseColumnHeaderSte1;
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Depth of nested bulk check operations. While it is above zero, per-row checkbox changes do
    /// not raise EvChangeSelection.
    /// </summary>
    int _PasAutoClic = 0;
    /// <summary>
    /// Set to true only by the post-build handler and never reset, so every wait loop ends after
    /// the first completed build.
    /// </summary>
    private bool _LecteurUneFois = false;
    EventHandler _BrowseGenerated = null;
    public event EventHandler BrowseGenerated
    {
      add
      {
        // Lock-free add: combine with the value just read, and store it only if the field still
        // holds that value. Otherwise retry with the value another thread wrote.
        EventHandler precedent, courant = _BrowseGenerated;
        do
        {
          precedent = courant;
          courant = System.Threading.Interlocked.CompareExchange(ref _BrowseGenerated, (EventHandler) System.Delegate.Combine(precedent, value), courant);
        } while ((object) courant != (object) precedent);
      }
      remove
      {
        // Same retry loop as add, removing the handler instead.
        EventHandler precedent, courant = _BrowseGenerated;
        do
        {
          precedent = courant;
          courant = System.Threading.Interlocked.CompareExchange(ref _BrowseGenerated, (EventHandler) System.Delegate.Remove(precedent, value), courant);
        } while ((object) courant != (object) precedent);
      }
    }

    EventHandler _EvChangeSelection = null;
    public event EventHandler EvChangeSelection
    {
      add
      {
        // Same compare-and-swap retry as BrowseGenerated.
        EventHandler precedent, courant = _EvChangeSelection;
        do
        {
          precedent = courant;
          courant = System.Threading.Interlocked.CompareExchange(ref _EvChangeSelection, (EventHandler) System.Delegate.Combine(precedent, value), courant);
        } while ((object) courant != (object) precedent);
      }
      remove
      {
        EventHandler precedent, courant = _EvChangeSelection;
        do
        {
          precedent = courant;
          courant = System.Threading.Interlocked.CompareExchange(ref _EvChangeSelection, (EventHandler) System.Delegate.Remove(precedent, value), courant);
        } while ((object) courant != (object) precedent);
      }
    }

    /// <summary>
    /// The getter reports true for any non-empty extra filter, not only the store-number filter the
    /// setter writes.
    /// </summary>
    public bool OnlyWithMagasin
    {
      get
      {
        return this.browseVd.SqlAddWhere != "";
      }
      set
      {
        if (value)
          this.browseVd.SqlAddWhere = "v.no_magasin IS NOT NULL";
        else this.browseVd.SqlAddWhere = "";
      }
    }

    /// <summary>
    /// Applies seller formatting to the column under alias "v", runs the resize handler once, then
    /// follows later resizes. Any exception here is swallowed, which can leave the control partly
    /// set up.
    /// </summary>
    public AvMultiVendeurs()
    {
      try
      {
        this.InitializeComponent();
        if (!Params.DesignMode)
        {
          Browse.AutoFormat.ForceFormat(this.browseColumnHeader1, FormatHeaderType.Vendeur, new string[] { "v" });
          this.Control_Resize(this.browseColumnHeader1, EventArgs.Empty);
          this.browseColumnHeader1.Control.Resize += new EventHandler(this.Control_Resize);
        }
      }
      catch { }
    }

    private void Control_Resize(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Retourne la liste des vendeurs choisis
    /// </summary>
    /// <returns></returns>
    public ArrayList GetArrayListVendeurs()
    {
      // Builds the list on demand if the first build has not completed.
      if (!this._LecteurUneFois)
        this.browseVd.GeneListe();
      // Sleeps 10 ms and pumps window messages so the build and its completion handler can
      // progress on this thread. It never returns if ApresConstructionListe never fires.
      while (!this._LecteurUneFois)
      {
        System.Threading.Thread.Sleep(10);
        Application.DoEvents();
      }
      ArrayList alist = new ArrayList();
      // With one row, that seller is returned even if unchecked. This matches the post-build
      // handler, which checks it and disables the control.
      if (this.browseVd.Items.Count == 1)
      {
        alist.Add(this.browseVd.GetChampDeReference(0).ToString());
        return alist;
      }
      for (int i = 0; i < this.browseVd.Items.Count; i++)
      {
        if (this.browseVd.Items[i].data[0].Check == CheckState.Checked)
          alist.Add(this.browseVd.GetChampDeReference(i).ToString());
      }
      return alist;
    }

    /// <summary>
    /// Retourne la liste des vendeurs choisis
    /// </summary>
    /// <returns></returns>
    public List<string> GetListVendeurs()
    {
      if (!this._LecteurUneFois)
        this.browseVd.GeneListe();
      while (!this._LecteurUneFois)
      {
        System.Threading.Thread.Sleep(10);
        Application.DoEvents();
      }
      List<string> alist = new List<string>();
      if (this.browseVd.Items.Count == 1)
      {
        alist.Add(this.browseVd.GetChampDeReference(0).ToString());
        return alist;
      }
      for (int i = 0; i < this.browseVd.Items.Count; i++)
      {
        if (this.browseVd.Items[i].data[0].Check == CheckState.Checked)
          alist.Add(this.browseVd.GetChampDeReference(i).ToString());
      }
      return alist;
    }

    /// <summary>
    /// Retourne la liste des code vendeurs
    /// </summary>
    /// <returns></returns>
    public List<int> GetListCodeVendeurs()
    {
      if (!this._LecteurUneFois)
        this.browseVd.GeneListe();
      while (!this._LecteurUneFois)
      {
        System.Threading.Thread.Sleep(10);
        Application.DoEvents();
      }
      List<int> alist = new List<int>();
      if (this.browseVd.Items.Count == 1)
      {
        // Column 1's custom data is converted to int. Convert.ToInt32 throws on non-numeric text
        // and gives 0 for null.
        alist.Add(Convert.ToInt32(this.browseVd.GetCustomData(0, 1)));
        return alist;
      }
      for (int i = 0; i < this.browseVd.Items.Count; i++)
      {
        if (this.browseVd.Items[i].data[0].Check == CheckState.Checked)
          alist.Add(Convert.ToInt32(this.browseVd.GetCustomData(i, 1)));
      }
      return alist;
    }

    /// <summary>
    /// Nettoie les différents vendeurs selectionnés
    /// </summary>
    public void Clear()
    {
      if (!this._LecteurUneFois)
        this.browseVd.GeneListe();
      while (!this._LecteurUneFois)
      {
        System.Threading.Thread.Sleep(10);
        Application.DoEvents();
      }
      // Clearing a single-row list instead selects everything, so the only seller always stays
      // selected.
      if (this.browseVd.Items.Count == 1)
      {
        this.SelectTousVendeurs();
      }
      else
      {
        // Suppresses per-row events. The finally block restores the depth even if setting a check
        // state throws.
        _PasAutoClic++;
        try
        {
          foreach (BListViewItem Item in this.browseVd.Items)
            if (Item.data[0].Check == CheckState.Checked)
              Item.data[0].Check = CheckState.Unchecked;
        }
        finally
        {
          _PasAutoClic--;
        }
        // Raises the event only when no outer bulk operation is running. For example, a call
        // nested inside another bulk call sees 1 here and stays silent.
        if (_PasAutoClic == 0)
          if (_EvChangeSelection != null) _EvChangeSelection(this, EventArgs.Empty);
        this.Invalidate();
      }
    }

    /// <summary>
    /// Selectionne tout les vendeurs
    /// </summary>
    public void SelectTousVendeurs()
    {
      if (!this._LecteurUneFois)
        this.browseVd.GeneListe();
      while (!this._LecteurUneFois)
      {
        System.Threading.Thread.Sleep(10);
        Application.DoEvents();
      }
      // Same suppress-then-notify-once pattern as Clear.
      _PasAutoClic++;
      try
      {
        foreach (BListViewItem Item in this.browseVd.Items)
          Item.data[0].Check = CheckState.Checked;
      }
      finally
      {
        _PasAutoClic--;
      }
      if (_PasAutoClic == 0)
        if (_EvChangeSelection != null) _EvChangeSelection(this, EventArgs.Empty);
      this.Invalidate();
    }

    /// <summary>
    /// Permet de choisir les vendeurs à l'aide d'une liste de string
    /// </summary>
    public void LoadListVendeurs(List<string> mags)
    {
      if (!this._LecteurUneFois)
        this.browseVd.GeneListe();
      while (!this._LecteurUneFois)
      {
        System.Threading.Thread.Sleep(10);
        Application.DoEvents();
      }
      if (this.browseVd.Items.Count == 1)
      {
        // The single row is checked whatever the list contains.
        this.browseVd.Items[0].data[0].Check = CheckState.Checked;
      }
      else
      {
        for (int i = 0; i < this.browseVd.Items.Count; i++)
        {
          // Exact-match lookup. A non-string reference becomes null through the "as" cast and
          // matches only a null entry in mags.
          if (mags.IndexOf(this.browseVd.GetChampDeReference(i) as string) < 0)
          {
            this.browseVd.Items[i].data[0].Check = CheckState.Unchecked;
          }
          else
            this.browseVd.Items[i].data[0].Check = CheckState.Checked;
        }
      }
    }

    /// <summary>
    /// Permet de choisir les vendeurs à l'aide d'une liste d'int
    /// </summary>
    public void LoadListCodeVendeurs(List<int> mags)
    {
      if (!this._LecteurUneFois)
        this.browseVd.GeneListe();
      while (!this._LecteurUneFois)
      {
        System.Threading.Thread.Sleep(10);
        Application.DoEvents();
      }
      if (this.browseVd.Items.Count == 1)
      {
        this.browseVd.Items[0].data[0].Check = CheckState.Checked;
      }
      else
      {
        for (int i = 0; i < this.browseVd.Items.Count; i++)
        {
          // Same lookup, on the integer code from custom data column 1 rather than on the
          // reference.
          if (mags.IndexOf(Convert.ToInt32(this.browseVd.GetCustomData(i, 1))) < 0)
          {
            this.browseVd.Items[i].data[0].Check = CheckState.Unchecked;
          }
          else
            this.browseVd.Items[i].data[0].Check = CheckState.Checked;
        }
      }
    }

    /// <summary>
    /// Post-build handler. It releases every wait loop, locks lists of zero or one row into the
    /// all-checked state, and closes any stale warning. BrowseGenerated is raised with the browse,
    /// not this control, as sender.
    /// </summary>
    private void browseMag_ApresConstructionListe(object sender, EventBrowseArgs e)
    {
      this._LecteurUneFois = true;
      if (this.browseVd.Items.Count <= 1)
      {
        this.browseVd.CheckBoxAll(this.browseColumnHeader1);
        this.Enabled = false;
      }
      else
        this.Enabled = true;
      if (_VCtrlHotSpot != null)
      {
        _VCtrlHotSpot.Close();
        _VCtrlHotSpot = null;
      }
      if (_BrowseGenerated != null) _BrowseGenerated(this.browseVd, EventArgs.Empty);
    }

    /// <summary>
    /// The first build starts when the control loads, except in design mode.
    /// </summary>
    private void AvMultiMag_Load(object sender, EventArgs e)
    {
      if (!Params.DesignMode)
        this.browseVd.GeneListe();
    }

    /// <summary>
    /// Rebuilds on request. _LecteurUneFois is already true after a first build, so later getters
    /// do not wait for this rebuild.
    /// </summary>
    public void GeneListe()
    {
      this.browseVd.GeneListe();
    }

    VCtrlHotSpot _VCtrlHotSpot = null;
    /// <summary>
    /// Any user or code change to a checkbox dismisses the missing-selection warning.
    /// </summary>
    private void browseVd_EvCheckBoxChange(object sender, EventArgsCheckBox e)
    {
      if (_VCtrlHotSpot != null)
      {
        _VCtrlHotSpot.Close();
        _VCtrlHotSpot = null;
      }

      if (_PasAutoClic == 0)
        if (_EvChangeSelection != null) _EvChangeSelection(this, EventArgs.Empty);
    }

    /// <summary>
    /// Permet de savoir si le controle à bien été rempli
    /// </summary>
    /// <returns>si true (un vendeur au minimum n'a pas été saisi) si false (tout est ok)</returns>
    public bool ControlSaisie()
    {
      // The return value is inverted: true means no seller is selected. An earlier warning is
      // closed first, so at most one is shown.
      if (_VCtrlHotSpot != null)
      {
        _VCtrlHotSpot.Close();
        _VCtrlHotSpot = null;
      }
      if (this.GetListVendeurs().Count == 0)
      {
        // Keeps the hotspot so the next check change, rebuild or validation can close it.
        _VCtrlHotSpot = new VCtrlHotSpot(this, 150994985);
        return true;
      }
      else
        return false;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Only browseColumnHeader1 is added to the list. Its checkbox is the one read through data[0],
    /// and SqlChampDeReference supplies the reference each getter returns.
    /// </summary>
    private void InitializeComponent()
    {
      this.browseVd = new Browse.Browse();
      this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
      this.browseColumnHeaderSte1 = new Browse.BrowseColumnHeader();
      this.SuspendLayout();
      // 
      // browseVd
      // 
      this.browseVd.ActiveLecture = false;
      this.browseVd.AllowDrop = true;
      this.browseVd.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
      this.browseVd.BackColor_ligne1 = Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
      this.browseVd.BackColor_ligne2 = SystemColors.Window;
      this.browseVd.BCreer = null;
      this.browseVd.BLien = null;
      this.browseVd.BModifier = null;
      this.browseVd.BSelect = null;
      this.browseVd.BSupprimer = null;
      this.browseVd.ColorDisable = SystemColors.GrayText;
      this.browseVd.ColorFondTotal = SystemColors.Window;
      this.browseVd.ColorGrille = Color.LightGray;
      this.browseVd.ColorPreSelectFond = Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
      this.browseVd.ColorSelectContour = SystemColors.Highlight;
      this.browseVd.ColorSelectFond = Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(203)))), ((int)(((byte)(231)))));
      this.browseVd.ColorTotal = SystemColors.WindowText;
      this.browseVd.Columns.AddRange(new BColumnHeader[] {
            this.browseColumnHeader1});
      this.browseVd.FenetrePop = false;
      this.browseVd.ForeColor_ligne1 = SystemColors.WindowText;
      this.browseVd.ForeColor_ligne2 = SystemColors.WindowText;
      this.browseVd.LinkedTabForms = null;
      this.browseVd.Location = new Point(0, 0);
      this.browseVd.MonoLecture = true;
      this.browseVd.Name = "browseVd";
      this.browseVd.SelectNiveauTree = 0;
      this.browseVd.Size = new Size(392, 144);
      this.browseVd.SqlAddTable = "vendeur AS v";
      this.browseVd.SqlAddWhereAvancer = "";
      this.browseVd.SqlChampDeReference = "v.no_vendeur";
      this.browseVd.SqlHavingFiltre = "";
      this.browseVd.SQLLien = "";
      this.browseVd.SupportLocalization = false;
      this.browseVd.TabIndex = 0;
      this.browseVd.TailleHeader = 20;
      this.browseVd.Tailleligne = 18;
      this.browseVd.TailleSupHeader = 20;
      this.browseVd.Text = "browse1";
      this.browseVd.TreeColumn = null;
      this.browseVd.TypeFormSaisie = "";
      this.browseVd.EvCheckBoxChange += new EventHandler<EventArgsCheckBox>(this.browseVd_EvCheckBoxChange);
      this.browseVd.ApresConstructionListe += new EventBrowse(this.browseMag_ApresConstructionListe);
      // 
      // browseColumnHeader1
      // 
      this.browseColumnHeader1.ChampSQL = "v.nom";
      this.browseColumnHeader1.CheckBox = true;
      this.browseColumnHeader1.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.browseColumnHeader1.ColForeColor = Color.Black;
      this.browseColumnHeader1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.browseColumnHeader1.ForeColor = SystemColors.ControlText;
      this.browseColumnHeader1.IconPackImg = null;
      this.browseColumnHeader1.ImageIndex = 0;
      this.browseColumnHeader1.ListView = this.browseVd;
      this.browseColumnHeader1.MargeColumn = new Rectangle(0, 0, 0, 0);
      this.browseColumnHeader1.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.browseColumnHeader1.Text = "Vendeur";
      this.browseColumnHeader1.Width = 180;
      // 
      // browseColumnHeaderSte1
      // 
      this.browseColumnHeaderSte1.ChampSQL = "nom";
      this.browseColumnHeaderSte1.CheckBox = true;
      this.browseColumnHeaderSte1.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.browseColumnHeaderSte1.ColForeColor = Color.Black;
      this.browseColumnHeaderSte1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.browseColumnHeaderSte1.ForeColor = SystemColors.ControlText;
      this.browseColumnHeaderSte1.IconPackImg = null;
      this.browseColumnHeaderSte1.MargeColumn = new Rectangle(0, 0, 0, 0);
      this.browseColumnHeaderSte1.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.browseColumnHeaderSte1.Width = 120;
      // 
      // AvMultiVendeurs
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.browseVd);
      this.Name = "AvMultiVendeurs";
      this.Size = new Size(392, 144);
      this.Load += new EventHandler(this.AvMultiMag_Load);
      this.ResumeLayout(false);
    }
  }
}
