/*
 * Drives a two-line customer display from a background loop. Each pass opens the display if needed
 * and then does one of two things: it plays the configured sequence of display commands, or, in
 * sale mode, it shows the next queued sale line. ModeVente and QueueVente are set from outside and
 * read by the loop. The loop compares the mode with its value on the previous pass to switch
 * between the normal sequence and the end message. BeginExecute, SystemCancel and EndExecute
 * forward to the Traitment worker that runs the loop, and each display reset in this file goes
 * through _InitAfficheur under the shared Monitor lock.
 */
using System;
using System.Collections.Generic;
using DesignProgress;
using TemplateObjet;
using TemplateObjet.API;
using GestionBase;
using System.Globalization;
using System.Windows.Forms;
using LienSGBDM;
using DalvaFen;
using LoadResources;

namespace ImpressionDirect.Afficheur
{
    public class GestionAfficheur
    {
        #region Static

        /// <summary>
        /// Static shared instance, so every caller using it drives the same worker, queue and mode
        /// flag.
        /// </summary>
        public static GestionAfficheur AfficheurEnCours = new GestionAfficheur();
        /// <summary>
        /// Public lock object: _InitAfficheur holds it while it switches the port to the display
        /// and back, so other code taking the same lock cannot interleave with that sequence.
        /// </summary>
        public static readonly object Monitor = new Object();

        #endregion

        Traitment _TAfficheur = new Traitment();

        /// <summary>
        /// The command set being played: the configured Commandes or MessageFin, or null once the
        /// last command of a set has finished, which makes the next pass choose a set again.
        /// </summary>
        Parametrage.Controls.Afficheur.Commandes _CommandeInterne = null;

        /// <summary>
        /// Sale lines waiting for the display; the loop takes at most one per pass, only while
        /// ModeVente is true, and keeps each on screen for two seconds.
        /// </summary>
        public Queue<DonneeVente> QueueVente = new Queue<DonneeVente>();

        /// <summary>
        /// Copied once per pass into the loop's local state; turning it from true to false makes
        /// the loop play MessageFin before it goes back to the normal command set.
        /// </summary>
        public bool ModeVente = false;

        public GestionAfficheur()
        {
            _TAfficheur.TraitmentProc += new Traitment.TraitmentEventHandler(_TAfficheur_TraitmentProc);
            _TAfficheur.QuietTime = -1;
        }

        void _TAfficheur_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            // Mode seen on the previous pass; compared with etat to detect when sale mode starts
            // or stops.
            bool etatPrecedent = false;
            bool etat = false;

            // cptCommande indexes the command within the current set; tpsCommande counts down, in
            // negative milliseconds, how long the current command has been shown.
            int cptCommande = 0;
            int tpsCommande = 0;

            AfficheurUneLigne ligne1 = new AfficheurUneLigne();
            AfficheurUneLigne ligne2 = new AfficheurUneLigne();
            AfficheurScroll ligneScroll = new AfficheurScroll();

            Parametrage.Controls.Afficheur.CommandeAffichage commandeAffichage = null;

            AfficheurEpson afficheur = null;

            // With no logged-in user the handler returns before opening anything, so the display
            // is left untouched.
            if (LienSGBDM.SGBDM.Replicateur.CurrentUser == null) return;

            try
            {
                while (true)
                {
                    // Cancellation is checked on both sides of the sleep, which paces every pass
                    // at AfficheurUneLigne.Delay.
                    Source.CancelCheck();

                    System.Threading.Thread.Sleep(AfficheurUneLigne.Delay);

                    Source.CancelCheck();

                    etat = ModeVente;

                    if (afficheur == null)
                    {
                        try
                        {
                            Port.IPort port = ParamIDirect.OptionIDirect.PortAfficheur == null ? null : ParamIDirect.OptionIDirect.PortAfficheur.CreatePort();
                            if (port != null)
                            {
                                afficheur = new AfficheurEpson(port, Source);

                                // The display is opened and reset only when IsPort reports the
                                // port usable; a display created on an unusable port stays
                                // assigned and is not rebuilt on later passes.
                                if (afficheur.IsPort())
                                {                                    
                                    afficheur.Open();

                                    _InitAfficheur(afficheur);                                    
                                }
                            }
                            else
                            {
                                // No configured port means no display: the loop waits one second
                                // and then breaks out, so the finally block runs with nothing to
                                // close.
                                System.Threading.Thread.Sleep(1000);
                                break;
                            }
                        }
                        catch { }
                        // Nothing can be shown without a display; the open is tried again next pass.
                        if (afficheur == null) continue;
                    }

                    // By precedence this reads (neither Commandes nor MessageFin) or mode changed.
                    // A reset happens when the current set was cleared or replaced in the options,
                    // or when sale mode starts or stops.
                    if (_CommandeInterne != ParamIDirect.OptionIDirect.Commandes &&                        
                        _CommandeInterne != ParamIDirect.OptionIDirect.MessageFin || etatPrecedent != etat)
                    {
                        // Either the same mode (a set just ended or the options changed) or
                        // entering sale mode selects Commandes; only leaving sale mode, true then
                        // false, selects MessageFin.
                        if (etatPrecedent == etat || etatPrecedent == false)
                        {                            
                            _CommandeInterne = ParamIDirect.OptionIDirect.Commandes;
                        }
                        else
                        {                            
                            _CommandeInterne = ParamIDirect.OptionIDirect.MessageFin;
                        }
                        // The display is reset and all playback state rewinds, so the newly chosen
                        // set starts from its first command.
                        if (afficheur != null)
                            _InitAfficheur(afficheur);

                        cptCommande = 0;

                        ligne1.ReInit();
                        ligne2.ReInit();

                        commandeAffichage = null;

                        tpsCommande = 0;

                        ligneScroll.ReInit();
                    }

                    if (etat == false)
                    {
                        // A missing or empty set draws nothing while the loop is outside sale
                        // mode.
                        if(_CommandeInterne != null && _CommandeInterne.CommandeAffichages.Count>0)
                        {
                            if (commandeAffichage == null)
                            {                                
                                // A command is loaded only after a reset or after the previous
                                // command finished; cptCommande goes back to 0 at each reset.
                                commandeAffichage = _CommandeInterne.CommandeAffichages[cptCommande];
                                
                                if (commandeAffichage.TypeGestionLigne == Parametrage.Controls.Afficheur.TypeGestionLigne.UneAUne)
                                {
                                    string[] ligtab = commandeAffichage.Text.Split(new String[] { "\n" },StringSplitOptions.None);
                                    ligne1.Init(commandeAffichage.TypeAffichage1, ligtab[0], commandeAffichage.Defilement1, commandeAffichage.Clignotement1, commandeAffichage.CliOff1, commandeAffichage.CliOn1);
                                    string seclig = "";
                                    if (ligtab.Length > 1)
                                        seclig = ligtab[1];
                                    ligne2.Init(commandeAffichage.TypeAffichage2, seclig, commandeAffichage.Defilement2, commandeAffichage.Clignotement2, commandeAffichage.CliOff2, commandeAffichage.CliOn2);
                                }
                                else
                                {
                                    // The other line modes hand every line of the text to the
                                    // scroller.
                                    ligneScroll.Init(commandeAffichage.Text.Split(new String[] { "\n" }, StringSplitOptions.None), commandeAffichage.DefilementGestion, commandeAffichage.TypeGestionLigne);
                                }
                            }

                            if (commandeAffichage.TypeGestionLigne == Parametrage.Controls.Afficheur.TypeGestionLigne.UneAUne)
                            {
                                ligne1.Run1(afficheur);
                                ligne2.Run2(afficheur);
                            }
                            else
                            {
                                ligneScroll.Run(afficheur);
                            }

                            // Only timed commands advance; an untimed command is rendered again on
                            // every pass until the next reset.
                            if (commandeAffichage.Temps)
                            {
                                tpsCommande -= AfficheurUneLigne.Delay;
                                // The test looks one pass ahead. With a pass delay of 100 and a
                                // command delay of 300, tpsCommande goes -100, -200, -300, and
                                // -400 < -300 first holds on the third pass, so the command is
                                // shown for three passes.
                                if ((tpsCommande - AfficheurUneLigne.Delay) < -commandeAffichage.Delay)
                                {
                                    commandeAffichage = null;
                                    cptCommande++;
                                    tpsCommande = 0;

                                    // Past the last command the set is cleared, so the check at
                                    // the top of the next pass picks a set again and starts it
                                    // from index 0.
                                    if (cptCommande >= _CommandeInterne.CommandeAffichages.Count)
                                        _CommandeInterne = null;
                                }
                            }
                        }
                    }
                    else
                    {
                            if (QueueVente.Count != 0)
                            {
                                DonneeVente donnee = QueueVente.Dequeue();

                                // A clone is modified, not the culture's own format. The symbol
                                // comes from the sale, thousands grouping is dropped and decimals
                                // follow the user setting, so with two decimals 1234.5 prints as
                                // 1234.50 with the symbol placed by the culture's currency
                                // pattern.
                                NumberFormatInfo monnaieDisplay = (NumberFormatInfo)LoadResources.LoadPack.CurrentCulture.NumberFormat.Clone();
                                monnaieDisplay.CurrencySymbol = donnee.Symbole.Trim();
                                monnaieDisplay.CurrencyGroupSeparator = "";
                                monnaieDisplay.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;

                                if (donnee.Total)
                                {
                                    string total = string.Format(monnaieDisplay, "{0:c}", donnee.PrixTotal);
                                    string reste = string.Format(monnaieDisplay, "{0:c}", donnee.RestTotal);
                                    // The label is padded and cut to the width left over by the
                                    // amount, so the amount ends flush right: on a 20-column line,
                                    // a 7-character total leaves 13 columns for the label.
                                    string ligne1Vente = FormatString.PadRight(LoadResources.LoadPack.Translate("Total : "), AfficheurEpson.TailleX - total.Length).Substring(0, AfficheurEpson.TailleX - total.Length) + total;
                                    string ligne2Vente = FormatString.PadRight(LoadResources.LoadPack.Translate("Reste du : "), AfficheurEpson.TailleX - reste.Length).Substring(0, AfficheurEpson.TailleX - reste.Length) + reste;

                                    afficheur.TextLigne1(ligne1Vente);
                                    afficheur.TextLigne2(ligne2Vente);
                                }
                                else
                                {
                                    afficheur.TextLigne1(FormatString.PadRight(donnee.Text, AfficheurEpson.TailleX).Substring(0, AfficheurEpson.TailleX));
                                    // The second line reads quantity x unit price = line total,
                                    // aligned right. With quantity 2, price 1.5 and total 3 it
                                    // shows 2x1.5 = 3.00 plus the symbol; only the total uses the
                                    // currency format.
                                    afficheur.TextLigne2(FormatString.PadLeft(string.Format(monnaieDisplay, "{1}x{0} = {2:c}", donnee.Prix, donnee.Qte, donnee.PrixTotal), AfficheurEpson.TailleX).Substring(0, AfficheurEpson.TailleX));
                                }

                                // Each sale line stays on screen for at least two seconds before
                                // the next one is dequeued.
                                System.Threading.Thread.Sleep(2000);
                            }
                    }

                    etatPrecedent = etat;
                }
            }
            finally
            {
                // On any exit from the loop, an open display is reset and then closed, and the
                // close runs even if the reset throws.
                if (afficheur != null && afficheur.IsOpen())
                {
                    try
                    {
                        _InitAfficheur(afficheur);
                    }
                    finally
                    {
                        afficheur.Close();
                    }
                }
            }
        }

        public void BeginExecute(Form Form)
        {
            _TAfficheur.BeginExecute(Form);
        }

        public void SystemCancel()
        {
            _TAfficheur.SystemCancel();
        }

        public void EndExecute()
        {
            _TAfficheur.EndExecute();
        }

        /// <summary>
        /// RetourImprimante runs in finally, so the port is switched back even if the display init
        /// throws; the lock keeps the three steps together.
        /// </summary>
        private void _InitAfficheur(AfficheurEpson Afficheur)
        {
            lock (Monitor)
            {
                try
                {
                    Afficheur.SurAfficheur();
                    Afficheur.InitAfficheur();
                }
                finally
                {
                    Afficheur.RetourImprimante();
                }
            }
        }
    }
   
}
