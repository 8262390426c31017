namespace TemplateObjet.ParamsControl
{
    /// <summary>
    /// Catégorie de paramètres ; ParentName désigne la catégorie parente ("" pour une racine).
    /// </summary>
    public class ParamCategory
    {
        private readonly string _ParentName;
        private readonly string _Name;
        private readonly int _Order;
        private readonly string _Title;
        private readonly string _IconName;

        public ParamCategory(string ParentName, string Name, string Title, string IconName = "")
            : this(ParentName, Name, 0, Title, IconName)
        { }

        /// <summary>
        /// Order classe la catégorie parmi ses sœurs (croissant ; à égalité, l'ordre de déclaration).
        /// </summary>
        public ParamCategory(string ParentName, string Name, int Order, string Title, string IconName = "")
        {
            _ParentName = ParentName ?? "";
            _Name = Name ?? "";
            _Order = Order;
            _Title = Title ?? "";
            _IconName = IconName ?? "";
        }

        public string ParentName { get { return _ParentName; } }
        public string Name { get { return _Name; } }
        public int Order { get { return _Order; } }
        public string Title { get { return _Title; } }
        public string IconName { get { return _IconName; } }

        public override string ToString()
        {
            return _Name;
        }
    }
}
