/*
 * Lets the user pick one size grid from a size group and step through that group's grids.
 * LoadGrilleTailles reads each grid of a group with its ordered size labels. When the load
 * succeeds, it replaces the cached dictionary and key list and shows the first grid. The previous
 * and next buttons, the Home, End, PageUp and PageDown keys, and a value validated in the embedded
 * search box all move the current position. _Display pushes the chosen grid into the search box
 * and raises DataChanged, after which callers read Choix or ask GetLibelleTailleEnCours for a
 * label by its order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Text;

using MelnoBex;
using Listes;
using RepGestionSQL;
using ObnoTor;
using AvTextBox;
using DesignProgress;
using TemplateObjet;
using norteRo;

using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    internal class AvGT : VUserControl
    {
        private VButton vSuivant;
        private VButton vPrecedent;
        private AvRechFile avRechFile1;
        private IContainer components = null;

        /// <summary>
        /// Position of the shown grid in _NoGrilleTailles, kept in step by _Display.
        /// </summary>
        int _Index = 0;
        /// <summary>
        /// Number of the grid on show, or "" while none is shown; _Display compares against it to
        /// decide whether anything changed.
        /// </summary>
        string _NoGrilleTaille = "";
        string _No_Groupe_Taille = "";
        /// <summary>
        /// Grids of the loaded group keyed by grid number; _NoGrilleTailles holds the same keys as
        /// a list so they can be stepped through by index.
        /// </summary>
        Dictionary<string, GrilleTaille> _DicGrilleTailles = new Dictionary<string,GrilleTaille>();
        List<string> _NoGrilleTailles = new List<string>();

        /// <summary>
        /// Raised when the shown grid changes, when a grid is cleared because a newly loaded group
        /// has none, and from the search box handlers.
        /// </summary>
        [Category("Rensaren Event")]
        [Description("Evénement produit lors du changement de la sélection")]
        [Browsable(true)]
        public event EventHandler DataChanged;

        public string Choix
        {
            get { return _NoGrilleTaille; }
        }

        public AvGT()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Steps back with wrap-around: from 0 it jumps to the last grid, so with 3 grids index 0
        /// goes to 2. With an empty list the index becomes -1, which _Display ignores.
        /// </summary>
        private void vBPrecedent_Click(object sender, EventArgs e)
        {
            if (_Index == 0) _Index = _NoGrilleTailles.Count - 1;
            else _Index--;

            _Display(_Index);
        }

        /// <summary>
        /// Steps forward with wrap-around, so with 3 grids index 2 goes back to 0. On an empty list
        /// the resulting index is out of range and _Display does nothing.
        /// </summary>
        private void vSuivant_Click(object sender, EventArgs e)
        {
            if (_Index == _NoGrilleTailles.Count - 1) _Index = 0;
            else _Index++;

            _Display(_Index);
        }

        /// <summary>
        /// Out-of-range indices are ignored, which covers the empty list. The search box is updated
        /// and DataChanged raised only when the grid number actually differs, so showing the same
        /// grid again stays silent.
        /// </summary>
        private void _Display(int index)
        {
            if (index < 0 || index > _NoGrilleTailles.Count - 1) return;
            _Index = index;

            if (_NoGrilleTaille != _NoGrilleTailles[index])
            {
                _NoGrilleTaille = _NoGrilleTailles[index];
                avRechFile1.FixeValeur(_NoGrilleTaille, _DicGrilleTailles[_NoGrilleTaille].Libelle);

                if ( DataChanged != null ) DataChanged.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Forwards a selection made in the search box as DataChanged so listeners can re-read
        /// Choix.
        /// </summary>
        private void avRechFile1_ApresSelectionParBouton(object source, BrowseEventDataArgs e)
        {
            if (DataChanged != null) DataChanged.Invoke(this, EventArgs.Empty);
        }

        private void avRechFile1_DataValidated(object sender, EventArgs e)
        {
            if (DataChanged != null) DataChanged.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Home and End jump to the first and last grid, while PageUp goes through the next button
        /// and PageDown through the previous one, so both wrap like a click. Handled keys return
        /// true so they are not processed further, and End on an empty list passes -1, which
        /// _Display ignores.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Home:
                    _Display(0);
                    return true;
                case Keys.End:
                    _Display(_NoGrilleTailles.Count-1);
                    return true;
                case Keys.PageUp:
                    vSuivant.PerformClick();
                    return true;
                case Keys.PageDown:
                    vPrecedent.PerformClick();
                    return true;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        /// <summary>
        /// Wired to the search box: a validated non-empty choice is looked up in the loaded list
        /// and shown, and a number outside the current group leaves the position unchanged.
        /// </summary>
        private void avRechFile1_DataValidated_1(object sender, EventArgs e)
        {
            if ( avRechFile1.Choix != "" )
            {
                int i = _NoGrilleTailles.LastIndexOf(avRechFile1.Choix);
                if (i >= 0)
                {
                    _Index = i;
                    _Display(i);
                }
            }
        }

        /// <summary>
        /// Disables the control, queries the grids of the given group, and swaps in the results
        /// only once loading completes without error, so a failed load leaves the previous group's
        /// data in place.
        /// </summary>
        public void LoadGrilleTailles(string No_Groupe_Taille)
        {
            Enabled = false;

            // Single quotes are doubled so the value fits inside the quoted SQL literal, for
            // example A'B becomes A''B; a null group formats as an empty string, giving ''.
            string No_Groupe_Sql = No_Groupe_Taille == null ? null : No_Groupe_Taille.Replace("'", "''");

            StringBuilder getGrilles = new StringBuilder();

            getGrilles.Append("SELECT gt.no_grille_taille, gt.libelle, lt.no_libtaille, lt.libelle, lt.ordre ");
            getGrilles.Append("FROM grille_taille AS gt LEFT JOIN libtaille AS lt ON (gt.no_grille_taille = lt.no_grille_taille) ");
            // The ordre filter drops grids that have no label rows. Sorting by grid number before
            // ordre keeps each grid's rows together, which the reader below relies on.
            getGrilles.AppendFormat("WHERE gt.no_groupe_taille = '{0}' AND lt.ordre IS NOT NULL ORDER BY gt.libelle, gt.no_grille_taille, lt.ordre",No_Groupe_Sql);

            Dictionary<string, GrilleTaille> liste_grilles = new Dictionary<string, GrilleTaille>();
            Traitment GetDatas = new Traitment();
            GetDatas.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                SQLDirectReader rd = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, getGrilles.ToString());

                rd.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    String nogrille = "";

                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();

                        // A new grid number starts a new entry; later rows of the same grid reuse
                        // nogrille, which holds only because those rows arrive one after another.
                        if (!liste_grilles.ContainsKey(SqlDataResult.DataReader.GetString(0)))
                        {
                            nogrille = SqlDataResult.DataReader.GetString(0);
                            liste_grilles.Add(nogrille, new GrilleTaille(SqlDataResult.DataReader.GetString(1)));
                        }

                        GrilleTaille.LibTaille libtaille = new GrilleTaille.LibTaille(SqlDataResult.DataReader.GetString(3), SqlDataResult.DataReader.GetInt32(4));
                        // Labels are keyed by their ordre, so each ordre may appear only once per
                        // grid, since Dictionary.Add throws on a repeated key.
                        liste_grilles[nogrille].LibTailles.Add(libtaille.Ordre, libtaille);
                    }
                };
                rd.Execute(Source);
            };

            GetDatas.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error == null)
                {
                    _DicGrilleTailles = liste_grilles;
                    _No_Groupe_Taille = No_Groupe_Taille;

                    _NoGrilleTailles = new List<string>();
                    _NoGrilleTailles.AddRange(liste_grilles.Keys);

                    // The search box gets conditions on the same quoted group number so that its
                    // choices stay inside the loaded group.
                    avRechFile1.SQLAddCondition = String.Format("AND grille_taille.no_groupe_taille = '{0}'", No_Groupe_Sql);
                    avRechFile1.SqlAddWhere     = String.Format("grille_taille.no_groupe_taille = '{0}'", No_Groupe_Sql);
                    avRechFile1.Filtre          = No_Groupe_Taille;

                    _Index = 0;
                    // A group without grids shows none: its grid number is cleared, not the last group's kept.
                    if (_NoGrilleTailles.Count == 0 && _NoGrilleTaille != "")
                    {
                        _NoGrilleTaille = "";
                        avRechFile1.ResetObject();
                        if (DataChanged != null) DataChanged.Invoke(this, EventArgs.Empty);
                    }
                    // Shows the first grid; DataChanged fires only if its number differs from the
                    // grid shown before the load.
                    _Display(_Index);
                    Enabled = true;
                }
            };

            GetDatas.BeginExecute(this.FindForm());
        }

        /// <summary>
        /// Returns the label at position Ordre of the shown grid, so 2 gives the label whose ordre
        /// is 2; returns "" when no grid is shown or that ordre is absent.
        /// </summary>
        public string GetLibelleTailleEnCours(int Ordre)
        {
            if (_DicGrilleTailles.ContainsKey(_NoGrilleTaille))
            {
                if (_DicGrilleTailles[_NoGrilleTaille].LibTailles.ContainsKey(Ordre)) {
                    return _DicGrilleTailles[_NoGrilleTaille].LibTailles[Ordre].Libelle;
                }
            }

            return "";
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
        /// Designer layout with two 21-pixel buttons on the right and the search box filling the
        /// rest; besides the two clicks, only the search box's DataValidated is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.vSuivant = new VButton();
            this.vPrecedent = new VButton();
            this.avRechFile1 = new AvRechFile();
            this.SuspendLayout();
            // 
            // vSuivant
            // 
            this.vSuivant.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.vSuivant.IconSize = 32;
            this.vSuivant.ImageFromIconPack = "sqlpc_fast";
            this.vSuivant.Location = new Point(143, 0);
            this.vSuivant.MultiLineLabel = true;
            this.vSuivant.Name = "vSuivant";
            this.vSuivant.Size = new Size(21, 21);
            this.vSuivant.TabIndex = 4;
            this.vSuivant.TabStop = false;
            this.vSuivant.Click += new EventHandler(this.vSuivant_Click);
            // 
            // vPrecedent
            // 
            this.vPrecedent.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.vPrecedent.IconSize = 32;
            this.vPrecedent.ImageFromIconPack = "sqlpc_slow";
            this.vPrecedent.Location = new Point(122, 0);
            this.vPrecedent.MultiLineLabel = true;
            this.vPrecedent.Name = "vPrecedent";
            this.vPrecedent.Size = new Size(21, 21);
            this.vPrecedent.TabIndex = 3;
            this.vPrecedent.TabStop = false;
            this.vPrecedent.Click += new EventHandler(this.vBPrecedent_Click);
            // 
            // avRechFile1
            // 
            this.avRechFile1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.avRechFile1.BackColor = SystemColors.Control;
            this.avRechFile1.FormSize = new Size(0, 0);
            this.avRechFile1.IgnoreRef = "";
            this.avRechFile1.Location = new Point(0, 0);
            this.avRechFile1.Name = "avRechFile1";
            this.avRechFile1.Size = new Size(116, 21);
            this.avRechFile1.TabIndex = 5;
            this.avRechFile1.TableToUse = AvRechFile.table.Grille_tailles;
            this.avRechFile1.Titre = "";
            this.avRechFile1.DataValidated += new EventHandler(this.avRechFile1_DataValidated_1);
            // 
            // AvGT
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.avRechFile1);
            this.Controls.Add(this.vSuivant);
            this.Controls.Add(this.vPrecedent);
            this.Name = "AvGT";
            this.Size = new Size(164, 21);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A grid's label plus its size labels keyed by Ordre, as filled by LoadGrilleTailles.
        /// </summary>
        public class GrilleTaille
        {
            public string Libelle = "";
            public Dictionary<int, LibTaille> LibTailles = new Dictionary<int, LibTaille>();

            public GrilleTaille(string Libelle)
            {
                this.Libelle = Libelle;
            }

            public class LibTaille
            {
                public string Libelle = "";
                public int Ordre = 0;

                public LibTaille(string Libelle, int Ordre)
                {
                    this.Libelle = Libelle;
                    this.Ordre = Ordre;
                }
            }
        }
    }
}
