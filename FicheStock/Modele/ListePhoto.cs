using System;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TemplateObjet.API;
using DesignProgress;
using DalvaFen;
using LoadResources;
using RepGestionBase.Replication;

namespace FicheStock.Modele
{
	public class ListePhoto : UserControl
	{
		class _InfoGraph
		{
			public norteRo.Metier.Mouvement.MetierModele.CritMod CritMod = null;
			public BlockPhoto BlocPhoto = null;
			public bool Clone = false;
		}

		private MelnoBex.VFlowLayoutPanel vFlowLayoutPanel1;
		private ToolStripContainer toolStripContainer1;
		private ToolStrip toolStrip1;
		private Size _Size = new Size(200, 150);
		private Dictionary<MagicNumber, _InfoGraph> _Dic = new Dictionary<MagicNumber, _InfoGraph>();
		private readonly object _MutexDic = new object();
		private List<BlockPhoto> _ListeSelect = new List<BlockPhoto>();
		private ToolStripComboBox toolStripComboBox1;
		private ToolStripLabel toolStripLabel1;
		private norteRo.Metier.Mouvement.MetierModele _MetierModele = null;
		private ToolStripButton vToolRep;
		private ToolStripButton vToolAll;
		private System.ComponentModel.IContainer components = null;

		public ListePhoto()
		{
			InitializeComponent();
			toolStripComboBox1.Text = "200 4/3";
		}

		/// <summary>
		/// Calcul la liste de toutes les photos à partir d'un métier mouvement.
		/// </summary>
		/// <param name="MetierModele">Metier mouvement</param>
		public void CalculListePhoto(norteRo.Metier.Mouvement.MetierModele MetierModele)
		{
			_MetierModele = MetierModele;
			Control ct = this.vFlowLayoutPanel1;
			this.SuspendLayout();
			try
			{
				lock (_MutexDic)
				{
					// Removal is collected first and applied afterwards, because removing from
					// _Dic while enumerating its keys would throw.
					List<MagicNumber> delList = new List<MagicNumber>();
					foreach (MagicNumber magic in _Dic.Keys)
					{
						MagicNumber mcod = magic;
						if (!MetierModele.GetCritModExist(mcod))
							delList.Add(mcod);
						else if (MetierModele.GetCritModQuarantaine(mcod) == TypeQuarantaine.Quarantaine)
							delList.Add(mcod);
					}
					foreach (MagicNumber magic in delList)
					{
						MagicNumber mcod = magic;
						// Each removed block is closed and unhooked before it leaves the panel, so
						// a discarded block no longer raises clicks on this list.
						_Dic[mcod].BlocPhoto.Close();
						_Dic[mcod].BlocPhoto.EvMouseClique -= new EventHandler(BlocPhoto_EvMouseClique);
						ct.Controls.Remove(_Dic[mcod].BlocPhoto);
						_Dic.Remove(mcod);
					}
					Dictionary<string, bool> dicSequence = new Dictionary<string, bool>();
					bool hasSeq = false;
					foreach (norteRo.Metier.Mouvement.MetierModele.CritMod crit in MetierModele.GetCritMods())
					{
						//
						// Si il y a une sequence en quarantaine, on zappe!
						//
						if (crit.Quarantaine == TypeQuarantaine.Quarantaine)
							continue;
						//
						// Calcul le nombre de séquence utilisées
						//
						if (dicSequence.ContainsKey(crit.No_SequencePhoto))
						{
							// hasSeq becomes true only when two non-quarantined criteria share a
							// real sequence number; the values "", "0" and "%nil%" never count as
							// a shared sequence, even when repeated.
							if (crit.No_SequencePhoto != "" && crit.No_SequencePhoto != "0" && crit.No_SequencePhoto != "%nil%")
								hasSeq = true;
						}
						else
							dicSequence.Add(crit.No_SequencePhoto, true);
						//
						// Calcul lib niveau
						//
						if (!_Dic.ContainsKey(crit.MagicCritMod))
						{
							_InfoGraph info = new _InfoGraph();
							info.CritMod = crit;
							info.BlocPhoto = new BlockPhoto(_ListeSelect, crit, _MetierModele);
							info.BlocPhoto.EvMouseClique += new EventHandler(BlocPhoto_EvMouseClique);
							info.BlocPhoto.Size = _Size;
							_Dic.Add(crit.MagicCritMod, info);
							ct.Controls.Add(info.BlocPhoto);
						}
						_Dic[crit.MagicCritMod].BlocPhoto.Libelle = _FormatLibelle(crit);
						_Dic[crit.MagicCritMod].BlocPhoto.No_SequencePhoto = crit.No_SequencePhoto;
					}
					// The per-criterion clone button is shown only when a sequence is shared, and
					// the same-sequence-for-all button is disabled in that case.
					vToolRep.Visible = hasSeq;
					vToolAll.Enabled = !hasSeq;
				}
			}
			finally
			{
				this.ResumeLayout(false);
			}
		}

		/// <summary>
		/// Refreshes label and sequence of a single block; an unknown key is ignored. This overload
		/// reads _Dic without taking _MutexDic.
		/// </summary>
		public void CalculListePhoto(MagicNumber MagicCritMod)
		{
			if (_Dic.ContainsKey(MagicCritMod))
			{
				norteRo.Metier.Mouvement.MetierModele.CritMod crit = _MetierModele.GetCritMod(MagicCritMod);

				_Dic[MagicCritMod].BlocPhoto.Libelle = _FormatLibelle(crit);
				_Dic[MagicCritMod].BlocPhoto.No_SequencePhoto = crit.No_SequencePhoto;
			}
		}

		private string _FormatLibelle(norteRo.Metier.Mouvement.MetierModele.CritMod CritMod)
		{
			string lib = FormatString.SansChaineVide(new string[] {
				FormatString.StylePrenom(CritMod.Niveau1),
				FormatString.StylePrenom(CritMod.Niveau2),
				FormatString.StylePrenom(CritMod.Niveau3),
				FormatString.StylePrenom(CritMod.Niveau4)});
			if (CritMod.Libelle != "")
				lib += string.Format(" [{0}]", FormatString.StylePrenom(CritMod.Libelle));
			return lib;
		}


		private void toolStripComboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			NewTaille(toolStripComboBox1.Text);
		}

		private void NewTaille(string Ref)
		{
			string[] split = Ref.Split(new char[] { ' ' });
			// More than two space-separated parts is rejected outright, so an extra space such as
			// "200  4/3" is ignored.
			if (split.Length > 2)
				return;
			int h1 = 0;
			try
			{
				// Only "N", "N 4/3", "N 16/9" or "N M" are accepted; any value outside 10..20000
				// or a parse failure leaves the current size unchanged. Example: "200 4/3" gives
				// 200 x 150, "200 16/9" gives 200 x 112 by integer division.
				h1 = Convert.ToInt32(split[0]);
				if (h1 > 20000 || h1 < 10)
					return;
			}
			catch
			{
				return;
			}
			if (split.Length == 1)
			{
				_Size.Width = h1;
				_Size.Height = h1;
			}
			else if (split[1] == "4/3")
			{
				_Size.Width = h1;
				_Size.Height = h1 * 3 / 4;
			}
			else if (split[1] == "16/9")
			{
				_Size.Width = h1;
				_Size.Height = h1 * 9 / 16;
			}
			else
			{
				int h2 = 0;
				try
				{
					h2 = Convert.ToInt32(split[1]);
					if (h2 > 20000 || h2 < 10)
						return;
				}
				catch
				{
					return;
				}
				_Size.Width = h1;
				_Size.Height = h2;
			}
			SuspendLayout();
			try
			{
				foreach (Control crt in vFlowLayoutPanel1.Controls)
					crt.Size = _Size;
			}
			finally
			{
				ResumeLayout(false);
			}
		}

		private void toolStripComboBox1_TextUpdate(object sender, EventArgs e)
		{
			NewTaille(toolStripComboBox1.Text);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Tab:
				case Keys.Shift | Keys.Tab:
					if (ContainsFocus)
						_AnnuleAllSelect();
					break;
				case Keys.Control | Keys.A:
					// On marque tous les Blocs Photos sélectionnable.
					_SelectAll();
					// Si on a le focus on ne se déplace pas.
					if (!ContainsFocus)
					{ // deplace le focus sur le dernier flag actif
						// The last entry of _ListeSelect is treated as the active block; it
						// receives focus and is repainted.
						if (_ListeSelect.Count > 0)
						{
							_ListeSelect[_ListeSelect.Count - 1].Select();
							_ListeSelect[_ListeSelect.Count - 1].Invalidate();
						}
					}
					return true;
				case Keys.Control | Keys.I:
					// On inverse tous les Blocs Photos sélectionnable.
					_InverceAll();
					// Si on à des photos actives
					if (_ListeSelect.Count > 0)
					{ // On pose le focus sur cette photo.
						_ListeSelect[_ListeSelect.Count - 1].Select();
						_ListeSelect[_ListeSelect.Count - 1].Invalidate();
					}
					else if (vFlowLayoutPanel1.Controls.Count > 0)
					{ // Si il n'y a pas de photo actives on active la première
						// When inverting leaves nothing selected, the first block is selected so a
						// focused block always remains.
						vFlowLayoutPanel1.Controls[0].Select();
						vFlowLayoutPanel1.Controls[0].Invalidate();
						((BlockPhoto)vFlowLayoutPanel1.Controls[0]).MultiFocus = true;
					}
					return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Modifier keys are only honoured while focus is already inside the list; otherwise the
		/// click falls through to a plain single selection.
		/// </summary>
		private void BlocPhoto_EvMouseClique(object sender, EventArgs e)
		{
			// Gestion des touches:
			// Ctrl: le bloc actif d'avant ne change pas
			//       si le bloc active n'est pas actif -> le rend actif 
			//       si le focus n'est pas sur le bloc -> le donne au bloc actif d'avant
			// Shift: les blocs nes changent pas d'état actif
			//       si le bloc actif d'avant n'est pas le même que le nouveau
			//		    parcours dans l'ordre d'affichage l'ensemble des blocs, pour rendre actif tous les blocs compris entre les 2 bloc "actif"
			//       le bloc selectionné devient actif et a le focus
			// Shift+Ctrl: les blocs nes changent pas d'état actif
			//       le bloc selectionné devient actif
			//       si le bloc actif d'avant n'est pas le même que le nouveau
			//		    parcours dans l'ordre d'affichage l'ensemble des blocs, pour rendre actif tous les blocs compris entre les 2 bloc "actif" 
			//       le focus va au bloc actif d'avant
			// Aucune: annule toutes les selections
			//       si le bloc selectionné n'est pas actif (bloc actif = 1) on le rend actif et on lui donne le focus
			//       sinon on le bloc selectionné devient inactif (bloc actif = 0) on le rend inactif
			Control ctSel = (Control)sender;
			switch (ModifierKeys)
			{
				case Keys.Control:
					if (ContainsFocus)
					{
						Control ctrlast = _GetLastFocus();
						if (ctrlast != null && ctrlast != ctSel)
						{
							((BlockPhoto)ctrlast).MultiFocus = true;
						}
						((BlockPhoto)ctSel).MultiFocus = !((BlockPhoto)ctSel).MultiFocus;
						// le BlockPhoto doit passer le focus au contrôle si celui-ci était actif
						if (((BlockPhoto)ctSel).MultiFocus)
						{
							ctSel.Select();
							ctSel.Invalidate();
						}
						else if (ctSel.ContainsFocus)
						{
							ctSel.Invalidate();
							if (_ListeSelect.Count > 0)
							{
								_ListeSelect[_ListeSelect.Count - 1].Select();
								_ListeSelect[_ListeSelect.Count - 1].Invalidate();
							}
							else
								((BlockPhoto)ctrlast).MultiFocus = true;
						}
						return;
					}
					break;
				case Keys.Shift:
					if (ContainsFocus)
					{
						Control ctrlast = _GetLastFocus();
						if (ctrlast != null)
						{
							bool parcours = false;
							// The toggle flips at each end of the range, so blocks between the
							// previous active block and the clicked one, in display order, become
							// selected and all others are cleared. When both ends are the same
							// block the toggle flips twice and only the clicked block stays
							// selected.
							foreach (Control ctCurrent in vFlowLayoutPanel1.Controls)
							{
								if (ctCurrent is BlockPhoto)
								{
									if ((ctCurrent == ctrlast) != (ctCurrent == ctSel))
									{
										parcours = !parcours;
									}
									if (((BlockPhoto)ctCurrent).MultiFocus != parcours)
									{
										((BlockPhoto)ctCurrent).MultiFocus = parcours;
										ctCurrent.Invalidate();
									}
								}
							}
							((BlockPhoto)ctSel).MultiFocus = true;
							ctSel.Invalidate();
							((BlockPhoto)ctrlast).ForceSelectEnd();
						}
						return;
					}
					break;
				case Keys.Shift | Keys.Control:
					if (ContainsFocus)
					{
						Control ctrlast = _GetLastFocus();
						if (ctrlast != null)
						{
							bool parcours = false;
							// Same range walk as with Shift, but blocks outside the range keep
							// their current state; only blocks inside are added.
							foreach (Control ctCurrent in vFlowLayoutPanel1.Controls)
							{
								if (ctCurrent is BlockPhoto)
								{
									if ((ctCurrent == ctrlast) != (ctCurrent == ctSel))
									{
										parcours = !parcours;
									}
									if (!((BlockPhoto)ctCurrent).MultiFocus && parcours == true)
									{
										((BlockPhoto)ctCurrent).MultiFocus = true;
										ctCurrent.Invalidate();
									}
								}
							}
							((BlockPhoto)ctSel).MultiFocus = true;
							ctSel.Invalidate();
							((BlockPhoto)ctrlast).ForceSelectEnd();
						}
						return;
					}
					break;
			}
			// Aucune
			_AnnuleAllSelect();
			((BlockPhoto)ctSel).MultiFocus = true;
			ctSel.Select();
			ctSel.Invalidate();
		}

		private void _AnnuleAllSelect()
		{
			// on annule toutes les selections
			foreach (Control ctCurrent in vFlowLayoutPanel1.Controls)
			{
				if (ctCurrent is BlockPhoto)
				{
					if (((BlockPhoto)ctCurrent).MultiFocus)
					{
						if (((BlockPhoto)ctCurrent).MultiFocus)
						{
							((BlockPhoto)ctCurrent).MultiFocus = false;
							ctCurrent.Invalidate();
						}
					}
				}
			}
		}

		private void _SelectAll()
		{
			// on sélectionne tous les blocs
			foreach (Control ctCurrent in vFlowLayoutPanel1.Controls)
			{
				// Every panel control is cast to BlockPhoto here, so the panel is expected to hold
				// only BlockPhoto controls.
				if (!((BlockPhoto)ctCurrent).MultiFocus)
				{
					((BlockPhoto)ctCurrent).MultiFocus = true;
					ctCurrent.Invalidate();
				}
			}
		}

		private void _InverceAll()
		{
			// on inverse toutes les selections
			foreach (Control ctCurrent in vFlowLayoutPanel1.Controls)
			{
				if (ctCurrent is BlockPhoto)
				{
					((BlockPhoto)ctCurrent).MultiFocus = !((BlockPhoto)ctCurrent).MultiFocus;
					ctCurrent.Invalidate();
				}
			}
		}

		/// <summary>
		/// Returns the most recently added entry of the shared selection list, or null when nothing
		/// is selected.
		/// </summary>
		private Control _GetLastFocus()
		{
			if (_ListeSelect.Count > 0)
			{
				return _ListeSelect[_ListeSelect.Count - 1];
			}
			return null;
		}

		/// <summary>
		/// Returns the first block that has or contains keyboard focus, or null.
		/// </summary>
		private Control _GetFocus()
		{
			foreach (Control ct in vFlowLayoutPanel1.Controls)
			{
				if (ct.ContainsFocus || ct.Focused)
					return ct;
			}
			return null;
		}

		#region clone reference des photos

		/// <summary>
		/// Cloner les photos de références vers les photos sans références.
		/// </summary>
		private void vToolRep_Click(object sender, EventArgs e)
		{
			Traitment tt = new Traitment();

			// The first block met for each real sequence becomes the reference for that sequence;
			// the snapshot is taken under the lock before the background work starts.
			Dictionary<string, _InfoGraph> dicSequence = new Dictionary<string, _InfoGraph>();
			lock (_MutexDic)
			{
				foreach (_InfoGraph ig in _Dic.Values)
				{
					norteRo.Metier.Mouvement.MetierModele.CritMod crit = ig.CritMod;
					string seq = crit.No_SequencePhoto;
					if (seq != "" && seq != "0" && seq != "%nil%")
					{
						if (!dicSequence.ContainsKey(seq))
							dicSequence.Add(seq, ig);
					}
				}
			}
			tt.TraitmentProc += new Traitment.TraitmentEventHandler(delegate(Traitment Source, TemplateObjet.ProgressStats Stats)
			{
				lock (_MutexDic)
				{
					foreach (_InfoGraph ig in _Dic.Values)
					{
						string seq = ig.CritMod.No_SequencePhoto;
						if (dicSequence.ContainsKey(seq))
						{
							BlockPhoto bp = dicSequence[seq].BlocPhoto;
							// pas de clone de soi-même
							if (ig.BlocPhoto != bp)
							{
								// Every other block with the same sequence receives a clone from
								// the reference, and the reference is cloned back once only,
								// tracked by its Clone flag.
								ig.BlocPhoto.ClonePhoto(Source, bp);
								if (!dicSequence[seq].Clone)
								{
									bp.ClonePhoto(Source, ig.BlocPhoto);
									dicSequence[seq].Clone = true;
								}
							}
						}
					}
				}
			});
			// Both buttons are reset only when the task ends without error.
			tt.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
			{
				if (Error == null)
				{
					vToolRep.Visible = false;
					vToolAll.Enabled = true;
				}
			});
			tt.BeginExecute(FindForm(), new object[0]);
			Thread.Sleep(300);
		}

		/// <summary>
		/// Cloner la photo de référence vers toutes les photos du modèle qui sont en mode multi focus,
		/// ou vers toutes les photos du modèle si aucune n'est focus.
		/// </summary>
		private void vToolAll_Click(object sender, EventArgs e)
		{
			Traitment tt = new Traitment();
			if (_ListeSelect.Count == 0)
				MessageBox.Show(FindForm(), LoadPack.Translate("Aucune image de référence n'est sélectionnée!"), LoadPack.Translate("Aucune sélection"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			// The reference is the block holding keyboard focus; with no focused block nothing is
			// done, after the warning when nothing is selected.
			BlockPhoto bref = (BlockPhoto)_GetFocus();
			if (bref == null)
				return;
			// With several blocks selected, only the selected ones receive the reference photos;
			// with one or none selected, every block except the reference does.
			if (_ListeSelect.Count > 1)
				tt.TraitmentProc += new Traitment.TraitmentEventHandler(delegate(Traitment Source, TemplateObjet.ProgressStats Stats)
				{
					lock (_MutexDic)
					{
						foreach (_InfoGraph ig in _Dic.Values)
						{
							// pas de clone de soi-même
							if (ig.BlocPhoto != bref && ig.BlocPhoto.MultiFocus)
							{
								ig.BlocPhoto.ClonePhoto(Source, bref);
							}
						}
					}
				});
			else
				tt.TraitmentProc += new Traitment.TraitmentEventHandler(delegate(Traitment Source, TemplateObjet.ProgressStats Stats)
				{
					lock (_MutexDic)
					{
						foreach (_InfoGraph ig in _Dic.Values)
						{
							// pas de clone de soi-même
							if (ig.BlocPhoto != bref)
							{
								ig.BlocPhoto.ClonePhoto(Source, bref);
							}
						}
					}
				});
			tt.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
			{
				if (Error == null)
				{
					vToolRep.Visible = false;
				}
			});
			tt.BeginExecute(FindForm(), new object[0]);
			Thread.Sleep(300);
		}

		#endregion

		#region Code généré par le Concepteur de composants

		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		/// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListePhoto));
			this.vFlowLayoutPanel1 = new MelnoBex.VFlowLayoutPanel();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.toolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
			this.vToolRep = new System.Windows.Forms.ToolStripButton();
			this.vToolAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// vFlowLayoutPanel1
			// 
			this.vFlowLayoutPanel1.AutoScroll = true;
			this.vFlowLayoutPanel1.AutoSize = true;
			this.vFlowLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
			this.vFlowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vFlowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.vFlowLayoutPanel1.Name = "vFlowLayoutPanel1";
			this.vFlowLayoutPanel1.Size = new System.Drawing.Size(740, 270);
			this.vFlowLayoutPanel1.TabIndex = 0;
			// 
			// toolStripContainer1
			// 
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.vFlowLayoutPanel1);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(740, 270);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(740, 295);
			this.toolStripContainer1.TabIndex = 1;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// toolStripContainer1.TopToolStripPanel
			// 
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
			this.toolStripContainer1.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// toolStrip1
			// 
			this.toolStrip1.BackColor = System.Drawing.SystemColors.Control;
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripComboBox1,
            this.vToolRep,
            this.vToolAll});
			this.toolStrip1.Location = new System.Drawing.Point(3, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(613, 25);
			this.toolStrip1.TabIndex = 0;
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(96, 22);
			this.toolStripLabel1.Text = "Taille des photos";
			// 
			// toolStripComboBox1
			// 
			this.toolStripComboBox1.Items.AddRange(new object[] {
            "100 4/3",
            "200 4/3",
            "300 4/3",
            "400 4/3",
            "500 4/3",
            "600 4/3",
            "100 16/9",
            "200 16/9",
            "300 16/9",
            "400 16/9",
            "500 16/9",
            "600 16/9"});
			this.toolStripComboBox1.Name = "toolStripComboBox1";
			this.toolStripComboBox1.Size = new System.Drawing.Size(121, 25);
			this.toolStripComboBox1.ToolTipText = "Tailles des photos";
			this.toolStripComboBox1.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBox1_SelectedIndexChanged);
			this.toolStripComboBox1.TextUpdate += new System.EventHandler(this.toolStripComboBox1_TextUpdate);
			// 
			// vToolRep
			// 
			this.vToolRep.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.vToolRep.Image = ((System.Drawing.Image)(resources.GetObject("vToolRep.Image")));
			this.vToolRep.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.vToolRep.Name = "vToolRep";
			this.vToolRep.Size = new System.Drawing.Size(141, 22);
			this.vToolRep.Text = "Une séquence par critère";
			this.vToolRep.Click += new System.EventHandler(this.vToolRep_Click);
			// 
			// vToolAll
			// 
			this.vToolAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.vToolAll.Image = ((System.Drawing.Image)(resources.GetObject("vToolAll.Image")));
			this.vToolAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.vToolAll.Name = "vToolAll";
			this.vToolAll.Size = new System.Drawing.Size(210, 22);
			this.vToolAll.Text = "Même séquence pour tous les critères";
			this.vToolAll.Click += new System.EventHandler(this.vToolAll_Click);
			// 
			// ListePhoto
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStripContainer1);
			this.Name = "ListePhoto";
			this.Size = new System.Drawing.Size(740, 295);
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.ContentPanel.PerformLayout();
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

	}
}
