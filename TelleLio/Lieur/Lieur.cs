using Browse;
using GestionBase;
using Listes;
using LoadResources;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using TemplateObjet;
using MelnoBex;

namespace TelleLio.Lieur
{
    /// <summary>
    /// Liste de mail qui lance l'appli mail au clique sur ce dernier, tout en usant d'un style de liste.
    /// </summary>
    public class LieurMail
    {
        /// <summary>
        /// Row whose mail cell currently shows the hover style; null when no cell is hovered. Only
        /// one row holds the hover style at a time.
        /// </summary>
        private BListViewItem _HoverItem;
        /// <summary>Liste a lier par l'intermediaire du mail.</summary>
        private Browse.Browse _Liste = null;
        /// <summary>Index de la liste qui sera le mail.</summary>
        private int _Index = 0;
        private int _IndexStyle = 0;
        private int _IndexStyleHover = 0;

        /// <summary>
        /// Construit un lieur de mail sur la liste spécifier.
        /// </summary>
        /// <param name="Liste">Liste de sais</param>
        /// <param name="Index">Colonne du mail.</param>
        public LieurMail(Browse.Browse Liste, int Index)
        {
            _Liste = Liste;
            _Index = Index;

            // Appends to any existing tooltip rather than replacing it.
            _Liste.Columns[Index].InfoToolTip += " " + LoadPack.Translate("CTRL + Clic pour suivre");
            // No casing is applied so the address is passed to the mail client exactly as stored.
            _Liste.Columns[Index].FormatChamp = ColumnCasing.Normal;

            BStyle s = new BStyle();
            s.ForeColor = Color.Blue;
            s.Font = new Font(s.Font, FontStyle.Underline);
            s.EcritureStyleDefaut = false;
            // Style indexes are positions in the list's StyleCase table; each linker adds its own
            // two entries.
            _IndexStyle = _Liste.StyleCase.Add(s);

            BStyle b = new BStyle();
            b.ForeColor = Color.Blue;
            b.Font = new Font(b.Font, FontStyle.Bold);
            b.EcritureStyleDefaut = false;
            _IndexStyleHover = _Liste.StyleCase.Add(b);

            _Liste.MouseMove += _Liste_MouseMove;
            // The handlers are attached to both the list and its main panel because the pointer
            // can be over either one.
            _Liste.PanelPrincipal.MouseMove += new MouseEventHandler(PanelPrincipal_MouseMove);
            _Liste.PanelPrincipal.MouseLeave += new EventHandler(PanelPrincipal_MouseLeave);
            _Liste.MouseLeave += new EventHandler(_Liste_MouseLeave);

            _Liste.ApresConstructionListe += _Liste_ApresConstructionListe;

            _Liste.Click += new EventHandler(_Liste_Click);
        }

        private void PanelPrincipal_MouseLeave(object sender, EventArgs e)
        {
            MouseOut();
        }

        private void _Liste_MouseLeave(object sender, EventArgs e)
        {
            MouseOut();
        }


        private void PanelPrincipal_MouseMove(object sender, MouseEventArgs e)
        {
            MouseMove();
        }

        private void _Liste_MouseMove(object sender, MouseEventArgs e)
        {
            MouseMove();
        }

        #region Handle Liste
        /// <summary>
        /// Every rebuild of the rows resets the cell styles, so the link style is reapplied to the
        /// mail column after each build.
        /// </summary>
        private void _Liste_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            foreach (BListViewItem l in _Liste.Items)
            {
                l.data[_Index].Apparence = _IndexStyle;
            }
        }
        #endregion

        private void _Liste_Click(object sender, EventArgs e)
        {
            // Opens the mail client only on Ctrl+click over the mail column of a selected row. A
            // plain click keeps normal selection behaviour.
            if (_Liste.SelectedItem != null)
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                    if (_Liste.PreColSelect >= 0 && _Liste.ColumnsIndex[_Liste.PreColSelect].Index == _Index)
                    {
                        string Mail = _Liste.SelectedItem.data[_Index].donnee.ToString();
                        // An empty cell is ignored, so a bare "mailto:" is never started.
                        if (Mail != string.Empty)
                            Process.Start("mailto:" + Mail);
                    }
        }

        private void MouseMove()
        {
            // The previous hover cell is reset first, so the link style is restored when the
            // pointer moves to another row or column.
            BListViewItem Cur = _Liste.PreSelectedItem;
            if (_HoverItem != null)
                if (_HoverItem != Cur || _Liste.PreColSelect < 0 || _Liste.ColumnsIndex[_Liste.PreColSelect].Index != _Index)
                    _HoverItem.data[_Index].Apparence = _IndexStyle;
            _HoverItem = null;
            int Col = _Liste.PreColSelect;
            if (Cur != null && Col >= 0)
                if (_Liste.ColumnsIndex[Col].Index == _Index)
                {
                    Cur.data[_Index].Apparence = _IndexStyleHover;
                    _HoverItem = Cur;
                }
            // Repaints on every move so style changes show at once.
            _Liste.Invalidate();
        }

        /// <summary>
        /// Leaving the list restores the link style without a repaint. The change shows at the next
        /// redraw.
        /// </summary>
        private void MouseOut()
        {
            if (_HoverItem != null)
                _HoverItem.data[_Index].Apparence = _IndexStyle;
            _HoverItem = null;
        }
    }

    /// <summary>
    /// Liste de Mouvement qui lance une appli externe permetant de visualiser la ligne sour mouvement.
    /// </summary>
    public class LieurMouvements
    {
        private VMenuItem _ItemSeeMvt;
        /// <summary>Liste qui contient les commande</summary>
         private Browse.Browse _Liste = null;
        /// <summary>Type de mouvement utilisé</summary>
        private TypeMouvement _TypeMvt = TypeMouvement.Commande;
        /// <summary>Index du no cde</summary>
       private int _Index = 0;
        /// <summary>No Cde sélectionné</summary>
        private string _No = string.Empty;
        /// <summary>Magasin sur lequel faire le filtre.</summary>
        public string MagFilter = string.Empty;

        /// <summary>
        /// Construit le lieur sur la liste commande.
        /// </summary>
        /// <param name="Liste">Liste commande</param>
        /// <param name="Type">Type attendue.</param>
        /// <param name="Index">Index de la colonne</param>
        public LieurMouvements(Browse.Browse Liste, TypeMouvement Type, int Index)
        {
            _Liste = Liste;
            _TypeMvt = Type;
            _Index = Index;

            _ItemSeeMvt = new VMenuItem();
            // Each type gets its own caption and handler. Any other value throws, so a linker is
            // never built without a working menu entry.
            switch (_TypeMvt)
            {
                case TypeMouvement.Commande:
                    _ItemSeeMvt.Text = LoadPack.Translate("Voir cette commande");
                    _ItemSeeMvt.Click += new EventHandler(seeLigneCde_Click);
                    break;
                case TypeMouvement.Reception:
                    _ItemSeeMvt.Text = LoadPack.Translate("Voir cette reception");
                    _ItemSeeMvt.Click += new EventHandler(seeLigneRec_Click);
                    break;
                case TypeMouvement.Transfert:
                    _ItemSeeMvt.Text = LoadPack.Translate("Voir ce transfert");
                    _ItemSeeMvt.Click += new EventHandler(seeLigneTra_Click);
                    break;
                default:
                    throw new NotImplementedException(LoadPack.Translate("Type de mouvement non pris en charge !"));
            }

            _Liste.MBrowse.MenuItems.Add(_ItemSeeMvt);
            // Moves the entry to the top of the list's context menu.
            _ItemSeeMvt.Index = 0;
            _Liste.SelectedIndexChanged += _Liste_SelectedIndexChanged;
        }

        private void _Liste_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The entry is shown only while the selection is valid. _No keeps the number of the
            // last valid row.
            if (_Liste.SelectValide())
            {
                _ItemSeeMvt.Visible = true;

                // An index of -1 takes the row's reference number instead of a column value.
                if (_Index == -1)
                    _No = _Liste.GetNoReference(_Liste.SelectedItem).ToString();
                else
                    _No = _Liste.SelectedItem.data[_Index].donnee.ToString();
            }
            else _ItemSeeMvt.Visible = false;
        }

        private void seeLigneTra_Click(object sender, EventArgs e)
        {
            // Resolved by name at run time, in the one assembly of the parts.
            System.Type T = LieurFiche.TypeParNom("Mouvements.LignesTransfert, Mouvements");
            ILigneMouvement _Tab = (ILigneMouvement)System.Activator.CreateInstance(T);
            _Tab.LoadMvt(_No, MagFilter, _Liste.FindForm());
        }

        private void seeLigneRec_Click(object sender, EventArgs e)
        {
            System.Type T = LieurFiche.TypeParNom("Mouvements.LignesReception, Mouvements");
            ILigneMouvement _Tab = (ILigneMouvement)System.Activator.CreateInstance(T);
            _Tab.LoadMvt(_No, MagFilter, _Liste.FindForm());
        }

        private void seeLigneCde_Click(object sender, EventArgs e)
        {
            System.Type T = LieurFiche.TypeParNom("Mouvements.LignesCommande, Mouvements");
            ILigneMouvement _Tab = (ILigneMouvement)System.Activator.CreateInstance(T);
            _Tab.LoadMvt(_No, MagFilter, _Liste.FindForm());
        }
    }

    /// <summary>
    /// Fiche Lien c'est la fiche linker a un formulaire lieur.
    /// </summary>
    public abstract class TWriteClassLieurFiche<T> : LieurFiche where T : GestionBase.ClassWrite.ITClassWrite
    {
        private int _Index = 0;


        /// <summary>
        /// Contruit la fiche lien sachant que la liste doit être une liste qui retourne une classe Write&lt;T&gt;
        /// </summary>
        /// <param name="Liste">Liste qui retourne Write&lt;T&gt;</param>
        public TWriteClassLieurFiche(Browse.BrowseClassWrites Liste) :
            base(Liste)
        {
            // The Write<T> object sits one column past the declared columns, so its index equals
            // the column count.
            _Index = Liste.Columns.Count;
        }

        /// <summary>
        /// Retourne la classe de la ligne selectionné.
        /// </summary>
        /// <returns>Classe de la ligne selectionner.</returns>
        protected T _Retour()
        {
            return (T)_Liste.Items[_Liste.Selected].data[_Index].donnee;
        }

        protected string _Control(string Donnee)
        {
            // Null and the "%nil%" marker both become an empty string for display.
            if (Donnee == null || Donnee == "%nil%")
            {
                return "";
            }
            else
                return Donnee;
        }
    }

    public interface ILigneMouvement
    {
        void LoadMvt(string NoLig, string NoMag, System.Windows.Forms.Form Parent);
    }

    /// <summary>
    /// Type de mouvent pour l'appel à cet évênement
    /// </summary>
    public enum TypeMouvement
    {
        Commande,
        Transfert,
        Reception
    }
}
