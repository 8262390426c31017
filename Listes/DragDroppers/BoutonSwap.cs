/*
 * Moves the selected row of the attached list one place up or down when a button is clicked,
 * raising EvAvantSwap with the row and its target index before the list changes. Liste must be set
 * before either button is clicked, as both handlers read it directly.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Listes.DragDroppers
{
	public partial class BoutonSwap : MelnoBex.VUserControl
	{
		[Browsable(true)]
		[Description("Evenement généré avant les swaps")]
		[Category("Event rensaren")]
		public event EventHandler<SwapEventArgs> EvAvantSwap = null;

		[Category("Apparence")]
		[Description("Orientation des boutons")]
		[Browsable(true)]
		[DefaultValue(typeof(Orientation), "Horizontal")]
		public Orientation Orientation
		{
			get { return vSplitContainerBoutonSwap.Orientation; }
			set { vSplitContainerBoutonSwap.Orientation = value; }
		}



		private BListView _Liste = null;
		[Category("Comportement")]
		[Description("Liste de données")]
		[Browsable(true)]
		public BListView Liste
		{
			get { return _Liste; }
			set { _Liste = value; }
		}

		public BoutonSwap()
		{
			InitializeComponent();
			SetStyle(ControlStyles.Selectable, false);
		}

		/// <summary>
		/// Acts only when a valid row other than the first is selected; e.g. row 3 is removed,
		/// reinserted at index 2 and selected there.
		/// </summary>
		private void vHaut_Click(object sender, EventArgs e)
		{
			if (_Liste.SelectValide() && _Liste.Selected > 0)
			{
				BListViewItem lvi = _Liste.Items[_Liste.Selected];
				int ind = _Liste.Selected;

				if (EvAvantSwap != null)
					EvAvantSwap(this, new SwapEventArgs(lvi, ind - 1));

				_Liste.Items.RemoveAt(ind);
				ind--;
				_Liste.Items.Insert(ind, lvi);
				_Liste.Selected = ind;
				_Liste.Invalidate();
			}
		}

		/// <summary>
		/// Mirrors the up handler: the last row cannot move down, and row 3 goes to index 4.
		/// </summary>
		private void vBas_Click(object sender, EventArgs e)
		{
			if (_Liste.SelectValide() && _Liste.Selected < _Liste.Items.Count - 1)
			{
				BListViewItem lvi = _Liste.Items[_Liste.Selected];
				int ind = _Liste.Selected;

				if(EvAvantSwap != null)
					EvAvantSwap(this, new SwapEventArgs(lvi, ind + 1));

				_Liste.Items.RemoveAt(ind);
				ind ++;
				_Liste.Items.Insert(ind, lvi);
				_Liste.Selected = ind;
				_Liste.Invalidate();
			}
		}
	}
}
