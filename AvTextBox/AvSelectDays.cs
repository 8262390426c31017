using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using MelnoBex;
using LoadResources;

namespace AvTextBox
{
    /// <summary>
    /// Choix de jours de la semaine. DaysList les liste par numéro (DayOfWeek : 0 = dimanche)
    /// entre virgules, par exemple ",1,2,3,4,5," pour les jours ouvrés ; une case par jour, du lundi
    /// au dimanche.
    /// </summary>
    public class AvSelectDays : VUserControl, IHotModifiableCtrl
    {
        [Category("Rensaren Event"), Browsable(true)]
        [Description("Evénement produit lors du changement de la sélection")]
        public event System.EventHandler DataChanged;

        private readonly VGroupBox vGroupBox = new VGroupBox();
        private readonly VCheckBox[] _Jours = new VCheckBox[7];
        private bool _Chargement = false;

        public AvSelectDays()
        {
            SuspendLayout();
            vGroupBox.Dock = DockStyle.Fill;
            Controls.Add(vGroupBox);
            string[] noms = LoadPack.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
            for (int i = 0; i < 7; i++)
            {
                // Cases du lundi (1) au dimanche (0).
                int jour = (i + 1) % 7;
                VCheckBox c = new VCheckBox();
                c.Text = noms[jour];
                c.Tag = jour;
                c.AutoSize = true;
                c.CheckedChanged += delegate { if (!_Chargement) OnDataChanged(); };
                _Jours[jour] = c;
                vGroupBox.Controls.Add(c);
            }
            BackColor = System.Drawing.SystemColors.Control;
            Size = new System.Drawing.Size(337, 63);
            SizeChanged += delegate { CalculSize(); };
            ResumeLayout(false);
            CalculSize();
        }

        public string DaysList
        {
            get
            {
                StringBuilder s = new StringBuilder(",");
                for (int jour = 0; jour < 7; jour++)
                    if (_Jours[jour].Checked) s.Append(jour).Append(',');
                return s.ToString();
            }
            set
            {
                string liste = value ?? "";
                _Chargement = true;
                for (int jour = 0; jour < 7; jour++)
                    _Jours[jour].Checked = liste.IndexOf(string.Format(",{0},", jour)) >= 0;
                _Chargement = false;
                OnDataChanged();
            }
        }

        /// <summary>Titre du cadre.</summary>
        public string Libelle
        {
            get { return vGroupBox.Text; }
            set { vGroupBox.Text = value; }
        }

        /// <summary>Titre du cadre.</summary>
        public string TitreGroupBox
        {
            get { return vGroupBox.Text; }
            set { vGroupBox.Text = value; }
        }

        private void CalculSize()
        {
            int largeur = Math.Max(1, (Width - 16) / 7);
            for (int i = 0; i < 7; i++)
            {
                VCheckBox c = _Jours[(i + 1) % 7];
                c.Left = 8 + i * largeur;
                c.Top = 20;
            }
        }

        public void SelectToCorrect()
        {
        }

        public void OnDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }
    }
}
