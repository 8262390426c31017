using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TemplateObjet;

namespace MelnoBex
{
    /// <summary>
    /// Liste déroulante des valeurs d'une énumération. Enumeration reçoit le nom (qualifié par l'assembly
    /// ou non) du type ; les éléments de la liste sont les valeurs elles-mêmes, affichées par leur
    /// description ; une fois remplie, la liste garde sa valeur choisie, sinon choisit la première. Filter ne
    /// garde que les valeurs données, IFilter les retire.
    /// </summary>
    public class AvComboBoxEnum : VComboBox
    {
        /// <summary>
        /// Elément libre (libellé affiché, valeur portée) ajouté à la main dans la liste.
        /// </summary>
        public class ComboBoxFormatter
        {
            private string _Libelle;
            private object _Value;

            public ComboBoxFormatter(string Libelle, object Value)
            {
                _Libelle = Libelle;
                _Value = Value;
            }

            public string Libelle
            {
                get { return _Libelle; }
            }

            public object Value
            {
                get { return _Value; }
            }

            public override string ToString()
            {
                return _Libelle;
            }
        }

        #region MemberVar
        private string _Enumeration = null;
        private Type _TypeEnum = null;
        private TypeTriEnum _SortMode = TypeTriEnum.Aucun;
        /// <summary>
        /// Valeurs retenues par Filter (null = toutes), valeurs écartées par IFilter (null = aucune).
        /// </summary>
        private List<object> _Filtre = null;
        private List<object> _IFiltre = null;
        private bool _Remplissage = false;
        #endregion

        #region Propriety
        [Browsable(true), DefaultValue(null), Description("Nom du type de l'énumération listée"), Category("Données")]
        public string Enumeration
        {
            get { return _Enumeration; }
            set
            {
                _Enumeration = value;
                _TypeEnum = TrouveType(value);
                Remplit();
            }
        }

        [Browsable(true), DefaultValue(TypeTriEnum.Aucun), Description("Ordre des valeurs dans la liste"), Category("Données")]
        public TypeTriEnum SortMode
        {
            get { return _SortMode; }
            set
            {
                _SortMode = value;
                Remplit();
            }
        }
        #endregion

        public AvComboBoxEnum()
        {
            // Le libellé passe par Format, que la liste ne lève (sous Mono) que le formatage actif
            FormattingEnabled = true;
            Format += new ListControlConvertEventHandler(AvComboBoxEnum_Format);
        }

        /// <summary>
        /// Une valeur que la liste ne tient pas y laisse la valeur choisie, comme la liste de Windows (celle de Mono se vide).
        /// </summary>
        public new object SelectedItem
        {
            get { return base.SelectedItem; }
            set { if (value == null || Items.Contains(value)) base.SelectedItem = value; }
        }

        #region Filtres
        /// <summary>
        /// Ne liste plus que les valeurs données.
        /// </summary>
        public void Filter(params object[] Valeurs)
        {
            _Filtre = new List<object>(Valeurs);
            _IFiltre = null;
            Remplit();
        }

        /// <summary>
        /// Liste toutes les valeurs sauf celles données.
        /// </summary>
        public void IFilter(params object[] Valeurs)
        {
            _IFiltre = new List<object>(Valeurs);
            _Filtre = null;
            Remplit();
        }
        #endregion

        #region Remplissage
        private static Type TrouveType(string Nom)
        {
            if (Nom == null || Nom.Trim() == "") return null;
            Type T = Type.GetType(Nom, false);
            if (T != null) return T;
            // Le nom d'assembly donné peut ne plus être celui où le type est compilé :
            // on cherche alors le nom complet dans les assemblys chargées.
            string NomComplet = Nom.Split(',')[0].Trim();
            foreach (System.Reflection.Assembly A in AppDomain.CurrentDomain.GetAssemblies())
            {
                T = A.GetType(NomComplet, false);
                if (T != null) return T;
            }
            return null;
        }

        private void Remplit()
        {
            if (_TypeEnum == null || !_TypeEnum.IsEnum) return;
            object Selection = SelectedItem;
            List<object> Valeurs = new List<object>();
            foreach (object Valeur in Enum.GetValues(_TypeEnum))
            {
                if (_Filtre != null && !Contient(_Filtre, Valeur)) continue;
                if (_IFiltre != null && Contient(_IFiltre, Valeur)) continue;
                // Une valeur sous plusieurs noms n'est listée qu'une fois.
                if (Valeurs.Contains(Valeur)) continue;
                Valeurs.Add(Valeur);
            }
            switch (_SortMode)
            {
                case TypeTriEnum.ValeurAsc:
                    Valeurs.Sort(delegate(object a, object b) { return Convert.ToInt64(a).CompareTo(Convert.ToInt64(b)); });
                    break;
                case TypeTriEnum.ValeurDesc:
                    Valeurs.Sort(delegate(object a, object b) { return Convert.ToInt64(b).CompareTo(Convert.ToInt64(a)); });
                    break;
                case TypeTriEnum.LibelleAsc:
                    Valeurs.Sort(delegate(object a, object b) { return string.Compare(Libelle(a), Libelle(b), StringComparison.CurrentCulture); });
                    break;
                case TypeTriEnum.LibelleDesc:
                    Valeurs.Sort(delegate(object a, object b) { return string.Compare(Libelle(b), Libelle(a), StringComparison.CurrentCulture); });
                    break;
            }
            // Pendant le remplissage, la sélection passe un instant à vide : la liste ne le signale pas,
            // seul un changement de la valeur choisie l'est, une fois la liste remplie.
            _Remplissage = true;
            BeginUpdate();
            try
            {
                Items.Clear();
                Items.AddRange(Valeurs.ToArray());
                if (Selection != null && Items.Contains(Selection)) SelectedItem = Selection;
                else if (Items.Count > 0) SelectedIndex = 0;
            }
            finally
            {
                EndUpdate();
                _Remplissage = false;
            }
            if (!Equals(SelectedItem, Selection))
            {
                OnSelectedValueChanged(EventArgs.Empty);
                OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (!_Remplissage) base.OnSelectedIndexChanged(e);
        }

        protected override void OnSelectedValueChanged(EventArgs e)
        {
            if (!_Remplissage) base.OnSelectedValueChanged(e);
        }

        /// <summary>
        /// Compare par valeur numérique, pour accepter aussi bien la valeur de l'énumération que son entier.
        /// </summary>
        private bool Contient(List<object> Liste, object Valeur)
        {
            long Numero = Convert.ToInt64(Valeur);
            foreach (object o in Liste)
            {
                if (o == null) continue;
                if (o.Equals(Valeur)) return true;
                if ((o is Enum || o is IConvertible) && !(o is string))
                {
                    try { if (Convert.ToInt64(o) == Numero) return true; }
                    catch (InvalidCastException) { }
                }
            }
            return false;
        }

        private static string Libelle(object Valeur)
        {
            if (Valeur is Enum) return EnumDescription.ReturnDescription(Valeur);
            return Convert.ToString(Valeur);
        }

        private void AvComboBoxEnum_Format(object sender, ListControlConvertEventArgs e)
        {
            if (e.ListItem is Enum) e.Value = Libelle(e.ListItem);
        }
        #endregion

        /// <summary>
        /// Recharge la liste (libellés traduits) en gardant la sélection, puis applique le thème.
        /// </summary>
        public override void UpdateIU(UserConfort UserConfort)
        {
            Remplit();
            base.UpdateIU(UserConfort);
        }
    }
}
