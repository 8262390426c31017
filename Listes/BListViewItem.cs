namespace Listes
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Une ligne d'un BListView : les cellules sont dans data (une par colonne, plus les cellules
	/// cachées au-delà des colonnes). Dans un arbre, la ligne est aussi un noeud : _Node est le père,
	/// _NodeSuivant le frère suivant, _Niveau la profondeur (négative quand le noeud est fermé).
	/// </summary>
	public class BListViewItem
	{
		/// <summary>
		/// Les cellules de la ligne
		/// </summary>
		public BListViewModule[] data;

		/// <summary>
		/// Donnée libre attachée à la ligne
		/// </summary>
		public object Tag = null;

		internal int _Height = 0;
		internal BListViewItemCollection _Parent = null;

		/// <summary>
		/// Le père dans l'arbre (null à la racine)
		/// </summary>
		public BListViewItem _Node = null;
		/// <summary>
		/// Le frère suivant dans l'arbre (null pour le dernier fils)
		/// </summary>
		public BListViewItem _NodeSuivant = null;
		/// <summary>
		/// Profondeur dans l'arbre, négative quand le noeud est fermé
		/// </summary>
		public int _Niveau = 0;
		/// <summary>
		/// Nombre de fils directs
		/// </summary>
		public int _NBChild = 0;
		/// <summary>
		/// Chaque fils compte pour 2
		/// </summary>
		public int _NBChildTotal = 0;
		/// <summary>
		/// Fils cochés : 2 par fils coché, 1 par fils indéterminé
		/// </summary>
		public int _NBChildCheck = 0;

		CheckState _CheckTree = CheckState.Unchecked;

		#region Constructeurs
		public BListViewItem()
		{
			data = new BListViewModule[0];
		}

		/// <summary>
		/// Ligne de Taille cellules vides
		/// </summary>
		public BListViewItem(int Taille)
		{
			data = new BListViewModule[Taille];
		}

		/// <summary>
		/// Une ligne de cellules déjà faites (ses cellules, pas des valeurs)
		/// </summary>
		public BListViewItem(params BListViewModule[] data)
		{
			this.data = data;
		}

		public BListViewItem(BListViewModule module)
		{
			data = new BListViewModule[] { module };
		}

		/// <summary>
		/// Une cellule par valeur
		/// </summary>
		public BListViewItem(params object[] donnees)
		{
			data = new BListViewModule[donnees.Length];
			for (int i = 0; i < donnees.Length; i++)
				data[i] = new BListViewModule(donnees[i]);
		}
		#endregion

		/// <summary>
		/// Hauteur de la ligne ; celle des lignes de sa liste tant qu'elle n'en a pas reçu (ligne
		/// construite hors de la liste, puis donnée à Items)
		/// </summary>
		public int Height
		{
			get { return _Height == 0 && ListView != null ? ListView._Tailleligne : _Height; }
			set { _Height = value; }
		}

		/// <summary>
		/// Collection dans laquelle la ligne a été ajoutée
		/// </summary>
		public BListViewItemCollection Parent
		{
			get { return _Parent; }
			set { _Parent = value; }
		}

		public BListViewItem Node
		{
			get { return _Node; }
		}

		public int Niveau
		{
			get { return _Niveau; }
		}

		/// <summary>
		/// Profondeur, que le noeud soit ouvert ou fermé
		/// </summary>
		public int NiveauAbs
		{
			get { return Math.Abs(_Niveau); }
		}

		/// <summary>
		/// Cellules sous forme texte : "§" + nombre de cellules, puis "§" + texte de chaque cellule.
		/// </summary>
		public string Data
		{
			get
			{
				string s = "§" + data.Length.ToString();
				foreach (BListViewModule m in data)
					s += "§" + m.Text;
				return s;
			}
			set
			{
				string[] parts = (value ?? "").Split('§');
				int n = 0;
				if (parts.Length > 1) int.TryParse(parts[1], out n);
				data = new BListViewModule[n];
				for (int i = 0; i < n && i + 2 < parts.Length; i++)
					data[i] = new BListViewModule(parts[i + 2]);
			}
		}

		#region Arbre
		BListView ListView
		{
			get { return _Parent != null ? _Parent._ListParent : null; }
		}

		/// <summary>
		/// Index de la cellule qui porte la coche de l'arbre, -1 s'il n'y en a pas
		/// </summary>
		int IndexCheckTree
		{
			get
			{
				BListView lv = ListView;
				if (lv == null || lv._TreeColumn == null) return -1;
				int i = lv._TreeColumn.Index;
				if (i < 0 || i >= data.Length) return -1;
				return i;
			}
		}

		static int Score(CheckState cs)
		{
			if (cs == CheckState.Checked) return 2;
			if (cs == CheckState.Indeterminate) return 1;
			return 0;
		}

		/// <summary>
		/// Etat de la coche de l'arbre. Le changer le signale à la liste (TreeCheckStateChange) et met à
		/// jour l'état des pères.
		/// </summary>
		public CheckState CheckTree
		{
			get
			{
				int i = IndexCheckTree;
				if (i != -1) return data[i].Check;
				return _CheckTree;
			}
			set
			{
				CheckState old = CheckTree;
				_CheckTree = value;
				int i = IndexCheckTree;
				if (i != -1) data[i].Tag = value;
				if (old == value) return;
				if (ListView != null) ListView.OnCheckStateChange(this);
				if (_Node == null) return;
				_Node._NBChildCheck += Score(value) - Score(old);
				_Node._ControlCheck();
			}
		}

		/// <summary>
		/// Coche ou décoche le noeud et toute sa branche
		/// </summary>
		public CheckState ForceCheckTree
		{
			set
			{
				CheckTree = value;
				foreach (BListViewItem fils in Fils())
					fils.ForceCheckTree = value;
			}
		}

		/// <summary>
		/// Recalcule l'état de la coche d'un noeud d'après ses fils
		/// </summary>
		internal void _ControlCheck()
		{
			if (_NBChildTotal <= 0) return;
			CheckState cs;
			if (_NBChildCheck <= 0) cs = CheckState.Unchecked;
			else if (_NBChildCheck >= _NBChildTotal) cs = CheckState.Checked;
			else cs = CheckState.Indeterminate;
			CheckTree = cs;
		}

		System.Collections.Generic.List<BListViewItem> Fils()
		{
			System.Collections.Generic.List<BListViewItem> list = new System.Collections.Generic.List<BListViewItem>();
			if (_NBChild == 0 || _Parent == null || _Parent._ListTree == null) return list;
			int i = _Parent._ListTree.IndexOf(this) + 1;
			if (i <= 0 || i >= _Parent._ListTree.Count) return list;
			BListViewItem f = _Parent._ListTree[i];
			if (f._Node != this) return list;
			while (f != null)
			{
				list.Add(f);
				f = f._NodeSuivant;
			}
			return list;
		}

		/// <summary>
		/// Ferme le noeud : sa branche n'est plus affichée
		/// </summary>
		public void CloseTree()
		{
			if (_Niveau <= 0) return;
			_Niveau = -_Niveau;
			if (_Parent == null) return;
			int index = _Parent.IndexOf(this);
			if (index < 0) return;
			int fin = index + 1;
			while (fin < _Parent.Count && _Parent[fin].NiveauAbs > NiveauAbs) fin++;
			if (fin > index + 1) _Parent.InternalRemoveRange(index + 1, fin - index - 1);
		}

		/// <summary>
		/// Ouvre le noeud : les lignes de sa branche dont les pères sont ouverts sont affichées
		/// </summary>
		public void OpenTree()
		{
			if (_Niveau >= 0) return;
			_Niveau = -_Niveau;
			if (_Parent == null || _Parent._ListTree == null) return;
			int index = _Parent.IndexOf(this);
			if (index < 0) return;
			int j = _Parent._ListTree.IndexOf(this) + 1;
			int pos = index + 1;
			for (; j < _Parent._ListTree.Count && _Parent._ListTree[j].NiveauAbs > NiveauAbs; j++)
			{
				if (_Parent._ListTree.TreeVisible(_Parent._ListTree[j]))
				{
					_Parent._AddInterne(pos, _Parent._ListTree[j]);
					pos++;
				}
			}
			_Parent.ApresAdd();
		}

		/// <summary>
		/// Ouvre le noeud s'il est fermé, le ferme sinon
		/// </summary>
		public void InverseTree()
		{
			if (_Niveau < 0) OpenTree();
			else CloseTree();
		}
		#endregion

		/// <summary>
		/// Largeur en pixels du texte s dessiné avec la police font
		/// </summary>
		public int CalculeDimension(string s, Font font, Graphics g)
		{
			return (int)Math.Ceiling(g.MeasureString(s ?? "", font).Width);
		}

		/// <summary>
		/// Copie de la ligne (cellules copiées, hors place dans l'arbre)
		/// </summary>
		public BListViewItem Clone()
		{
			BListViewItem item = new BListViewItem((BListViewModule[])data.Clone());
			item._Height = _Height;
			item.Tag = Tag;
			item._CheckTree = _CheckTree;
			return item;
		}
	}
}
