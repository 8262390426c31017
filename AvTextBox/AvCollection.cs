/*
 * A composite WinForms control for picking one collection or all of them. It has a checkbox for
 * "all", a lookup field whose Choix holds the chosen collection code, and previous/next buttons.
 * Those buttons step through a list read from the collection table, ordered by start date.
 * RemplissageTColl or RemplissageTCollNoThread loads that list into HListeColl and sets
 * _TableauCollPret, and the step buttons do nothing until then. Checking the box saves the current
 * choice and puts "-1" in the field; unchecking restores the saved choice. DataChanged fires
 * whenever the validated choice differs from the last one reported.
 */
using System;
using DesignProgress;
using TemplateObjet;
using TemplateObjet.API;
using RepGestionSQL;
using LienSGBDM;
using LoadResources;
using System.Collections.Generic;
using MelnoBex;
using Parametre;
using System.Windows.Forms;

namespace AvTextBox
{
	public class AvCollection: VUserControl, IHotModifiableCtrl
	{
		private VCheckBox vCheckBox1;
		private VButton vPrecedent;
		private VButton vSuivant;
		public AvRechFile avRechFileColl;
		private System.ComponentModel.IContainer components = null;

		public AvCollection ()
		{
			InitializeComponent ();
			SetStyle (ControlStyles.FixedWidth | ControlStyles.FixedHeight, true);
		}

		[System.ComponentModel.Description ("Evénement produit lors du changement de la sélection")]
		[System.ComponentModel.Browsable (true)]
		[System.ComponentModel.Category ("Rensaren Event")]
		public event EventHandler DataChanged;

		/// <summary>
		/// Text used both as the checkbox label and as the field's text while "all" is checked;
		/// setting Intitule to an empty string resets it to the translated default.
		/// </summary>
		private string _DefaultValue = LoadPack.Translate ("Toutes les co&llections");
		private bool _bHideCheckBox = false;
		/// <summary>
		/// Last Choix for which DataChanged was raised; it starts empty, so the first validated
		/// non-empty choice raises the event.
		/// </summary>
		private string _old_choix = "";
		/// <summary>
		/// Choix saved when the box is checked, put back into the field when it is unchecked.
		/// </summary>
		private string _avt_check = "";
		public bool _TableauCollPret = false;
		/// <summary>
		/// Keys are consecutive positions 0..Count-1 in start-date order, so stepping and Home/End
		/// can index by position.
		/// </summary>
		Dictionary<Int32, ShemaColl> HListeColl = new Dictionary<Int32, ShemaColl> ();
		public struct ShemaColl
		{
			public string No_Collection;
			public string Nom_Collection;
		}

		[System.ComponentModel.DesignerSerializationVisibility (System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable (false)]
		public bool TableauCollPret {
			get {
				return _TableauCollPret;
			}
		}

		[System.ComponentModel.Category ("Base")]
		[System.ComponentModel.DefaultValue (false)]
		[System.ComponentModel.Description ("Retourne ou définit si toutes les collections sont sélectionnées")]
		[System.ComponentModel.Browsable (true)]
		public bool Checked {
			get { return vCheckBox1.Checked; }
			set { vCheckBox1.Checked = value; }
		}

		[System.ComponentModel.Browsable (true)]
		[System.ComponentModel.DefaultValue (false)]
		[System.ComponentModel.Category ("Base")]
		[System.ComponentModel.Description ("Retourne ou définit si le checkbox de sélection de toutes les collections doit être caché")]
		public bool HideCheckBox {
			get { return _bHideCheckBox; }
			set {
				_bHideCheckBox = value;
				if (_bHideCheckBox) {
					vCheckBox1.Hide ();
					// A width of 0 makes ResizeFromCheckBox start the lookup field at x=0, taking
					// the space the hidden checkbox used.
					ResizeFromCheckBox (0);
				} else {
					vCheckBox1.Show ();
					ResizeFromCheckBox (vCheckBox1.Width);
				}
				// With the checkbox hidden, UpdateUI enables the field and buttons whatever
				// Checked is.
				UpdateUI ();
			}
		}

		[System.ComponentModel.Description ("Retourne ou définit l'intitulé du checkbox")]
		[System.ComponentModel.DefaultValue ("Toutes les collections")]
		[System.ComponentModel.Category ("Base")]
		[System.ComponentModel.Browsable (true)]
		public string Intitule {
			get { return vCheckBox1.Text; }
			set {
				if (value == "")
					_DefaultValue = LoadPack.Translate ("Toutes les co&llections");
				else
					_DefaultValue = value;
				vCheckBox1.Text = _DefaultValue;
				// The field only shows the label while the box is checked; otherwise it shows the
				// selected collection and is left alone.
				if (vCheckBox1.Checked)
					avRechFileColl.Text = FormatString.FiltreEtCommercial (_DefaultValue);
			}
		}

		[System.ComponentModel.DefaultValue (124)]
		[System.ComponentModel.Description ("Retourne ou définit la longueur de l'intitulé du checkbox (en px)")]
		[System.ComponentModel.Category ("Base")]
		[System.ComponentModel.Browsable (true)]
		public int LongueurIntitule {
			get { return vCheckBox1.Width; }
			set {
				vCheckBox1.Width = value;
				ResizeFromCheckBox (value);
			}
		}

		[System.ComponentModel.Browsable (false)]
		[System.ComponentModel.DesignerSerializationVisibility (System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public string Choix {
			get { return avRechFileColl.Choix; }
			set { avRechFileColl.Choix = value; }
		}

		[System.ComponentModel.DesignerSerializationVisibility (System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable (false)]
		public string Libelle {
			get { return avRechFileColl.Text; }
		}

		private void ResizeFromCheckBox (int larg)
		{
			int loc_x;
			int tmp_width;
			// Buttons are right-aligned and the field fills the rest up to 2 px before the
			// previous button; at Width 273 with 21-px buttons, next sits at 252, previous at 231
			// and the field is 229 wide.
			if (larg == 0) {
				loc_x = Width;
				loc_x -= vSuivant.Width;
				vSuivant.Location = new System.Drawing.Point (loc_x, vSuivant.Location.Y);
				loc_x -= vPrecedent.Width;
				vPrecedent.Location = new System.Drawing.Point (loc_x, vPrecedent.Location.Y);
				loc_x -= 2;
				avRechFileColl.Location = new System.Drawing.Point (0, avRechFileColl.Location.Y);
				avRechFileColl.Width = loc_x;
			} else {
				// Minimum width is the label plus both buttons plus 12 px. With larg 124 and 21-px
				// buttons that is 178, and at Width 273 the field gets 273-178+10 = 105 px from
				// x=124. It therefore ends at 229, 2 px before the previous button at 231.
				tmp_width = 10 + larg + vPrecedent.Width + vSuivant.Width + 2;
				int tmp = Width - tmp_width;
				MinimumSize = new System.Drawing.Size (tmp_width, MinimumSize.Height);
				vCheckBox1.Width = larg;
				loc_x = Width;
				loc_x -= vSuivant.Width;
				vSuivant.Location = new System.Drawing.Point (loc_x, vSuivant.Location.Y);
				loc_x -= vPrecedent.Width;
				vPrecedent.Location = new System.Drawing.Point (loc_x, vPrecedent.Location.Y);
				loc_x -= 2;
				avRechFileColl.Location = new System.Drawing.Point (larg, avRechFileColl.Location.Y);
				avRechFileColl.Width = tmp + 10;
			}
		}

		private void UpdateUI ()
		{
			try {
				SuspendLayout ();
				// The field and buttons are usable unless the checkbox is both shown and checked.
				bool enab = _bHideCheckBox || !vCheckBox1.Checked;
				avRechFileColl.Enabled = enab;
				vPrecedent.Enabled = enab;
				vSuivant.Enabled = enab;
			} finally {
				ResumeLayout ();
			}
		}

		public void RemplissageTColl (Form windows)
		{
			Traitment myT = new Traitment ();
			// The Traitment runs the same loading routine as the direct variant, with the given
			// form passed to BeginExecute.
			myT.TraitmentProc += new Traitment.TraitmentEventHandler (delegate(Traitment Source, ProgressStats Stats) {
				RemplissageTCollNoThread (Source);
			});
			myT.BeginExecute (windows);
		}

		public void RemplissageTCollNoThread (Traitment InitTraitment)
		{
			SQLDirectReader Traitment = InitTraitmentRemplissage ();
			InitTraitment.ThrowErrors = true;
			Traitment.Execute (InitTraitment);
		}

		private SQLDirectReader InitTraitmentRemplissage ()
		{
			// The ORDER BY fixes the order followed by the step buttons and Home/End; column 0 is
			// read as the code and column 1 as the label.
			SQLDirectReader Traitment = new SQLDirectReader (SGBDM.ListeConnexions, LoadPack.Translate ("Récupération de la liste des collections"), "SELECT no_collection, libelle FROM collection ORDER BY date_debut");
			Traitment.DatasTraitment += RemplissageTColl_DatasTraitment;
			return Traitment;
		}

		private void RemplissageTColl_DatasTraitment (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			Int32 i = 0;
			ShemaColl myShem;

			// The list is rebuilt from scratch on every load, so reloading never leaves duplicate
			// positions.
			HListeColl.Clear ();
			while (SqlDataResult.DataReader.Read ()) {
				// Called for each row, so a cancel request is checked between rows.
				Reader.CancelCheck ();
				myShem = new ShemaColl ();
				myShem.No_Collection = SqlDataResult.DataReader.GetString (0);
				myShem.Nom_Collection = SqlDataResult.DataReader.GetString (1);
				HListeColl.Add (i, myShem);
				i++;
			}
			// Set only after every row is read; it is never reset, so after a first load it stays
			// true across reloads.
			_TableauCollPret = true;
		}

		private void vCheckBox1_CheckedChanged (object sender, EventArgs e)
		{
			UpdateUI ();
			// In design mode only the enabled state changes; the field's value is left untouched.
			if (!Params.DesignMode) {
				if (vCheckBox1.Checked) {
					_avt_check = avRechFileColl.Choix;
					avRechFileColl.Choix = "-1";
					avRechFileColl.Text = FormatString.FiltreEtCommercial (_DefaultValue);
				} else {
					avRechFileColl.InitText ("");
					avRechFileColl.Choix = _avt_check;
					avRechFileColl.SelectAll ();
				}
				// Goes through the validation handler so DataChanged fires when toggling the box
				// changes Choix.
				avRechFileColl_DataValidated (avRechFileColl, EventArgs.Empty);
			}
		}

		private void vPrecedent_Click (object sender, EventArgs e)
		{
			Int32 t;

			if (_TableauCollPret) {
				if (HListeColl.Count == 0)
					return;
				// If Choix is not in the list, t stays 0 and is treated like the first entry. With
				// 3 entries, a current position of 2 gives 1, while position 0 or an unknown code
				// wraps to 2.
				t = 0;
				foreach (KeyValuePair<Int32,ShemaColl> T in HListeColl) {
					if (T.Value.No_Collection == avRechFileColl.Choix) {
						t = T.Key;
						break;
					}
				}
				if (t == 0)
					t = HListeColl.Count - 1;
				else
					t--;
				avRechFileColl.Choix = HListeColl [t].No_Collection;
			}
		}

		private void vSuivant_Click (object sender, EventArgs e)
		{
			Int32 t;

			if (_TableauCollPret) {
				if (HListeColl.Count == 0)
					return;
				// If Choix is not in the list, t stays 0 and the step moves to position 1. With 3
				// entries, position 2 wraps to 0; with a single entry t stays 0.
				t = 0;
				foreach (KeyValuePair<Int32,ShemaColl> T in HListeColl) {
					if (T.Value.No_Collection == avRechFileColl.Choix) {
						t = T.Key;
						break;
					}
				}
				if (t == (HListeColl.Count - 1))
					t = 0;
				else
					t++;
				avRechFileColl.Choix = HListeColl [t].No_Collection;
			}
		}

		public void SelectToCorrect ()
		{
			avRechFileColl.SelectToCorrect ();
		}
		#region Gestion touches

		/// <summary>
		/// Keys are handled only while "all" is unchecked. PageUp steps forward through vSuivant
		/// and PageDown steps back through vPrecedent. Home and End go to the ends of the list
		/// without checking _TableauCollPret. All four keys are consumed even when the list is
		/// empty.
		/// </summary>
		protected override bool ProcessCmdKey (ref Message msg, Keys keyData)
		{
			if (!vCheckBox1.Checked) {
				switch (keyData) {
				case Keys.Home:
					if (HListeColl.Count > 0)
						avRechFileColl.Choix = HListeColl [0].No_Collection;
					return true;
				case Keys.End:
					if (HListeColl.Count > 0)
						avRechFileColl.Choix = HListeColl [HListeColl.Count - 1].No_Collection;
					return true;
				case Keys.PageUp:
					vSuivant.PerformClick ();
					return true;
				case Keys.PageDown:
					vPrecedent.PerformClick ();
					return true;
				}
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}
		#endregion

		private void avRechFileColl_DataValidated (object sender, EventArgs e)
		{
			// Re-validating the same value is silent; only a change from the last reported Choix
			// raises DataChanged and selects the field's text.
			if (_old_choix != avRechFileColl.Choix) {
				if (DataChanged != null)
					DataChanged (this, EventArgs.Empty);
				avRechFileColl.SelectAll ();
				_old_choix = avRechFileColl.Choix;
			}
		}

		/// <summary>
		/// Raises DataChanged without comparing to or updating _old_choix, so a later validation of
		/// the same value still counts as a change.
		/// </summary>
		public void OnDataChanged ()
		{
			if (DataChanged != null) {
				DataChanged (this, EventArgs.Empty);
			}
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose ();
				}
			}
			base.Dispose (disposing);
		}

		/// <summary>
		/// Initial layout: a 133-px checkbox at x=0, the field at x=133, and the right-anchored
		/// buttons at 231 and 252 inside a 273-px control. Because the field is anchored left and
		/// right, it stretches as the control is resized.
		/// </summary>
		private void InitializeComponent ()
		{
			vCheckBox1 = new VCheckBox ();
			vPrecedent = new VButton ();
			vSuivant = new VButton ();
			avRechFileColl = new AvRechFile ();
			SuspendLayout ();
			// 
			// vCheckBox1
			// 
			vCheckBox1.ImageFromIconPack = null;
			vCheckBox1.Location = new System.Drawing.Point (0, 0);
			vCheckBox1.Name = "vCheckBox1";
			vCheckBox1.Size = new System.Drawing.Size (133, 21);
			vCheckBox1.TabIndex = 0;
			vCheckBox1.Text = "Toutes les collections";
			vCheckBox1.UseVisualStyleBackColor = false;
			vCheckBox1.CheckedChanged += new EventHandler (vCheckBox1_CheckedChanged);
			// 
			// vPrecedent
			// 
			vPrecedent.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			vPrecedent.IconSize = 32;
			vPrecedent.ImageFromIconPack = "sqlpc_slow";
			vPrecedent.Location = new System.Drawing.Point (231, 0);
			vPrecedent.MultiLineLabel = true;
			vPrecedent.Name = "vPrecedent";
			vPrecedent.Size = new System.Drawing.Size (21, 21);
			vPrecedent.TabIndex = 2;
			vPrecedent.TabStop = false;
			vPrecedent.Click += new EventHandler (vPrecedent_Click);
			// 
			// vSuivant
			// 
			vSuivant.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			vSuivant.IconSize = 32;
			vSuivant.ImageFromIconPack = "sqlpc_fast";
			vSuivant.Location = new System.Drawing.Point (252, 0);
			vSuivant.MultiLineLabel = true;
			vSuivant.Name = "vSuivant";
			vSuivant.Size = new System.Drawing.Size (21, 21);
			vSuivant.TabIndex = 3;
			vSuivant.TabStop = false;
			vSuivant.Click += new EventHandler (vSuivant_Click);
			// 
			// avRechFileColl
			// 
			avRechFileColl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			avRechFileColl.BackColor = System.Drawing.SystemColors.Control;
			avRechFileColl.FormSize = new System.Drawing.Size (0, 0);
			avRechFileColl.IgnoreRef = "";
			avRechFileColl.Location = new System.Drawing.Point (133, 0);
			avRechFileColl.Name = "avRechFileColl";
			avRechFileColl.Size = new System.Drawing.Size (96, 21);
			avRechFileColl.TabIndex = 4;
			avRechFileColl.TableToUse = AvRechFile.table.Collection;
			avRechFileColl.Titre = "";
			avRechFileColl.DataValidated += new EventHandler (avRechFileColl_DataValidated);
			// 
			// AvCollection
			// 
			BackColor = System.Drawing.SystemColors.Control;
			Controls.Add (avRechFileColl);
			Controls.Add (vSuivant);
			Controls.Add (vPrecedent);
			Controls.Add (vCheckBox1);
			Name = "AvCollection";
			Size = new System.Drawing.Size (273, 21);
			ResumeLayout (false);
		}
	}
}
