using System;

namespace TemplateObjet.ParamsControl
{
    /// <summary>
    /// Définition d'un paramètre déclaré par un module : sa catégorie, son nom, son libellé, sa
    /// nature, sa valeur par défaut et son lieu d'enregistrement.
    /// Le nom est mis en minuscules : les paramètres se retrouvent sans tenir compte de la casse.
    /// </summary>
    public class Param
    {
        private readonly string _Category;
        private readonly string _Name;
        private readonly int _Order;
        private readonly string _Title;
        private readonly ParamType _Type;
        private readonly object _DefaultValue;
        private readonly ParamLocation _SaveMethod;
        private readonly string _Description;

        public Param(string Category, string Name, string Title, ParamType Type, object DefaultValue, ParamLocation SaveMethod, string Description = "")
            : this(Category, Name, 0, Title, Type, DefaultValue, SaveMethod, Description)
        { }

        /// <summary>
        /// Order classe le paramètre dans sa catégorie (croissant ; à égalité, l'ordre de déclaration).
        /// </summary>
        public Param(string Category, string Name, int Order, string Title, ParamType Type, object DefaultValue, ParamLocation SaveMethod, string Description)
        {
            if (Name == null) throw new ArgumentNullException("Name");
            _Category = Category ?? "";
            _Name = Name.ToLowerInvariant();
            _Order = Order;
            _Title = Title ?? "";
            _Type = Type;
            _DefaultValue = DefaultValue;
            _SaveMethod = SaveMethod;
            _Description = Description ?? "";
        }

        /// <summary>
        /// Nom de la catégorie (ParamCategory.Name) qui contient le paramètre.
        /// </summary>
        public string Category { get { return _Category; } }
        public string Name { get { return _Name; } }
        public int Order { get { return _Order; } }
        public string Title { get { return _Title; } }
        public ParamType Type { get { return _Type; } }
        public object DefaultValue { get { return _DefaultValue; } }
        public ParamLocation SaveMethod { get { return _SaveMethod; } }
        public string Description { get { return _Description; } }

        /// <summary>
        /// Données propres au contrôle de saisie (liste des choix, fonction de configuration…).
        /// </summary>
        public object Configuration { get; set; }

        public override string ToString()
        {
            return _Name;
        }
    }
}
