/*
 * Recognises a 12-digit numeric search code that passes the EAN-13 key check and starts with a
 * configured prefix, and resolves it to one article row by criterion and size order. RunPlug reads
 * the search from the host's QueVeuxTu context, starts a background Traitment that runs the SQL
 * query, and the completion handler adds the result to QueVeuxTu.Informations before calling the
 * caller's own completion handler. RechercheCode holds the per-parameter settings and, later, the
 * match tag. TCartePaiement is a managing window whose browse list shows parameter records with
 * model and four level columns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PlugIns;
using System.Data.SqlClient;
using System.Data;
using LectureCodeBarres;
using DalvaFen;
using GestionBase;
using TemplateObjet;
using RepGestionSQL;
using RepGestionBase;
using ObnoTor;
using System.Windows.Forms;
using static PlugIns.Addons.PluginComportement;

using DesignProgress;

namespace GestionVteBis.Cartepaiement
{
    public class PluginCodeCarteInterne : IPluggable
    {
        /// <summary>
        /// Set on each RunPlug call and captured by both Traitment delegates, so the completion
        /// handler reports to the search that started it.
        /// </summary>
        QueVeuxTu _QueVeuxTu = null;

        /// <summary>
        /// The first context entry must be a QueVeuxTu; with no plugin parameters the method
        /// returns before raising EvPlugIn.
        /// </summary>
        public void RunPlug(PlugIns.PluginEntry Options, object Param)
        {
            PluginComportementEnvironment e = (PluginComportementEnvironment)Param;

            _QueVeuxTu = (QueVeuxTu)e.Context[0];
            if (  this._QueVeuxTu.ParamsPlug.Count == 0 ) return;

            // Stripping leading zeros lets a 13-character field with one leading zero reach the
            // 12-digit length check; a field with no leading zero must already be 12 digits.
            string code = _QueVeuxTu.ChampRecherche.TrimStart('0');

            QueVeuxTu.TAction action = _QueVeuxTu.Action;
            // The search is dropped unless it is a 12-digit numeric string with a valid key and
            // the action is Article or Indeterminer.
            if (code.Length != 12 || !TemplateObjet.API.FormatString.IsNumeric(code) || !TemplateObjet.API.Ean13.VerificationKey(code) || (action != QueVeuxTu.TAction.Article && action != QueVeuxTu.TAction.Indeterminer )) return; 

            foreach (QueVeuxTu.ParamPlugRecherche ParamPlug in _QueVeuxTu.ParamsPlug)
            {
                // Only parameters registered under this class name are read, and their Params must
                // be a RechercheCode.
                if (ParamPlug.TypeName == this.GetType().Name)
                {
                    RechercheCode rc = (RechercheCode)ParamPlug.Params;

                    // An empty RCode matches every code; RCode must be at most 12 characters or
                    // Substring throws.
                    if (code.Substring(0, rc.RCode.Length ) == rc.RCode)

                    { 


                        // The two digits after the prefix give the size order plus one: with RCode
                        // "12345" and code "123450712345", "07" becomes 7 and ordre becomes "8".
                        string ordre = (System.Convert.ToInt32(code.Substring(rc.RCode.Length, 2)) + 1).ToString();
                        
                        Traitment traitment = new Traitment();

                        // Stays null unless the query returns a row; shared by the query delegate
                        // and the completion delegate.
                        QueVeuxTu.RetourArticle ra = null;

                        traitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                        {
                            // The first two selected columns are the constants 0 and 16, read back
                            // as TypeInformation and Action; quotes in No_CritMod are doubled, and
                            // ordre holds only digits.
                            SQLDirectReader sqlReader = new SQLDirectReader(
                                LienSGBDM.SGBDM.ListeConnexions,
                                String.Format("SELECT '{0}','{3}', cc.no_critmod, cc.no_libtaille, c.code, m.code_modele, m.libelle,"
                                + " n1.libelle, n2.libelle, n3.libelle, n4.libelle,"
                                + "m.libelle , cm.libelle, lt.libelle, m.no_modele, c.type, (SELECT MIN(c1.code) FROM code As c1 LEFT JOIN critcode AS cc1 ON(c1.no_code = cc1.no_code) "
                                + " WHERE c1.type = 0 AND cc1.no_critmod = cc.no_critmod AND cc1.no_libtaille = cc.no_libtaille) "
                                + " FROM critcode AS cc LEFT JOIN code AS c ON(cc.no_code = c.no_code)  "
                                + "LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) "
                                + "LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = cm.no_niveau1) "
                                + "LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = cm.no_niveau2) "
                                + "LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = cm.no_niveau3) "
                                + "LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = cm.no_niveau4) "
                                + "LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) "
                                + "LEFT JOIN libtaille AS lt ON(lt.no_libtaille = cc.no_libtaille) "
                                + "WHERE cc.no_critmod = '{1}' AND ({2}) AND lt.ordre = '{4}'",
                                0, (rc.No_CritMod ?? "").Replace("'", "''"), ConditionCode.RetourWhereArticle("c"), 16, ordre));

                            sqlReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                            {
                                while (SqlDataResult.DataReader.Read())
                                {
                                    // Lets a cancelled Traitment stop the read between rows.
                                    Reader.CancelCheck();

                                    ra = new QueVeuxTu.RetourArticle();

                                    ra.TypeInformation = (QueVeuxTu.TypeInformation)SqlDataResult.DataReader.GetInt32(0);
                                    ra.Action = (QueVeuxTu.TAction)SqlDataResult.DataReader.GetInt32(1);
                                    ra.No_CritMod = SqlDataResult.DataReader.GetString(2);
                                    ra.No_LibTaille = SqlDataResult.DataReader.GetString(3);
                                    ra.Code = SqlDataResult.DataReader.GetString(4);
                                    ra.Code_Modele = SqlDataResult.DataReader.GetString(5);
                                    ra.LibelleModele = SqlDataResult.DataReader.GetString(6);
                                    ra.Niveau1 = SqlDataResult.DataReader.GetString(7);
                                    ra.Niveau2 = SqlDataResult.DataReader.GetString(8);
                                    ra.Niveau3 = SqlDataResult.DataReader.GetString(9);
                                    ra.Niveau4 = SqlDataResult.DataReader.GetString(10);
                                    // Column 11 repeats the model label and is skipped.
                                    ra.LibelleCrit = SqlDataResult.DataReader.GetString(12);
                                    ra.LibelleTaille = SqlDataResult.DataReader.GetString(13);
                                    ra.No_Modele = SqlDataResult.DataReader.GetString(14);
                                    ra.TypeCode = (TTypeDeCode)SqlDataResult.DataReader.GetInt32(15);
                                    // Column 16 is the smallest type-0 code sharing this row's
                                    // criterion and size.
                                    ra.CodeEan = SqlDataResult.DataReader.GetString(16);
                                    //Cas des colonnes identifiées par un n°
                                    if (ra.TypeCode == TTypeDeCode.Colonne || ra.TypeCode == TTypeDeCode.EAN13) ra.Code = ra.CodeEan;

                                    // The tag keeps the full scanned code rather than the prefix,
                                    // with the parameter's No_CP_Param.
                                    RechercheCode rcloc = new RechercheCode();
                                    rcloc.No_CritMod = ra.No_CritMod;
                                    rcloc.RCode = code;
                                    rcloc.No_CP_Param = rc.No_CP_Param;
                                    ra.Tag = rcloc;




                                    
                                    // Only the first returned row is used.
                                    break;
                                }
                            };
                            sqlReader.Execute(Source);
                            
                        };

                        // Runs whether the query succeeded or failed.
                        traitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                        {
                            if (Error == null)
                            {
                                
                                // With no matching row ra stays null and nothing is added, but
                                // the caller is still signalled.
                                if (ra != null)
                                {
                                    _QueVeuxTu.Informations.Add(ra);
                                }
                            }

                            if (_QueVeuxTu.TraitmentCompleteEventHandler != null)
                            {
                                bool ExceptionHandl = false;
                                // The caller's completion handler is invoked as if its own
                                // search had finished, with any error passed on.
                                _QueVeuxTu.TraitmentCompleteEventHandler(_QueVeuxTu.Traitment, Error, ref ExceptionHandl);
                                // A caller that marks the error handled marks this Traitment's
                                // error handled too.
                                if (ExceptionHandl) ExceptionHandled = true;
                            }


                        };




                        // Starts the query with the host form and passes criterion, code and order
                        // as arguments.
                        traitment.BeginExecute(_QueVeuxTu.Form, rc.No_CritMod, code, ordre);
                        // Set only when a search was started for a matching parameter.
                        e.NoReturns = "Attendre";


                        // The first parameter whose prefix matches wins; later ones are not tried.
                        break;
                    }
                }




            }



            // Raised once RunPlug gets past validation, whether or not a parameter matched.
            if (this.EvPlugIn != null)
            {
                EvPlugIn(this, EventArgs.Empty);
            }



        }
        public event EventHandler EvPlugIn;
    }

    /// <summary>
    /// Plugin parameter: RCode is the code prefix to match, No_CritMod the criterion searched,
    /// No_CP_Param the parameter record; as a result tag, RCode holds the full code.
    /// </summary>
    public class RechercheCode
    {
        public string RCode = "";

        public string No_CritMod="";
        public string No_CP_Param = "";

        
    }



    /// <summary>
    /// Browse window over parameter records keyed by p.no_cp_param, opening ModifTCartePaiement for
    /// create and modify.
    /// </summary>
    public class TCartePaiement : Templates.ManagingWindow
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Columns: name, model, then levels one to four.
        /// </summary>
        private Browse.BrowseColumnHeader browseColumnHeader1;
        private Browse.BrowseColumnHeader browseColumnHeader2;
        private Browse.BrowseColumnHeader browseColumnHeader3;
        private Browse.BrowseColumnHeader browseColumnHeader4;
        private Browse.BrowseColumnHeader browseColumnHeader5;
        private Browse.BrowseColumnHeader browseColumnHeader6;

        public TCartePaiement()
        {
            // Cet appel est requis par le Concepteur de composants Windows.
            InitializeComponent();

            // Runs after InitializeComponent, which creates the headers, binding each to its
            // format type and table alias.
            Browse.AutoFormat.ForceFormat(this.browseColumnHeader2, Browse.FormatHeaderType.Modele, new string[] { "m" });
            Browse.AutoFormat.ForceFormat(this.browseColumnHeader3, Browse.FormatHeaderType.Niveau1, new string[] { "n1" });
            Browse.AutoFormat.ForceFormat(this.browseColumnHeader4, Browse.FormatHeaderType.Niveau2, new string[] { "n2" });
            Browse.AutoFormat.ForceFormat(this.browseColumnHeader5, Browse.FormatHeaderType.Niveau3, new string[] { "n3" });
            Browse.AutoFormat.ForceFormat(this.browseColumnHeader6, Browse.FormatHeaderType.Niveau4, new string[] { "n4" });

        }

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Container components are released only on explicit disposal, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants
        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TCartePaiement));
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader4 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader5 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader6 = new Browse.BrowseColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
            this.vTabControl.SuspendLayout();
            this.vTabPageMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vLabelTxt
            // 
            this.vLabelTxt.Text = "Type de carte de paiement interne";
            this.vToolTip.SetToolTip(this.vLabelTxt, "");
            // 
            // vButtonClose
            // 
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            // 
            // vButtonSelect
            // 
            this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l\'élément");
            // 
            // vButtonCreate
            // 
            this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
            // 
            // vButtonModify
            // 
            this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l\'enregistrement actuellement sélectionné");
            // 
            // vButtonDelete
            // 
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l\'enregistrement actuellement sélectionné");
            // 
            // vPictureBox
            // 
            this.vPictureBox.ImageFromIconPack = "paramModReg";
            this.vToolTip.SetToolTip(this.vPictureBox, "");
            // 
            // vTabControl
            // 
            this.vToolTip.SetToolTip(this.vTabControl, "");
            // 
            // vTabPageMain
            // 
            this.vToolTip.SetToolTip(this.vTabPageMain, "");
            // 
            // browse
            // 
            this.browse.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeader1,
            this.browseColumnHeader2,
            this.browseColumnHeader3,
            this.browseColumnHeader4,
            this.browseColumnHeader5,
            this.browseColumnHeader6});
            this.browse.SqlAddTable = resources.GetString("browse.SqlAddTable");
            this.browse.SqlChampDeReference = "p.no_cp_param";
            this.browse.TailleHeader = 20;
            this.browse.Tailleligne = 18;
            this.browse.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browse, "");
            this.browse.TypeFormSaisie = "GestionVteBis.Cartepaiement.ModifTCartePaiement, GestionVteBis";
            // 
            // browseColumnHeader1
            //             
            this.browseColumnHeader1.ChampSQL = "p.libelle";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ListView = this.browse;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.Text = "Noms";
            this.browseColumnHeader1.Width = 120;
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.ChampSQL = "m.modele";
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ListView = this.browse;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.Width = 90;
            // 
            // browseColumnHeader3
            // 
            this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.ListView = this.browse;
            this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.Width = 60;
            // 
            // browseColumnHeader4
            // 
            this.browseColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader4.IconPackImg = null;
            this.browseColumnHeader4.ListView = this.browse;
            this.browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.Width = 60;
            // 
            // browseColumnHeader5
            // 
            this.browseColumnHeader5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader5.IconPackImg = null;
            this.browseColumnHeader5.ListView = this.browse;
            this.browseColumnHeader5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.Width = 60;
            // 
            // browseColumnHeader6
            // 
            this.browseColumnHeader6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader6.IconPackImg = null;
            this.browseColumnHeader6.ListView = this.browse;
            this.browseColumnHeader6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.Width = 60;
            // 
            // TCartePaiement
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(448, 286);
            this.Intro = "Type de carte de paiement interne";
            this.Name = "TCartePaiement";
            this.Picture = "paramModReg";
            this.Rights = ((IOLicence.CSTRights)(282));
            this.Text = "Carte de paiement";
            this.vToolTip.SetToolTip(this, "");
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
            this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }













}
