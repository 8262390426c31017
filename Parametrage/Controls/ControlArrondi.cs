/*
 * Edits a rounding rule held in _Arrondi, the one piece of state shared by the list, the buttons
 * and every FromBornArrondi form opened from here. Afficher is the single refresh point: it
 * rebuilds the list items from BorneArrondis and sets which buttons can be used. It runs after
 * construction, after each Arrondi assignment, after each form closes and after each deletion.
 */
using System;
using System.Windows.Forms;
using MelnoBex;
using LoadResources;
using TemplateObjet.ParamsControl.TypeParametre;

namespace Parametrage.Controls
{
    /// <summary>
    /// Saisie d'une règle d'arrondi (paramètre ptArrondi, bloc OArrondi) : liste de ses tranches,
    /// ajoutées ou modifiées dans FromBornArrondi, supprimées ici. Chaque tranche validée lève
    /// EventApresValidation ; la règle donnée est modifiée sur place.
    /// </summary>
    public class ControlArrondi : VUserControl
    {
        /// <summary>
        /// The setter puts Arrondi.Empty() in place of null, so Afficher and the handlers can read
        /// BorneArrondis without a null test.
        /// </summary>
        private Arrondi _Arrondi = Arrondi.Empty();

        private readonly VGroupBox vGroupBox = new VGroupBox();
        private readonly ListBox vTranches = new ListBox();
        private readonly VButton vAjouter = new VButton();
        private readonly VButton vModifier = new VButton();
        private readonly VButton vSupprimer = new VButton();

        public event EventHandler EventApresValidation;

        public ControlArrondi()
        {
            vGroupBox.Dock = DockStyle.Fill;
            Controls.Add(vGroupBox);

            vTranches.SetBounds(8, 18, 232, 124);
            vTranches.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Double-click and the Modify button share Modifier, which does nothing when no row is
            // selected.
            vTranches.DoubleClick += delegate { Modifier(); };

            vAjouter.Text = LoadPack.Translate("Ajouter");
            vAjouter.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            vAjouter.SetBounds(8, 148, 74, 24);
            vAjouter.Click += delegate { Ouvrir(null); };
            vModifier.Text = LoadPack.Translate("Modifier");
            vModifier.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            vModifier.SetBounds(87, 148, 74, 24);
            vModifier.Click += delegate { Modifier(); };
            vSupprimer.Text = LoadPack.Translate("Supprimer");
            vSupprimer.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            vSupprimer.SetBounds(166, 148, 74, 24);
            vSupprimer.Click += vSupprimer_Click;

            vGroupBox.Controls.AddRange(new Control[] { vTranches, vAjouter, vModifier, vSupprimer });
            Afficher();
        }

        /// <summary>
        /// The control's Text is the group box caption, so callers label the rule through it.
        /// </summary>
        public override string Text
        {
            get { return vGroupBox.Text; }
            set { vGroupBox.Text = value; }
        }

        public Arrondi Arrondi
        {
            get { return _Arrondi; }
            set
            {
                _Arrondi = value ?? Arrondi.Empty();
                Afficher();
            }
        }

        private void Afficher()
        {
            vTranches.Items.Clear();
            foreach (BorneArrondi b in _Arrondi.BorneArrondis)
                vTranches.Items.Add(new Ligne(b));
            // With no bands, Modify and Delete are disabled; with bands but no selection they stay
            // enabled and simply return.
            vModifier.Enabled = vSupprimer.Enabled = _Arrondi.BorneArrondis.Count > 0;
        }

        private void Modifier()
        {
            Ligne l = vTranches.SelectedItem as Ligne;
            if (l != null) Ouvrir(l.Borne);
        }

        /// <summary>
        /// Fiche d'une tranche : création (Borne nulle) ou modification. La fiche ajoute elle-même
        /// une nouvelle tranche à la règle et la retrie ; « Rester en création » rouvre une fiche vierge.
        /// </summary>
        private void Ouvrir(BorneArrondi Borne)
        {
            // Each call builds a new form bound to the same Arrondi object, so bands it adds or
            // edits appear when Afficher runs on close.
            FromBornArrondi fiche = new FromBornArrondi();
            fiche._Arrondi = _Arrondi;
            fiche.Owner = FindForm();
            // On close the list is refreshed first. EventApresValidation then fires only for a
            // validated record, and only a creation may chain into another blank form through a
            // recursive Ouvrir(null).
            fiche.FormClosed += delegate
            {
                Afficher();
                if (fiche.GetIfRecordValidated() && EventApresValidation != null) EventApresValidation(this, EventArgs.Empty);
                if (Borne == null && fiche.GetIfWantToBeRecalled()) Ouvrir(null);
            };
            fiche.LoadData(Borne);
        }

        private void vSupprimer_Click(object sender, EventArgs e)
        {
            Ligne l = vTranches.SelectedItem as Ligne;
            if (l == null) return;
            // Removal is by reference: each Ligne holds the BorneArrondi object taken from
            // BorneArrondis, and the event fires with no confirmation step.
            _Arrondi.BorneArrondis.Remove(l.Borne);
            Afficher();
            if (EventApresValidation != null) EventApresValidation(this, EventArgs.Empty);
        }

        private class Ligne
        {
            public readonly BorneArrondi Borne;

            public Ligne(BorneArrondi Borne)
            {
                this.Borne = Borne;
            }

            public override string ToString()
            {
                // Below-type bands, or bands without ArrondireA entries, show only the lower
                // bound. Otherwise only the first entry is described, and Terminer adds its
                // FinirPar to the text.
                if (Borne.TArrondi == BorneArrondi.TypeArrondi.AuDessousDe || Borne.ArrondireAs.Count == 0)
                    return LoadPack.StringFormat("A partir de {0} : aux décimales", new object[] { Borne.BorneInferieur });
                ArrondireA a = Borne.ArrondireAs[0];
                if (a.Terminer)
                    return LoadPack.StringFormat("A partir de {0} : au pas de {1}, terminé par {2}", new object[] { Borne.BorneInferieur, a.PositionVirgule, a.FinirPar });
                return LoadPack.StringFormat("A partir de {0} : au pas de {1}", new object[] { Borne.BorneInferieur, a.PositionVirgule });
            }
        }
    }
}
