using System;

namespace IOLicence
{
    /// <summary>
    /// Nom de l'extension (plugin) à laquelle appartient un droit de CSTRights ou une classe.
    /// L'éditeur de droits (UserRightsControl) ne montre un droit ainsi marqué que si l'extension
    /// nommée est chargée et acceptée par la licence.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class, AllowMultiple = false)]
    public class PluginNameAttribute : Attribute
    {
        public readonly string PluginName;

        public PluginNameAttribute(string PluginName)
        {
            this.PluginName = PluginName;
        }
    }
}
