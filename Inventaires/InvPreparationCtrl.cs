using System;
using System.Windows.Forms;
using ObnoTor;
using ExtractionWindow;
using LienSGBDM.UIs;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using MelnoBex;

namespace Inventaires
{
	/// <summary>
	/// Contrôle d'origine nécessaire pour le designer
	/// Les controles VUserControl dérivés doivent appeler InitializeComponent();
	/// Ils doivent aussi appeler _Bind(); pour faire la liaison avec l'objet lié 
	/// Cet objet sera utilisé pour stocker les informations
	/// </summary>
	public partial class InvPreparationCtrl : VUserControl, ICronConfControl
	{
		public InvPreparationCtrl()
		{

			// Cet appel est requis par le concepteur Windows Forms.
			InitializeComponent();

			_Bind();
			this.avDate1.Focus();
		}

		public InvPreparationCtrl(norteRo.Utilitaire.Inventaires.Inventaire Inventaire)
		   : this()
		{
			this.Inventaire = Inventaire;
		}




		private norteRo.Utilitaire.Inventaires.Inventaire _Inventaire = new norteRo.Utilitaire.Inventaires.Inventaire();

		bool _ControlDate = false;

		public bool ControlDate
		{
			get { return _ControlDate; }
			set { _ControlDate = value; }
		}


		/// <summary>
		/// Objet d'entrée / sortie
		/// </summary>
		public norteRo.Utilitaire.Inventaires.Inventaire Inventaire
		{
			get { return _Inventaire; }
			set
			{
				_Inventaire = value;
				// A null object is replaced by an empty one so the bindings and Check never
				// dereference null.
				if (_Inventaire == null)
					_Inventaire = new norteRo.Utilitaire.Inventaires.Inventaire();
				_Bind();
			}
		}

		/// <summary>
		/// Faire la liaison entre les controles et l'objet lié
		/// </summary>
		private void _Bind()
		{
			avDate1.Date = _Inventaire.Date;

			vCheckBoxKeepQty.Checked = _Inventaire.KeepQty;
			vTextBox1.Text = _Inventaire.Name;
			// A new filter component is built on every bind, so filters set earlier through
			// SetFilterComponent are lost when Inventaire is reassigned.
			filtersControl1.ExtractComponent = new FrontEndFilterComponent();
			filtersControl1.ExtractComponent.FilterQuery(_Inventaire.GetFilterQuery());
			filtersControl1.ExtractComponent.XMLFilter = _Inventaire.XMLFilter;
			filtersControl1.ExtractComponent.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.Yes;

			filtersControl1.ExtractComponent.RestrictQuarantines = true;


			vCheckBoxInvPrivate.Checked = _Inventaire.Private;
			// An empty NoInvent means a new count: keep-quantities is locked and privacy may be
			// chosen; otherwise keep-quantities is forced on and the privacy flag is frozen at its
			// loaded value.
			if (_Inventaire.NoInvent == "")
			{

				vCheckBoxKeepQty.Enabled = false;
				vCheckBoxInvPrivate.Enabled = true;
			}
			else
			{
				vCheckBoxKeepQty.Enabled = true;
				vCheckBoxKeepQty.Checked = true;

				vCheckBoxInvPrivate.Enabled = false;
			}

		}

		public void SetFilterComponent(Filters.FilterComponent FilterComponent)
		{
			if (FilterComponent != null)
				this.filtersControl1.ExtractComponent.XMLFilter = FilterComponent.XMLFilter;
		}


		/// <summary>
		/// Controler les informations entrées dans le controle
		/// </summary>
		/// <returns></returns>
		private bool Check()
		{
			// Drops the time part so the comparison below works on whole days; a count dated today
			// passes, tomorrow fails only when ControlDate is true.
			_Inventaire.Date = new DateTime(avDate1.Date.Year, avDate1.Date.Month, avDate1.Date.Day);
			if (_Inventaire.Date > new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day) && _ControlDate)
			{
				new VCtrlHotSpot(avDate1, 150994984);
				return false;
			}

			if (vTextBox1.Text.Trim() == "")
			{
				new VCtrlHotSpot(vTextBox1, 150994945);
				return false;
			}
			_Inventaire.Name = vTextBox1.Text;

			_Inventaire.KeepQty = vCheckBoxKeepQty.Checked;
			// While the box is disabled the loaded Private value is kept, so a saved count cannot
			// change its privacy here.
			if (vCheckBoxInvPrivate.Enabled)
				_Inventaire.Private = vCheckBoxInvPrivate.Checked;


			_Inventaire.XMLFilter = this.filtersControl1.ExtractComponent.XMLFilter;
			return true;
		}


		#region ICronConfControl Members

		// Méthode appelée par Tache pour mettre dans le controle l'objet sérialisé sous forme d'une chaine de caractère en xml //
		public void LoadFromString(string XML)
		{
			// Goes through the Inventaire setter so the loaded object is bound to the controls.
			Inventaire = SerializableXml<norteRo.Utilitaire.Inventaires.Inventaire>.LoadFromXML(XML);
		}

		public void PostData(string NoProfil)
		{
		}

		// Méthode appelée par Tache pour récupérer l'objet sérialisé sous forme d'une chaine de caractère en xml //
		public string SaveToString()
		{
			// An empty string, not null, is returned when the input is invalid; the caller must
			// treat it as a failed save.
			if (!Check()) return "";
			return _Inventaire.ToXml();

		}
		#endregion

	}
}
