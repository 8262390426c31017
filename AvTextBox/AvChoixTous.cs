using System;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;

namespace AvTextBox
{
	/// <summary>
	/// Liste de choix précédée d'une case « tous » : base d'AvMagasin et d'AvVendeur, qui
	/// remplissent comboChoix. La liste est grisée quand la case est cochée.
	/// </summary>
	public class AvChoixTous : VUserControl, IHotModifiableCtrl
	{
		private VCheckBox vCheckBoxTous;
		protected ComboBox comboChoix;

		private readonly string _IntituleDefaut;
		private bool _bHideCheckBox = false;
		/// <summary>
		/// Vrai pendant le remplissage de la liste : les changements de sélection ne sont pas signalés.
		/// </summary>
		protected bool _Remplissage = false;

		[System.ComponentModel.Description("Evénement produit lors du changement de la sélection")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("Rensaren Event")]
		public event EventHandler DataChanged;

		/// <param name="IntituleDefaut">Intitulé de la case, déjà traduit</param>
		/// <param name="Largeur">Largeur du contrôle</param>
		protected AvChoixTous(string IntituleDefaut, int Largeur)
		{
			InitializeComponent(Largeur);
			_IntituleDefaut = IntituleDefaut;
			vCheckBoxTous.Text = IntituleDefaut;
			vCheckBoxTous.CheckedChanged += new EventHandler(vCheckBoxTous_CheckedChanged);
			comboChoix.SelectedIndexChanged += new EventHandler(comboChoix_SelectedIndexChanged);
			ResizeFromCheckBox(vCheckBoxTous.Width);
			UpdateUI();
		}

		#region Propriétés
		[System.ComponentModel.Category("Base")]
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Description("Retourne ou définit si la case « tous » est cochée")]
		public bool Checked
		{
			get { return vCheckBoxTous.Checked; }
			set { vCheckBoxTous.Checked = value; }
		}

		[System.ComponentModel.Category("Base")]
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Description("Retourne ou définit si la case « tous » doit être cachée")]
		public bool HideCheckBox
		{
			get { return _bHideCheckBox; }
			set
			{
				_bHideCheckBox = value;
				vCheckBoxTous.Visible = !value;
				ResizeFromCheckBox(value ? 0 : vCheckBoxTous.Width);
				UpdateUI();
			}
		}

		[System.ComponentModel.Category("Base")]
		[System.ComponentModel.Description("Retourne ou définit l'intitulé du checkbox")]
		public string Intitule
		{
			get { return vCheckBoxTous.Text; }
			set { vCheckBoxTous.Text = value == "" ? _IntituleDefaut : value; }
		}

		[System.ComponentModel.Category("Base")]
		[System.ComponentModel.Description("Retourne ou définit la longueur de l'intitulé du checkbox (en px)")]
		public int LongueurIntitule
		{
			get { return vCheckBoxTous.Width; }
			set
			{
				vCheckBoxTous.Width = value;
				ResizeFromCheckBox(_bHideCheckBox ? 0 : value);
			}
		}
		#endregion

		private void vCheckBoxTous_CheckedChanged(object sender, EventArgs e)
		{
			UpdateUI();
			OnDataChanged();
		}

		private void comboChoix_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_Remplissage) OnDataChanged();
		}

		private void UpdateUI()
		{
			comboChoix.Enabled = _bHideCheckBox || !vCheckBoxTous.Checked;
		}

		private void ResizeFromCheckBox(int larg)
		{
			comboChoix.Location = new System.Drawing.Point(larg, 0);
			comboChoix.Width = Math.Max(Width - larg, 10);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (comboChoix != null) ResizeFromCheckBox(_bHideCheckBox ? 0 : vCheckBoxTous.Width);
		}

		public void OnDataChanged()
		{
			if (DataChanged != null) DataChanged(this, EventArgs.Empty);
		}

		public void SelectToCorrect()
		{
			comboChoix.Focus();
		}

		private void InitializeComponent(int Largeur)
		{
			this.vCheckBoxTous = new VCheckBox();
			this.comboChoix = new ComboBox();
			this.SuspendLayout();
			this.vCheckBoxTous.Location = new System.Drawing.Point(0, 2);
			this.vCheckBoxTous.Size = new System.Drawing.Size(136, 17);
			this.comboChoix.DropDownStyle = ComboBoxStyle.DropDownList;
			this.Controls.Add(this.vCheckBoxTous);
			this.Controls.Add(this.comboChoix);
			this.Size = new System.Drawing.Size(Largeur, 21);
			this.ResumeLayout(false);
		}
	}
}
