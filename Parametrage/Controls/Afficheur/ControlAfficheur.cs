using System;
using System.Windows.Forms;
using MelnoBex;
using LoadResources;

namespace Parametrage.Controls.Afficheur
{
    /// <summary>
    /// Saisie des messages de l'afficheur client (paramètre ptAfficheur) : un message à la fois,
    /// parcouru par précédent / suivant, ajouté ou supprimé. Chaque changement de message courant
    /// lève EvChangePosition (le paramètre reprend alors Commandes) ; chaque modification validée
    /// lève EventApresValidation.
    /// </summary>
    public class ControlAfficheur : VUserControl
    {
        private Commandes _Commandes = new Commandes();
        private int _Position = -1;
        private bool _Chargement = false;

        private readonly VGroupBox vGroupBox = new VGroupBox();
        private readonly VButton vPrecedent = new VButton();
        private readonly VButton vSuivant = new VButton();
        private readonly VButton vAjouter = new VButton();
        private readonly VButton vSupprimer = new VButton();
        private readonly VLabel vPosition = new VLabel();
        private readonly VTextBox vTexte = new VTextBox();
        private readonly AvComboBoxEnum vGestionLigne = new AvComboBoxEnum();
        private readonly AvComboBoxEnum vAffichage1 = new AvComboBoxEnum();
        private readonly AvComboBoxEnum vAffichage2 = new AvComboBoxEnum();
        private readonly VCheckBox vTemps = new VCheckBox();
        private readonly VNumericUpDown vDelay = new VNumericUpDown();

        public event EventHandler EvChangePosition;
        public event EventHandler EventApresValidation;

        public ControlAfficheur()
        {
            vGroupBox.Dock = DockStyle.Fill;
            Controls.Add(vGroupBox);

            vPrecedent.Text = "<";
            vPrecedent.SetBounds(8, 18, 24, 22);
            vPrecedent.Click += delegate { Positionner(_Position - 1); };
            vPosition.SetBounds(34, 18, 60, 22);
            vPosition.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            vSuivant.Text = ">";
            vSuivant.SetBounds(96, 18, 24, 22);
            vSuivant.Click += delegate { Positionner(_Position + 1); };
            vAjouter.Text = "+";
            vAjouter.SetBounds(136, 18, 24, 22);
            vAjouter.Click += vAjouter_Click;
            vSupprimer.Text = "-";
            vSupprimer.SetBounds(162, 18, 24, 22);
            vSupprimer.Click += vSupprimer_Click;

            vTexte.Multiline = true;
            vTexte.SetBounds(8, 44, 232, 36);
            vTexte.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            vTexte.Validated += delegate { Enregistrer(); };

            vGestionLigne.Enumeration = typeof(TypeGestionLigne).AssemblyQualifiedName;
            vGestionLigne.DropDownStyle = ComboBoxStyle.DropDownList;
            vGestionLigne.SetBounds(8, 84, 232, 21);
            vGestionLigne.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            vGestionLigne.SelectedIndexChanged += delegate { Enregistrer(); };

            vAffichage1.Enumeration = typeof(TypeAffichage).AssemblyQualifiedName;
            vAffichage1.DropDownStyle = ComboBoxStyle.DropDownList;
            vAffichage1.SetBounds(8, 108, 114, 21);
            vAffichage1.SelectedIndexChanged += delegate { Enregistrer(); };
            vAffichage2.Enumeration = typeof(TypeAffichage).AssemblyQualifiedName;
            vAffichage2.DropDownStyle = ComboBoxStyle.DropDownList;
            vAffichage2.SetBounds(126, 108, 114, 21);
            vAffichage2.SelectedIndexChanged += delegate { Enregistrer(); };

            vTemps.Text = LoadPack.Translate("Durée (ms)");
            vTemps.SetBounds(8, 134, 110, 21);
            vTemps.CheckedChanged += delegate { vDelay.Enabled = vTemps.Checked; Enregistrer(); };
            vDelay.Maximum = 600000;
            vDelay.Increment = 250;
            vDelay.SetBounds(126, 134, 114, 21);
            vDelay.ValueChanged += delegate { Enregistrer(); };

            vGroupBox.Controls.AddRange(new Control[] { vPrecedent, vPosition, vSuivant, vAjouter, vSupprimer,
                vTexte, vGestionLigne, vAffichage1, vAffichage2, vTemps, vDelay });
            Positionner(-1);
        }

        public override string Text
        {
            get { return vGroupBox.Text; }
            set { vGroupBox.Text = value; }
        }

        /// <summary>
        /// Messages édités (l'objet donné est modifié sur place) ; le premier devient courant.
        /// </summary>
        public Commandes Commandes
        {
            get { return _Commandes; }
            set
            {
                _Commandes = value ?? new Commandes();
                Positionner(_Commandes.CommandeAffichages.Count > 0 ? 0 : -1);
            }
        }

        private CommandeAffichage Courante
        {
            get { return _Position >= 0 && _Position < _Commandes.CommandeAffichages.Count ? _Commandes.CommandeAffichages[_Position] : null; }
        }

        private void Positionner(int Position)
        {
            int nb = _Commandes.CommandeAffichages.Count;
            if (Position >= nb) Position = nb - 1;
            if (Position < 0 && nb > 0) Position = 0;
            bool change = Position != _Position;
            _Position = Position;

            _Chargement = true;
            CommandeAffichage c = Courante;
            vPosition.Text = nb == 0 ? "0 / 0" : string.Format("{0} / {1}", _Position + 1, nb);
            vTexte.Text = c == null ? "" : (c.Text ?? "").Replace("\n", Environment.NewLine);
            if (c != null)
            {
                vGestionLigne.SelectedItem = c.TypeGestionLigne;
                vAffichage1.SelectedItem = c.TypeAffichage1;
                vAffichage2.SelectedItem = c.TypeAffichage2;
                vTemps.Checked = c.Temps;
                vDelay.Value = Math.Max(vDelay.Minimum, Math.Min(vDelay.Maximum, c.Delay));
            }
            foreach (Control ctrl in new Control[] { vTexte, vGestionLigne, vAffichage1, vAffichage2, vTemps, vSupprimer })
                ctrl.Enabled = c != null;
            vDelay.Enabled = c != null && c.Temps;
            vPrecedent.Enabled = _Position > 0;
            vSuivant.Enabled = _Position < nb - 1;
            _Chargement = false;

            if (change && EvChangePosition != null) EvChangePosition(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reporte la saisie dans le message courant.
        /// </summary>
        private void Enregistrer()
        {
            CommandeAffichage c = Courante;
            if (_Chargement || c == null) return;
            c.Text = vTexte.Text.Replace(Environment.NewLine, "\n");
            if (vGestionLigne.SelectedItem is TypeGestionLigne) c.TypeGestionLigne = (TypeGestionLigne)vGestionLigne.SelectedItem;
            if (vAffichage1.SelectedItem is TypeAffichage) c.TypeAffichage1 = (TypeAffichage)vAffichage1.SelectedItem;
            if (vAffichage2.SelectedItem is TypeAffichage) c.TypeAffichage2 = (TypeAffichage)vAffichage2.SelectedItem;
            c.Temps = vTemps.Checked;
            c.Delay = (int)vDelay.Value;
            if (EventApresValidation != null) EventApresValidation(this, EventArgs.Empty);
        }

        private void vAjouter_Click(object sender, EventArgs e)
        {
            _Commandes.CommandeAffichages.Insert(_Position + 1, new CommandeAffichage());
            Positionner(_Position + 1);
            if (EventApresValidation != null) EventApresValidation(this, EventArgs.Empty);
        }

        private void vSupprimer_Click(object sender, EventArgs e)
        {
            if (Courante == null) return;
            _Commandes.CommandeAffichages.RemoveAt(_Position);
            int position = _Position;
            // La position courante a changé de message même si son rang reste le même.
            _Position = -2;
            Positionner(position);
            if (EventApresValidation != null) EventApresValidation(this, EventArgs.Empty);
        }
    }
}
