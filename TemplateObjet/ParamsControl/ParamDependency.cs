namespace TemplateObjet.ParamsControl
{
    /// <summary>
    /// Lien entre deux paramètres : le contrôle de ParamDepend n'est actif que lorsque ParamRef vaut
    /// ValueToActive (ou, avec Exclude, lorsqu'il vaut autre chose).
    /// </summary>
    public class ParamDependency
    {
        /// <summary>Nom du paramètre dont la valeur commande.</summary>
        public string ParamRef { get; set; }
        /// <summary>Nom du paramètre activé ou désactivé.</summary>
        public string ParamDepend { get; set; }
        public object ValueToActive { get; set; }
        public bool Exclude { get; set; }
    }
}
