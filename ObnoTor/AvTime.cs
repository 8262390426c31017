/*
 * A time entry box built like AvDate without the calendar button: the text box fills the control,
 * and the Time setter stores the value, keeps linked boxes in order, raises DataChanged and
 * redraws the text. DateTime.MinValue shows as blank text. Linking is done by setting TimeMin on
 * the later box, which points the earlier box's _TimeMax back at it.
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
	public class AvTime : VUserControl, IHotModifiableCtrl
	{
		PopupWindowHelper popupWindowHelper = new PopupWindowHelper();

		private AvTime _TimeMin;
		internal AvTime _TimeMax;

		/// <summary>
		/// Holds a full DateTime; ordering with linked boxes compares the whole value, date part
		/// included.
		/// </summary>
		private DateTime _Time=System.DateTime.Now;
		/// <summary>
		/// Empty means the culture's short time pattern; otherwise a custom format item such as
		/// "{0:HH:mm}".
		/// </summary>
		private string _FormatTime = "";

		/// <summary>
		/// Evénement produit lors du changement de la sélection
		/// </summary>
		[Browsable(true)]
		[Description("Evénement produit lors du changement de la sélection")]
		[Category("Rensaren Event")]
		public event EventHandler DataChanged;


		/// <summary>
		/// Retourne ou défini le format de l'heure
		/// </summary> 
		[DefaultValue("")]
		[Browsable(true)]
		[Description("Retourne ou définit le format de l'heure")]
		[Category("Données")]
		public string FormatTime
		{
			set
			{
				if(this._FormatTime != value)
				{
					_FormatTime = value;
					if (_Time == System.DateTime.MinValue)
					{
						vSaisieText.Text = "";
					}
					else if(_FormatTime.Length == 0)
						vSaisieText.Text = _Time.ToShortTimeString();
					else
					{
						vSaisieText.Text = TemplateObjet.API.FormatString.Style(String.Format("{0:" + _FormatTime + "}", _Time));
					}
				}
			}
			get { return _FormatTime; }
		}


		/// <summary>
		/// Retourne ou défini l'heure
		/// </summary> 
		[Browsable(false)]
		[Description("Retourne ou définit l'heure")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Données")]
		public DateTime Time
		{
			set
			{
				// Example on the same day: start 08:00 as TimeMin of end 09:00; setting end to
				// 07:30 brings start to 07:30, and setting start to 10:00 brings end to 10:00.
				// MinValue never moves a linked box, and DataChanged fires only on a real change.
				if (_Time != value)
				{
					_Time = value;
					if (_TimeMin != null)
						if (_Time != System.DateTime.MinValue && _TimeMin.Time > _Time)
							_TimeMin.Time = _Time;
					if (_TimeMax != null)
						if (_TimeMax.Time < _Time)
							_TimeMax.Time = _Time;
					if (DataChanged != null)
					{
						DataChanged(this, EventArgs.Empty);
					}
				}

				// The text is redrawn even when nothing changed, which SetTime's catch relies on
				// to restore the display.
				if (_Time == System.DateTime.MinValue)
				{
					vSaisieText.Text = "";
				}
				else if (_FormatTime.Length == 0)
					vSaisieText.Text = _Time.ToShortTimeString();
				else
				{
					vSaisieText.Text = TemplateObjet.API.FormatString.Style(String.Format("{0:" + _FormatTime + "}", _Time));
				}
			}
			get { return _Time; }
		}
		/// <summary>
		/// Retourne l'objet AvTime servant à la sychronisation supérieure ou égale
		/// </summary>
		[Browsable(true)]
		[Description("Retourne l'objet AvTime servant à la sychronisation supérieure ou égale")]
		[Category("Comportement")]
		private AvTime TimeMax
		{
			get { return _TimeMax; }
		}
		/// <summary>
		/// Retourne ou défini l'objet AvTime servant à la sychronisation inférieure ou égale
		/// </summary> 
		[Browsable(true)]
		[Description("Retourne ou définit l'objet AvTime servant à la sychronisation inférieure ou égale")]
		[Category("Comportement")]
		public AvTime TimeMin
		{
			set
			{
				// Only a non-null box gets the back link to this one.
				_TimeMin = value;
				if (_TimeMin != null)
					_TimeMin._TimeMax = this;
			}
			get { return _TimeMin; }
		}

		public string TextFromTime { get { return vSaisieText.Text; } }
		private VTextBox vSaisieText;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AvTime()
		{
			InitializeComponent();
			// Assigning through the setter fills the text box at creation.
			Time = System.DateTime.Now;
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
			this.SuspendLayout();
			// 
			// vSaisieText
			// 
			this.vSaisieText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSaisieText.ForceColor = false;
			this.vSaisieText.Location = new System.Drawing.Point(0, 0);
			this.vSaisieText.Name = "vSaisieText";
			this.vSaisieText.Size = new System.Drawing.Size(101, 20);
			this.vSaisieText.TabIndex = 0;
			this.vSaisieText.Validating += new System.ComponentModel.CancelEventHandler(this.vSaisieText_Validating);
			// 
			// AvTime
			// 
			this.Controls.Add(this.vSaisieText);
			this.Name = "AvTime";
			this.Size = new System.Drawing.Size(101, 24);
			this.Leave += new System.EventHandler(this.AvTime_Leave);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public override string ToString()
		{
			return _Time.ToShortTimeString();
		}

		public virtual bool SetTime(string pTime)
		{
			try
			{
				if (pTime == "")
				{
					Time = System.DateTime.MinValue;
					return true;
				}
				else
				{
					// Text still matching the current time in the custom format is accepted
					// without parsing.
					if (_FormatTime.Length != 0)
					{
						if (vSaisieText.Text == TemplateObjet.API.FormatString.Style(String.Format("{0:" + _FormatTime + "}", _Time)))
						{
							return true ;
						}
					}
					// Parsing goes through FormatDate.GetTime; any exception it throws is handled
					// by the catch below.
					DateTime result = TemplateObjet.API.FormatDate.GetTime(pTime.ToLower());
					Time = result;
					return true;
				}
			}
			catch
			{
				// Self-assignment raises no DataChanged but puts the last good time back in the
				// box; then a beep and a false result, which cancels validation.
				Time = Time;
				System.Media.SystemSounds.Beep.Play();
				return false;
			}

		}

		private void vSaisieText_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = SetTime(vSaisieText.Text.Trim().ToLower()) == false;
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
		private void AvTime_Leave(object sender, EventArgs e)
		{
			// Skipped when disabled or hidden; the parsed value is discarded and only a failure
			// matters, resetting the time to DateTime.Now.
			if (!this.Enabled || !this.Visible) return;
			try
			{
				TemplateObjet.API.FormatDate.GetTime(vSaisieText.Text.Trim().ToLower());
			}
			catch
			{
				Time = System.DateTime.Now;
			}

		}
	}
}
