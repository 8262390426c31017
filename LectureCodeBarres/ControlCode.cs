/*
 * Provides a text box that searches for an article, client, voucher or any code when the user
 * presses Tab, or Enter, which is turned into Tab. A QueVeuxTu built for each search runs the
 * lookup and calls back with the results. Several results open a picker, and one result raises
 * EvRechercheTerminee and moves focus on. No result shows an error hotspot and sets _Erreur, which
 * the Validating handler reads once to keep focus in the box.
 */
using System;
using System.Windows.Forms;
using DesignProgress;
using TemplateObjet;
using logger;
using MelnoBex;
using System.ComponentModel;
using ObnoTor;
using LienSGBDM.UIs;
using DalvaFen;
using static LectureCodeBarres.QueVeuxTu;
using LoadResources;
using API = TemplateObjet.API;

namespace LectureCodeBarres
{
    /// <summary>
    /// Control de lecture d'un code barres
    /// Interface graphique pour réaliser une recherche
    /// Contient une zone de saissisie ou lecteur de code barres permet de lire un code ou de saisir le code manuellement 
    /// </summary>
    public class ControlCode : SchemaTextBox
    {
        /// <summary>
        /// information trouvé au code barres
        /// </summary>
        [Category("Rensaren Event")]
        [Browsable(true)]
        [Description("Se produit à la fin de la recherche")]
        public event EventHandler<EventArgsSelect> EvRechercheTerminee = null;

        /// <summary>
        /// Created in InitializeComponent; the TypeRecherche setter uses it, so it must exist
        /// before that property is set.
        /// </summary>
        MelnoBex.VTooltip vTooltip1;

        public ControlCode()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Conserve le code barres à l'affichage
        /// </summary>
        [Browsable(true)]
        [Description("Conserve le code barres à l'affichage dans le contrôle après validation")]
        [Category("Comportement")]
        public bool KeepDisplay
        {
            get { return this._KeepDisplay; }
            set { this._KeepDisplay = value; }
        }

        /// <summary>
        /// Set when a search finds nothing. It is cleared at the start of each search and at the
        /// end of every Validating call, so it blocks leaving the box only once.
        /// </summary>
        private bool _Erreur = false;

        /// <summary>
        /// Completion callback for QueVeuxTu. When Error is not null nothing is done and
        /// ExceptionHandled is left unchanged.
        /// </summary>
        private void _Traitment_TraitmentComplete_Add(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                // The callback assumes ContextReturnData is the QueVeuxTu that started the search.
                QueVeuxTu q = (QueVeuxTu)Source.ContextReturnData;

                if (q.Informations.Count > 1)
                {
                    Ambiguite a = new Ambiguite(q.Informations);
                    a.EventSelect +=new EventHandler<EventArgsSelect>(ambiguite_EventSelect);
                    // The progress window is closed before the picker is shown, so the two windows
                    // are not open at once.
                    Source.CloseProgressWindow();
                    q._Control.Focus();
                    a.ShowOwned(this.FindForm());
                }
                else if (q.Informations.Count == 1)
                {
                    // After the event is raised, ProcessTabKey on the host form, which must be a
                    // VForm for the cast to work, moves focus on. The Validating that follows
                    // clears the text unless KeepDisplay is set.
                    if (EvRechercheTerminee != null)
                        EvRechercheTerminee(this, new EventArgsSelect(q.Informations[0]));
                    ((VForm)this.FindForm()).ProcessTabKey();
                }
                else
                {
                    // Keeps only the text after the last '*', so "X*12345" becomes "12345". Split
                    // always returns at least one element, so text without '*' is kept whole.
                    string[] s = q.CEstMoiQueTuRecherche.Split('*');
                    this.Text = s[s.Length - 1];
                    // The key check runs only when VerifeCle is on and the text is numeric;
                    // otherwise the plain error 150994959 is shown.
                    if (ParamCodeBarres.OptionCodeBarres.VerifeCle && TemplateObjet.API.FormatString.IsNumeric(this.Text))
                    {
                        // On a bad key, the error is given the key computed from all but the last
                        // character. For text 1234, it is computed from 123.
                        if (!TemplateObjet.API.Ean13.VerificationKey(this.Text))
                            new ObnoTor.VCtrlHotSpot(this, new UEG_Error(150994960, API.Ean13.CalCulKey(this.Text.Substring(0, this.Text.Length - 1)).ToString()));
                        else
                            new ObnoTor.VCtrlHotSpot(this, 150994959);
                    }
                    else
                        new ObnoTor.VCtrlHotSpot(this, 150994959);
                    // Makes the next Validating cancel, so the user stays on the field to correct
                    // the code.
                    this._Erreur = true;
                    q._Control.Focus();
                }
            }
        }

        private void ambiguite_EventSelect(object sender, EventArgsSelect e)
        {
            if (EvRechercheTerminee != null)
                EvRechercheTerminee(this, new EventArgsSelect(e.Parametre));
            ((VForm)this.FindForm()).ProcessTabKey();
        }


        /// <summary>
        /// With the default Toute, the code is sent without a type prefix.
        /// </summary>
        private TypeRecherche _TypeRecherche = TypeRecherche.Toute;
        /// <summary>
        /// Information a rechercher 
        /// </summary>
        [Category("Type de recherche")]
        [Browsable(true)]
        [Description("Type de recherche")]
        [DefaultValue(TypeRecherche.Toute)]
        public TypeRecherche TypeRecherche
        {
            get { return this._TypeRecherche; }
            // Besides storing the value, the setter sets the translated tooltip that matches the
            // search type.
            set
            {
                this._TypeRecherche = value;
                switch (this._TypeRecherche)
                {
                    case TypeRecherche.Article:
                        vTooltip1.SetToolTip(this, LoadPack.Translate("Taper dans ce champ le code barres ou le code modèle recherché"));
                        break;
                    case TypeRecherche.Client:
                        vTooltip1.SetToolTip(this, LoadPack.Translate("Taper dans ce champ le code barres ou le nom du client recherché"));
                        break;
                    case TypeRecherche.Bon:
                        vTooltip1.SetToolTip(this, LoadPack.Translate("Taper dans ce champ le code barres du bon recherché"));
                        break;
                    default:
                        vTooltip1.SetToolTip(this, LoadPack.Translate("Taper dans ce champ le code barres ou ce que vous rechercher recherché"));
                        break;
                }
            }
        }

        private bool _KeepDisplay = false;

        private void ControlCode_PressTabKey(object sender, MelnoBex.VTextBox.EventArgTab e)
        {
            // Cancels the normal tab move; focus moves only after a result is chosen.
            e.Cancel = true;
            this._Erreur = false;
            RechercheParCode(this.Text.Trim());
        }

        /// <summary>
        /// Fonction de recherche
        /// </summary>
        public void RechercheParCode(string Code)
        {
            // Whitespace-only input is ignored and no search starts.
            string code = Code.Trim();
            if (code != "")
            {
                // The control, its form and the completion callback are given to QueVeuxTu, which
                // calls _Traitment_TraitmentComplete_Add when the search ends.
                QueVeuxTu qvx = new QueVeuxTu(this, this.FindForm(), _Traitment_TraitmentComplete_Add);


                // Restricted searches prepend the QueVeuxTu marker for the type and its separator
                // to the code.
                switch (this._TypeRecherche)
                {
                    case TypeRecherche.Article:
                        qvx.Rechercher(qvx.ArticleModele.ToString() + qvx.Separateur.ToString() + code);
                        break;
                    case TypeRecherche.Client:
                        qvx.Rechercher(qvx.Client.ToString() + qvx.Separateur.ToString() + code);
                        break;
                    case TypeRecherche.Bon:
                        qvx.Rechercher(qvx.Bon.ToString() + qvx.Separateur.ToString() + code);
                        break;
                    default:
                        qvx.Rechercher(code);
                        break;
                }

            }
        }

        private void ControlCode_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // After a failed search with text still present, leaving is refused; otherwise the
            // text is cleared unless KeepDisplay is set.
            if (this.Text != "" && this._Erreur)
            {
                e.Cancel = true;
            }
            else
            {
                if (!this._KeepDisplay)
                    this.Text = "";
            }
            // Reset on every call, so a second attempt to leave after a failed search succeeds.
            this._Erreur = false;
            
        }

        /// <summary>
        /// Evenement déclenché en cas de validation
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                // Enter is turned into Tab and consumed by returning true, so both keys go through
                // the same PressTabKey search path.
                SendKeys.Send("{TAB}");
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Wires Validating and PressTabKey, which drive the whole search cycle, and sets the field
        /// name and placeholder text.
        /// </summary>
        private void InitializeComponent()
        {
            this.vTooltip1 = new MelnoBex.VTooltip();
            this.SuspendLayout();
            // vTooltip1
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            // ControlCode
            this.Champs = "code";
            this.TextInterieur = "Rechercher par codes...";
            this.vTooltip1.SetToolTip(this, "");
            this.Validating += new System.ComponentModel.CancelEventHandler(this.ControlCode_Validating);
            this.PressTabKey += new System.EventHandler<MelnoBex.VTextBox.EventArgTab>(this.ControlCode_PressTabKey);
            this.ResumeLayout(false);
            
        }
    }

    /// <summary>
    /// Carries the chosen result, whether it came from a single match or from the picker.
    /// </summary>
    public class EventArgsSelect : EventArgs
    {
        public RetourRecherche Parametre = null;

        public EventArgsSelect(RetourRecherche Parametre)
        {
            this.Parametre = Parametre;

        }
    }

}
