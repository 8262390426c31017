/*
 * Shows a list of values with a checkbox on each row and reports the checked values back, either
 * as objects (RawValue), as newline-separated text (Value) or as a map of every value to its
 * checked state (Order). _BuildList fills the rows: column 0 holds the displayed text and column 1
 * holds the value that these properties read and match against. Reordering by drag-and-drop and by
 * the up/down buttons stays off until ActiveSorting gives the drag dropper its list. Once it is
 * on, the setters also move matched rows to the top. CheckChanged is raised on checkbox changes,
 * completed drops and button moves.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Listes;
using MelnoBex;
using System.Collections;
using System.Collections.Generic;
using Listes.DragDroppers;
using System.Drawing;
using LienSGBDM;
using TemplateObjet;

namespace AvControl
{
	public class ControlList : VUserControl
	{
		/// <summary>
		/// Raised with this control as sender whenever the checked set or the row order changes.
		/// </summary>
		public EventHandler CheckChanged = null;
		private Listes.BListView bListView1;
		private Listes.BColumnHeader bColumnHeader1;
		private MelnoBex.VGroupBox vGroupBox1;
		private Listes.DragDroppers.ListDragDropper listDragDropper1;
		private MelnoBex.BoutonSansFocus vButtonPrioMagE_Down;
		private MelnoBex.BoutonSansFocus vButtonPrioMagE_Up;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Time of the last auto-scroll step during a drag, used to throttle bListView1_DragOver.
		/// </summary>
		private DateTime _LastScroll = DateTime.Now;

		public Array RawValue
		{
			// Collects column 1 of each checked row in the current display order.
			get
			{
				System.Collections.Generic.List<object> valeurs = new System.Collections.Generic.List<object>();
				foreach (Listes.BListViewItem item in bListView1.Items)
				{
					if (item.data[0].Check == CheckState.Checked)
						valeurs.Add(item.data[1].donnee);
				}
				return valeurs.ToArray();
			}
			set
			{
				// Only ever checks rows and never unchecks them. Each value checks the first row
				// whose value Equals it. When sorting is active, all matched rows are moved to the
				// top again after each value, walking backwards. For values A then B, the list
				// becomes A, B followed by the rest, in the order given.
				int count = -1;
				List<BListViewItem> itemsMove = new List<BListViewItem>();
				foreach (Object val in value)
				{
					foreach (Listes.BListViewItem item in bListView1.Items)
					{
						object valeur = item.data[1].donnee;
						if (valeur.Equals(val))
						{
							item.data[0].Check = CheckState.Checked;
							++count;
							if (listDragDropper1.ParentListView != null)
								itemsMove.Add(item);
							break;
						}
					}
					if (itemsMove.Count > 0)
					{
						for (int i = itemsMove.Count - 1; i >= 0; i--)
						{
							BListViewItem o = itemsMove[i];
							this.bListView1.Items.Remove(o);
							this.bListView1.Items.Insert(0, o);
						}
					}
					bListView1.Invalidate();
				}
			}
		}

		public Dictionary<object, bool> Order
		{
			// Keys follow the list's current row order. Two rows holding equal values make
			// Dictionary.Add throw.
			get
			{
				Dictionary<object, bool> result = new Dictionary<object, bool>();
				foreach (Listes.BListViewItem item in bListView1.Items)
				{
					if (item.data[0].Check == CheckState.Checked)
						result.Add(item.data[1].donnee, true);
					else
						result.Add(item.data[1].donnee, false);
				}
				return result;
			}
		}

		public String Value
		{
			get
			{
				// Each checked value is followed by '\n', so checked "a" and "b" give "a\nb\n".
				String valeurs = "";
				foreach (Listes.BListViewItem item in bListView1.Items)
				{
					if (item.data[0].Check == CheckState.Checked)
						valeurs = valeurs + Convert.ToString(item.data[1].donnee) + '\n';
				}
				return valeurs;
			}
			set
			{
				// Matches rows by their string form on each '\n'-separated piece, then moves
				// matches to the top as RawValue does.
				int count = -1;
				List<BListViewItem> itemsMove = new List<BListViewItem>();
				foreach (string val in value.Split('\n'))
				{
					foreach (Listes.BListViewItem item in bListView1.Items)
					{
						string valeur = Convert.ToString(item.data[1].donnee);
						if (valeur == val)
						{
							item.data[0].Check = CheckState.Checked;
							++count;
							if (listDragDropper1.ParentListView != null)
								itemsMove.Add(item);
							break;
						}
					}
					if (itemsMove.Count > 0)
					{
						for (int i = itemsMove.Count - 1; i >= 0; i--)
						{
							BListViewItem o = itemsMove[i];
							this.bListView1.Items.Remove(o);
							this.bListView1.Items.Insert(0, o);
						}
					}
				}
			}
		}

		public string Title
		{
			get { return this.vGroupBox1.Text; }
			set { this.vGroupBox1.Text = value; }
		}

		public ControlList()
		{
			this.InitializeComponent();
			// Re-sizes the single column both on resize and when the vertical scrollbar appears or
			// disappears.
			this.bListView1.Resize += new EventHandler(BrowseDynamique_Resize);
			this.bListView1.ChangeVisibleVScrollbar += new EventHandler(BrowseDynamique_Resize);
			BrowseDynamique_Resize(this.bListView1, EventArgs.Empty);
			this.bListView1.DragOver += new DragEventHandler(this.bListView1_DragOver);
		}

		void bListView1_DragOver(object sender, DragEventArgs e)
		{
			// Throttles auto-scroll to one row per 750 ms, so holding a drag near an edge scrolls
			// steadily rather than jumping.
			if ((DateTime.Now - this._LastScroll).TotalMilliseconds < 750)
				return;
			this._LastScroll = DateTime.Now;
			Point pt = this.bListView1.PointToClient(new Point(e.X, e.Y));
			// With the designer sizes, the top zone is (18 + 20) / 1.4, about 27 px, because it
			// includes the header. The bottom zone is 18 / 1.4, about 13 px.
			if (pt.Y <= (this.bListView1.Tailleligne + this.bListView1.TailleHeader) / 1.4)
			{
				if (this.bListView1.PremierVisible > 0)
					this.bListView1.EnsureVisible(this.bListView1.PremierVisible - 1);
			}
			else if (pt.Y >= this.bListView1.Height - this.bListView1.Tailleligne / 1.4)
			{
				if (this.bListView1.DernierVisible < this.bListView1.Items.Count)
					this.bListView1.EnsureVisible(this.bListView1.DernierVisible + 1);
			}
		}

		private void BrowseDynamique_Resize(object sender, EventArgs e)
		{
			// Fills the list width minus a 5 px margin and any vertical scrollbar. A 219 px list
			// with no scrollbar gives 214, the designer width.
			int width = 0;
			if (this.bListView1.IsVScrollVisible())
				width = this.bListView1.Width - 5 - this.bListView1.HauteurScrollBarV;
			else
				width = this.bListView1.Width - 5;
			this.bColumnHeader1.Width = width;
		}

		public ControlList(string Title) : this() { this.vGroupBox1.Text = Title; }

		public ControlList(string Title, Array Datas) : this()
		{
			this.vGroupBox1.Text = Title;
			this._BuildList(Datas);
		}

		public object[] Datas
		{
			set { _BuildList(value); }
		}

		public void SetDatas(Array Datas)
		{
			_BuildList(Datas);
		}

		private void _BuildList(Array Datas)
		{
			// Rebuilds from scratch, so earlier check states and order are lost.
			this.bListView1.Items.Clear();

			foreach (object data in Datas)
			{
				Listes.BListViewItem bItem;
				// An enum shows its description but keeps the enum itself as the value. Any other
				// type keeps its converted string as the value, so Value can read it.
				if (data is Enum)
				{
					Listes.BListViewModule[] modules = new Listes.BListViewModule[2];
					modules[0] = new Listes.BListViewModule(EnumDescription.ReturnDescription(data));
					modules[1] = new Listes.BListViewModule(data);
					bItem = new Listes.BListViewItem(modules);
				}
				else
				{
					Listes.BListViewModule[] modules = new Listes.BListViewModule[2];
					modules[0] = new Listes.BListViewModule(data.ToString());
					modules[1] = new Listes.BListViewModule(System.ComponentModel.TypeDescriptor.GetConverter(data).ConvertTo(data, typeof(String)));
					bItem = new Listes.BListViewItem(modules);
				}
				this.bListView1.Items.Add(bItem);
			}
			this.bListView1.Refresh();
		}

		private void bListView1_EvCheckBoxChange(object sender, Listes.EventArgsCheckBox e)
		{
			if (this.CheckChanged != null)
				this.CheckChanged(this, EventArgs.Empty);
		}

		public void ActiveSorting()
		{
			// Giving the dropper its list turns on drag reordering and also makes the RawValue and
			// Value setters move matched rows to the top.
			listDragDropper1.ParentListView = bListView1;
			vButtonPrioMagE_Down.Enabled = true;
			vButtonPrioMagE_Up.Enabled = true;
		}

		private void listDragDropper1_DragDropCompletedSuccessfully(object sender, DragEventArgs e)
		{
			if (this.CheckChanged != null)
				this.CheckChanged(this, EventArgs.Empty);
		}

		public String GetSelected()
		{
			return Value;
		}

		#region " " + "VButtonPrioMagE" + " - Events "

		private void vButtonPrioMagE_Up_Click(object sender, EventArgs e)
		{
			// Swaps the selected row with the one above, keeps it selected and raises CheckChanged
			// because the order changed. Does nothing on the first row.
			if (bListView1.SelectValide())
			{
				int selectedIndex = bListView1.Selected;
				if (selectedIndex > 0)
				{
					// BeginUpdate keeps the list from painting between the two assignments of the
					// swap.
					bListView1.BeginUpdate();
					Listes.BListViewItem temp = bListView1.Items[selectedIndex];
					bListView1.Items[selectedIndex] = bListView1.Items[selectedIndex - 1];
					bListView1.Items[selectedIndex - 1] = temp;
					bListView1.EndUpdate();
					bListView1.Selected = selectedIndex - 1;
					if (CheckChanged != null)
						CheckChanged(this, EventArgs.Empty);
				}
			}
		}

		private void vButtonPrioMagE_Down_Click(object sender, EventArgs e)
		{
			if (bListView1.SelectValide())
			{
				int selectedIndex = bListView1.Selected;
				// Stops on the last row, since there is no row below to swap with.
				if (selectedIndex + 1 < bListView1.Items.Count)
				{
					bListView1.BeginUpdate();
					Listes.BListViewItem temp = bListView1.Items[selectedIndex];
					bListView1.Items[selectedIndex] = bListView1.Items[selectedIndex + 1];
					bListView1.Items[selectedIndex + 1] = temp;
					bListView1.EndUpdate();
					bListView1.Selected = selectedIndex + 1;
					if (CheckChanged != null)
						CheckChanged(this, EventArgs.Empty);
				}
			}
		}

		#endregion

		#region UtilityFunction
		/// <summary>
		/// Returns the items of Source that Equal none of Excepts, keeping their order. For
		/// example, ListRemove({1, 2, 3, 2}, 2) gives {1, 3}.
		/// </summary>
		public static List<object> ListRemove(IEnumerable Source, params object[] Excepts)
		{
			List<object> listRes = new List<object>();
			bool add;
			foreach (object obj in Source)
			{
				add = true;
				foreach (object except in Excepts)
				{
					if (except.Equals(obj))
					{
						add = false;
						break;
					}
				}
				if (add) listRes.Add(obj);
			}
			return listRes;
		}
		#endregion

		#region " " + "ControlList" + " - Designer generated code "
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
		/// <summary>
		/// Both arrow buttons start disabled and the dropper has no list, so sorting stays off
		/// until ActiveSorting.
		/// </summary>
		private void InitializeComponent()
		{
            Listes.ORecherche oRecherche1 = new Listes.ORecherche();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.bListView1 = new Listes.BListView();
            this.vGroupBox1 = new MelnoBex.VGroupBox();
            this.vButtonPrioMagE_Down = new MelnoBex.BoutonSansFocus();
            this.vButtonPrioMagE_Up = new MelnoBex.BoutonSansFocus();
            this.listDragDropper1 = new Listes.DragDroppers.ListDragDropper();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.CheckBox = true;
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.FormatChamp = Listes.ColumnCasing.Style;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.bListView1;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bColumnHeader1.Text = "Eléments";
            this.bColumnHeader1.Width = 214;
            // 
            // bListView1
            // 
            this.bListView1.ActiveBoldRecherche = false;
            this.bListView1.AllowDrop = true;
            this.bListView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bListView1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bListView1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            oRecherche1.ColonneRecherche = this.bColumnHeader1;
            oRecherche1.OrdreCroissant = true;
            this.bListView1.ColonnesRecherche.Add(oRecherche1);
            this.bListView1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListView1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListView1.ColorGrille = System.Drawing.Color.LightGray;
            this.bListView1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.bListView1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListView1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.bListView1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListView1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1});
            this.bListView1.FenetrePop = false;
            this.bListView1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListView1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListView1.Location = new System.Drawing.Point(6, 19);
            this.bListView1.Metro = false;
            this.bListView1.Name = "bListView1";
            this.bListView1.Size = new System.Drawing.Size(219, 79);
            this.bListView1.TabIndex = 0;
            this.bListView1.TailleHeader = 20;
            this.bListView1.Tailleligne = 18;
            this.bListView1.TailleSupHeader = 20;
            this.bListView1.Text = "bListView1";
            this.bListView1.TreeColumn = null;
            this.bListView1.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.bListView1_EvCheckBoxChange);
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vButtonPrioMagE_Down);
            this.vGroupBox1.Controls.Add(this.vButtonPrioMagE_Up);
            this.vGroupBox1.Controls.Add(this.bListView1);
            this.vGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(252, 104);
            this.vGroupBox1.TabIndex = 1;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Choix multiple";
            // 
            // vButtonPrioMagE_Down
            // 
            this.vButtonPrioMagE_Down.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonPrioMagE_Down.Enabled = false;
            this.vButtonPrioMagE_Down.IconSize = 32;
            this.vButtonPrioMagE_Down.ImageFromIconPack = "FlecheDown";
            this.vButtonPrioMagE_Down.Location = new System.Drawing.Point(229, 60);
            this.vButtonPrioMagE_Down.MultiLineLabel = true;
            this.vButtonPrioMagE_Down.Name = "vButtonPrioMagE_Down";
            this.vButtonPrioMagE_Down.Size = new System.Drawing.Size(20, 38);
            this.vButtonPrioMagE_Down.TabIndex = 3;
            this.vButtonPrioMagE_Down.UseVisualStyleBackColor = true;
            this.vButtonPrioMagE_Down.Click += new System.EventHandler(this.vButtonPrioMagE_Down_Click);
            // 
            // vButtonPrioMagE_Up
            // 
            this.vButtonPrioMagE_Up.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonPrioMagE_Up.Enabled = false;
            this.vButtonPrioMagE_Up.IconSize = 32;
            this.vButtonPrioMagE_Up.ImageFromIconPack = "FlecheUp";
            this.vButtonPrioMagE_Up.Location = new System.Drawing.Point(229, 19);
            this.vButtonPrioMagE_Up.MultiLineLabel = true;
            this.vButtonPrioMagE_Up.Name = "vButtonPrioMagE_Up";
            this.vButtonPrioMagE_Up.Size = new System.Drawing.Size(20, 38);
            this.vButtonPrioMagE_Up.TabIndex = 2;
            this.vButtonPrioMagE_Up.UseVisualStyleBackColor = true;
            this.vButtonPrioMagE_Up.Click += new System.EventHandler(this.vButtonPrioMagE_Up_Click);
            // 
            // listDragDropper1
            // 
            this.listDragDropper1.ParentListView = null;
            this.listDragDropper1.Restriction = Listes.DragDroppers.ListDragDropper.RestrictMode.AcceptAll;
            this.listDragDropper1.DragDropCompletedSuccessfully += new System.Windows.Forms.DragEventHandler(this.listDragDropper1_DragDropCompletedSuccessfully);
            // 
            // ControlList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vGroupBox1);
            this.MinimumSize = new System.Drawing.Size(0, 104);
            this.Name = "ControlList";
            this.Size = new System.Drawing.Size(252, 104);
            this.vGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
