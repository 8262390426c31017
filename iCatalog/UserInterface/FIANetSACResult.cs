using System;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using sydaZo.GestionCdes;
using sydaZo.GestionCdes.FIAnet;

namespace iCatalog.UserInterface
{
    /// <summary>
    /// Bandeau de la préparation d'une commande internet : l'évaluation FIA-NET (SAC) de la
    /// commande et ses informations ; le bouton ouvre l'analyse de la transaction sur le site
    /// FIA-NET (FIANetControlWindow), dont la fermeture demande de relire la commande
    /// (NeedRefreshCde), son évaluation ayant pu changer entre-temps
    /// </summary>
    public class FIANetSACResult : UserControl
    {
        public event EventHandler NeedRefreshCde;

        readonly VLabel _Evaluation = new VLabel();
        readonly VButton _Analyse = new VButton();
        CommandeClient _Cde = null;

        public FIANetSACResult()
        {
            _Analyse.Dock = DockStyle.Right;
            _Analyse.Width = 120;
            _Analyse.Text = LoadPack.Translate("Analyse FIA-NET");
            _Analyse.Click += delegate
            {
                if (_Cde == null) return;
                FIANetControlWindow Fenetre = new FIANetControlWindow();
                Fenetre.ShowCde(_Cde);
                Fenetre.FormClosed += delegate
                {
                    if (NeedRefreshCde != null) NeedRefreshCde(this, EventArgs.Empty);
                };
                Fenetre.Show(this);
            };
            _Evaluation.Dock = DockStyle.Fill;
            _Evaluation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            Controls.Add(_Evaluation);
            Controls.Add(_Analyse);
        }

        /// <summary>
        /// Affiche l'évaluation de la commande ; le bandeau reste caché pour une commande que
        /// FIA-NET n'a pas à évaluer
        /// </summary>
        public void ShowForCde(CommandeClient Cde)
        {
            _Cde = Cde;
            if (Cde.FIANetSACEval == FIAnet_SAC.CtrlState.Aucun)
            {
                Visible = false;
                return;
            }
            _Evaluation.Text = LoadPack.StringFormat("Evaluation FIA-NET : {0}", Cde.FIANetSACEval) +
                (Cde.FIANetSACInfo != "" ? " - " + Cde.FIANetSACInfo : "");
            Visible = true;
        }
    }
}
