/*
 * A date entry box: a text field shows the date, a « ? » button opens a calendar popup, and typed
 * text is parsed when the field validates. The Date setter is the one path that stores a value,
 * keeps linked boxes in order, raises DataChanged and redraws the text, and SetDate and the Leave
 * handler go through it. DateTime.MinValue stands for an empty date and shows as blank text. Two
 * boxes are linked by setting DateMin on the later one, which points the earlier box's _DateMax
 * back at it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using TemplateObjet.API;
using utilitaires;
using MelnoBex;

namespace ObnoTor
{
	public class AvDate : VUserControl, IHotModifiableCtrl
	{
		PopupWindowHelper popupWindowHelper = new PopupWindowHelper();
		/// <summary>
		/// Earlier box of a linked pair, set only through DateMin; it is pulled down when this
		/// box's date goes below it.
		/// </summary>
		private AvDate _DateMin;
		/// <summary>
		/// Later box of a linked pair, internal so that box's DateMin setter can write it here; it
		/// is pushed up when this box's date goes past it.
		/// </summary>
		internal AvDate _DateMax;

		private DateTime _Date=System.DateTime.Now;
		/// <summary>
		/// Empty means the culture's short date pattern; otherwise it goes inside a composite
		/// format item, e.g. "dd/MM/yyyy" builds "{0:dd/MM/yyyy}".
		/// </summary>
		private string _FormatDate="";
	
		/// <summary>
		/// Evénement produit lors du changement de la sélection
		/// </summary>
		[Browsable(true)]
		[Description("Evénement produit lors du changement de la sélection")]
		[Category("Rensaren Event")]
		public event EventHandler DataChanged;

		/// <summary>
		/// Retourne ou défini le format de la date
		/// </summary> 
		[DefaultValue("")]
		[Browsable(true)]
		[Description("Retourne ou définit le format de la date")]
		[Category("Données")]
		public string FormatDate
		{
			set
			{
				if (this._FormatDate != value)
				{
					this._FormatDate = value;
					if (_Date == System.DateTime.MinValue)
					{
						vSaisieText.Text = "";
					}
					else if (_FormatDate.Length == 0)
						vSaisieText.Text = _Date.ToShortDateString();
					else
					{
						vSaisieText.Text = TemplateObjet.API.FormatString.Style(String.Format("{0:" + _FormatDate + "}", _Date));
					}
				}
			}
			get { return _FormatDate; }
		}

		/// <summary>
		/// Affiche uniquement les mois et années
		/// </summary>
		private bool _MoisAnnee = false;
		[Browsable(true),
		 DefaultValue(false),
		 Category("Comportement"),
		 Description("Si vraix l'utilisateur n'a pas à saisir le jour")]
		public bool MoisAnnee
		{
			set { _MoisAnnee = value; }
			get { return _MoisAnnee; }
		}


		/// <summary>
		/// Retourne ou défini la date
		/// </summary> 
		[Browsable(false)]
		[Description("Retourne ou définit la date")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Données")]
		public DateTime Date
		{
			set
			{
				// Linked boxes and DataChanged are handled only on a real change. Example: start
				// 10 March as DateMin of end 15 March; setting end to 5 March sets start to 5
				// March, and setting start to 20 March pushes end to 20 March. The nested setter
				// does not bounce back, since its own test finds equal dates. An empty MinValue
				// moves neither box.
				if (_Date != value)
				{
					_Date = value;
					if (_DateMin != null && _Date != System.DateTime.MinValue)
						if (_DateMin.Date > _Date)
							_DateMin.Date = _Date;
					if (_DateMax != null)
						if (_DateMax.Date < _Date)
							_DateMax.Date = _Date;
					if (DataChanged != null)
					{
						DataChanged(this, EventArgs.Empty);
					}
				}

				// The text is redrawn even when the value is unchanged, which lets SetDate's catch
				// restore the display with Date = Date.
				if (_Date == System.DateTime.MinValue)
				{
					vSaisieText.Text = "";
				}
				else if (_FormatDate.Length == 0)
					vSaisieText.Text = _Date.ToShortDateString();
				else
				{
					vSaisieText.Text = TemplateObjet.API.FormatString.Style(String.Format("{0:" + _FormatDate + "}", _Date));
				}
			}
			get { return _Date; }
		}
		/// <summary>
		/// Retourne l'objet AvDate servant à la sychronisation supérieure ou égale
		/// </summary>
		[Browsable(true)]
		[Description("Retourne l'objet AvDate servant à la sychronisation supérieure ou égale")]
		[Category("Comportement")]
		private AvDate DateMax
		{
			get { return _DateMax; }
		}
		/// <summary>
		/// Retourne ou défini l'objet AvDate servant à la sychronisation inférieure ou égale
		/// </summary> 
		[Browsable(true)]
		[Description("Retourne ou définit l'objet AvDate servant à la sychronisation inférieure ou égale")]
		[Category("Comportement")]
		public AvDate DateMin
		{
			set
			{
				_DateMin = value;
				if (_DateMin != null)
					_DateMin._DateMax = this;
			}
			get { return _DateMin; }
		}

		public string TextFromDate { get { return vSaisieText.Text; } }
		private VTextBox vSaisieText;
		private VButton vBRecherche;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AvDate()
		{
			InitializeComponent();

			CalculSize();
			Date = System.DateTime.Now;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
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
			this.vSaisieText = new MelnoBex.VTextBox();
			this.vBRecherche = new MelnoBex.VButton();
			this.SuspendLayout();
			// 
			// vSaisieText
			// 
			this.vSaisieText.ForceColor = false;
			this.vSaisieText.Location = new System.Drawing.Point(2, 3);
			this.vSaisieText.Name = "vSaisieText";
			this.vSaisieText.Size = new System.Drawing.Size(70, 20);
			this.vSaisieText.TabIndex = 0;
			this.vSaisieText.Validating += new System.ComponentModel.CancelEventHandler(this.vSaisieText_Validating);
			// 
			// vBRecherche
			// 
			this.vBRecherche.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vBRecherche.IconSize = 32;
			this.vBRecherche.ImageFromIconPack = null;
			this.vBRecherche.Location = new System.Drawing.Point(77, 3);
			this.vBRecherche.MultiLineLabel = true;
			this.vBRecherche.Name = "vBRecherche";
			this.vBRecherche.Size = new System.Drawing.Size(21, 21);
			this.vBRecherche.TabIndex = 2;
			this.vBRecherche.TabStop = false;
			this.vBRecherche.Text = "?";
			this.vBRecherche.Click += new System.EventHandler(this.vButton1_Click);
			// 
			// AvDate
			// 
			this.Controls.Add(this.vSaisieText);
			this.Controls.Add(this.vBRecherche);
			this.Name = "AvDate";
			this.Size = new System.Drawing.Size(101, 24);
			this.Leave += new System.EventHandler(this.AvDate_Leave);
			this.SizeChanged += new System.EventHandler(this.AvDate_SizeChanged);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void vButton1_Click(object sender, EventArgs e)
		{
			SelectDate sel = new SelectDate(this);
			// The popup is anchored under the text box's left edge, in screen coordinates. Past
			// the working area's right edge it shifts left by the overflow: right edge 1920, pp.X
			// 1800 and a popup 225 wide give 2025, so pp.X becomes 1695. Past the bottom it moves
			// above the text box.
			Point pp = PointToScreen(new Point(vSaisieText.Left, vSaisieText.Bottom));
			Screen s = System.Windows.Forms.Screen.FromControl(vBRecherche);
			int RAX = pp.X + sel.Width;
			int RAY = pp.Y + sel.Height;
			if ((RAX <= s.WorkingArea.Width + s.WorkingArea.Left) == false)
				pp.X = pp.X - (RAX - s.WorkingArea.Width - s.WorkingArea.Left);
			if ((RAY <= s.WorkingArea.Height + s.WorkingArea.Top) == false)
				pp.Y -= sel.Height + vSaisieText.Height;
			this.popupWindowHelper.ShowPopup(this.FindForm(), sel, pp);
		}
		private void CalculSize()
		{
			SuspendLayout();

			vSaisieText.Left = 0;
			vSaisieText.Top = 0;
			vBRecherche.Top = 0;


			// Height is forced to 21 and the button is a 21 by 21 square; with Width 101 the text
			// box gets 101 - 21 - 1 = 79 pixels and the button starts at 80.
			Height = 21;
			vBRecherche.Width = Height;
			vBRecherche.Height = Height;


			vSaisieText.Width = Width - Height - 1;
			vBRecherche.Left = vSaisieText.Width + 1;
			ResumeLayout();
		}
		private void AvDate_SizeChanged(object sender, System.EventArgs e) { CalculSize(); }
		// The box lays its field and « ? » out itself at each size (CalculSize): scaled once more after it by its form's font, the
		// button stood past the box
		protected override bool ScaleChildren { get { return false; } }

		public override string ToString()
		{
			return _Date.ToShortDateString();
		}

		public virtual bool SetDate(string pdate)
		{
			try
			{
				if (pdate == "")
				{
					Date = System.DateTime.MinValue;
					return true;
				}
				else
				{
					// While the box still shows exactly the current date in the custom format, the
					// text is accepted as is and nothing is parsed.
					if (_FormatDate.Length != 0)
					{
						if (vSaisieText.Text == TemplateObjet.API.FormatString.Style(String.Format("{0:" + _FormatDate + "}", _Date)))
						{
							return true;
						}
					}
					DateTime result;
					// MoisAnnee parses the box text itself with Convert.ToDateTime; otherwise
					// pdate goes to FormatDate.GetDate.
					if (_MoisAnnee)
					{
						result = Convert.ToDateTime(vSaisieText.Text.Trim().ToLower());
					}
					else
						result = TemplateObjet.API.FormatDate.GetDate(pdate.ToLower());
					Date = result;
					return true;
				}
			}
			catch
			{

				// Any parse error lands here: self-assignment raises no DataChanged but rewrites
				// the box with the last good date, then a beep and a false result.
				Date = Date;
				System.Media.SystemSounds.Beep.Play();
				return false;
			}

		}

		private void vSaisieText_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A false result cancels validation, so focus stays in the box.
			e.Cancel = SetDate(vSaisieText.Text.Trim().ToLower()) == false;
		}

		public void SelectToCorrect()
		{
			vSaisieText.SelectAll();
		}

		public void SelectAll()
		{
			this.Focus();
			vSaisieText.SelectAll();
		}
		public void OnDataChanged()
		{
			if (DataChanged != null)
			{
				DataChanged(this, EventArgs.Empty);
			}
		}

	
		private void AvDate_Leave(object sender, EventArgs e)
		{
			// A hidden or disabled box is left alone. The parse result is discarded; only a
			// failure matters, and it replaces the date with DateTime.Now.
			if (this.Enabled == false || this.Visible == false) return;
			try
			{
				if (MoisAnnee == false)
					TemplateObjet.API.FormatDate.GetDate(vSaisieText.Text.Trim().ToLower());
				else
				{
					DateTime result;
					result = Convert.ToDateTime(vSaisieText.Text.Trim().ToLower());
				}
			}
			catch
			{
				Date = System.DateTime.Now;
			}
		}

	}
}
